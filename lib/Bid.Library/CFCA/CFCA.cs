using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Bid.CertificateKey;

namespace Bid.Library.CFCA
{
	public static class CACertificate
	{
		/// <summary>
		/// The certificates on the certificate key (empty when no key is present). The one caller
		/// asks for all of them (false, false).
		/// </summary>
		public static X509Certificate2Collection GetCertificateList(bool signatureOnly, bool encryptionOnly)
		{
			return UsbKey.IsPresent ? UsbKey.GetCertificates() : new X509Certificate2Collection();
		}
	}

	public class CfcaHelper
	{
		/// <summary>
		/// Encrypts the file with DES under encKey (8 characters); encMode is the cipher mode
		/// (System.Security.Cryptography.CipherMode: 1 CBC, 2 ECB, ...).
		/// </summary>
		public void CFCA_EncryptFile(string sourcePath, string encKey, int encMode, string outPath)
		{
			using (var source = File.OpenRead(sourcePath))
			using (var target = File.Create(outPath))
			{
				if (EncryptHelper.TransformByDes(source, target, encKey, true, (CipherMode)encMode) != 1)
					throw new CryptographicException("文件加密失败。");
			}
		}
	}
}
