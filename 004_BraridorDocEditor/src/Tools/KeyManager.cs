/*
 * A single shared instance passes file signing on to CertificateHelper and file encryption on to
 * CfcaHelper, building both helpers once.
 */
using Bid.Library.CFCA;
using Bid.Library.Encrypt;
using System;

namespace Braridor.Doc.Editor.Tools
{
    public class KeyManager
    {
        private KeyManager()
        {
            cfHelper = new CertificateHelper();
            cfcaHelper = new CfcaHelper();
        }

        /// <summary>
        /// The default Lazy mode is thread-safe, so the private constructor runs at most once, on
        /// the first read of Instance.
        /// </summary>
        private static readonly Lazy<KeyManager> _instance = new Lazy<KeyManager>(() => new KeyManager());
        CertificateHelper cfHelper;
        CfcaHelper cfcaHelper;
        public static KeyManager Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        public void SignFile(string currentPath, string signPath)
        {
            cfHelper.SignFile(currentPath, signPath);
        }
        public void EncryptFile(string signPath, string encKey, int encMode, string newPath)
        {
            cfcaHelper.CFCA_EncryptFile(signPath, encKey, encMode, newPath);
        }
    }
}
