/*
 * Packs a bid file into a signed digital envelope and opens it again. Encrypt DES-encrypts the
 * file and encrypts the DES key with the recipient's CFCA certificate. It zips key, ciphertext,
 * MD5 and names into a temporary file and signs that into dest. Decrypt and GetEnvelopeInfo first
 * go through Verify, which checks the signature and writes the inner zip to a temporary file, then
 * read its entries. Each method deletes its temporary file in finally, whether it succeeds or
 * fails.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Bid.Library;
using Bid.Library.CA;
using Braridor.Doc.FileOperate;
using CAFactory = Bid.Library.CA.Helper;

namespace Braridor.Doc.Helper
{
    /// <summary>
    /// 投标文件加密（数字信封 .p7s）。加密后的文件是证书签名（PKCS#7，含原文）的 zip，其中：
    /// key 用接收人证书加密的 DES 密钥，tender.mbid DES 加密的投标文件，md5 原文件的 MD5，
    /// ext 原文件扩展名，chapter / project 投标文件的标段和项目名称。
    /// </summary>
    public static class DocumentEncryptHelper
    {
        /// <summary>
        /// 用 desKey 加密 src，密钥用证书 userDn 加密，签名后写到 dest
        /// </summary>
        public static ResultInfo Encrypt(string src, string dest, string desKey, string userDn)
        {
            string temp = CacheHelper.GetTempFilePath();
            try
            {
                // The agency is bound to the certificate named by userDn; if it cannot be created,
                // the call ends with that exception.
                var agencyResult = CAFactory.Create(Issuer.CFCA, userDn);
                if (!agencyResult.CompletedSuccessfully)
                    return new ResultInfo(agencyResult.Exception);
                ICertificateAgency agency = agencyResult.Content;

                // Only the DES key is certificate-encrypted; Decrypt recovers it with the inserted
                // certificate lock.
                var keyResult = agency.Encrypt(desKey);
                if (!keyResult.CompletedSuccessfully)
                    return new ResultInfo(keyResult.Exception);

                TendererFileBaseInfo baseInfo;
                // Names are optional metadata: if they cannot be read, the envelope is still built
                // with the names left unset.
                try
                {
                    baseInfo = DocumentHelper.GetTendererFileBaseInfo(src);
                }
                catch (Exception)
                {
                    baseInfo = new TendererFileBaseInfo();
                }

                using (var source = new FileStream(src, FileMode.Open, FileAccess.Read))
                using (var encrypted = new MemoryStream())
                {
                    // The DES helper signals success by returning 1; any other value throws, and
                    // the outer catch turns that into a failed result.
                    if (EncryptHelper.EncryptStreamByDes(source, encrypted, desKey) != 1)
                        throw new Exception("加密文件失败。");
                    string md5 = EncryptHelper.GetMd5FromStream(source);
                    using (ZipFileHelper zip = new ZipFileHelper(temp))
                    {
                        zip.SaveStringToFile("key", keyResult.Content);
                        // Writing left the memory stream at its end; rewinding lets the zip copy
                        // the ciphertext from its first byte.
                        encrypted.Position = 0;
                        zip.SaveStreamtoZipFile("tender.mbid", encrypted);
                        zip.SaveStringToFile("md5", md5);
                        zip.SaveStringToFile("ext", Path.GetExtension(src));
                        zip.SaveStringToFile("chapter", baseInfo.ChapterName);
                        zip.SaveStringToFile("project", baseInfo.ProjectName);
                    }
                }
                // Signing runs after the zip is disposed, so temp holds the finished archive; the
                // signing result is returned as it is.
                return agency.SignatureDocument(temp, dest);
            }
            catch (Exception ex)
            {
                return new ResultInfo(ex);
            }
            finally
            {
                if (File.Exists(temp))
                    File.Delete(temp);
            }
        }

        /// <summary>
        /// 解密到 dest。key 为 null 时用插入的证书锁解出密钥，否则 key 即 DES 密钥
        /// </summary>
        public static ResultInfo Decrypt(string src, string dest, string key = null)
        {
            string temp = CacheHelper.GetTempFilePath();
            try
            {
                ICertificateAgency agency;
                // With no key given, the certificate lock is needed to decrypt the key entry. With
                // a key, Verify only checks the signature.
                var verify = Verify(src, temp, key == null, out agency);
                if (!verify.CompletedSuccessfully)
                    return verify;
                using (ZipFileHelper zip = new ZipFileHelper(temp))
                {
                    if (key == null)
                    {
                        var keyResult = agency.Decrypt(zip.ExtractTxtFileToString("key"));
                        if (!keyResult.CompletedSuccessfully)
                            return new ResultInfo(keyResult.Exception);
                        key = keyResult.Content;
                    }
                    string md5 = zip.ExtractTxtFileToString("md5");
                    using (Stream encrypted = zip.GetStreamByFileName("tender.mbid"))
                    using (var target = new FileStream(dest, FileMode.Create, FileAccess.ReadWrite))
                    {
                        // A wrong key shows up as the DES helper not returning 1. The MD5 stored
                        // at encryption time is then compared with that of the written output.
                        if (EncryptHelper.DecryptStreamByDes(encrypted, target, key) != 1)
                            throw new Exception("解密文件失败，密钥不正确。");
                        if (EncryptHelper.GetMd5FromStream(target) != md5)
                            throw new Exception("解密后的文件校验失败。");
                    }
                }
                return new ResultInfo();
            }
            catch (Exception ex)
            {
                return new ResultInfo(ex);
            }
            finally
            {
                if (File.Exists(temp))
                    File.Delete(temp);
            }
        }

        /// <summary>
        /// 加密文件中记录的标段和项目名称
        /// </summary>
        internal static void GetEnvelopeInfo(string src, out string chapterName, out string projectName)
        {
            string temp = CacheHelper.GetTempFilePath();
            try
            {
                ICertificateAgency agency;
                // Reads only the plain name entries, so no certificate lock is used. Unlike the
                // public methods, it throws on failure instead of returning a result.
                var verify = Verify(src, temp, false, out agency);
                if (!verify.CompletedSuccessfully)
                    throw verify.Exception;
                using (ZipFileHelper zip = new ZipFileHelper(temp))
                {
                    chapterName = zip.ExtractTxtFileToString("chapter");
                    projectName = zip.ExtractTxtFileToString("project");
                }
            }
            finally
            {
                if (File.Exists(temp))
                    File.Delete(temp);
            }
        }

        /// <summary>
        /// 验证签名并取出 zip。要解密密钥时用证书锁，否则验证签名不需要证书锁
        /// </summary>
        private static ResultInfo Verify(string src, string target, bool useKey, out ICertificateAgency agency)
        {
            // With useKey, the agency comes from the inserted CFCA certificate lock with no
            // subject given, and Decrypt later uses it on the key entry. Otherwise an agency over
            // an empty certificate collection is enough to check the signature.
            agency = null;
            if (useKey)
            {
                var agencyResult = CAFactory.Create(Issuer.CFCA);
                if (!agencyResult.CompletedSuccessfully)
                    return new ResultInfo(agencyResult.Exception);
                agency = agencyResult.Content;
            }
            else
                agency = new CertificateAgency(new X509Certificate2Collection());
            // On success the signed content, the inner zip, is written to target.
            return agency.VerifySignatureDocument(src, target);
        }
    }
}
