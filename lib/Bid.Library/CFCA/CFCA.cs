using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Bid.CertificateKey;
using Bid.Library.CA;

namespace Bid.Library.CFCA
{
	public static class CACertificate
	{
		/// <summary>
		/// The certificates on the certificate key (empty when no key is present), optionally only
		/// those for signing or only those for encryption.
		/// </summary>
		public static X509Certificate2Collection GetCertificateList(bool signatureOnly, bool encryptionOnly)
		{
			var result = new X509Certificate2Collection();
			if (!UsbKey.IsPresent)
				return result;
			foreach (var cert in UsbKey.GetCertificates())
			{
				var one = new X509Certificate2Collection(cert);
				if (signatureOnly && !Allows(one, KeyUsage.Signature))
					continue;
				if (encryptionOnly && !Allows(one, KeyUsage.Encryption))
					continue;
				result.Add(cert);
			}
			return result;
		}

		private static bool Allows(X509Certificate2Collection one, KeyUsage usage)
		{
			try
			{
				CAHelper.Find(one, usage);
				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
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
