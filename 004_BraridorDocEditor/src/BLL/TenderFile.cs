/*
 * Turns a downloaded tender file into a working bid file. It copies the file byte for byte and
 * marks the copy's package type as Online. For non-template chapter bids it also removes each
 * chapter's BqPath entry from the copy's zip archive.
 */
using System.IO;
using Braridor.Doc.Helper;
using Braridor.Doc.BidDocument.Controls.PackageSaver;
using System.Collections.Generic;
using Braridor.Doc.FileOperate;

namespace Braridor.Doc.Editor.BLL
{
    class TenderFile
    {
        public static void MakeFileFromDownLoadFile(string zbfilePath, string tbFilePath)
        {
            // Both streams are closed before the package is modified, so the later helpers open a
            // fully written file. FileMode.Create overwrites an existing target.
            using (Stream source = new FileStream(zbfilePath, FileMode.Open, FileAccess.Read))
            {
                using (Stream destination = new FileStream(tbFilePath, FileMode.Create))
                {
                    source.CopyTo(destination);
                }
            }
            PackageUtil.ChangePackageType(tbFilePath, EnumBidType.Online);
            BqType bidType = DocumentHelper.GetPackageBqType(tbFilePath);
            if (bidType == BqType.NonTealplateChapterBid)
            {
                List<DocumentChapterInfo> lstChapter = DocumentHelper.GetBidChapters(tbFilePath);
                using (ZipFileHelper zip = new ZipFileHelper(tbFilePath))
                {
                    foreach (DocumentChapterInfo info in lstChapter)
                    {
                        string bqPath = info.BqPath;
                        // Only entries that the zip reports as present are removed, so a chapter
                        // without a stored file is skipped.
                        if (zip.IsExistsFile(bqPath))
                        {
                            zip.RemoveFile(bqPath);
                        }
                    }
                }
            }
        }
    }
}
