/*
 * Maps a bound value to Visibility so that an element shows only when it has text; the converter
 * works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bid.Framework.Xpf.Converters
{
    /// <summary>
    /// Visible for a non-empty string, Collapsed for null or empty.
    /// </summary>
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value, such as a number, casts to null here, so it collapses too.
            return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
