/*
 * Turns the exact, case-sensitive string "Yes" into Visibility.Visible for a Visibility binding
 * target; any other string, a non-string or null value, or another target type gives Collapsed,
 * and ConvertBack always returns null.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace SyteNia
{
    public class ULPostListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value is string && targetType == typeof(Visibility))
            {
                if ((value as string) == ("Yes"))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
