/*
 * One-way WPF converter for import status: true becomes "已导入" and false becomes "未导入". For null or
 * any non-bool value the cast throws, which is caught and yields an empty string.
 */
using System;
using System.Windows.Data;

namespace Braridor.Doc.Editor
{
    public class ImportStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
              return  ((bool)value) ? "已导入" : "未导入";
            }
            catch(Exception )
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
