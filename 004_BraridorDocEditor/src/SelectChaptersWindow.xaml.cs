/*
 * Lets the user choose which optional files of a package to keep. The constructor parses
 * mainall.xml from the package and adds one radio button per file element to the tree, skipping
 * sections typed "zb". Each button is tagged with its XML node. On OK, the nodes of enabled,
 * unchecked buttons are removed from xmlDocument in memory and isOK is set; the caller reads both
 * after the window closes. Nothing is written back to the package here.
 */
using Bid.Controls.Xpf;
using Braridor.Doc.FileOperate;
using Braridor.Doc.BidDocument.Controls;
using PackageSaver = Braridor.Doc.BidDocument.Controls.PackageSaver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// SelectChaptersWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectChaptersWindow : BidDXWindow
    {
        public void DragWindow(object sender, MouseButtonEventArgs args) { this.DragMove(); }
        public void CloseWindow(object sender, RoutedEventArgs args) { this.Close(); }

        /// <summary>
        /// 标书文件路径
        /// </summary>
        public string _packageFile { get; private set; }
        /// <summary>
        /// Parsed mainall.xml. ButtonOkClick edits it in place.
        /// </summary>
        public XDocument xmlDocument { get; private set; }
        /// <summary>
        /// True only after OK; Return and the close handler leave it false.
        /// </summary>
        public bool isOK { get; private set; }
        private SelectChaptersWindow()
        {
            isOK = false;
        }

        public SelectChaptersWindow(string packageFile)
        {
            InitializeComponent();
            _packageFile = packageFile;

            using (ZipFileHelper fileHelper = new ZipFileHelper(_packageFile))
            {
                string mainxml = fileHelper.ExtractTxtFileToString("mainall.xml");

                this.xmlDocument = XDocument.Parse(mainxml);

                PackageSaver.EnumBidType bidType;
                bidType = Enum.TryParse<PackageSaver.EnumBidType>(fileHelper.ExtractTxtFileToString("bidtype"), out bidType) ? bidType : PackageSaver.EnumBidType.Doc;

                // The projection is lazy, so attributes are read during the foreach below. A
                // missing cnname, name, identity or files element throws there. Files without
                // groupname all fall into a group literally named "false".
                var sections = this.xmlDocument.Descendants("section").Select(
                m => new
                {
                    //Lable 展示给用户看的
                    cnname = m.Attribute("cnname").Value,
                    //标段类型  场内，场外，全部 和投标场景有关系
                    Type = m.Attribute("bidtype") != null ? m.Attribute("bidtype").Value : "empty",

                    dataList = m.Element("files").Elements("file").Select(s => new
                    {
                        xmlnode = s,

                        cnname = s.Attribute("cnname").Value,
                        name = s.Attribute("name").Value,

                        isselect = s.Attribute("isselect") != null ? s.Attribute("isselect").Value : "false",

                        groupname = s.Attribute("groupname") != null ? s.Attribute("groupname").Value : "false",
                        identity = m.Attribute("identity").Value,
                    })
                });

                // Tracks whether the current radio group already has a checked button. For
                // example, in group A with two "true" files, only the first is checked. A
                // following "true" file in group B differs from oldgroup "A", so the flag resets
                // and that file is checked too.
                bool isExistSeleted = false;
                string oldgroup = string.Empty;

                foreach (var item in sections)
                {
                    //投标文件和资格预审文件中都有同名的标段，通过 type 区分
                    if (item.Type == "zb") //招标 tag can not seleted
                        continue;

                    foreach (var x in item.dataList)
                    {
                        RadioButton t = new RadioButton() { Content = x.cnname, GroupName = x.groupname, Tag = x.xmlnode };

                        if (!t.GroupName.Trim().Equals(oldgroup))
                            isExistSeleted = false;

                        // A "false" file is mandatory: removing its group name keeps it from
                        // unchecking others, and disabling it stops OK from removing its node.
                        if (x.isselect == "false")
                        {
                            t.GroupName = null;
                            t.IsEnabled = false;
                            t.IsChecked = true;
                        }

                        if ((x.isselect == "true") && !isExistSeleted)
                        {
                            isExistSeleted = true;
                            t.IsChecked = true;
                            oldgroup = t.GroupName;
                        }

                        // Every file becomes a top-level tree item; sections add no level.
                        TreeViewItem treeitem = new TreeViewItem() { Header = t };
                        this.treeView.Items.Add(treeitem);
                    }
                }
            }
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.treeView.Items)
            {
                var treeItem = item as TreeViewItem;
                if (treeItem != null)
                {
                    // IsChecked == false excludes null, and disabled mandatory files are never
                    // removed.
                    if ((treeItem.Header as RadioButton).IsChecked == false && (treeItem.Header as RadioButton).IsEnabled == true)
                    {
                        ((treeItem.Header as RadioButton).Tag as XNode).Remove();
                    }
                }
            }
            isOK = true;
            this.Close();
        }

        private void ButtonReturnClick(object sender, RoutedEventArgs e)
        {
            isOK = false;
            this.Close();
        }
    }
}
