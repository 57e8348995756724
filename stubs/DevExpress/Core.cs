// Stand-in for the DevExpress WPF core (DevExpress.Xpf.Core: the DXWindow window), written from its callers.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/core", "dx")]

namespace DevExpress.Xpf.Core
{
    /// <summary>Window base of the program's dialogs; a plain WPF window.</summary>
    public class DXWindow : Window
    {
    }
}
