// Stand-in for the USB certificate key device (the hardware token that holds the bidder's certificate,
// its private key and seal images). It serves a software certificate from a .pfx file instead:
// appSettings "CertificateKeyFile" names the .pfx (relative to the program folder or absolute),
// "CertificateKeyPassword" its password, and "CertificateKeySealFolder" a folder of seal images.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Bid.CertificateKey
{
	public static class UsbKey
	{
		public static string KeyFile { get; set; } = ConfigurationManager.AppSettings["CertificateKeyFile"];

		public static string Password { get; set; } = ConfigurationManager.AppSettings["CertificateKeyPassword"];

		public static string SealFolder { get; set; } = ConfigurationManager.AppSettings["CertificateKeySealFolder"];

		/// <summary>
		/// True when the key is "plugged in", i.e. the .pfx file exists.
		/// </summary>
		public static bool IsPresent
		{
			get { return !string.IsNullOrEmpty(KeyFile) && File.Exists(FullPath(KeyFile)); }
		}

		/// <summary>
		/// The certificates on the key that carry a private key.
		/// </summary>
		public static X509Certificate2Collection GetCertificates()
		{
			if (!IsPresent)
				throw new InvalidOperationException("未检测到证书锁，请插入证书锁。");
			var col = new X509Certificate2Collection();
			col.Import(FullPath(KeyFile), Password, X509KeyStorageFlags.Exportable);
			var result = new X509Certificate2Collection();
			foreach (var cert in col)
			{
				if (cert.HasPrivateKey)
					result.Add(cert);
			}
			return result;
		}

		/// <summary>
		/// The seal image files kept on the key.
		/// </summary>
		public static string[] GetSealImageFiles()
		{
			if (string.IsNullOrEmpty(SealFolder) || !Directory.Exists(FullPath(SealFolder)))
				return new string[0];
			string[] exts = { ".png", ".bmp", ".jpg", ".gif" };
			return Directory.GetFiles(FullPath(SealFolder)).Where(f => exts.Contains(Path.GetExtension(f).ToLower())).OrderBy(f => f).ToArray();
		}

		private static string FullPath(string path)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
		}
	}
}
