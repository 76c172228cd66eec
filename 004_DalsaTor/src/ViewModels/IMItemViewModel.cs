/*
 * Bindable view model for one chat message. SendingDate, MessageTime, IsTimeVisible, HyperLinkTag
 * and ChatBackGround raise PropertyChanged only when the new value differs from the stored one.
 * Text, UserName and TmpTime are plain auto-properties that raise nothing, so a change to them
 * after binding does not update the view.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace DalsaTor.ViewModels
{
    public class IMItemViewModel : INotifyPropertyChanged
    {
        #region "属性值"
        /// <summary>
        /// Backing field for SendingDate.
        /// </summary>
        string _sendingData;
        string _messageTime;
        bool _isTimeVisible;
        string _hyperLinkTag;
        public string Text
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public string SendingDate
        {
            get
            {
                return _sendingData;
            }
            set
            {
                // Strings compare by value, so assigning equal text raises no notification.
                if (_sendingData != value)
                {
                    _sendingData = value;
                    NotifyPropertyChanged("SendingDate");
                }
            }
        }

        public string MessageTime
        {
            get
            {
                return _messageTime;
            }
            set
            {
                if (_messageTime != value)
                {
                    _messageTime = value;
                    NotifyPropertyChanged("MessageTime");
                }
            }
        }

        public string TmpTime
        {
            get;
            set;
        }
        public bool IsTimeVisible
        {
            get
            {
                return _isTimeVisible;
            }
            set
            {
                if (_isTimeVisible != value)
                {
                    _isTimeVisible = value;
                    NotifyPropertyChanged("IsTimeVisible");
                }
            }
        }

        public string HyperLinkTag
        {
            get
            {
                return _hyperLinkTag;
            }
            set
            {
                if (_hyperLinkTag != value)
                {
                    _hyperLinkTag = value;
                    NotifyPropertyChanged("HyperLinkTag");
                }
            }
        }
        /// <summary>
        /// Backing field for ChatBackGround. Brushes compare by reference, so assigning a new brush
        /// with the same colour still notifies.
        /// </summary>
        Brush background;

        public Brush ChatBackGround
        {
            get
            {
                return background;
            }
            set
            {
                if (background != value)
                {
                    background = value;
                    NotifyPropertyChanged("ChatBackGround");
                }
            }
        }
        #endregion
        #region "系统事件"
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the property name exactly for a binding to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion
    }
}
