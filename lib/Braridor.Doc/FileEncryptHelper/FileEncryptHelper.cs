/*
 * A singleton front over DocumentEncryptHelper for encrypted bid files. Decrypt turns a failed
 * result into the exception that result carries, and GetChapterName passes the envelope's section
 * name and project straight through.
 */
using Braridor.Doc.Helper;

namespace Braridor.Doc.FileEncryptHelper
{
    /// <summary>
    /// 加密投标文件（.p7s）的解密，失败时抛出异常
    /// </summary>
    public class FileEncryptHelper
    {
        private static readonly FileEncryptHelper instance = new FileEncryptHelper();

        private FileEncryptHelper()
        {
        }

        public static FileEncryptHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// key 为 null 时用插入的证书锁解密
        /// </summary>
        public void Decrypt(string src, string dest, string key)
        {
            var result = DocumentEncryptHelper.Decrypt(src, dest, key);
            // Failures surface only as the exception carried in the result, so a call that returns
            // means decryption succeeded.
            if (!result.CompletedSuccessfully)
                throw result.Exception;
        }

        /// <summary>
        /// 加密文件的标段名称和项目（名称）
        /// </summary>
        public void GetChapterName(string encryptedFile, out string chapterName, out string projectId)
        {
            DocumentEncryptHelper.GetEnvelopeInfo(encryptedFile, out chapterName, out projectId);
        }
    }
}
