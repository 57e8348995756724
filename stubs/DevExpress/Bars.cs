// Stand-in for the DevExpress WPF bars (DevExpress.Xpf.Bars: ToolBarControl, BarButtonItem, ItemClickEventArgs),
// written from their callers. Built on WPF's ToolBar and Button.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/bars", "dxb")]

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>Data of BarButtonItem.ItemClick.</summary>
    public class ItemClickEventArgs : EventArgs
    {
    }

    /// <summary>A tool bar holding bar items.</summary>
    public class ToolBarControl : ToolBar
    {
        public static readonly DependencyProperty ShowDragWidgetProperty = DependencyProperty.Register("ShowDragWidget",
            typeof(bool), typeof(ToolBarControl), new FrameworkPropertyMetadata(true, (d, e) => ToolBarTray.SetIsLocked(d, !(bool)e.NewValue)));

        /// <summary>This tool bar has no customization menu; the setting is kept as given.</summary>
        public bool AllowCustomizationMenu { get; set; }

        /// <summary>False hides the grip the bar is dragged by.</summary>
        public bool ShowDragWidget
        {
            get { return (bool)GetValue(ShowDragWidgetProperty); }
            set { SetValue(ShowDragWidgetProperty, value); }
        }
    }

    /// <summary>A button of a tool bar; a click raises ItemClick.</summary>
    public class BarButtonItem : Button
    {
        public event ItemClickEventHandler ItemClick;

        protected override void OnClick()
        {
            base.OnClick();
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs());
        }
    }
}
