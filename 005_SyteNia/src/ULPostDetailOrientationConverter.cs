/*
 * Maps a bound string to a layout orientation: an empty string gives Horizontal, while a non-empty
 * string, a null or non-string value, or a target type other than Orientation gives Vertical, and
 * ConvertBack always returns null.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;


namespace SyteNia
{
    public class ULPostDetailOrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string && targetType == typeof(Orientation))
            {
                return string.IsNullOrEmpty((string)value) ? Orientation.Horizontal : Orientation.Vertical;
            }
            return Orientation.Vertical;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
