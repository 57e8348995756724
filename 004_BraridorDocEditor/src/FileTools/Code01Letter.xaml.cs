/*
 * A user control that takes a 投标工程 project in its constructor and keeps it in a field. Its Loaded
 * handler checks that project for null.
 */
using Braridor.Doc.Model;
using System.Windows;
using System.Windows.Controls;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// Code01Letter.xaml 的交互逻辑
    /// </summary>
    public partial class Code01Letter : UserControl
    {
        /// <summary>
        /// This is null until the constructor stores its argument, and only the Loaded handler
        /// reads it.
        /// </summary>
        投标工程 _data = null;
        public Code01Letter(投标工程 data)
        {
            InitializeComponent();
            _data = data;
            this.Loaded += NomalLetter01Code_Loaded;
        }

        void NomalLetter01Code_Loaded(object sender, RoutedEventArgs e)
        {
            if (_data != null)
            {
            }
        }
    }
}
