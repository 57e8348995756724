/*
 * Shows a read-only summary of a 招标项目 in flow documents, choosing one of two layouts by the
 * project's 数据类型. The constructor stores the project and waits for Loaded. The Loaded handler
 * reveals one content panel and fills that panel's document in code; the rest of the document is
 * bound through DataContext. Codes 0 and 1 build opening-list tables with blank value cells, plus
 * the evaluation-method table from 招标工程, while 2 and 3 build opening-list tables filled with
 * formatted values from 投标工程. Doc returns the matching FlowDocument using the same split, and two
 * one-way converters turn integer codes into display labels for bindings.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Braridor.Doc.Model;
using System.Linq;
using Bid.Framework.Xpf.Core;
using Bid.Library;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// FileBaseInfoViewWnd.xaml 的交互逻辑
    /// </summary>
    public partial class FileBaseInfoViewWnd
    {
        /// <summary>
        /// Set by the constructor and read by every other member of the window.
        /// </summary>
        private 招标项目 _data = null;

        public FileBaseInfoViewWnd(招标项目 data)
        {
            InitializeComponent();
            _data = data;
            // Table building waits for Loaded, which fires after InitializeComponent has created
            // the named sections and tables the builders write into.
            this.Loaded += FileBaseInfoViewWnd_Loaded;
        }

        /// <summary>
        /// Returns the document that the Loaded handler fills: 0 and 1 give zbidDocument, 2 and 3
        /// give tbidDocument, and any other value gives null, so callers must handle null.
        /// </summary>
        public FlowDocument Doc
        {
            get
            {
                if (_data.数据类型 == 0 || _data.数据类型 == 1)
                {
                    return zbidDocument;
                }
                else if (_data.数据类型 == 2 || _data.数据类型 == 3)
                {
                    return tbidDocument;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Shows one content panel, collapses the other, then builds that panel's tables; for a
        /// 数据类型 outside 0 to 3 neither branch runs, so the XAML visibility stays and no tables are
        /// added.
        /// </summary>
        void FileBaseInfoViewWnd_Loaded(object sender, RoutedEventArgs e)
        {
            if (_data.数据类型 == 0 || _data.数据类型 == 1)
            {
                zbidContent.Visibility = Visibility.Visible;
                tbidContent.Visibility = Visibility.Collapsed;
                CreateZbidBaseInfo();
            }
            else if (_data.数据类型 == 2 || _data.数据类型 == 3)
            {
                zbidContent.Visibility = Visibility.Collapsed;
                tbidContent.Visibility = Visibility.Visible;
                CreateTbidBaseInfo();
            }
        }

        /// <summary>
        /// Maps a score summary code to its label: 0, 1 and 2 have labels, and any other code
        /// yields an empty string, so the caller prints the prefix with nothing after it.
        /// </summary>
        private string GetScoreSumMethod(int method)
        {
            string r = "";
            switch (method)
            {
                case 0:
                    r = "平均值";
                    break;
                case 1:
                    r = "去掉最高和最低后平均";
                    break;
                case 2:
                    r = "组长指定";
                    break;
            }
            return r;
        }

        /// <summary>
        /// Builds a cell with one paragraph per line, splitting on '\n' so multi-line 评审因素 or 评审标准
        /// keep their breaks; a '\r' before each break stays at the end of its line, and null text
        /// gives a cell with no blocks instead of throwing.
        /// </summary>
        private TableCell GetTableCell(string data, TextAlignment alignment = TextAlignment.Center)
        {
            TableCell r = new TableCell();
            var lines = data?.Split('\n');
            foreach (var line in lines ?? new string[0])
            {
                r.Blocks.Add(ParagraphFactory.GetTableCellParagraph(line, alignment));
            }
            return r;
        }
       

        /// <summary>
        /// Fills the tender-side layout: opening-list tables with a header row and blank cells,
        /// then the evaluation-method table with unscored review rows followed by scored rows.
        /// </summary>
        private void CreateZbidBaseInfo()
        {
            // Lets the XAML bindings inside zbidDocument read the project's fields directly.
            zbidDocument.DataContext = _data;

            // Only visible columns are shown, in 序号 order; ToList fixes the sequence so the
            // repeated Skip/Take below always slices the same list.
            var items = _data.招标工程.开标一览表.一信封.Where(item => item.是否显示).OrderBy(item => item.序号).ToList();
            // Columns are split into tables of at most five: with 12 visible items the loop builds
            // tables of 5, 5 and 2 columns, and an empty list builds no table at all.
            var itemGroup = items.Take(5);

            // Counts the items already placed, and is the offset for the next Skip.
            var groupCount = itemGroup.Count();

            bool first = true;
            while (itemGroup.Count() > 0)
            {
                // Every table after the first is preceded by a continuation label.
                if (!first)
                    sectionOpenListZBID.Blocks.Add(ParagraphFactory.GetTableCellParagraph("续表:", TextAlignment.Left));

                // A paragraph holding two spaces goes before each table, including the first.
                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(new Run("  "));
                sectionOpenListZBID.Blocks.Add(paragraph);


                first = false;
                Table bidTable = new Table
                {
                    CellSpacing = 0,
                    BorderThickness = new Thickness(0.3),
                    BorderBrush = Brushes.Gray,
                    Tag = "|ActualWidth"
                };
                sectionOpenListZBID.Blocks.Add(bidTable);
                sectionOpenListZBID.Blocks.Add(new Paragraph { Tag = "|pi" });
                // One fixed 130-wide column per item in this group, so a group of 2 gives a table
                // 260 wide.
                for (int i = 0; i < itemGroup.Count(); i++)
                {
                    bidTable.Columns.Add(new TableColumn { Width = new GridLength(130) });
                }
                TableRowGroup bidRowGroup = new TableRowGroup();
                bidTable.RowGroups.Add(bidRowGroup);
                // row holds the column names, and rowData holds one cell per column that is left
                // blank in this layout.
                TableRow row = new TableRow();
                TableRow rowData = new TableRow();
                bidRowGroup.Rows.Add(row);
                bidRowGroup.Rows.Add(rowData);

                itemGroup.ForEach(item =>
                {
                    row.Cells.Add(GetTableCell(item.显示名称));
                    TableCell cell = new TableCell();
                    cell.Blocks.Add(ParagraphFactory.GetTableCellParagraph(""));
                    rowData.Cells.Add(cell);
                });
                // The next slice starts after the items already shown; once it is empty the loop
                // ends.
                itemGroup = items.Skip(groupCount).Take(5);
                groupCount += itemGroup.Count();
            }
            // Review items with 评审方式 0 get rows without scores, and their group is added to
            // evalMethodTable only if at least one such item exists.
            var evalItems = _data.招标工程.评标办法.一信封.Where(item => item.评审方式 == 0).ToList();
            if (evalItems.Count > 0)
            {
                TableRowGroup bidRowGroup = new TableRowGroup();
                evalMethodTable.RowGroups.Add(bidRowGroup);
                TableRow row = new TableRow();
                bidRowGroup.Rows.Add(row);
                TableCell cell = new TableCell();
                row.Cells.Add(cell);
                cell.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评审项"));
                TableCell cell1 = new TableCell();
                cell1.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评审因素"));
                row.Cells.Add(cell1);
                // 评审标准 spans two columns, so this header covers four columns, as the score header
                // built below does.
                TableCell cell2 = new TableCell { ColumnSpan = 2 };
                cell2.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评审标准"));
                row.Cells.Add(cell2);
                evalItems.ForEach(item =>
                {
                    // An item without detail rows contributes no rows at all, not even its name.
                    if (item.评审项明细.Count > 0)
                    {
                        for (int i = 0; i < item.评审项明细.Count; i++)
                        {
                            TableRow rowData = new TableRow();
                            bidRowGroup.Rows.Add(rowData);
                            var detailItem = item.评审项明细[i];
                            // Only the first detail row carries the item cell, spanning all of the
                            // item's detail rows; with 3 details the cell gets RowSpan 3, and the
                            // next two rows start directly with the factor cell.
                            if (i == 0)
                            {
                                TableCell cellItem = new TableCell { RowSpan = item.评审项明细.Count };
                                rowData.Cells.Add(cellItem);
                                cellItem.Blocks.Add(ParagraphFactory.GetTableCellParagraph(item.评审项名称, TextAlignment.Left));
                                StringBuilder rulesToShow = new StringBuilder();
                                rulesToShow.Append("（");
                                if (item.三分之二废标规则)
                                    rulesToShow.Append("启用三分之二废标；");
                                rulesToShow.Append("）");
                                // The brackets alone are 2 characters, so the note is added only
                                // when a rule was appended; with 三分之二废标规则 set, the text is 11
                                // characters long.
                                if (rulesToShow.Length > 4)
                                {
                                    Paragraph paragraph = ParagraphFactory.GetTableCellParagraph(rulesToShow.ToString(), TextAlignment.Left);
                                    paragraph.FontSize = 12;
                                    cellItem.Blocks.Add(paragraph);
                                }
                            }


                            TableCell cell3 = GetTableCell(detailItem.评审因素, TextAlignment.Left);
                            rowData.Cells.Add(cell3);

                            TableCell cell4 = GetTableCell(detailItem.评审标准, TextAlignment.Left);
                            cell4.ColumnSpan = 2;
                            rowData.Cells.Add(cell4);
                        }
                    }
                });
            }



            //技术评分
            //设置表头
            TableRowGroup scoreRowGroup = new TableRowGroup();
            // The header row is always built, but scoreRowGroup joins evalMethodTable only when
            // the price row or scored items exist, so the header never appears alone.
            TableRow tableRow = new TableRow();
            TableCell tableCell = new TableCell();
            tableRow.Cells.Add(tableCell);
            tableCell.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评审项"));
            TableCell tableCell1 = new TableCell();
            tableCell1.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评分因素"));
            tableRow.Cells.Add(tableCell1);
            TableCell tableCell2 = new TableCell();
            tableCell2.Blocks.Add(ParagraphFactory.GetTableCellParagraph("评分标准"));
            tableRow.Cells.Add(tableCell2);
            TableCell tableCell3 = new TableCell();
            tableCell3.Blocks.Add(ParagraphFactory.GetTableCellParagraph("标准分"));
            tableRow.Cells.Add(tableCell3);
            scoreRowGroup.Rows.Add(tableRow);
            //增加投标报价评分行
            if (_data.招标工程.评标参数.是否启动投标报价评审)
            {
                // Adding the group here places the price row right after the header and before any
                // scored items.
                evalMethodTable.RowGroups.Add(scoreRowGroup);
                TableRow row = new TableRow();
                scoreRowGroup.Rows.Add(row);
                TableCell cell = new TableCell();
                // Price scoring has no factor or standard text here, so those cells show '/'; the
                // last cell shows the standard score with two decimals, e.g. 40 becomes 40.00分.
                cell.Blocks.Add(ParagraphFactory.GetTableCellParagraph("投标报价评分标准"));
                row.Cells.Add(cell);
                TableCell cell1 = new TableCell();
                cell1.Blocks.Add(ParagraphFactory.GetTableCellParagraph("/"));
                row.Cells.Add(cell1);
                TableCell cell2 = new TableCell();
                cell2.Blocks.Add(ParagraphFactory.GetTableCellParagraph("/",TextAlignment.Left));
                row.Cells.Add(cell2);
                TableCell cell3 = new TableCell();
                cell3.Blocks.Add(ParagraphFactory.GetTableCellParagraph(_data.招标工程.投标报价评审.标准分.ToString("f2") + "分"));
                row.Cells.Add(cell3);
            }

            // Items with 评审方式 1 are scored, and share scoreRowGroup with the price row.
            var tecItems = _data.招标工程.评标办法.一信封.Where(item => item.评审方式 == 1).ToList();
            if (tecItems.Count > 0)
            {
                // The group is added only if the price branch did not already add it, so it is
                // never added twice.
                if (!_data.招标工程.评标参数.是否启动投标报价评审)
                {
                    evalMethodTable.RowGroups.Add(scoreRowGroup);
                }
                tecItems.ForEach(item =>
                {
                    for (int i = 0; i < item.评审项明细.Count; i++)
                    {
                        TableRow row = new TableRow();
                        scoreRowGroup.Rows.Add(row);
                        // As in the review rows, the first detail carries the spanning item cell,
                        // here with the item's 合计 and its summary method, e.g. （分数汇总算法：平均值） for
                        // code 0; an item without details adds nothing.
                        if (i == 0)
                        {
                            TableCell cell = new TableCell { RowSpan = item.评审项明细.Count };
                            row.Cells.Add(cell);
                            cell.Blocks.Add(ParagraphFactory.GetTableCellParagraph(item.评审项名称, TextAlignment.Left));
                            cell.Blocks.Add(ParagraphFactory.GetTableCellParagraph(String.Format("（{0}分）", item.合计), TextAlignment.Left));
                            StringBuilder rulesToShow = new StringBuilder();
                            rulesToShow.Append("（");
                            rulesToShow.Append("分数汇总算法：" + GetScoreSumMethod(item.分数汇总算法));
                            rulesToShow.Append("）");
                            Paragraph paragraph = ParagraphFactory.GetTableCellParagraph(rulesToShow.ToString(), TextAlignment.Left);
                            paragraph.FontSize = 12;
                            cell.Blocks.Add(paragraph);
                        }

                        var detailItem = item.评审项明细[i];
                        TableCell cell1 = GetTableCell(detailItem.评审因素, TextAlignment.Left);
                        row.Cells.Add(cell1);
                        row.Cells.Add(GetTableCell(detailItem.评审标准, TextAlignment.Left));
                        TableCell cell3 = new TableCell();
                        // Each detail shows its own 标准分 with two decimals.
                        cell3.Blocks.Add(ParagraphFactory.GetTableCellParagraph(detailItem.标准分.ToString("f2") + "分"));
                        row.Cells.Add(cell3);
                    }
                });
            }
         
           
        }
        

        /// <summary>
        /// Fills the bid-side layout with the same five-column slicing as the tender layout, but
        /// the second row carries each field's 内容, formatted by its 数据类型.
        /// </summary>
        private void CreateTbidBaseInfo()
        {
            // Unlike the tender layout, the DataContext is set on the content panel rather than on
            // the document.
            tbidContent.DataContext = _data;

            var items = _data.投标工程.开标一览表.一信封.Where(item => item.是否显示).OrderBy(item => item.序号).ToList();
            var itemGroup = items.Take(5);

            var groupCount = itemGroup.Count();

            bool first = true;
            while (itemGroup.Count() > 0)
            {
                if (!first)
                    sectionOpenListTBID.Blocks.Add(ParagraphFactory.GetTableCellParagraph("续表:", TextAlignment.Left));

                first = false;
                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(new Run("  "));
                sectionOpenListTBID.Blocks.Add(paragraph);

                Table bidTable = new Table
                {
                    CellSpacing = 0,
                    BorderThickness = new Thickness(0.5),
                    BorderBrush = Brushes.Gray,
                    Tag = "|ActualWidth"
                };
                sectionOpenListTBID.Blocks.Add(bidTable);

                for (int i = 0; i < itemGroup.Count(); i++)
                {
                    bidTable.Columns.Add(new TableColumn { Width = new GridLength(130) });
                }
                TableRowGroup bidRowGroup = new TableRowGroup();
                bidTable.RowGroups.Add(bidRowGroup);
                TableRow row = new TableRow();
                TableRow rowData = new TableRow();
                bidRowGroup.Rows.Add(row);
                bidRowGroup.Rows.Add(rowData);

                itemGroup.ForEach(item =>
                {
                    TableCell c = new TableCell();
                    c.Blocks.Add(ParagraphFactory.GetTableCellParagraph(item.显示名称));
                    row.Cells.Add(c);

                    // Text and time values are shown as stored; only 金额 and 费率 are reformatted,
                    // and a null or empty value is passed on unchanged.
                    var val = item.内容;
                    if (item.数据类型 == (int)OpenListFieldDataType.金额)//金额
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            // Amounts are shown with two decimals, e.g. " 1234.5 " becomes
                            // 1234.50; a value decimal.Parse cannot read throws, and nothing here
                            // catches it.
                            val = decimal.Parse(val.Trim()).ToString("f2");
                        }
                    }
                    else if (item.数据类型 == (int)OpenListFieldDataType.费率)//费率
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            // The p2 format multiplies by 100, so 0.035 is shown as 3.50 with a
                            // percent sign placed by the current culture.
                            val = decimal.Parse(val.Trim()).ToString("p2");
                        }
                    }
                    // GetTableCell also splits the value on line breaks into separate paragraphs.
                    rowData.Cells.Add(GetTableCell(val));
                });
                itemGroup = items.Skip(groupCount).Take(5);
                groupCount += itemGroup.Count();
            }
        }

        /// <summary>
        /// Maps the 不足百分之一采用的算法 code to a label; only "01", "02" and "10" are known, and any other
        /// code, including null, gives an empty string.
        /// </summary>
        private string GetPriceEvalMethod()
        {
            string r = "";
            switch (_data.招标工程.投标报价评审.不足百分之一采用的算法)
            {
                case "01":
                    r = "按1%计算";
                    break;
                case "02":
                    r = "插入法";
                    break;
                case "10":
                    r = "其它算法";
                    break;
            }
            return r;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns true to its
            // caller.
            this.DialogResult = true;
        }
    }

    /// <summary>
    /// One-way converter from an evaluation method code to its name: 1 to 5 have names, and any
    /// other int gives an empty string.
    /// </summary>
    public class EvalMethodConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value or a boxed non-int makes the unboxing cast throw, and the catch
                // turns that into an empty string.
                var val = (int)value;
                if (val == 1) return "合理低价法";
                if (val == 2) return "综合评分法";
                if (val == 3) return "技术评分最低标价法";
                if (val == 4) return "经评审的最低投标价法";
                if (val == 5) return "其它";

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only display bindings are supported; a binding that writes back throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// One-way converter from an opening-list field type code to its label.
    /// </summary>
    public class OpenListDataTypeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var val = (int)value;
                // Casting an int to the enum does not fail, so undefined codes reach default and
                // show 文本; only a null or non-int value reaches the catch and gives an empty
                // string.
                OpenListFieldDataType type = (OpenListFieldDataType)val;
                switch (type)
                {
                    case OpenListFieldDataType.文本:
                        return "文本";
                    case OpenListFieldDataType.金额:
                        return "金额";
                    case OpenListFieldDataType.时间:
                        return "时间";
                    case OpenListFieldDataType.费率:
                        return "费率";
                    default:
                        return "文本";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // As with EvalMethodConverter, writing a value back through this converter throws.
            throw new NotSupportedException();
        }
    }

}
