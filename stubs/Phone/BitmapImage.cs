// Stand-in for System.Windows.Media.Imaging.BitmapImage: the type and its constructors only, since nothing is drawn here.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public BitmapImage() { }

        public BitmapImage(Uri uriSource) { }
    }
}
