// Stand-in for System.Windows.Media.Imaging.BitmapImage: a type name only, since nothing is drawn here.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
    }
}
