/*
 * A bindable holder for the current city name shown on the panorama page. Setting CurrentCity
 * raises PropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalsaTor
{
       //全景页
     public class PanorItemData : INotifyPropertyChanged
    {
        private string _currentCity;
        public string CurrentCity
        {
            get { return _currentCity; }
            set { if (value != _currentCity) { _currentCity = value; NotifyPropertyChanged("CurrentCity"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
