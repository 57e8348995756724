/*
 * Shows personnel records from a downloaded credit data XML next to a tree built from a document
 * template, and copies a chosen person's or field group's values into the tender editor. Init
 * loads the template and data XML through DataAccess, keyed by the certificate number, and
 * BindTreeView turns the template's TENDERER_DOCUMENT group into tree items, filling repeating
 * groups with one child per EmployeeFullInfo record. Clicking an item rebuilds the mainSP panel
 * with labelled controls and records in mainSP.Tag what the panel holds. btnOk_Click reads those
 * controls back into XPath/value pairs and writes them through tenderEditor, so that property
 * needs a value before OK is pressed. DownLoadData refreshes the data through a download dialog
 * and then reruns Init and BindTreeView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ServiceModel;
using System.Windows.Threading;

using Braridor.Doc.DataService;
using Braridor.Doc.DataImport;
using Braridor.Doc.BidDocument.Controls;
using Braridor.Doc.DataImport.Control;
using Braridor.Doc.Editor.Common;
using Braridor.Doc.DataService.LockServiceReference;

using Bid.Framework.Xpf;
using Bid.Library;
using System.Windows.Media.Imaging;
using System.Windows.Media;


using Bid.Framework.Xpf.Model;
using Bid.Framework.Xpf.Grid.Service;
using System.Windows.Input;
using System.CodeDom;
using System.Configuration;
using Bid.Library.CFCA;
using System.Security.Cryptography.X509Certificates;
using System.Printing;
using MessageBox = System.Windows.MessageBox;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// personDataView.xaml 的交互逻辑
    /// </summary>
    public partial class PersonDataView : Window
    {
        /// <summary>
        /// Passed to DataAccess by Init. DownLoadData may replace it with the TestDN setting or
        /// with the first local certificate's subject.
        /// </summary>
        string SN = "";              //证书编号；
        /// <summary>
        /// Read by Init only when SN is empty, to point DataAccess at this zip file.
        /// </summary>
        public string filePath = "";

        /// <summary>
        /// Last tree item clicked, set at the start of newItem_MouseLeftButtonUp.
        /// </summary>
        TreeViewItem sder = null;
        /// <summary>
        /// True while mainSP holds the panel built for the field whose tag is flagTag. A click on a
        /// person item resets it, so the next field click rebuilds the panel.
        /// </summary>
        bool flag = false;
        /// <summary>
        /// Tag of the field that last built the panel, compared by reference to skip a rebuild when
        /// the same field is clicked again.
        /// </summary>
        TreeViewItemTag flagTag = null;

        /// <summary>
        /// Filled by GetLockService.
        /// </summary>
        LockRule rules;

        /// <summary>
        /// Recreated by every Init call. Also used to load rich text streams and passed to the
        /// tender editor's group writes.
        /// </summary>
        private DataAccess da = null;

        public XmlDocument Data
        {
            get;
            set;
        }

        /// <summary>
        /// Credit data read by Init and also published as the application property "DataXml". Its
        /// EmployeeFullInfo records feed the person items.
        /// </summary>
        public XmlDocument DataXml
        {
            get;
            set;
        }

        /// <summary>
        /// Template whose groups and fields shape the tree and supply the XPath of every write.
        /// </summary>
        public XmlDocument TemplateXml
        {
            get;
            set;
        }

        public BidEditor bidEditor
        {
            get;
            set;
        }

        /// <summary>
        /// Target of every write made by btnOk_Click.
        /// </summary>
        public TenderEditor tenderEditor
        {
            get;
            set;
        }

        /// <summary>
        ///  初始化；
        /// </summary>
        public PersonDataView(string sn)
        {
            InitializeComponent();
            this.SN = sn;
            // Loads the template and data XML only. The tree stays empty until BindTreeView is
            // called.
            this.Init();
        }
        /// <summary>
        /// Fetches the LockRule from the lock service, stores it in rules and in the application
        /// property "rules", and returns false on a null rule or on any exception. If the service
        /// call throws, the application property keeps whatever value it had before.
        /// </summary>
        public bool GetLockService()
        {
            try
            {
                BraridorServiceClient lockService = new BraridorServiceClient();
                rules = lockService.GetLockRule();
                Application.Current.Properties["rules"] = rules;
                if (rules == null)
                {
                    Application.Current.Properties["rules"] = null;
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh DataAccess for the current SN and reloads both documents, so any earlier
        /// DataXml is replaced.
        /// </summary>
        public void Init()
        {
            da = new DataAccess(SN);
            // The zip path override applies only when no certificate number is set and a path has
            // been given.
            if (filePath != "" && SN == "")
            {
                da.zipFileName = filePath;
            }
            //读取模板；
            TemplateXml = da.ReadTemplateXml();
            //读入资信库Xml；
            DataXml = da.ReadDataXml();
            Application.Current.Properties["DataXml"] = DataXml;
        }


        /// <summary>
        /// 绑定树；
        /// </summary>
        public void BindTreeView()
        {
            // An empty data document clears the shared property and warns the user, but the tree
            // is still built from the template.
            if (DataXml.InnerXml == "")
            {
                Application.Current.Properties["DataXml"] = null;
                AppClient.ShowMsg("您还没有获取最新资信数据，所以没有系统的资信数据。");
            }
            // Without a template the method returns before clearing, so the existing tree items
            // stay in place.
            if (TemplateXml == null)
            {
                return;
            }
            treeView.Items.Clear();

            // Only a TENDERER_DOCUMENT group directly under body is used. If there is none, the
            // root is still added, with no header.
            XmlNodeList xNodes = TemplateXml.SelectNodes("//body/group[@dbidentify='TENDERER_DOCUMENT']");

            //创建根节点；
            TreeViewItem root = new TreeViewItem() { Name = "root" };
            if (xNodes.Count > 0)
            {
                var sp = GetTreeViewItemHeader(true, "人员信息数据");
                root.Header = sp;
            }

            foreach (XmlNode item in xNodes)
            {
                if (item.LocalName == "group" && item.NodeType == XmlNodeType.Element)
                {
                    ForChildNode(item, root);
                }
            }

            root.IsExpanded = true;
            treeView.Items.Add(root);
        }


        /// <summary>
        /// 遍历子节点；
        /// </summary>
        /// <param name="item"></param>
        /// <param name="FatherItem"></param>
        private void ForChildNode(XmlNode item, TreeViewItem FatherItem)
        {
            TreeViewItem treeviewitem;
            // A group with cnname 投标文件 gets no tree item of its own, so its children attach
            // straight to FatherItem. Any other group is added with its subtree by
            // TreeViewItemAdd. A group without a cnname attribute throws here.
            if (item.Attributes["cnname"].Value == "投标文件")
            {
                treeviewitem = FatherItem;
            }
            else
            {
                treeviewitem = TreeViewItemAdd(item, FatherItem);
            }
            // After the group is added, only its element child groups that have children and whose
            // cnname contains 管理机构组成 are recursed into, under the item just chosen.
            if (item.ChildNodes.Count > 0 && item.LocalName == "group" && item.NodeType == XmlNodeType.Element)
            {
                foreach (XmlNode cItem in item.ChildNodes)
                {
                    if (cItem.ChildNodes.Count > 0 && cItem.LocalName == "group" && cItem.NodeType == XmlNodeType.Element)
                    {
                        if (cItem.Attributes["cnname"].Value.Contains("管理机构组成"))
                            ForChildNode(cItem, treeviewitem);
                    }
                }
            }
        }

        /// <summary>
        /// 添加节点；
        /// </summary>
        /// <param name="item">xml节点</param>
        /// <param name="treeviewitem">父节点</param>
        /// <returns>返回本身；</returns>
        private TreeViewItem TreeViewItemAdd(XmlNode item, TreeViewItem treeviewitem)
        {
            // Text, comment and other non-element nodes add nothing and hand back the parent
            // unchanged.
            if (item.NodeType != XmlNodeType.Element)
            {
                return treeviewitem;
            }
            string xpath = "";
            // The tag's XPath extends the parent's XPath by this node's dbidentify. The root item
            // has no tag, so it starts from "". For example, parent "/A" and dbidentify "B" give
            // "/A/B". The dbidentify and isrepeat attributes are required, and isrepeat must parse
            // as a boolean. dbtype defaults to "string".
            if (treeviewitem.Tag as TreeViewItemTag != null)
            {
                xpath = (treeviewitem.Tag as TreeViewItemTag).XPath;
            }

            TreeViewItemTag tag = new TreeViewItemTag()
            {
                XPath = xpath + "/" + item.Attributes["dbidentify"].Value,
                IsRepeat = Convert.ToBoolean(item.Attributes["isrepeat"].Value),
                NodeName = item.Name,
                DbType = item.Attributes["dbtype"] == null ? "string" : item.Attributes["dbtype"].Value
            };
            TreeViewItem newItem = new TreeViewItem();
            var sp = GetTreeViewItemHeader(true, item.Attributes["cnname"].Value);
            newItem.Header = sp;
            newItem.Tag = tag;
            newItem.MouseLeftButtonUp += new MouseButtonEventHandler(newItem_MouseLeftButtonUp);
            // The TENDERER_DOCUMENT item is only expanded here. Its child groups are added by
            // ForChildNode.
            if (item.Attributes["dbidentify"].Value == "TENDERER_DOCUMENT")
            {
                newItem.IsExpanded = true;
            }
            else
            {
                // Repeating groups take their children from the person records in DataXml. Other
                // groups recurse over their template children, where field elements become leaf
                // items whose NodeName is "field".
                if (tag.IsRepeat)
                {
                    BindAllChild(newItem);
                }
                else
                {
                    foreach (XmlNode citem in item.ChildNodes)
                    {
                        TreeViewItemAdd(citem, newItem);
                    }
                }
            }
            treeviewitem.Items.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Adds one child per EmployeeFullInfo record in the CreditModule data contract namespace.
        /// If there are no records, it adds a single placeholder item instead.
        /// </summary>
        private void BindAllChild(TreeViewItem ParentItem)
        {
            TreeViewItemTag tag = ParentItem.Tag as TreeViewItemTag;
            // Only used by the placeholder branch, to find the template group to copy.
            string XPath2 = ConvertXpath.CovertToGroupXPath(tag.XPath);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(DataXml.NameTable);
            nsmgr.AddNamespace("a", "http://schemas.datacontract.org/2004/07/CreditModule");


            //绑定资信数据中的数据信息；
            XmlNodeList xmlnodes = DataXml.SelectNodes("//a:EmployeeFullInfo", nsmgr);
            int i = 0;
            foreach (XmlNode item in xmlnodes)
            {
                TreeViewItem citem = new TreeViewItem();

                // Every record must have TrueName and IdCard elements, otherwise Item(0) is null
                // and this throws. Spaces are stripped from both values.
                string n1 = item.SelectNodes("a:TrueName", nsmgr).Item(0).InnerText.Replace(" ", "");
                string n2 = item.SelectNodes("a:IdCard", nsmgr).Item(0).InnerText.Replace(" ", "");
                // Pads with ideographic spaces so that names of two to four characters all reach
                // five, which lines up the ID numbers. For example, a two-character name gets
                // three spaces. Other lengths are left as they are.
                if (n1.Length == 2) n1 += "　　　";
                if (n1.Length == 3) n1 += "　　";
                if (n1.Length == 4) n1 += "　";
                var sp = GetTreeViewItemHeader(false, n1 + "(" + n2 + ")");

                // The same tag object is shared by the parent item and every child header. Each
                // pass overwrites DbType, so after three records it holds "2".
                tag.DbType = i.ToString();
                i++;

                sp.Tag = tag;
                citem.Header = sp;
                // The record node itself becomes the Tag. This is how the click handler tells
                // person items, which do not carry a TreeViewItemTag, apart from template items.
                citem.Tag = item;
                citem.MouseLeftButtonUp += new MouseButtonEventHandler(newItem_MouseLeftButtonUp);
                ParentItem.Items.Add(citem);
            }

            //如果没有任何数据，则显示一个空白的；
            if (xmlnodes.Count == 0)
            {
                // Builds a detached group element named after the last XPath segment. Its content
                // is copied from each matching template node, and the last match wins.
                XmlNodeList xNodes = TemplateXml.SelectNodes(XPath2);
                XmlNode member = DataXml.CreateElement("group");
                XmlAttribute attr = DataXml.CreateAttribute("dbidentify");

                //截取最后一个名称
                attr.Value = tag.XPath.Substring(tag.XPath.LastIndexOf("/") + 1);
                member.Attributes.Append(attr);
                foreach (XmlNode xn in xNodes)
                {
                    member.InnerXml = xn.InnerXml;
                }
                TreeViewItem citem = new TreeViewItem();

                // The header is a plain TextBlock rather than a StackPanel. The click handler
                // detects 空数据项 in it and stops there.
                TextBlock txt = new TextBlock() { Text = "<空数据项>" };

                tag.DbType = "0";
                txt.Tag = tag;
                citem.Header = txt;
                citem.Tag = member;
                citem.MouseLeftButtonUp += new MouseButtonEventHandler(newItem_MouseLeftButtonUp);
                ParentItem.Items.Add(citem);
            }
        }




        /// <summary>
        /// Attached to every tree item. It either shows a field group's values when a field is
        /// clicked or a person's details when a person item is clicked, and leaves the result in
        /// mainSP with mainSP.Tag describing it.
        /// </summary>
        void newItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each click first disables OK and hides the hint text. Only the combo box handler
            // enables them again.
            ButtonEnable(false);
            TextBlockVisi(Visibility.Collapsed);

            sder = sender as TreeViewItem;

            if (sder.Header is TextBlock)
            {
                //如果没有添加数据。则提示；
                if ((sder.Header as TextBlock).Text.Contains("空数据项"))
                {
                    AppClient.ShowMsg("请更新数据。");
                    return;
                }
            }

            int i = 0;
            string text;

            // Template items carry a TreeViewItemTag, and only field leaves act on a click. Person
            // and placeholder items carry an XmlNode and go to the else branch.
            if (sder.Tag is TreeViewItemTag)
            {
                if ((sder.Tag as TreeViewItemTag).NodeName == "field")
                {
                    #region 显示单个数据项
                    // The header's second child is the caption TextBlock. It is used after the
                    // rebuild to focus the matching row.
                    text = ((sder.Header as StackPanel).Children[1] as TextBlock).Text;
                    if (!flag || (sder.Tag as TreeViewItemTag) != flagTag)
                    {
                        mainSP.Children.Clear();
                        // The parent group's tag becomes mainSP.Tag, which tells btnOk_Click to
                        // write field by field under that group's XPath.
                        mainSP.Tag = (sder.Parent as TreeViewItem).Tag;

                        flag = true;
                        flagTag = sder.Tag as TreeViewItemTag;
                        // Builds one row for each sibling field of the clicked one, not only the
                        // clicked field.
                        foreach (TreeViewItem it in (sder.Parent as TreeViewItem).Items)
                        {
                            TreeViewItemTag ntag = it.Tag as TreeViewItemTag;
                            string cypath = ConvertXpath.CovertToGroupFieldXPath(ntag.XPath);
                            XmlNodeList xn = DataXml.SelectNodes(cypath);
                            string cvalue = "";
                            string cDBIdentify = ntag.XPath.Substring(ntag.XPath.LastIndexOf("/") + 1);
                            // A field with no match in DataXml shows an empty value.
                            if (xn.Count > 0)
                            {
                                cvalue = xn.Item(0).InnerText;
                            }

                            StackPanel tsp = new StackPanel();
                            // Rows are striped in pairs. i = 0 and 1 stay plain, 2 and 3 get
                            // GridStyle, 4 and 5 are plain again, and so on.
                            int cc = i / 2;
                            if (cc % 2 == 1)
                            {
                                tsp.Style = this.FindResource("GridStyle") as Style;
                            }
                            i++;

                            tsp.Children.Add(new Label() { Content = ((it.Header as StackPanel).Children[1] as TextBlock).Text, Margin = new Thickness(5, 5, 5, 0), Style = this.FindResource("LabelText") as Style });
                            if (isRichTextBox(cDBIdentify))
                            {
                                RichTextBox richText = new RichTextBox() { MinWidth = 500, MinHeight = 300, Tag = new DataXmlAttributes() { DBIdentify = cDBIdentify, DBType = "richtextbox" } };
                                string value = cvalue;

                                //设置值；
                                string ccpath = (mainSP.Tag as TreeViewItemTag).XPath;
                                string ngroupname = ccpath.Substring(ccpath.LastIndexOf("/") + 1);

                               // A non-empty value names an entry stored under "TxtFiles". Two
                               // empty sections are added so that a range between them exists to
                               // load the XamlPackage into. Nothing is loaded when LoadSteam
                               // returns false.
                               if (value.Trim() != "")
                               {
                                    //添加附件
                                    richText.Document.Blocks.Add(new Section());
                                    richText.Document.Blocks.Add(new Section());
                                    TextRange range = new TextRange(richText.Document.Blocks.FirstBlock.ElementEnd, richText.Document.Blocks.LastBlock.ElementStart);

                                    using (System.IO.Stream stream = new System.IO.MemoryStream())
                                    {
                                        if (da.LoadSteam("TxtFiles", value, stream))
                                        {
                                            stream.Position = 0;

                                            range.Load(stream, DataFormats.XamlPackage);
                                        }
                                    }
                                }

                                tsp.Children.Add(richText);

                                // This read-only box keeps the raw stored value as the row's third
                                // child. btnOk_Click writes that text, not the rich text content.
                                tsp.Children.Add(new TextBox()
                                {
                                    Text = value,
                                    IsReadOnly = true,

                                });
                            }
                            else
                            {
                                tsp.Children.Add(new TextBox()
                                {
                                    Tag = new DataXmlAttributes() { DBIdentify = cDBIdentify, DBType = (it.Tag as TreeViewItemTag).DbType },
                                    Text = cvalue,
                                    MinWidth = 500,
                                    Style = this.FindResource("TextBoxStyle") as Style,
                                    IsReadOnly = true
                                });

                            }
                            mainSP.Children.Add(tsp);
                        }
                    }

                    // Focuses the row whose label equals the clicked field's caption. This assumes
                    // each mainSP child is a StackPanel with a Label first, which holds for both
                    // panel layouts built here.
                    foreach (StackPanel stack in mainSP.Children)
                    {
                        if ((stack.Children[0] as Label).Content.ToString() == text)
                        {
                            if (stack.Children[1] is TextBox)
                            {
                                (stack.Children[1] as TextBox).Focus();
                            }
                            if (stack.Children[1] is RichTextBox)
                            {
                                (stack.Children[1] as RichTextBox).Focus();
                            }
                        }
                    }
                    #endregion
                }
            }
            else
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(DataXml.NameTable);
                nsmgr.AddNamespace("a", "http://schemas.datacontract.org/2004/07/CreditModule");

                // Clearing flag makes the next field click rebuild its panel, since this branch
                // replaces mainSP's contents.
                flag = false;
                mainSP.Children.Clear();
                // Storing the tree item itself, rather than a TreeViewItemTag, switches
                // btnOk_Click to the person path, which reads the item's colour and its parent's
                // tag.
                mainSP.Tag = sder;
                XmlNode item = sder.Tag as XmlNode;
                string TrueName = GetValue(item, "a:TrueName", "");//显示名称
                string IdCard = GetValue(item, "a:IdCard", "");//身份证 
                //年龄
                string Age = "";
                DateTime birthDay;
                // Birthdate is read directly rather than through GetValue, so a missing element
                // throws. Age is whole days divided by 365, so 3650 days gives 10.
                if (DateTime.TryParse(item.SelectNodes("a:Birthdate", nsmgr).Item(0).InnerText, out birthDay))
                {
                    Age = ((DateTime.Now - birthDay).Days / 365).ToString();
                }

                //文化程度(学历)
                string EducationName = GetValue(item, "a:EducationName", "");
                //证书
                string CertificateName = GetValue(item, "a:QualificationInfo/a:MyCertificateBaseInfo", "a:CertificateName");//职称
                string CertLevel = GetValue(item, "a:QualificationInfo/a:MyCertificateBaseInfo", "a:Level");
                string CertNO = GetValue(item, "a:QualificationInfo/a:MyCertificateBaseInfo", "a:NO");

                //专业
                string Major = GetValue(item, "a:Major", "");
                //毕业学校
                string School = GetValue(item, "a:School", "");
                string IndustryDate = GetValue(item, "a:IndustryDate", "");
                // Keeps the first ten characters, so "2005-07-01T00:00:00" becomes "2005-07-01".
                // The "/" that GetValue returns for a missing value stays as it is.
                string GraduateDate = IndustryDate.Length > 10 ? IndustryDate.Substring(0, 10) : IndustryDate;

                // istextbox is false, so this row is the position combo box. Its OK button state
                // follows the selection.
                i = AddStackPanelItem("职务", IdCard, "MEMBER_POSITION", "string", i, true, false, item);//职务
                i = AddStackPanelItem("姓名", TrueName, "MEMBER_NAME", "string", i);
                i = AddStackPanelItem("身份证号", IdCard, "IDCARD", "string", i, true);
                i = AddStackPanelItem("年龄", Age, "AGE", "string", i);
                // Rows passing isreadonly false can be edited before they are written.
                i = AddStackPanelItem("学历", EducationName, "EDUCATION_BACKGROUND", "string", i, false);
                i = AddStackPanelItem("职称", CertificateName, "MEMBER_TITLE", "string", i, false);
                i = AddStackPanelItem("证书名称", CertificateName , "CERTIFICATE_NAME", "string", i, false);
                i = AddStackPanelItem("级别", CertLevel, "PERSON_LEVEL", "string", i, false);
                i = AddStackPanelItem("证号", CertNO, "CERTIFICATE_CODE", "string", i, false);
                i = AddStackPanelItem("毕业年份", GraduateDate, "YEAR_GRADUATION", "string", i, false);
                i = AddStackPanelItem("毕业学校", School, "SCHOOL", "string", i, false);
                i = AddStackPanelItem("专业", Major, "PROFESSIONAL", "string", i, false);
                // These rows always start as the placeholder "/".
                i = AddStackPanelItem("养老保险", "/", "PENSION_INSURANCE", "string", i, false);
                i = AddStackPanelItem("描述", "/", "ATTMIAOSHU", "string", i, false);
                i = AddStackPanelItem("备注", "/", "REMARK", "string", i, false);




                //技术负责人
                i = AddStackPanelItem("姓名", TrueName, "NAME", "string", i, true, true, null, false);//技术负责人姓名

                //技术负责人职称
                i = AddStackPanelItem("职称", CertificateName, "TECHNICAL_POST", "string", i, false, true, null, false);

            }
            // Marks the event handled so that ancestor items, which carry the same handler, do not
            // process the bubbled click. The early return above leaves it unhandled.
            e.Handled = true;

        }

        /// <summary>
        /// 获取xml节点的值
        /// </summary>
        /// <param name="xmlNode">xml的node</param>
        /// <param name="first">遍历节点名</param>
        /// <param name="second">有第三个节点则为遍历第二个的节点名</param>
        /// <returns></returns>
        private string GetValue(XmlNode xmlNode,string first,string second)
        {
            // Returns the inner text of first, or of second inside the first match of first. A
            // missing node makes Item(0) null, and that exception is swallowed, so the default "/"
            // is returned. Whitespace-only text also becomes "/".
            string vlues = "/";
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(DataXml.NameTable);
            nsmgr.AddNamespace("a", "http://schemas.datacontract.org/2004/07/CreditModule");
            try
            {
                if (second == "")
                {
                    vlues = xmlNode.SelectNodes(first, nsmgr).Item(0).InnerText;
                }
                else
                {
                    vlues = xmlNode.SelectNodes(first, nsmgr).Item(0).SelectNodes(second, nsmgr).Item(0).InnerText;
                }
            }
            catch
            {
                
            }
            return vlues.Trim() == "" ? "/" : vlues;
        }

        /// <summary>
        /// 添加stackpanel子集
        /// </summary>
        /// <param name="title">显示名称</param>
        /// <param name="value">显示值</param>
        /// <param name="dbidentify">英文标识符</param>
        /// <param name="dbtype">数据类型  string等</param>
        /// <param name="index">下标，用于奇偶数显示不同样式</param>
        /// <param name="isreadonly">是否只读</param>
        /// <param name="istextbox">是否为text类型</param>
        /// <param name="xmlNode">可以为null</param>
        /// <param name="isvisible">是否显示</param>
        /// <returns></returns>
        private int AddStackPanelItem(string title, string value, string dbidentify, string dbtype, int index, bool isreadonly = true,bool istextbox = true, XmlNode xmlNode=null,bool isvisible = true)
        {
            // Appends one row to mainSP and returns index + 1, which lets callers chain the
            // running stripe counter.
            StackPanel sp = new StackPanel() { Margin = new Thickness(0, 0, 10, 0) };
            if (!isvisible)
            {
                sp.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Same paired striping as the field panel: counters 2 and 3 get GridStyle, 0, 1, 4 and
            // 5 do not.
            int c = index / 2;
            if (c % 2 == 1)
            {
                sp.Style = this.FindResource("GridStyle") as Style;
            }
            index++;

            sp.Children.Add(new Label() { Content = title, Margin = new Thickness(5), Style = this.FindResource("LabelText") as Style });
            if (istextbox)
            {
                TextBox tb = new TextBox()
                {
                    Tag = new DataXmlAttributes() { DBIdentify = dbidentify, DBType = dbtype },
                    Text = value,
                    MinWidth = 200,
                    Margin = new Thickness(0, 2, 0, 10),
                    Style = this.FindResource("TextBoxStyle") as Style,
                    IsReadOnly=isreadonly
                };
                sp.Children.Add(tb);
            }
            else
            {
                // The combo box row ignores value and isreadonly. The four role entries carry Tag
                // "1", while the prompt and 其他 carry no Tag.
                ComboBox cbb = new ComboBox()
                {
                    Width = 200,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Tag = new DataXmlAttributes() { DBIdentify = dbidentify, DBType = dbtype }
                };
                cbb.Items.Add(new ComboBoxItem() { Content = "请选择职位类型..." });
                cbb.Items.Add(new ComboBoxItem() { Content = "项目经理" ,Tag="1"});
                cbb.Items.Add(new ComboBoxItem() { Content = "技术负责人", Tag = "1" });
                cbb.Items.Add(new ComboBoxItem() { Content = "总监", Tag = "1" });
                cbb.Items.Add(new ComboBoxItem() { Content = "专监", Tag = "1" });
                cbb.Items.Add(new ComboBoxItem() { Content = "其他" });
                cbb.SelectedIndex = 0;
                cbb.SelectionChanged += new SelectionChangedEventHandler(cb_SelectionChanged);
                sp.Children.Add(cbb);

            }

            mainSP.Children.Add(sp);
            return index;
        }

        private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = sender as ComboBox;
            ButtonEnable(false);
            TextBlockVisi(Visibility.Collapsed);
            // Entries 1 to 4 are checked by their Tag. A Tag of "0" would keep OK disabled and
            // show txtOk, and any other Tag enables OK. Entry 5, 其他, enables OK directly.
            if (c.SelectedIndex > 0 && c.SelectedIndex < 5)
            {
                string idt = (c.SelectedItem as ComboBoxItem).Tag.ToString();
                if (idt == "0")
                {
                    ButtonEnable(false);
                    TextBlockVisi(Visibility.Visible);
                }
                else{
                    ButtonEnable(true);
                    TextBlockVisi(Visibility.Collapsed);
                }
            }
            else
            {
                ButtonEnable(true);
            }
            // The prompt entry at index 0 always leaves OK disabled. Exceptions are swallowed.
            try { if (c.SelectedIndex == 0)btnOk.IsEnabled = false; }
            catch { }

        }

        private void ButtonEnable(bool b)
        {
            // Any exception from the assignment is swallowed.
            try { btnOk.IsEnabled = b; }
            catch { }

        }
        private void TextBlockVisi(Visibility v)
        {
            // Any exception from the assignment is swallowed.
            try { txtOk.Visibility = v; }
            catch { }

        }


        /// <summary>
        /// 是否是富文本
        /// </summary>
        /// <param name="xpath"></param>
        /// <returns></returns>
        private bool isRichTextBox(string xpath)
        {
            // Identifiers are listed comma-terminated. The trimmed id plus "," must appear in the
            // list, so "QTXIANGGUAN" matches.
            string identify = "YYZZFBJZMCLIAO,ZZAQXKZSD,QTXIANGGUAN,";
            if (identify.Contains(xpath.Trim() + ","))
            {
                return true;
            }
            return false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Nothing has been shown yet, so there is nothing to write.
            if (mainSP.Tag == null) return;
            //查看是否是单一数据项；
            if (mainSP.Tag is TreeViewItemTag)
            {
                #region
                TreeViewItemTag tag = mainSP.Tag as TreeViewItemTag;

                // The last segment of the group XPath picks the write strategy.
                string strVal = tag.XPath.Substring(tag.XPath.LastIndexOf("/") + 1);

                // This group is written in one batch through SetUiGroupXPathValue. Rich text rows
                // contribute the raw value from their third child.
                if (strVal == "TBRJBQKBIAO")
                {
                    //批量处理组信息；
                    List<XPathValue> lov = new List<XPathValue>();
                    foreach (var item in mainSP.Children)
                    {
                        UIElement ui = (UIElement)item;

                        if ((ui as StackPanel).Children[1] is RichTextBox)
                        {
                            #region 富文本
                            //此控件中有Tag信息；
                            RichTextBox rc = (ui as StackPanel).Children[1] as RichTextBox;
                            DataXmlAttributes attr = rc.Tag as DataXmlAttributes;

                            string xpath = tag.XPath + "/" + attr.DBIdentify;
                            string value = ((ui as StackPanel).Children[2] as TextBox).Text;
                            string dbtype = attr.DBType;

                            XPathValue xv = new XPathValue() { XPath = xpath, Value = value, Explain = dbtype };

                            lov.Add(xv);
                            #endregion
                        }
                        else
                        {
                            //此控件中有Tag信息；
                            TextBox tb = (ui as StackPanel).Children[1] as TextBox;
                            DataXmlAttributes attr = tb.Tag as DataXmlAttributes;

                            string xpath = tag.XPath + "/" + attr.DBIdentify;
                            string value = tb.Text;
                            string dbtype = attr.DBType;

                            XPathValue xv = new XPathValue() { XPath = xpath, Value = value, Explain = dbtype };

                            lov.Add(xv);
                        }

                    }
                    if (lov.Count > 0)
                    {
                        tenderEditor.SetUiGroupXPathValue(tag.XPath, lov, da);
                    }
                }
                else
                {
                    // Other groups are written row by row. The dbtype chooses between a date
                    // write, a rich text write against the group XPath, and a plain string write.
                    foreach (var item in mainSP.Children)
                    {
                        UIElement ui = (UIElement)item;

                        if ((ui as StackPanel).Children[1] is TextBox)
                        {
                            //此控件中有Tag信息；
                            TextBox tb = (ui as StackPanel).Children[1] as TextBox;
                            DataXmlAttributes attr = tb.Tag as DataXmlAttributes;

                            string xpath = tag.XPath + "/" + attr.DBIdentify;
                            string value = tb.Text;
                            string dbtype = attr.DBType;
                            if (dbtype == "datetime")
                            {
                                DateTime time;
                                // If parsing fails, time is left at DateTime.MinValue, and that
                                // value is still written.
                                DateTime.TryParse(value, out time);
                                tenderEditor.SetUiXPathValue(xpath, time);
                            }
                            else if (dbtype == "richtextbox")
                            {
                                tenderEditor.SetUiRichTextBoxPathValue(tag.XPath, value, da);
                            }
                            else
                            {
                                tenderEditor.SetUiXPathValue(xpath, value);
                            }
                        }
                        else
                        {
                            // Rows whose second child is a RichTextBox write the raw stored value
                            // against the group XPath.
                            RichTextBox rc = (ui as StackPanel).Children[1] as RichTextBox;
                            DataXmlAttributes attr = rc.Tag as DataXmlAttributes;

                            string xpath = tag.XPath + "/" + attr.DBIdentify;
                            string value = (((ui as StackPanel).Children[2] as TextBox).Text);
                            string dbtype = attr.DBType;
                            tenderEditor.SetUiRichTextBoxPathValue(tag.XPath, value, da);

                        }
                    }
                }


                #endregion
            }
            else
            {
                // A red item has been written before, so the user must confirm before it is added
                // again.
                if ((mainSP.Tag as TreeViewItem).Foreground == System.Windows.Media.Brushes.Red)
                {
                    if (AppClient.ShowMsg("此项已添加过，确认再次添加？", "提示消息", MessageBoxButton.YesNo) == MessageBoxResult.No)
                        return;
                }

                #region
                // Person items sit under their repeating group, and that group's tag supplies the
                // target XPath.
                TreeViewItemTag tag = ((mainSP.Tag as TreeViewItem).Parent as TreeViewItem).Tag as TreeViewItemTag;

                // Each row goes into both lists. With group XPath "/P" and identifier MEMBER_NAME,
                // the targets are "/TENDERER_DOCUMENT/P/MEMBER_NAME" and
                // "/TENDERER_DOCUMENT/TECHNICAL_LEADER/MEMBER_NAME".
                List<XPathValue> lov = new List<XPathValue>();//团队人员表
                List<XPathValue> lov2 = new List<XPathValue>();//技术负责人表
                foreach (var item in mainSP.Children)
                {
                    UIElement ui = (UIElement)item;
                    if ((ui as StackPanel).Children[1] is TextBox)
                    {
                        //此控件中有Tag信息；
                        TextBox tb = (ui as StackPanel).Children[1] as TextBox;
                        DataXmlAttributes attr = tb.Tag as DataXmlAttributes;

                        string xpath = "/TENDERER_DOCUMENT" + tag.XPath + "/" + attr.DBIdentify;
                        string xpath2 = "/TENDERER_DOCUMENT" + "/TECHNICAL_LEADER" +  "/" + attr.DBIdentify;
                        string value = tb.Text;
                        string dbtype = attr.DBType;

                        XPathValue xv = new XPathValue() { XPath = xpath, Value = value, Explain = dbtype };
                        lov.Add(xv);
                        xv = new XPathValue() { XPath = xpath2, Value = value, Explain = dbtype };
                        lov2.Add(xv);
                    }
                    else
                    {
                        ComboBox tb = (ui as StackPanel).Children[1] as ComboBox;
                        DataXmlAttributes attr = tb.Tag as DataXmlAttributes;

                        string xpath = "/TENDERER_DOCUMENT" + tag.XPath + "/" + attr.DBIdentify;
                        string xpath2 = "/TENDERER_DOCUMENT" + "/TECHNICAL_LEADER" + "/" + attr.DBIdentify;
                        // For a non-editable combo box, Text is the content of the selected entry.
                        string value = tb.Text;
                        string dbtype = attr.DBType;

                        XPathValue xv = new XPathValue() { XPath = xpath, Value = value, Explain = dbtype };
                        lov.Add(xv);

                        // In the technical leader group, the position value goes to both
                        // TAKE_OFFICE and DUTIES instead of MEMBER_POSITION.
                        if (attr.DBIdentify == "MEMBER_POSITION")
                        {
                            xv = new XPathValue() { XPath = "/TENDERER_DOCUMENT" + "/TECHNICAL_LEADER" + "/TAKE_OFFICE", Value = value, Explain = dbtype };
                            lov2.Add(xv);
                            xv = new XPathValue() { XPath = "/TENDERER_DOCUMENT" + "/TECHNICAL_LEADER" + "/DUTIES", Value = value, Explain = dbtype };
                            lov2.Add(xv);
                        }
                        else
                        {
                            xv = new XPathValue() { XPath = xpath2, Value = value, Explain = dbtype };
                            lov2.Add(xv);
                        }
                    }
                }
                // After both groups are written, OK is disabled and the item turns red so that a
                // repeat add asks for confirmation.
                if (lov.Count > 0)
                {
                    tenderEditor.SetUiGroupXPathValue("/TENDERER_DOCUMENT" + tag.XPath, lov, da);
                    tenderEditor.SetUiGroupXPathValue("/TENDERER_DOCUMENT" + "/TECHNICAL_LEADER", lov2, da);
                    ButtonEnable(false);
                    (mainSP.Tag as TreeViewItem).Foreground = System.Windows.Media.Brushes.Red;
                }
                #endregion
            }
            // Shown on every path that reaches the end, including when no rows were collected.
            AppClient.ShowMsg("添加成功！");
        }
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down. That exception is swallowed.
            try
            {
                this.DragMove();
            }
            catch
            {
            }
        }

        private void btnDownLoad_Click(object sender, RoutedEventArgs e)
        {
            DownLoadData();
        }


        /// <summary>
        /// 下载数据；
        /// </summary>
        public void DownLoadData()
        {
            // A non-empty TestDN setting always replaces SN. Otherwise an empty SN is filled from
            // the first certificate found on the machine.
            string TestDN = ConfigurationManager.AppSettings["TestDN"].ToString();     
            //是否已经升级
            bool UpDate = false;
            //如果配置的测试证书不为空则使用该证书
            if (TestDN != "")
            {
                SN = TestDN;
            }
            else if (SN == "")
            {
                //计算机上的证书集合
                X509Certificate2Collection col = CACertificate.GetCertificateList(false, false);
                //表示没有证书；
                if (col == null || col.Count < 1)
                {
                    // Without any certificate the method returns without downloading or
                    // refreshing.
                    return;
                }
                // The full subject string of the certificate becomes SN.
                SN = col[0].Subject;
            }
            DownloadControlBar dcb = new DownloadControlBar(SN) { Message = "更新中..." };
            UpDate = (bool)dcb.ShowDialog();

            // Reloads the documents and rebuilds the tree whatever the dialog returned.
            this.Init();
            this.BindTreeView();
        }

        private string GetCN(string certSubect)
        {
            string cn = certSubect.Substring(certSubect.IndexOf("CN=") + 3);
            if (cn.Contains(","))
                cn = cn.Substring(0, cn.IndexOf(","));
            return cn.ToUpper();
        }

        /// <summary>
        /// 生成treeviewitem的样式
        /// </summary>
        /// <param name="isfather">true为group，false为field</param>
        /// <param name="text">显示的名称</param>
        /// <returns></returns>
        private StackPanel GetTreeViewItemHeader(bool isfather, string text)
        {
            // The icon is child 0 and the caption TextBlock is child 1. The click handler and the
            // field panel read the caption by that index. Template items use the group icon, and
            // only person items pass false.
            StackPanel sp = new StackPanel()
            {
                Height = 15,
                Orientation = Orientation.Horizontal,
            };
            if (isfather)
            {
                sp.Children.Add(new Image() { Source = new BitmapImage(new Uri("/Images/GroupIcon.png", UriKind.RelativeOrAbsolute)) });

            }
            else
            {
                sp.Children.Add(new Image() { Source = new BitmapImage(new Uri("/Images/RoomIcon.png", UriKind.RelativeOrAbsolute)) });
            }

            sp.Children.Add(new TextBlock() { Text = text });

            return sp;
        }
    }
}
