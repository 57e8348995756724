// Stand-in for the DevExpress WPF docking (DevExpress.Xpf.Docking: DockLayoutManager, LayoutGroup, LayoutPanel),
// written from its callers. Built on WPF's Grid and GridSplitter: the panels of a group sit side by side (or one
// above the other) with a splitter between them; the panels don't float or dock elsewhere.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/docking", "dxdo")]

namespace DevExpress.Xpf.Docking
{
    /// <summary>The host of a docked layout: shows its LayoutRoot.</summary>
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Decorator
    {
        public LayoutGroup LayoutRoot
        {
            get { return Child as LayoutGroup; }
            set { Child = value; }
        }
    }

    /// <summary>Panels and groups side by side (Horizontal) or one above the other (Vertical), sized by ItemWidth/ItemHeight.</summary>
    public class LayoutGroup : System.Windows.Controls.Grid
    {
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth",
            typeof(GridLength), typeof(LayoutGroup), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight",
            typeof(GridLength), typeof(LayoutGroup), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public Orientation Orientation { get; set; }

        /// <summary>The width this group takes in a horizontal parent group.</summary>
        public GridLength ItemWidth
        {
            get { return (GridLength)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>The height this group takes in a vertical parent group.</summary>
        public GridLength ItemHeight
        {
            get { return (GridLength)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>Places the children given in markup, with a splitter between each two.</summary>
        public override void EndInit()
        {
            base.EndInit();
            var items = new UIElement[Children.Count];
            Children.CopyTo(items, 0);
            bool horizontal = Orientation == Orientation.Horizontal;
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter { ResizeBehavior = GridResizeBehavior.PreviousAndNext };
                    if (horizontal)
                    {
                        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        splitter.Width = 4;
                        splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                        SetColumn(splitter, ColumnDefinitions.Count - 1);
                    }
                    else
                    {
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        splitter.Height = 4;
                        splitter.VerticalAlignment = VerticalAlignment.Stretch;
                        SetRow(splitter, RowDefinitions.Count - 1);
                    }
                    Children.Add(splitter);
                }
                if (horizontal)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)items[i].GetValue(ItemWidthProperty) });
                    SetColumn(items[i], ColumnDefinitions.Count - 1);
                }
                else
                {
                    RowDefinitions.Add(new RowDefinition { Height = (GridLength)items[i].GetValue(ItemHeightProperty) });
                    SetRow(items[i], RowDefinitions.Count - 1);
                }
            }
        }
    }

    /// <summary>A panel with a caption above its content.</summary>
    public class LayoutPanel : HeaderedContentControl
    {
        public static readonly DependencyProperty ItemWidthProperty = LayoutGroup.ItemWidthProperty.AddOwner(typeof(LayoutPanel));
        public static readonly DependencyProperty ItemHeightProperty = LayoutGroup.ItemHeightProperty.AddOwner(typeof(LayoutPanel));

        static readonly ControlTemplate PanelTemplate = (ControlTemplate)XamlReader.Parse(
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='HeaderedContentControl'>" +
            "<Border BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='1'><DockPanel>" +
            "<Border DockPanel.Dock='Top' Background='{DynamicResource {x:Static SystemColors.ControlBrushKey}}' Padding='6,3'>" +
            "<ContentPresenter ContentSource='Header'/></Border><ContentPresenter/></DockPanel></Border></ControlTemplate>");

        public LayoutPanel()
        {
            Template = PanelTemplate;
            BorderBrush = SystemColors.ActiveBorderBrush;
        }

        public object Caption
        {
            get { return Header; }
            set { Header = value; }
        }

        public GridLength ItemWidth
        {
            get { return (GridLength)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public GridLength ItemHeight
        {
            get { return (GridLength)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
    }
}

namespace DevExpress.Xpf.Docking.VSNETStyle
{
    // The program imports this namespace (SystemHelpWnd) but calls nothing in it.
    internal static class NamespaceMarker { }
}
