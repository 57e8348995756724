// Stand-in for the DevExpress WPF docking (DevExpress.Xpf.Docking: LayoutPanel), written from its callers.
// Built on WPF's HeaderedContentControl: the panel shows its caption above its content; it doesn't float or dock.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/docking", "dxdo")]

namespace DevExpress.Xpf.Docking
{
    /// <summary>A panel with a caption above its content.</summary>
    public class LayoutPanel : HeaderedContentControl
    {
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
    }
}

namespace DevExpress.Xpf.Docking.VSNETStyle
{
    // The program imports this namespace (SystemHelpWnd) but calls nothing in it.
    internal static class NamespaceMarker { }
}
