/*
 * Shows a print preview of a grid TableView. Each constructor stores the view, the report info and
 * optional paper settings, then builds the XAML. BidWindowBase_Loaded then calls InitTemplates,
 * which builds a PrintableControlLink over the view. For each header and footer slot it uses the
 * caller's PrintTemplateAndData property or a template from this window's resources, then applies
 * any paper settings, gives the link to the Print preview control and generates the document.
 * PageHeader, PageFooter, RecordHeader and RecordFooter are read only at that point, so they must
 * be set before the window loads.
 */
namespace Bid.Framework.Xpf {
    using System;
    using System.Windows;
    using Bid.Controls.Xpf;
    using DevExpress.Xpf.Printing;
    using DevExpress.Xpf.Grid;
    using Bid.Framework.Model;
    /// <summary>
    /// PrintWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrintWindow : BidWindowBase {
        TableView printView;
        /// <summary>
        /// Default data for the report header and for the verify footer; InitTemplates also writes
        /// a footer margin into it.
        /// </summary>
        PrintInfo printInfo;

        /// <summary>
        /// When null, the link keeps its own paper kind, orientation and margins.
        /// </summary>
        PrintSettings printSetting;
        /// <summary>
        /// 页眉模板
        /// </summary>
        System.Windows.DataTemplate PageHeaderTemplate;

        /// <summary>
        /// 页眉的数据
        /// </summary>
        object headerData;

        /// <summary>
        /// Only a positive value has effect: it switches the report footer to the verify template
        /// and offsets it by this height.
        /// </summary>
        public int VerifyHeight { get; set; }
        /// <summary>
        /// 获取或设置页眉
        /// </summary>
        public PrintTemplateAndData PageHeader {
            get { return pageHeader; }
            set { pageHeader = value; }
        }

        /// <summary>
        /// 获取或设置页脚
        /// </summary>
        public PrintTemplateAndData PageFooter {
            get { return pageFooter; }
            set { pageFooter = value; }
        }

        /// <summary>
        /// 获取或设置记录头
        /// </summary>
        public PrintTemplateAndData RecordHeader {
            get { return recordHeader; }
            set { recordHeader = value; }
        }

        /// <summary>
        /// 获取或设置记录尾
        /// </summary>
        public PrintTemplateAndData RecordFooter {
            get { return recordFooter; }
            set { recordFooter = value; }
        }

        private PrintTemplateAndData pageHeader;
        private PrintTemplateAndData pageFooter;
        private PrintTemplateAndData recordHeader;
        private PrintTemplateAndData recordFooter;

        void InitTemplates() {
            // Detaches any previous preview model before the new link is built and attached.
            this.Print.Model = null;
            PrintableControlLink link = new PrintableControlLink(printView);
            // RecordHeader fills the link's report header slot; without it the
            // ReportHeaderTemplate resource is bound to printInfo.
            if (RecordHeader == null) {
                link.ReportHeaderTemplate = (System.Windows.DataTemplate)this.Resources["ReportHeaderTemplate"];
                link.ReportHeaderData = printInfo;
            }
            else {
                link.ReportHeaderTemplate = RecordHeader.Template;
                link.ReportHeaderData = RecordHeader.Data;
            }

            if (RecordFooter != null) {
                link.ReportFooterTemplate = RecordFooter.Template;
                link.ReportFooterData = RecordFooter.Data;
            }

             // Checked after RecordFooter, so a positive VerifyHeight overrides it; for example,
             // 40 gives printInfo a ReportFooterMargin of Thickness(0, 40, 0, 0).
             if (VerifyHeight > 0)
             {
                 link.ReportFooterTemplate = (System.Windows.DataTemplate)this.Resources["reportFooterTemplate_Verify"];
                 printInfo.ReportFooterMargin = new System.Windows.Thickness(0, this.VerifyHeight, 0, 0);
                 link.ReportFooterData = printInfo;
             }

            // Default page footer shows the current user's name and the current time in yyyy-MM-dd
            // HH:mm:ss form.
            if (PageFooter == null) {
                link.PageFooterTemplate = (System.Windows.DataTemplate)this.Resources["pageFooterTemplate"];
                link.PageFooterData = string.Format("打印人：{0} 打印时间：{1}", AppClient.User.Name, string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
            }
            else {
                link.PageFooterTemplate = PageFooter.Template;
                // Reads the backing field, which holds the same object as PageFooter.
                link.PageFooterData = pageFooter.Data;
            }

            if (PageHeader != null) {
                link.PageHeaderTemplate = PageHeader.Template;
                link.PageHeaderData = PageHeader.Data;
            }

            // Paper kind, orientation and margins are copied only together, from the one settings
            // object.
            if (this.printSetting != null) {
                link.PaperKind = printSetting.PaperKind;
                link.Landscape = printSetting.IsLandscape;
                link.Margins = printSetting.PaperMargins;
            }

            LinkPreviewModel model = new LinkPreviewModel(link);
            this.Print.Model = model;
            // Called last, once every template, data object and paper setting is on the link.
            link.CreateDocument(true);
        }
        /// <summary>
        /// 打印窗口
        /// </summary>
        /// <param name="view">打印的TableView</param>
        public PrintWindow(TableView view, PrintInfo pinfo, PrintSettings settings) {            
            this.printSetting = settings;
            printView = view;
            printInfo = pinfo;
            IsVisibleBottom = false;
            InitializeComponent();
        }

        /// <summary>
        /// 打印窗口
        /// </summary>
        /// <param name="view">打印的TableView</param>
        public PrintWindow(TableView view, PrintInfo pinfo) {
            // No settings are stored here, so printSetting stays null and the link keeps its
            // default paper.
            printView = view;
            printInfo = pinfo;
            IsVisibleBottom = false;
            InitializeComponent();
        }

        /// <summary>
        /// 打印窗口
        /// </summary>
        /// <param name="view">打印的TableView</param>
        public PrintWindow(TableView view, System.Windows.DataTemplate pageHeader, object data, PrintSettings settings) {
            this.printSetting = settings;
            printView = view;
            PageHeaderTemplate = pageHeader;
            headerData = data;
            // InitTemplates reads only PageHeader, so the page-header template and data take
            // effect through this object, not through the PageHeaderTemplate and headerData
            // fields.
            PageHeader = new PrintTemplateAndData { Template = pageHeader, Data = data };
            // DateTime.Now.ToString() follows the current culture, unlike the fixed format of the
            // default page footer.
            string footText = string.Format("{0}  {1}", DateTime.Now.ToString(), AppClient.User.Name);
            // Only Footer is set, so the default report header binds to a PrintInfo with no title
            // or detail.
            printInfo = new PrintInfo();
            printInfo.Footer = footText;

            IsVisibleBottom = false;
            InitializeComponent();
        }

        /// <summary>
        /// 打印窗口
        /// </summary>
        /// <param name="view">打印的TableView</param>
        public PrintWindow(TableView view, string title, PrintSettings settings) {
            this.printSetting = settings;
            printView = view;
            printInfo = new PrintInfo();
            printInfo.Title = title;
            printInfo.Detail = "";
            string footText = string.Format("{0}  {1}", DateTime.Now.ToString(), AppClient.User.Name);
            printInfo.Footer = footText;

            IsVisibleBottom = false;
            InitializeComponent();
        }

        /// <summary>
        /// 打印窗口
        /// </summary>
        /// <param name="view">打印的TableView</param>
        public PrintWindow(TableView view, PrintInfo pinfo, PrintSettings settings,int verifyHeight)
        {
            this.printSetting = settings;
            printView = view;
            printInfo = pinfo;
            IsVisibleBottom = false;

            // This is the only constructor that sets VerifyHeight, and it does so before the XAML
            // is built.
            VerifyHeight = verifyHeight;
            InitializeComponent();
        }

        private void BidWindowBase_Loaded(object sender, RoutedEventArgs e) {            
            // The preview is built here rather than in a constructor, so the properties set after
            // construction are included.
            InitTemplates();
        }
    }

    /// <summary>
    /// Pairs a DataTemplate with the object it binds to; InitTemplates copies both into the
    /// matching template and data slots of the link.
    /// </summary>
    public class PrintTemplateAndData {
        System.Windows.DataTemplate _template;
        object _data;
        /// <summary>
        /// 模板
        /// </summary>
        public System.Windows.DataTemplate Template {
            get { return _template; }
            set { _template = value; }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public object Data {
            get { return _data; }
            set { _data = value; }
        }
    }
}
