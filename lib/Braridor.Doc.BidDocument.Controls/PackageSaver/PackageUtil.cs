using Braridor.Doc.FileOperate;
using System;
using System.IO;

namespace Braridor.Doc.BidDocument.Controls.PackageSaver
{
    /// <summary>
    /// Package kind and seal state.
    /// Entry "bidtype" holds the side: "zb" for a tender file (Standerd), "tb" for a bid file (TED).
    /// Entry "packagetype" holds the EnumBidType name the package was last given; it tells an
    /// Online bid file (made from a downloaded tender file) from one made otherwise.
    /// Entry "SignSeal.xml" exists once the package carries a signature or seal.
    /// </summary>
    public static class PackageUtil
    {
        public const string BidTypeEntry = "bidtype";
        public const string PackageTypeEntry = "packagetype";
        public const string SignSealEntry = "SignSeal.xml";

        /// <summary>
        /// 文件包是否已签章
        /// </summary>
        public static bool CheckSignSeal(string packagePath)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                return zip.IsExistsFile(SignSealEntry);
            }
        }

        /// <summary>
        /// 文件包类型：招标文件为 Standerd，投标文件（含 Online）为 TED，其它为 Doc
        /// </summary>
        public static EnumBidType GetPackageType(string packagePath)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                string side = zip.IsExistsFile(BidTypeEntry) ? zip.ExtractTxtFileToString(BidTypeEntry) : null;
                side = (side ?? string.Empty).Trim().ToLower();
                if (side == "zb")
                    return EnumBidType.Standerd;
                if (side == "tb")
                    return EnumBidType.TED;
                return EnumBidType.Doc;
            }
        }

        /// <summary>
        /// 修改文件包类型
        /// </summary>
        public static void ChangePackageType(string packagePath, EnumBidType type)
        {
            using (ZipFileHelper zip = OpenExisting(packagePath))
            {
                switch (type)
                {
                    case EnumBidType.Standerd:
                        zip.SaveStringToFile(BidTypeEntry, "zb");
                        break;
                    case EnumBidType.TED:
                    case EnumBidType.Online:
                        zip.SaveStringToFile(BidTypeEntry, "tb");
                        break;
                    default:
                        if (zip.IsExistsFile(BidTypeEntry))
                            zip.RemoveFile(BidTypeEntry);
                        break;
                }
                zip.SaveStringToFile(PackageTypeEntry, type.ToString());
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
