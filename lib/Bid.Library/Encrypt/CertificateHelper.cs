using System;
using Bid.Library.CA;

namespace Bid.Library.Encrypt
{
	public class CertificateHelper
	{
		/// <summary>
		/// Signs the file with the certificate key's signature certificate into an attached PKCS#7 file.
		/// </summary>
		public void SignFile(string sourcePath, string signedPath)
		{
			var agency = Helper.Create(Issuer.CFCA);
			if (!agency.CompletedSuccessfully)
				throw agency.Exception;
			var result = agency.Content.SignatureDocument(sourcePath, signedPath);
			if (!result.CompletedSuccessfully)
				throw result.Exception;
		}
	}
}
