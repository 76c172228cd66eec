/*
 * Holds the instant-message list for binding through a lazily created shared view model.
 * Property-change notices are posted to the UI dispatcher rather than raised at once. A value
 * converter shows an element only when it is bound to a non-empty string.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;
using DalsaTor.ViewModels;

using Files;
using SyteNia;

using DalsaTor.UI.Controls;
using Datas;
using Datas.Common;
using Https;
using System.Device.Location;

namespace DalsaTor.ViewModels
{
    public class IMViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first access to Instance; the constructor is public as well, so other
        /// instances can still be built directly.
        /// </summary>
        private static IMViewModel instance = null;
        private static readonly object padlock = new object();

        public IMViewModel()
        {
            Messages = new ObservableCollection<IMItemViewModel>();

        }

        public static IMViewModel Instance
        {
            get
            {
                // The lock makes the null check and creation atomic, so threads reading Instance
                // at the same time get the same object.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new IMViewModel();
                    }
                    return instance;
                }
            }
        }

        private ObservableCollection<IMItemViewModel> messages;
        public ObservableCollection<IMItemViewModel> Messages
        {
            get { return messages; }
            set
            {
                // Assigning the same collection does nothing; a different one, including null,
                // raises a notice.
                if (messages != value)
                {
                    messages = value;
                    NotifyPropertyChanged("Messages");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                // Posted with BeginInvoke, so listeners run later on the UI thread, after the
                // setter has returned.
                Deployment.Current.Dispatcher.BeginInvoke(() => { PropertyChanged(this, new PropertyChangedEventArgs(info)); });
            }
        }
    }

    public class IMessageVisiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-string value, or a target type other than Visibility, also gives Collapsed.
            if ((value is String) && (targetType == typeof(Visibility)))
            {
                return string.IsNullOrEmpty((string)value) ? Visibility.Collapsed : Visibility.Visible;
            }
            else return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null, so the binding only works one way, from source to view.
            return null;
        }
    }
}
