using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;
using Braridor.Doc.SignSeal;
using System.IO;

namespace Braridor.Doc.BidDocument.Controls.PackageSaver
{
    /// <summary>
    /// Package kind and seal state.
    /// Entry "bidtype" holds the side: "zb" for a tender file (Standerd), "tb" for a bid file (TED).
    /// Entry "SignSeal.xml" exists once the package carries a signature or seal.
    /// </summary>
    public static class PackageUtil
    {
        /// <summary>
        /// 文件包是否已签章
        /// </summary>
        public static bool CheckSignSeal(string packagePath)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                return zip.IsExistsFile(SignFiles.SignSealFile);
            }
        }

        /// <summary>
        /// 文件包类型：招标文件为 Standerd，投标文件（含 Online）为 TED，其它为 Doc
        /// </summary>
        public static EnumBidType GetPackageType(string packagePath)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                string side = zip.ExtractTxtFileToString(DocumentHelper.BidTypeEntry).Trim().ToLower();
                if (side == "zb")
                    return EnumBidType.Standerd;
                if (side == "tb")
                    return EnumBidType.TED;
                return EnumBidType.Doc;
            }
        }

        /// <summary>
        /// 修改文件包类型（招标文件或投标文件）
        /// </summary>
        public static void ChangePackageType(string packagePath, EnumBidType type)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                zip.SaveStringToFile(DocumentHelper.BidTypeEntry, type == EnumBidType.Standerd ? "zb" : "tb");
            }
        }

        private static ZipFileHelper OpenExisting(string packagePath)
        {
            // ZipFileHelper makes a new package for a missing path; these calls only read or mark one.
            if (!File.Exists(packagePath))
                throw new FileNotFoundException("文件不存在。", packagePath);
            return new ZipFileHelper(packagePath);
        }
    }
}
