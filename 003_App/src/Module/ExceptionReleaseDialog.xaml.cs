namespace App.Module
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ExceptionReleaseDialog : Window
    {
        /// <summary>
        /// Both constructors only load the XAML-defined window; the exception goes unread.
        /// </summary>
        public ExceptionReleaseDialog()
        {
              InitializeComponent();
        }

        public ExceptionReleaseDialog(Exception e)
        {
            InitializeComponent();
        }
    }
}
