// Stand-ins for the Silverlight types of System.Windows that the project's lower layers name:
// Visibility, the value-converter interface, Orientation, and a message box that writes its text
// to the console, since there is no screen here.
using System.Globalization;

namespace System.Windows
{
    public enum Visibility { Visible = 0, Collapsed = 1 }

    public static class MessageBox
    {
        public static void Show(string messageBoxText) { Console.Error.WriteLine("MessageBox: " + messageBoxText); }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Vertical = 0, Horizontal = 1 }
}
