using System;
using System.Security.Cryptography.X509Certificates;
using Bid.CertificateKey;

namespace Bid.Library.CA
{
	/// <summary>
	/// Makes certificate agencies from the certificate key.
	/// </summary>
	public static class Helper
	{
		public static ResultInfo<ICertificateAgency> Create(Issuer issuer)
		{
			return Create(issuer, null);
		}

		/// <summary>
		/// The agency of the key's certificates; with a subject (not empty), only when the key holds that subject's certificate.
		/// </summary>
		public static ResultInfo<ICertificateAgency> Create(Issuer issuer, string subject)
		{
			try
			{
				var certificates = UsbKey.GetCertificates();
				if (!string.IsNullOrEmpty(subject))
				{
					var found = new X509Certificate2Collection();
					foreach (var cert in certificates)
					{
						if (cert.Subject == subject)
							found.Add(cert);
					}
					certificates = found;
				}
				if (certificates.Count == 0)
					throw new InvalidOperationException("证书锁中没有找到证书。");
				return new ResultInfo<ICertificateAgency>(new CertificateAgency(certificates));
			}
			catch (Exception ex)
			{
				return new ResultInfo<ICertificateAgency>(ex);
			}
		}
	}

	public static class CAHelper
	{
		/// <summary>
		/// The agency of the key, which must hold a certificate for the usage.
		/// </summary>
		public static ResultInfo<ICertificateAgency> Create(KeyUsage usage)
		{
			var result = CreateCFCA();
			if (!result.CompletedSuccessfully)
				return new ResultInfo<ICertificateAgency>(result.Exception);
			try
			{
				Find(result.Content.Certificates, usage);
				return new ResultInfo<ICertificateAgency>(result.Content);
			}
			catch (Exception ex)
			{
				return new ResultInfo<ICertificateAgency>(ex);
			}
		}

		public static ResultInfo<CertificateAgency> CreateCFCA()
		{
			var result = Helper.Create(Issuer.CFCA);
			if (!result.CompletedSuccessfully)
				return new ResultInfo<CertificateAgency>(result.Exception);
			return new ResultInfo<CertificateAgency>((CertificateAgency)result.Content);
		}

		/// <summary>
		/// The first certificate whose key usage allows the usage (a certificate without the extension allows all).
		/// </summary>
		internal static X509Certificate2 Find(X509Certificate2Collection certificates, KeyUsage usage)
		{
			var flags = usage == KeyUsage.Signature
				? X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation
				: X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DataEncipherment;
			foreach (var cert in certificates)
			{
				var ext = cert.Extensions["2.5.29.15"] as X509KeyUsageExtension;
				if (ext == null || (ext.KeyUsages & flags) != 0)
					return cert;
			}
			throw new InvalidOperationException(usage == KeyUsage.Signature ? "证书锁中没有签名证书。" : "证书锁中没有加密证书。");
		}
	}
}
