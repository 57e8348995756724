using System.Security.Cryptography.X509Certificates;

namespace Bid.Library.CA
{
	public enum Issuer
	{
		CFCA
	}

	public enum KeyUsage
	{
		Signature,
		Encryption
	}

	/// <summary>
	/// A certificate as the bid tools show it.
	/// </summary>
	public class Certificate
	{
		public Certificate(X509Certificate2 x509)
		{
			X509 = x509;
		}

		public X509Certificate2 X509 { get; private set; }

		/// <summary>
		/// The common name of the holder.
		/// </summary>
		public string CN
		{
			get { return X509.GetNameInfo(X509NameType.SimpleName, false); }
		}
	}

	/// <summary>
	/// Result of checking a signature; Certificate is the signer's.
	/// </summary>
	public class VerifyResult : ResultInfo
	{
		public VerifyResult(Certificate certificate)
		{
			Certificate = certificate;
		}

		public VerifyResult(System.Exception exception) : base(exception)
		{
		}

		public Certificate Certificate { get; private set; }
	}

	/// <summary>
	/// A certificate authority's certificate on the key: encrypts and decrypts short secrets,
	/// signs files as attached PKCS#7 (.p7s) and checks them.
	/// </summary>
	public interface ICertificateAgency
	{
		string GetSubject();

		ResultInfo<string> Encrypt(string plain);

		ResultInfo<string> Decrypt(string cipher);

		ResultInfo SignatureDocument(string sourceFile, string signedFile);

		ResultInfo VerifySignatureDocument(string signedFile, string targetFile);
	}
}
