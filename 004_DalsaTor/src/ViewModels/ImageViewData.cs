/*
 * View state for an image viewer: a large image, the selected index, and left and right arrow
 * values, all raising PropertyChanged, plus two plain counters without notification. The image and
 * arrow setters ignore null assignments, so a null keeps the previous value.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace DalsaTor.ViewModels
{
    public class ImageViewData : INotifyPropertyChanged
    {
        public int CountVI { get; set; }

        public int SmallImageListWidthVI { get; set; }

        private BitmapImage bigImage;
        public BitmapImage BigImageVI
        {
            get { return bigImage; }
            // A null assignment leaves the current image in place and raises nothing.
            set { if (value != null) { bigImage = value; NotifyPropertyChanged("BigImageVI"); } }
        }

        private int index;
        public int IndexVI
        {
            get { return index; }
            // Unlike the other setters, this one raises IndexVI even when the value is unchanged.
            set { index = value; NotifyPropertyChanged("IndexVI"); }
        }

        private string arrowLeft;
        public string ArrowLeftVI
        {
            get { return arrowLeft; }
            set { if (value != null) { arrowLeft = value; NotifyPropertyChanged("ArrowLeftVI"); } }
        }

        private string arrowRight;
        public string ArrowRightVI
        {
            get { return arrowRight; }
            set { if (value != null) { arrowRight = value; NotifyPropertyChanged("ArrowRightVI"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            if (null != PropertyChanged) { PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        }
    }
}
