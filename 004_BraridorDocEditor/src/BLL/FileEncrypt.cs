/*
 * Wraps a file into an encrypted, signed container and unwraps it again. Encrypt DES-encrypts the
 * source into a temporary file and encrypts the DES key through a certificate agency. It then zips
 * the encrypted key, the ciphertext, an MD5 string and the original extension, and signs the zip
 * into the target. Decrypt verifies and extracts that signature into a temporary zip, recovers the
 * key, decrypts to the target path plus the stored extension and compares MD5 strings. Agency and
 * helper failures come back as false rather than as exceptions.
 */
using Bid.Library;
using Bid.Library.CA;
using System;
using System.IO;

namespace Braridor.Doc.Editor.BLL
{
    public class FileEncrypt
    {
        public static bool Encrypt(string sourceFilePath, string targetFilePath, string key)
        {
            //设置临时文件路径
            string tempPath = Path.Combine(Path.GetDirectoryName(targetFilePath), Guid.NewGuid().ToString());
            try
            {
                using (FileStream tempFs = new FileStream(tempPath + "temp", FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (FileStream fs = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
                    {
                        // A result of 1 is the only value treated as success.
                        int desReulst = EncryptHelper.EncryptStreamByDes(fs, tempFs, key);
                        string sourceMd5 = EncryptHelper.GetMd5FromStream(fs);

                        if (desReulst != 1)
                            return false;

                        ICertificateAgency agency = CreateICertificateAgency();
                        if (agency == null)
                            return false;
                        // Only the certificate-encrypted form of the DES key goes into the
                        // package, so Decrypt needs the agency, or a key passed in, to read the
                        // data back.
                        var keyResult = agency.Encrypt(key);
                        if (!keyResult.CompletedSuccessfully)
                            return false;
                        //生成加密的zip文件
                        using (FileOperate.ZipFileHelper tempZip = new FileOperate.ZipFileHelper(tempPath))
                        {
                            tempZip.SaveStringToFile("key", keyResult.Content);
                            // Rewinds the ciphertext so the zip entry copies it from the start,
                            // not from wherever writing left the stream position.
                            tempFs.Seek(0, SeekOrigin.Begin);
                            tempZip.SaveStreamtoZipFile("tender.mbid", tempFs);
                            tempZip.SaveStringToFile("md5", sourceMd5);
                            tempZip.SaveStringToFile("ext", Path.GetExtension(sourceFilePath));
                        }

                        // The signed output, not the bare zip, becomes the target file, and
                        // VerifySign expects this format.
                        if (!agency.SignatureDocument(tempPath, targetFilePath).CompletedSuccessfully)
                            return false;
                    }
                }
            }
            finally
            {
                //删除临时文件
                if (File.Exists(tempPath))
                    File.Delete(tempPath);
                if (File.Exists(tempPath + "temp"))
                    File.Delete(tempPath + "temp");
            }
            return true;
        }

        /// <summary>
        /// When decKey is given, the "key" entry is not decrypted and that value is used directly
        /// as the DES key.
        /// </summary>
        public static bool Decrypt(string sourceFilePath, string targetFilePath, string decKey = null)
        {
            // This bare name is relative, so the temporary verified zip is written to the current
            // working directory.
            string tempVerifyPath = Guid.NewGuid().ToString();
            ICertificateAgency agency = CreateICertificateAgency();
            try
            {
                //调用验证
                if (!VerifySign(sourceFilePath, tempVerifyPath, agency))
                {
                    return false;
                }
                using (FileOperate.ZipFileHelper zipTemp = new FileOperate.ZipFileHelper(tempVerifyPath))
                {
                    Stream key = zipTemp.GetStreamByFileName("key");
                    Stream file = zipTemp.GetStreamByFileName("tender.mbid");
                    Stream md5 = zipTemp.GetStreamByFileName("md5");
                    Stream ext = zipTemp.GetStreamByFileName("ext");
                    string decryptKey = "";
                    if (decKey == null)
                    {
                        using (StreamReader read = new StreamReader(key))
                        {
                            decryptKey = read.ReadToEnd();
                        }
                        var keyResult = agency.Decrypt(decryptKey);

                        if (keyResult.CompletedSuccessfully == false)
                            return false;

                        decKey = keyResult.Content;
                    }
                    string md5Str = "";
                    using (StreamReader read = new StreamReader(md5))
                    {
                        md5Str = read.ReadToEnd();
                    }

                    string extStr = "";
                    using (StreamReader read = new StreamReader(ext))
                    {
                        extStr = read.ReadToEnd();
                    }
                    // Accepts only a pure extension with no invalid file-name characters. For
                    // example, ".docx" passes because GetExtension(".docx") returns ".docx", while
                    // "a.docx" fails because its extension ".docx" differs from the whole string.
                    if (extStr.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetExtension(extStr) != extStr)
                        return false;
                    // For example, a target of "out" plus a stored ".docx" gives "out.docx".
                    targetFilePath += extStr;
                    using (FileStream fstarget = new FileStream(targetFilePath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        // The output file stays on disk even when decryption or the MD5 check
                        // below fails.
                        int decResult = EncryptHelper.DecryptStreamByDes(file, fstarget, decKey);
                        if (decResult != 1)
                            return false;
                        string target = EncryptHelper.GetMd5FromStream(fstarget);
                        // The comparison is ordinal and case-sensitive, so it succeeds only if
                        // both strings come from GetMd5FromStream in the same format.
                        if (!md5Str.Equals(target))
                            return false;
                    }
                }
            }
            finally
            {
                if (File.Exists(tempVerifyPath))
                    File.Delete(tempVerifyPath);
            }
            return true;
        }

        public static bool Sign(string sourceFilePath, string targetFilePath)
        {
            ICertificateAgency agency = CreateICertificateAgency();
            if (agency == null)
                return false;
            return agency.SignatureDocument(sourceFilePath, targetFilePath).CompletedSuccessfully;
        }

        /// <summary>
        /// The agency argument lets Decrypt reuse its own instance. When it is omitted, a new one
        /// is created here.
        /// </summary>
        public static bool VerifySign(string sourceFilePath, string targetFilePath, ICertificateAgency certificateAgency = null)
        {
            if (certificateAgency == null)
            {
                certificateAgency = CreateICertificateAgency();
            }
            if (certificateAgency == null)
                return false;

            // On success, the unwrapped content is written to targetFilePath.
            var singResult = certificateAgency.VerifySignatureDocument(sourceFilePath, targetFilePath);

            if (!singResult.CompletedSuccessfully)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 使用ca创建ICertificateAgency，失败则返回null
        /// </summary>
        /// <returns></returns>
        private static ICertificateAgency CreateICertificateAgency()
        {
            // A first agency is created only to read its certificate subject, and a second one,
            // bound to that subject, is what gets returned.
            var result = Bid.Library.CA.Helper.Create(Issuer.CFCA);
            if (!result.CompletedSuccessfully)
            {
                return null;
            }

            string agencySubject = result.Content.GetSubject();
            result = Bid.Library.CA.Helper.Create(Issuer.CFCA, agencySubject);

            if (!result.CompletedSuccessfully)
            {
                return null;
            }
            return result.Content;
        }

    }
}
