// Stand-in for the DevExpress WPF layout control (DevExpress.Xpf.LayoutControl: LayoutControl, LayoutGroup,
// LayoutItem), written from its callers. Built on a WPF Panel: a group stacks its children (vertical) or shares
// the width between them (horizontal), or shows them as tabs; an item shows its label beside its content.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "dxlc")]

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>How a group shows its children.</summary>
    public enum LayoutGroupView { Group, Tabs }

    /// <summary>A group of layout items and groups.</summary>
    public class LayoutGroup : Panel
    {
        /// <summary>
        /// The gap between children is a fixed 4 here, unlike DevExpress, where
        /// LayoutGroup.ItemSpace sets the gap.
        /// </summary>
        const double ItemSpace = 4;

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(LayoutGroup), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header",
            typeof(object), typeof(LayoutGroup), new FrameworkPropertyMetadata(null, (d, e) => ((UIElement)VisualTreeHelper.GetParent(d))?.InvalidateMeasure()));
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View",
            typeof(LayoutGroupView), typeof(LayoutGroup), new FrameworkPropertyMetadata(LayoutGroupView.Group, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register("SelectedTabIndex",
            typeof(int), typeof(LayoutGroup), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        StackPanel tabStrip;

        public LayoutGroup()
        {
            System.Windows.Controls.Grid.SetIsSharedSizeScope(this, true);
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>The caption of the group (its tab header when the parent shows tabs).</summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public LayoutGroupView View
        {
            get { return (LayoutGroupView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>The index of the child shown when the group shows tabs.</summary>
        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        internal virtual Thickness Inner { get { return new Thickness(); } }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + (tabStrip != null ? 1 : 0); }
        }

        protected override Visual GetVisualChild(int index)
        {
            return index < base.VisualChildrenCount ? base.GetVisualChild(index) : tabStrip;
        }

        /// <summary>Makes the tab buttons match the children and the selected index.</summary>
        void UpdateTabStrip()
        {
            if (tabStrip == null)
            {
                tabStrip = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, ItemSpace) };
                AddVisualChild(tabStrip);
            }
            while (tabStrip.Children.Count > InternalChildren.Count)
                tabStrip.Children.RemoveAt(tabStrip.Children.Count - 1);
            while (tabStrip.Children.Count < InternalChildren.Count)
            {
                var button = new ToggleButton { Padding = new Thickness(10, 3, 10, 3), Tag = tabStrip.Children.Count };
                button.Click += (s, e) => SelectedTabIndex = (int)((ToggleButton)s).Tag;
                tabStrip.Children.Add(button);
            }
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                var button = (ToggleButton)tabStrip.Children[i];
                var child = InternalChildren[i];
                button.Content = child is LayoutGroup ? ((LayoutGroup)child).Header : child is LayoutItem ? ((LayoutItem)child).Label : null;
                button.IsChecked = i == SelectedTabIndex;
                button.Visibility = child.Visibility;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Thickness p = Inner;
            Size inner = new Size(Math.Max(0, availableSize.Width - p.Left - p.Right), Math.Max(0, availableSize.Height - p.Top - p.Bottom));
            double width = 0, height = 0;
            if (View == LayoutGroupView.Tabs)
            {
                UpdateTabStrip();
                tabStrip.Measure(inner);
                Size body = new Size(inner.Width, Math.Max(0, inner.Height - tabStrip.DesiredSize.Height));
                width = tabStrip.DesiredSize.Width;
                for (int i = 0; i < InternalChildren.Count; i++)
                {
                    InternalChildren[i].Measure(body);
                    if (i == SelectedTabIndex)
                    {
                        width = Math.Max(width, InternalChildren[i].DesiredSize.Width);
                        height = InternalChildren[i].DesiredSize.Height;
                    }
                }
                height += tabStrip.DesiredSize.Height;
            }
            else
            {
                if (tabStrip != null)
                {
                    RemoveVisualChild(tabStrip);
                    tabStrip = null;
                }
                int shown = 0, flexible = 0;
                double fixedWidth = 0;
                foreach (UIElement child in InternalChildren)
                {
                    if (child.Visibility == Visibility.Collapsed) continue;
                    shown++;
                    if (IsFlexible(child)) flexible++;
                    else fixedWidth += ((FrameworkElement)child).Width;
                }
                double spaces = Math.Max(0, shown - 1) * ItemSpace;
                double share = flexible == 0 ? 0 : Math.Max(0, inner.Width - fixedWidth - spaces) / flexible;
                foreach (UIElement child in InternalChildren)
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        child.Measure(new Size(inner.Width, double.PositiveInfinity));
                        width = Math.Max(width, child.DesiredSize.Width);
                        height += child.DesiredSize.Height;
                    }
                    else
                    {
                        child.Measure(new Size(IsFlexible(child) ? share : inner.Width, inner.Height));
                        width += child.DesiredSize.Width;
                        height = Math.Max(height, child.DesiredSize.Height);
                    }
                }
                if (Orientation == Orientation.Vertical) height += spaces;
                else width += spaces;
            }
            return new Size(width + p.Left + p.Right, height + p.Top + p.Bottom);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Thickness p = Inner;
            Rect inner = new Rect(p.Left, p.Top, Math.Max(0, finalSize.Width - p.Left - p.Right), Math.Max(0, finalSize.Height - p.Top - p.Bottom));
            if (View == LayoutGroupView.Tabs && tabStrip != null)
            {
                double top = tabStrip.DesiredSize.Height;
                tabStrip.Arrange(new Rect(inner.X, inner.Y, inner.Width, top));
                for (int i = 0; i < InternalChildren.Count; i++)
                    InternalChildren[i].Arrange(i == SelectedTabIndex
                        ? new Rect(inner.X, inner.Y + top, inner.Width, Math.Max(0, inner.Height - top))
                        : new Rect(inner.X, inner.Y + top, 0, 0));
                return finalSize;
            }
            int shown = 0, flexible = 0;
            double used = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed) continue;
                shown++;
                if (IsFlexible(child)) flexible++;
                else used += child.DesiredSize.Width;
            }
            used += Math.Max(0, shown - 1) * ItemSpace;
            double share = flexible == 0 ? 0 : Math.Max(0, inner.Width - used) / flexible;
            double x = inner.X, y = inner.Y;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed)
                {
                    child.Arrange(new Rect(x, y, 0, 0));
                    continue;
                }
                if (Orientation == Orientation.Vertical)
                {
                    child.Arrange(new Rect(inner.X, y, inner.Width, child.DesiredSize.Height));
                    y += child.DesiredSize.Height + ItemSpace;
                }
                else
                {
                    double w = IsFlexible(child) ? share : child.DesiredSize.Width;
                    child.Arrange(new Rect(x, inner.Y, w, inner.Height));
                    x += w + ItemSpace;
                }
            }
            return finalSize;
        }

        /// <summary>In a horizontal group a child without its own width shares the width left over.</summary>
        static bool IsFlexible(UIElement child)
        {
            var element = child as FrameworkElement;
            return element == null || double.IsNaN(element.Width);
        }
    }

    /// <summary>The root of a layout: a group with a padding around it.</summary>
    public class LayoutControl : LayoutGroup
    {
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding",
            typeof(Thickness), typeof(LayoutControl), new FrameworkPropertyMetadata(new Thickness(10), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        internal override Thickness Inner { get { return Padding; } }
    }

    /// <summary>One labelled row of a layout: the label on the left, the content on the right.</summary>
    public class LayoutItem : ContentControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label",
            typeof(object), typeof(LayoutItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// In this stub the label always sits to the left of the content, unlike the DevExpress
        /// LayoutItem, which can also put it above through LabelPosition.
        /// </summary>
        static readonly ControlTemplate ItemTemplate = (ControlTemplate)XamlReader.Parse(
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'" +
            " xmlns:dxlc='clr-namespace:DevExpress.Xpf.LayoutControl;assembly=DevExpress.Xpf' TargetType='dxlc:LayoutItem'>" +
            "<Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto' SharedSizeGroup='LayoutItemLabel'/><ColumnDefinition/></Grid.ColumnDefinitions>" +
            "<ContentPresenter x:Name='label' Content='{TemplateBinding Label}' Margin='0,0,6,0' VerticalAlignment='Center'/>" +
            "<ContentPresenter Grid.Column='1'/></Grid>" +
            "<ControlTemplate.Triggers><Trigger Property='Label' Value='{x:Null}'><Setter TargetName='label' Property='Visibility' Value='Collapsed'/></Trigger></ControlTemplate.Triggers>" +
            "</ControlTemplate>");

        public LayoutItem()
        {
            Template = ItemTemplate;
            Focusable = false;
            IsTabStop = false;
        }

        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
