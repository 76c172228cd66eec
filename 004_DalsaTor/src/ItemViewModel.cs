/*
 * A bindable list item for the main page and post-category screens, holding a count string, three
 * text lines and a category image. Each setter stores the new value and raises PropertyChanged
 * with the property's name only when the value differs from the stored one, so assigning the same
 * string or ImageSource again notifies nobody.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace DalsaTor
{
    //主页面和发帖分类界面
    public class ItemViewModel : INotifyPropertyChanged
    {
        private string _pcCount;
        public string PcCount
        {
            get { return _pcCount; }
            set { if (value != _pcCount) { _pcCount = value; NotifyPropertyChanged("PcCount"); } }
        }

        private string _lineOne;
        public string LineOne
        {
            get { return _lineOne; }
            set { if (value != _lineOne) { _lineOne = value; NotifyPropertyChanged("LineOne"); } }
        }

        private string _lineTwo;
        public string LineTwo
        {
            get { return _lineTwo; }
            set { if (value != _lineTwo) { _lineTwo = value; NotifyPropertyChanged("LineTwo"); } }
        }

        private string _lineThree;
        public string LineThree
        {
            get { return _lineThree; }
            set { if (value != _lineThree) { _lineThree = value; NotifyPropertyChanged("LineThree"); } }
        }

        private ImageSource _maincategoryImageSource;
        public ImageSource MainCategoryImageSource
        {
            get { return _maincategoryImageSource; }
            set { if (value != _maincategoryImageSource) { _maincategoryImageSource = value; NotifyPropertyChanged("MainCategoryImageSource"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first, so a subscriber that unsubscribes between
            // the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
