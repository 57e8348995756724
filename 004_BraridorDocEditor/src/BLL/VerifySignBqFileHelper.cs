/*
 * Checks a signed file by calling the native CheckSignFile in SignUtils.dll through P/Invoke. The
 * public wrapper passes empty filter and signfile strings and a 1024-character buffer. It returns
 * the native result and copies the text that was written into the buffer back to signInfo.
 */
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace Braridor.Doc.Editor.BLL
{
    /// <summary>
    /// 验证签名后的工程造价文件的帮助类
    /// @"SignUtils.dll"
    /// </summary>
    public static class VerifySignBqFileHelper
    {
        /// <summary>
        /// ExactSpelling makes the loader look up only the exact name "CheckSignFile", with no A or
        /// W suffix.
        /// </summary>
        [DllImport("SignUtils.dll", EntryPoint = "CheckSignFile", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool CheckSignFile(string fileName,string filter,string signfile,ref int psn, StringBuilder signInfo, int signInfoSize);

        /// <summary>
        /// 检查签名文件
        /// </summary>
        /// <returns>true:合法;false:非法</returns>
        public static bool CheckSignFile(string fileName, ref string signInfo)
        {
            int psn = 0;
            StringBuilder info = new StringBuilder(1024);
            // The buffer capacity is passed as its size, so the native side gets at most 1024
            // characters of room; the value returned in psn is not used.
            bool result = CheckSignFile(fileName, "", "", ref psn, info, info.Capacity);
            signInfo = info.ToString();
            return result;
        }
    }
}
