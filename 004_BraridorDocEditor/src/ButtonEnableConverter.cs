/*
 * WPF binding converter that returns true when the bound value is non-null and its ToString text
 * is non-empty, for example to enable a button; ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace Braridor.Doc.Editor
{
    public class ButtonEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value == null || string.IsNullOrEmpty(value.ToString()));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
