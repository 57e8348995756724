/*
 * Reads seal images from the certificate key and adds or clears seals in a package's SignSeal.xml
 * entry. SetSeal has the key sign an extracted copy of main.xml, then appends a Seal holding the
 * first seal image and the Base64 signature. DeleteSeal drops each Seal whose CertSubject equals
 * the key's subject. Both methods load seals through ReadSeals, and both need CreateAgency to
 * succeed first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Bid.Library;
using Bid.Library.CA;
using Braridor.Doc.Adapter;
using Braridor.Doc.FileOperate;

namespace Braridor.Doc.SignSeal
{
    /// <summary>
    /// 投标文件签章。签章记在包中的 SignSeal.xml：
    /// &lt;SignSeals&gt;&lt;Seal CertSubject UserType SealType Time&gt;&lt;Image/&gt;&lt;Signature/&gt;&lt;/Seal&gt;...&lt;/SignSeals&gt;，
    /// Image 为印章图片（Base64），Signature 为证书对 main.xml 的 PKCS#7 签名（Base64）。
    /// </summary>
    public class SignFiles
    {
        public const string SignSealFile = "SignSeal.xml";
        private const string MainFile = "main.xml";

        /// <summary>
        /// 读出证书锁中的印章，certSubject 返回证书主题；没有证书锁时印章为空，主题为空串。
        /// </summary>
        public Key GetImages(ref string certSubject)
        {
            Key key = new Key();
            ResultInfo<ICertificateAgency> agency = CertificateKeyAdapter.CreateAgency();
            if (!agency.CompletedSuccessfully)
            {
                certSubject = string.Empty;
                return key;
            }
            certSubject = agency.Content.GetSubject();
            foreach (string image in CertificateKeyAdapter.GetSealImages())
                key.Images.Add(new SealImage(image));
            return key;
        }

        /// <summary>
        /// 用证书锁的第一个印章给文件包签章，sealType 返回所用的签章类型。
        /// </summary>
        public bool SetSeal(string packagePath, UserType userType, ref SealType sealType)
        {
            ResultInfo<ICertificateAgency> agency = CertificateKeyAdapter.CreateAgency();
            // A missing key or package returns false before any file is touched, and sealType then
            // keeps the caller's value.
            if (!agency.CompletedSuccessfully || !File.Exists(packagePath))
                return false;
            string[] images = CertificateKeyAdapter.GetSealImages();
            // Sealing needs images[0], so a key without seal images fails here.
            if (images.Length == 0)
                return false;
            string source = CacheHelper.GetTempFilePath();
            string signed = CacheHelper.GetTempFilePath();
            try
            {
                using (ZipFileHelper zip = new ZipFileHelper(packagePath))
                {
                    File.WriteAllText(source, zip.ExtractTxtFileToString(MainFile), Encoding.UTF8);
                    // On a failed signature the package is left unwritten, and the finally block
                    // still deletes both temp files.
                    if (!agency.Content.SignatureDocument(source, signed).CompletedSuccessfully)
                        return false;
                    // Earlier seals are kept and the new one is appended, so sealing twice with
                    // one certificate leaves two entries.
                    XDocument doc = ReadSeals(zip);
                    doc.Root.Add(new XElement("Seal",
                        new XAttribute("CertSubject", agency.Content.GetSubject()),
                        new XAttribute("UserType", userType),
                        new XAttribute("SealType", SealType.Seal),
                        new XAttribute("Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                        new XElement("Image", images[0]),
                        new XElement("Signature", Convert.ToBase64String(File.ReadAllBytes(signed)))));
                    zip.SaveStringToFile(SignSealFile, doc.ToString());
                }
                sealType = SealType.Seal;
                return true;
            }
            finally
            {
                File.Delete(source);
                File.Delete(signed);
            }
        }

        /// <summary>
        /// 清除证书锁的证书主题的签章（调用方传的 certSubject 为空）。包中不再有签章时删去 SignSeal.xml。
        /// </summary>
        public ReturnValues DeleteSeal(string packagePath, string certSubject)
        {
            ReturnValues result = new ReturnValues();
            ResultInfo<ICertificateAgency> agency = CertificateKeyAdapter.CreateAgency();
            if (!agency.CompletedSuccessfully)
                return result;
            result.CertSubject = agency.Content.GetSubject();
            // A missing package still returns CertSubject, with IsSuccess and IsNone both false.
            if (!File.Exists(packagePath))
                return result;
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                XDocument doc = ReadSeals(zip);
                // ToList fixes the matches before removal, so the enumeration isn't changed while
                // it runs.
                var seals = doc.Root.Elements("Seal").Where(s => (string)s.Attribute("CertSubject") == result.CertSubject).ToList();
                seals.ForEach(s => s.Remove());
                result.IsSuccess = seals.Count > 0;
                // Example: three seals, two of them matching the subject: IsSuccess is true, one
                // seal is left so IsNone is false, and the entry is saved.
                result.IsNone = !doc.Root.Elements("Seal").Any();
                // When no seals are left, even when there were none before the call, the
                // SignSeal.xml entry is removed rather than saved with an empty root.
                if (result.IsNone)
                    zip.RemoveFile(SignSealFile);
                else if (result.IsSuccess)
                {
                    // When nothing matched and seals remain, the package is not rewritten.
                    zip.SaveStringToFile(SignSealFile, doc.ToString());
                }
            }
            return result;
        }

        internal static XDocument ReadSeals(ZipFileHelper zip)
        {
            string xml = zip.ExtractTxtFileToString(SignSealFile);
            // Blank or whitespace text gives a new empty SignSeals root, so Root is always usable;
            // malformed XML makes Parse throw.
            return string.IsNullOrWhiteSpace(xml) ? new XDocument(new XElement("SignSeals")) : XDocument.Parse(xml);
        }
    }
}
