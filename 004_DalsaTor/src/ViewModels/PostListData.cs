/*
 * Holds the display values for one row of a post list and notifies bound controls when some of
 * them change. UnreadPL, ImagePL, NextContentPL and NextPL raise PropertyChanged through
 * NotifyPropertyChanged, and only when set to a different value. The other properties are plain
 * auto-properties, so changing them after binding does not refresh the view.
 */
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows;


namespace DalsaTor.ViewModels
{
    public class PostListData : INotifyPropertyChanged
    {
        public BitmapImage UnreadPL
        {
            get
            {
                return unread;
            }
            set
            {
                // BitmapImage is compared by reference here, so only assigning a different
                // instance raises the event.
                if (value != unread)
                {
                    unread = value;
                    NotifyPropertyChanged("UnreadPL");
                }
            }
        }
        public string TimeAreaPL { get; set; }
        public string DistancePL { get; set; }
        public string TitlePL { get; set; }
        public string WholeTitlePL { get; set; }
        public string OtherPL { get; set; }
        public string PricePL { get; set; }
        public string UniqueId { get; set; }
        public BitmapImage ImagePL
        {
            get
            {
                return bmp;
            }
            set
            {
                if (value != bmp)
                {
                    bmp = value;
                    NotifyPropertyChanged("ImagePL");
                }
            }
        }
        public int ImageWidthPL { get; set; }
        public int ImageHighPL { get; set; }
        public Thickness NextMarginPL { get; set; }
        /// <summary>
        /// 显示的
        /// </summary>
        public string NextContentPL
        {
            get
            {
                return content;
            }
            set
            {
                // String != compares the text, so setting identical text again raises nothing.
                if (value != content)
                {
                    content = value;
                    NotifyPropertyChanged("NextContentPL");
                }
            }
        }

        public Visibility NextPL
        {
            get
            {
                return isDisplay;
            }
            set
            {
                // isDisplay starts at the enum's default, Visibility.Visible, so assigning Visible
                // first raises no event.
                if (value != isDisplay)
                {
                    isDisplay = value;
                    NotifyPropertyChanged("NextPL");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            // The null check covers objects that nothing has bound to yet, where the event has no
            // subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        /// <summary>
        /// Backing fields for the four notifying properties. They start as null, null, null and
        /// Visible.
        /// </summary>
        BitmapImage unread;
        BitmapImage bmp;
        string content;
        Visibility isDisplay;
    }
}
