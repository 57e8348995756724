namespace App.Module
{
    using System;
    using System.Windows;

    public partial class ExceptionReleaseDialog : Window
    {
        /// <summary>
        /// The window shows the exception it is given: its message as the title, the whole of it as the text.
        /// </summary>
        public ExceptionReleaseDialog()
        {
            InitializeComponent();
        }

        public ExceptionReleaseDialog(Exception e)
        {
            InitializeComponent();
            DataContext = e;
        }
    }
}
