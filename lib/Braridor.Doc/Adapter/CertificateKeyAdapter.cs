/*
 * Creates a certificate agency for signature use, and reads every seal image file the USB key
 * reports, returning each as a Base64 string in the order listed.
 */
using System;
using System.IO;
using System.Linq;
using Bid.CertificateKey;
using Bid.Library;
using Bid.Library.CA;

namespace Braridor.Doc.Adapter
{
    /// <summary>
    /// 证书锁：签名证书与锁中的印章图片（Base64）。
    /// </summary>
    public static class CertificateKeyAdapter
    {
        public static ResultInfo<ICertificateAgency> CreateAgency()
        {
            return CAHelper.Create(KeyUsage.Signature);
        }

        public static string[] GetSealImages()
        {
            // Each file is read fully into memory, and a file that cannot be read throws out of
            // the whole call.
            return UsbKey.GetSealImageFiles().Select(f => Convert.ToBase64String(File.ReadAllBytes(f))).ToArray();
        }
    }
}
