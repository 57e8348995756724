/*
 * An inline span in a flow document that shows the seal images stored in a package's SignSeal.xml.
 * LoadImages rebuilds its children from the package: one 150x150 Image per matching Seal, with the
 * seal's CertSubject in Tag. DeleteImages later drops images by that Tag, so both methods must
 * agree on what Tag holds.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using Braridor.Doc.FileOperate;

namespace Braridor.Doc.SignSeal
{
    /// <summary>
    /// 文档中显示文件包签章图片的位置。
    /// </summary>
    public class SignSealSpan : Span
    {
        public SignSealSpan(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// 签章所在的文件包。
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 显示包中 userType 的签章；sealType 为 None 时不显示。
        /// </summary>
        public void LoadImages(SealType sealType, UserType userType)
        {
            // Cleared first, so a None call or a reload never leaves earlier images behind.
            Inlines.Clear();
            if (sealType == SealType.None)
                return;
            using (ZipFileHelper zip = new ZipFileHelper(FileName))
            {
                // UserType is compared as the enum's name string, the form SetSeal writes through
                // XAttribute.
                foreach (XElement seal in SignFiles.ReadSeals(zip).Root.Elements("Seal").Where(s => (string)s.Attribute("UserType") == userType.ToString()))
                {
                    Image img = new Image { Width = 150, Height = 150, Tag = (string)seal.Attribute("CertSubject") };
                    img.Source = SignSealHelper.GetSeal((string)seal.Element("Image"), true);
                    Inlines.Add(new InlineUIContainer(img));
                }
            }
        }

        /// <summary>
        /// 去掉 certSubject 的签章图片；isNone 时全部去掉。
        /// </summary>
        public void DeleteImages(string certSubject, bool isNone)
        {
            // ToList copies the inlines, so removing one inside the loop doesn't break the
            // enumeration.
            foreach (InlineUIContainer inline in Inlines.OfType<InlineUIContainer>().ToList())
            {
                Image img = inline.Child as Image;
                if (isNone || (img != null && (string)img.Tag == certSubject))
                    Inlines.Remove(inline);
            }
        }
    }
}
