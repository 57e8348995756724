// Stand-in for the DevExpress WPF grid (DevExpress.Xpf.Grid: GridControl, GridColumn, TableView, TreeListView,
// SelectedItemChangedEventArgs), written from its callers. Built on WPF's DataGrid: the grid shows its ItemsSource
// in its columns; a TreeListView shows the rows as a tree (KeyFieldName/ParentFieldName), indented by level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/grid", "dxg")]

namespace DevExpress.Xpf.Grid
{
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

    /// <summary>Data of GridControl.SelectedItemChanged.</summary>
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        internal SelectedItemChangedEventArgs() : base(GridControl.SelectedItemChangedEvent) { }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((SelectedItemChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>One row of the grid: the source item and its depth in a tree.</summary>
    public class RowData
    {
        internal RowData(object row, int level) { Row = row; Level = level; }

        public object Row { get; private set; }
        internal int Level { get; private set; }
    }

    /// <summary>The data context of a cell (and of a CellTemplate): the row it belongs to.</summary>
    public class GridCellData
    {
        internal GridCellData(RowData rowData) { RowData = rowData; }

        public RowData RowData { get; private set; }
    }

    /// <summary>A column of a grid: the field it shows, its header and width, or a template for its cells.</summary>
    public class GridColumn
    {
        public GridColumn() { Width = double.NaN; }

        public string FieldName { get; set; }
        public object Header { get; set; }
        public double Width { get; set; }
        /// <summary>True: the column keeps its width (no resizing, no share of the spare width).</summary>
        public bool FixedWidth { get; set; }
        public DataTemplate CellTemplate { get; set; }

        /// <summary>The value of this column's field in a row (null when there is no such field).</summary>
        internal object GetValue(object row)
        {
            if (row == null || string.IsNullOrEmpty(FieldName)) return null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(FieldName, false);
            return property == null ? null : property.GetValue(row);
        }
    }

    /// <summary>How a grid is shown.</summary>
    public abstract class DataViewBase : FrameworkContentElement
    {
        public bool AllowEditing { get; set; } = true;
        /// <summary>True: the columns share the grid's width.</summary>
        public bool AutoWidth { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public GridViewNavigationStyle NavigationStyle { get; set; } = GridViewNavigationStyle.Cell;

        /// <summary>The grid this view shows.</summary>
        internal GridControl Grid { get; set; }
    }

    public enum GridViewNavigationStyle { Cell, Row }

    /// <summary>A table of rows and columns.</summary>
    public class TableView : DataViewBase
    {
    }

    /// <summary>A tree of rows: a row's ParentFieldName value names the KeyFieldName value of its parent. Each row
    /// follows its parent, indented by its depth; the tree is always shown whole (expanded).</summary>
    public class TreeListView : DataViewBase
    {
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        /// <summary>Shows every row of the tree.</summary>
        public void ExpandAllNodes()
        {
            if (Grid != null) Grid.RefreshRows();
        }
    }

    /// <summary>A grid on a WPF DataGrid.</summary>
    public class GridControl : Decorator
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(object), typeof(GridControl), new FrameworkPropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
            typeof(object), typeof(GridControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((GridControl)d).OnSelectedItemChanged()));
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged",
            RoutingStrategy.Direct, typeof(SelectedItemChangedEventHandler), typeof(GridControl));

        readonly DataGrid dataGrid = new DataGrid
        {
            AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false,
            SelectionMode = DataGridSelectionMode.Single, SelectionUnit = DataGridSelectionUnit.FullRow
        };
        readonly ObservableCollection<GridColumn> columns = new ObservableCollection<GridColumn>();
        DataViewBase view;
        List<GridCellData> rows = new List<GridCellData>();
        bool refreshing;

        public GridControl()
        {
            Child = dataGrid;
            columns.CollectionChanged += (s, e) => RefreshColumns();
            dataGrid.SelectionChanged += (s, e) =>
            {
                // The grid reports its selection by SelectedItemChanged; the DataGrid's SelectionChanged stops here.
                if (e.OriginalSource == dataGrid) e.Handled = true;
                if (refreshing) return;
                var cell = dataGrid.SelectedItem as GridCellData;
                SelectedItem = cell == null ? null : cell.RowData.Row;
            };
            View = new TableView();
        }

        public ObservableCollection<GridColumn> Columns { get { return columns; } }

        public DataViewBase View
        {
            get { return view; }
            set
            {
                if (view != null) view.Grid = null;
                view = value;
                if (view != null) view.Grid = this;
                RefreshColumns();
                RefreshRows();
            }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>The source item of the selected row.</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event SelectedItemChangedEventHandler SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        /// <summary>The rows as shown, in order.</summary>
        internal IList<GridCellData> Rows { get { return rows; } }

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            var oldNotify = oldValue as INotifyCollectionChanged;
            if (oldNotify != null) oldNotify.CollectionChanged -= OnSourceCollectionChanged;
            var newNotify = newValue as INotifyCollectionChanged;
            if (newNotify != null) newNotify.CollectionChanged += OnSourceCollectionChanged;
            RefreshRows();
        }

        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshRows();
        }

        void OnSelectedItemChanged()
        {
            SelectRow();
            RaiseEvent(new SelectedItemChangedEventArgs());
        }

        /// <summary>Selects the row of SelectedItem; false when no row shows it.</summary>
        bool SelectRow()
        {
            object item = SelectedItem;
            GridCellData cell = item == null ? null : rows.FirstOrDefault(r => Equals(r.RowData.Row, item));
            if (dataGrid.SelectedItem != cell)
            {
                dataGrid.SelectedItem = cell;
                if (cell != null) dataGrid.ScrollIntoView(cell);
            }
            return item == null || cell != null;
        }

        public override void EndInit()
        {
            base.EndInit();
            // The view's settings are read once the markup has set them.
            RefreshColumns();
            RefreshRows();
        }

        /// <summary>Builds the rows from ItemsSource: in source order, or as a tree for a TreeListView.</summary>
        internal void RefreshRows()
        {
            var items = new List<object>();
            var source = ItemsSource as IEnumerable;
            if (source != null)
                foreach (object item in source) items.Add(item);
            var list = new List<GridCellData>();
            var tree = view as TreeListView;
            if (tree != null && !string.IsNullOrEmpty(tree.KeyFieldName) && !string.IsNullOrEmpty(tree.ParentFieldName))
            {
                var key = new GridColumn { FieldName = tree.KeyFieldName };
                var parent = new GridColumn { FieldName = tree.ParentFieldName };
                var keys = new HashSet<object>(items.Select(i => key.GetValue(i)).Where(k => k != null));
                var added = new HashSet<object>();
                Action<object, int> addChildren = null;
                addChildren = (parentKey, level) =>
                {
                    foreach (object item in items)
                    {
                        object p = parent.GetValue(item);
                        bool isChild = parentKey == null ? (p == null || !keys.Contains(p)) : Equals(p, parentKey);
                        if (!isChild || !added.Add(item)) continue;
                        list.Add(new GridCellData(new RowData(item, level)));
                        object k = key.GetValue(item);
                        if (k != null) addChildren(k, level + 1);
                    }
                };
                addChildren(null, 0);
            }
            else
                list.AddRange(items.Select(i => new GridCellData(new RowData(i, 0))));
            rows = list;
            refreshing = true;
            try { dataGrid.ItemsSource = rows; }
            finally { refreshing = false; }
            if (!SelectRow()) SelectedItem = null;
        }

        void RefreshColumns()
        {
            dataGrid.Columns.Clear();
            if (view == null) return;
            dataGrid.IsReadOnly = !view.AllowEditing;
            dataGrid.HeadersVisibility = view.ShowIndicator ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.Column;
            // Row navigation: the row is the unit, no cell is shown as current.
            dataGrid.CellStyle = null;
            if (view.NavigationStyle == GridViewNavigationStyle.Row)
            {
                dataGrid.CellStyle = new Style(typeof(DataGridCell));
                dataGrid.CellStyle.Setters.Add(new Setter(FrameworkElement.FocusVisualStyleProperty, null));
                dataGrid.CellStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
            }
            bool first = true;
            foreach (GridColumn column in columns)
            {
                DataGridColumn gridColumn;
                if (column.CellTemplate != null)
                    gridColumn = new DataGridTemplateColumn { CellTemplate = column.CellTemplate };
                else
                {
                    var textColumn = new DataGridTextColumn { Binding = new Binding("RowData.Row." + column.FieldName) };
                    if (first && view is TreeListView)
                    {
                        var style = new Style(typeof(TextBlock));
                        style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Binding("RowData") { Converter = IndentConverter.Instance }));
                        textColumn.ElementStyle = style;
                    }
                    gridColumn = textColumn;
                }
                gridColumn.Header = column.Header ?? column.FieldName;
                if (!double.IsNaN(column.Width))
                    gridColumn.Width = new DataGridLength(column.Width, view.AutoWidth && !column.FixedWidth ? DataGridLengthUnitType.Star : DataGridLengthUnitType.Pixel);
                else if (view.AutoWidth)
                    gridColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                gridColumn.CanUserResize = !column.FixedWidth;
                dataGrid.Columns.Add(gridColumn);
                first = false;
            }
        }

        /// <summary>Indents the first cell of a tree row by its level.</summary>
        sealed class IndentConverter : IValueConverter
        {
            internal static readonly IndentConverter Instance = new IndentConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var row = value as RowData;
                return new Thickness(row == null ? 0 : row.Level * 16, 0, 0, 0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
