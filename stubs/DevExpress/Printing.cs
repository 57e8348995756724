// Stand-in for the DevExpress WPF printing (DevExpress.Xpf.Printing: PrintableControlLink, LinkPreviewModel,
// DocumentPreview), written from their callers. Built on WPF's FixedDocument and DocumentViewer: the link lays the
// grid of a TableView out on pages with its report and page headers and footers; the preview shows and prints them.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/printing", "DevExpress.Xpf.Printing")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/printing", "dxp")]

namespace DevExpress.Xpf.Printing
{
    /// <summary>Prints the grid shown by a TableView.</summary>
    public class PrintableControlLink
    {
        readonly TableView view;

        public PrintableControlLink(TableView view)
        {
            this.view = view;
            PaperKind = PaperKind.A4;
            Margins = new Margins();
        }

        public DataTemplate ReportHeaderTemplate { get; set; }
        public object ReportHeaderData { get; set; }
        public DataTemplate ReportFooterTemplate { get; set; }
        public object ReportFooterData { get; set; }
        public DataTemplate PageHeaderTemplate { get; set; }
        public object PageHeaderData { get; set; }
        public DataTemplate PageFooterTemplate { get; set; }
        public object PageFooterData { get; set; }
        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }
        /// <summary>In hundredths of an inch.</summary>
        public Margins Margins { get; set; }

        /// <summary>The pages, once CreateDocument has built them.</summary>
        internal FixedDocument Document { get; private set; }
        internal event EventHandler DocumentCreated;

        /// <summary>Builds the pages; in the background: when the dispatcher is idle, so the window shows first.</summary>
        public void CreateDocument(bool buildInBackground)
        {
            // With true, all of Build runs later as one Background-priority callback on this
            // dispatcher's thread, and that thread is busy until the pages are done. DevExpress
            // instead builds the pages in the background while its preview stays usable.
            if (buildInBackground)
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(Build));
            else
                Build();
        }

        void Build()
        {
            Size paper = PaperSize(PaperKind);
            if (Landscape) paper = new Size(paper.Height, paper.Width);
            double left = Margins.Left * 0.96, right = Margins.Right * 0.96, top = Margins.Top * 0.96, bottom = Margins.Bottom * 0.96;
            double width = Math.Max(1, paper.Width - left - right);
            GridControl grid = view == null ? null : view.Grid;
            List<GridColumn> columns = grid == null ? new List<GridColumn>() : grid.Columns.ToList();
            double total = columns.Sum(c => double.IsNaN(c.Width) ? 100 : c.Width);
            double[] widths = columns.Select(c => (double.IsNaN(c.Width) ? 100 : c.Width) * width / total).ToArray();

            var body = new List<FrameworkElement>();
            if (ReportHeaderTemplate != null) body.Add(Section(ReportHeaderTemplate, ReportHeaderData, width));
            if (grid != null)
                foreach (GridCellData cell in grid.Rows)
                    body.Add(Row(columns.Select(c => c.CellTemplate != null
                        ? (FrameworkElement)new ContentPresenter { Content = cell, ContentTemplate = c.CellTemplate }
                        : new TextBlock { Text = Convert.ToString(c.GetValue(cell.RowData.Row)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(3, 1, 3, 1) }), widths, null));
            int rowsEnd = body.Count;
            if (ReportFooterTemplate != null) body.Add(Section(ReportFooterTemplate, ReportFooterData, width));

            double headerHeight = Height(Section(PageHeaderTemplate, PageHeaderData, width), width);
            double footerHeight = Height(Section(PageFooterTemplate, PageFooterData, width), width);
            double bodyHeight = paper.Height - top - bottom - headerHeight - footerHeight;

            var document = new FixedDocument();
            document.DocumentPaginator.PageSize = paper;
            StackPanel page = null;
            double used = 0;
            int firstRow = ReportHeaderTemplate != null ? 1 : 0;
            double columnHeaderHeight = Height(ColumnHeader(columns, widths), width);
            for (int i = 0; i < body.Count; i++)
            {
                bool isRow = i >= firstRow && i < rowsEnd;
                double height = Height(body[i], width) + (isRow && i == firstRow ? columnHeaderHeight : 0);
                if (page == null || (used + height > bodyHeight && used > 0))
                {
                    page = NewPage(document, paper, left, top, bottom, width, footerHeight);
                    used = 0;
                }
                // The column headers head the rows on every page.
                if (isRow && (used == 0 || i == firstRow))
                {
                    page.Children.Add(ColumnHeader(columns, widths));
                    if (i != firstRow) height += columnHeaderHeight;
                }
                page.Children.Add(body[i]);
                used += height;
            }
            if (page == null) NewPage(document, paper, left, top, bottom, width, footerHeight);
            Document = document;
            if (DocumentCreated != null) DocumentCreated(this, EventArgs.Empty);
        }

        /// <summary>Adds a page with its page header and footer; returns the panel its body goes in (after the header).</summary>
        StackPanel NewPage(FixedDocument document, Size paper, double left, double top, double bottom, double width, double footerHeight)
        {
            var page = new FixedPage { Width = paper.Width, Height = paper.Height, Background = Brushes.White };
            var panel = new StackPanel { Width = width };
            panel.Children.Add(Section(PageHeaderTemplate, PageHeaderData, width));
            FixedPage.SetLeft(panel, left);
            FixedPage.SetTop(panel, top);
            page.Children.Add(panel);
            FrameworkElement footer = Section(PageFooterTemplate, PageFooterData, width);
            FixedPage.SetLeft(footer, left);
            FixedPage.SetTop(footer, paper.Height - bottom - footerHeight);
            page.Children.Add(footer);
            var content = new PageContent();
            ((IAddChild)content).AddChild(page);
            document.Pages.Add(content);
            return panel;
        }

        static FrameworkElement Section(DataTemplate template, object data, double width)
        {
            return new ContentPresenter { Content = template == null ? null : data, ContentTemplate = template, Width = width };
        }

        static FrameworkElement ColumnHeader(List<GridColumn> columns, double[] widths)
        {
            return Row(columns.Select(c => (FrameworkElement)new TextBlock
            {
                Text = Convert.ToString(c.Header ?? c.FieldName), FontWeight = FontWeights.Bold,
                TextWrapping = TextWrapping.Wrap, Margin = new Thickness(3, 1, 3, 1)
            }), widths, Brushes.LightGray);
        }

        static FrameworkElement Row(IEnumerable<FrameworkElement> cells, double[] widths, Brush background)
        {
            var row = new System.Windows.Controls.Grid();
            int i = 0;
            foreach (FrameworkElement cell in cells)
            {
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(widths[i]) });
                var border = new Border { Child = cell, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5), Background = background };
                System.Windows.Controls.Grid.SetColumn(border, i++);
                row.Children.Add(border);
            }
            return row;
        }

        static double Height(FrameworkElement element, double width)
        {
            element.Measure(new Size(width, double.PositiveInfinity));
            return element.DesiredSize.Height;
        }

        /// <summary>The size of a paper kind in device-independent units (1/96 inch); A4 for a kind not listed.</summary>
        static Size PaperSize(PaperKind kind)
        {
            const double mm = 96 / 25.4;
            switch (kind)
            {
                case PaperKind.A3: return new Size(297 * mm, 420 * mm);
                case PaperKind.A5: return new Size(148 * mm, 210 * mm);
                case PaperKind.B4: return new Size(250 * mm, 353 * mm);
                case PaperKind.B5: return new Size(182 * mm, 257 * mm);
                case PaperKind.Letter: return new Size(8.5 * 96, 11 * 96);
                case PaperKind.Legal: return new Size(8.5 * 96, 14 * 96);
                default: return new Size(210 * mm, 297 * mm);
            }
        }
    }

    /// <summary>What a DocumentPreview shows: the pages of a link.</summary>
    public class LinkPreviewModel
    {
        public LinkPreviewModel(PrintableControlLink link)
        {
            Link = link;
        }

        internal PrintableControlLink Link { get; private set; }
    }

    /// <summary>Shows the pages of its Model, with WPF's viewer tool bar (print, zoom).</summary>
    public class DocumentPreview : DocumentViewer
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model",
            typeof(LinkPreviewModel), typeof(DocumentPreview), new FrameworkPropertyMetadata(null, (d, e) => ((DocumentPreview)d).OnModelChanged((LinkPreviewModel)e.OldValue)));

        public LinkPreviewModel Model
        {
            get { return (LinkPreviewModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        void OnModelChanged(LinkPreviewModel oldModel)
        {
            if (oldModel != null) oldModel.Link.DocumentCreated -= OnDocumentCreated;
            if (Model != null) Model.Link.DocumentCreated += OnDocumentCreated;
            ShowDocument();
        }

        void OnDocumentCreated(object sender, EventArgs e)
        {
            ShowDocument();
        }

        void ShowDocument()
        {
            Document = Model == null ? null : Model.Link.Document;
        }
    }
}
