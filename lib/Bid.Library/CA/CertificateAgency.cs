/*
 * Wraps the certificates read from the certificate key and does its cryptography with the CMS
 * classes. Encrypt and Decrypt carry UTF-8 text in a Base64 enveloped message, while
 * SignatureDocument and VerifySignatureDocument write and check attached signed files. Each
 * operation catches any exception and returns it inside a ResultInfo instead of throwing, so
 * callers must check CompletedSuccessfully. All operations share one collection, and CAHelper.Find
 * picks the certificate for encrypting or signing by the usage passed to it.
 */
using System;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Bid.Library.CA
{
	/// <summary>
	/// The certificates of the certificate key: the envelope (CMS) to the encryption certificate
	/// carries secrets, the signature certificate signs files as attached PKCS#7.
	/// </summary>
	public class CertificateAgency : ICertificateAgency
	{
		private readonly X509Certificate2Collection certificates;

		public CertificateAgency(X509Certificate2Collection certificates)
		{
			this.certificates = certificates;
		}

		internal X509Certificate2Collection Certificates
		{
			get { return certificates; }
		}

		public string GetSubject()
		{
			// An empty collection, such as the one returned when no key is present, makes this
			// indexer throw, and nothing here catches it.
			return certificates[0].Subject;
		}

		public ResultInfo<string> Encrypt(string plain)
		{
			try
			{
				var envelope = new EnvelopedCms(new ContentInfo(Encoding.UTF8.GetBytes(plain)));
				// Encrypting needs only the recipient certificate; decrypting later needs its
				// private key.
				envelope.Encrypt(new CmsRecipient(CAHelper.Find(certificates, KeyUsage.Encryption)));
				return new ResultInfo<string>(Convert.ToBase64String(envelope.Encode()));
			}
			catch (Exception ex)
			{
				return new ResultInfo<string>(ex);
			}
		}

		public ResultInfo<string> Decrypt(string cipher)
		{
			try
			{
				var envelope = new EnvelopedCms();
				envelope.Decode(Convert.FromBase64String(cipher));
				// The whole collection is passed so a recipient certificate matching the envelope
				// can be found in it.
				envelope.Decrypt(certificates);
				return new ResultInfo<string>(Encoding.UTF8.GetString(envelope.ContentInfo.Content));
			}
			catch (Exception ex)
			{
				return new ResultInfo<string>(ex);
			}
		}

		public ResultInfo SignatureDocument(string sourceFile, string signedFile)
		{
			try
			{
				// false makes the signature attached, so the encoded output holds the file content
				// itself, which verification later writes back out.
				var cms = new SignedCms(new ContentInfo(File.ReadAllBytes(sourceFile)), false);
				cms.ComputeSignature(new CmsSigner(CAHelper.Find(certificates, KeyUsage.Signature)));
				File.WriteAllBytes(signedFile, cms.Encode());
				return new ResultInfo();
			}
			catch (Exception ex)
			{
				return new ResultInfo(ex);
			}
		}

		public ResultInfo VerifySignatureDocument(string signedFile, string targetFile)
		{
			// The VerifyResult is returned as its base ResultInfo; callers that need the signer's
			// certificate call VerifyFileSignatureAttached directly.
			return VerifyFileSignatureAttached(signedFile, targetFile);
		}

		/// <summary>
		/// Checks the attached signature of a .p7s file and writes the signed content to outFile.
		/// </summary>
		public VerifyResult VerifyFileSignatureAttached(string p7sFile, string outFile)
		{
			try
			{
				var cms = new SignedCms();
				cms.Decode(File.ReadAllBytes(p7sFile));
				// true checks only the signature, not the certificate chain.
				cms.CheckSignature(true);
				File.WriteAllBytes(outFile, cms.ContentInfo.Content);
				// Only the first signer is reported; SignatureDocument adds exactly one.
				return new VerifyResult(new Certificate(cms.SignerInfos[0].Certificate));
			}
			catch (Exception ex)
			{
				return new VerifyResult(ex);
			}
		}
	}
}
