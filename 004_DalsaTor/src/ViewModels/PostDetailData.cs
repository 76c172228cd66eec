/*
 * Bindable data for one row of a post's detail view. ValuePD and LinkContentPD ignore null
 * assignments, keeping their old value, and notify on every non-null set, even an unchanged one.
 * LinkisVisiblePD, LinePD and NotePD notify only when the Visibility actually changes. The
 * remaining properties are plain auto-properties and never notify.
 */
using System.ComponentModel;
using SyteNia;

using Datas.Common;
using System.Windows;
namespace DalsaTor.ViewModels
{
    public class PostDetailData : INotifyPropertyChanged
    {
        #region "属性值"
        string tValue;
        string content;
        Visibility link;
        Visibility line;
        Visibility note;
        public int DetailImageHeight
        {
            get;
            set;
        }
        public string KeyPD
        {
            get;
            set;
        }
        public string ValuePD
        {
            get
            {
                return tValue;
            }
            set
            {
                // A null assignment is dropped silently. Any non-null value, including the current
                // one, raises PropertyChanged.
                if (value != null)
                {
                    tValue = value;
                    NotifyPropertyChanged("ValuePD");
                }
            }
        }
        public string ValueWithLinkPD
        {
            get;
            set;
        }
        public string ValueWholePD
        {
            get;
            set;
        }
        public string LinkContentPD
        {
            get
            {
                return content;
            }
            set
            {
                if (value != null)
                {
                    content = value;
                    NotifyPropertyChanged("LinkContentPD");
                }
            }
        }
        public int ValueWidthPD
        {
            get;
            set;
        }
        public bool ValueForegroundPD
        {
            get;
            set;
        }
        public Visibility LinkisVisiblePD
        {
            get
            {
                return link;
            }
            set
            {
                // The Visibility fields start at the enum's default, Visible. Assigning Visible
                // before anything else is set therefore raises no notification.
                if (value != link)
                {
                    link = value;
                    NotifyPropertyChanged("LinkisVisiblePD");
                }
            }
        }
        public Visibility LinePD
        {
            get
            {
                return line;
            }
            set
            {
                if (value != line)
                {
                    line = value;
                    NotifyPropertyChanged("LinePD");
                }
            }
        }
        /// <summary>
        /// Unlike the other Visibility properties, MapImage does not notify, so changes after
        /// binding are not shown.
        /// </summary>
        public Visibility MapImage
        {
            get;
            set;
        }
        public Visibility NotePD
        {
            get
            {
                return note;
            }
            set
            {
                if (value != note)
                {
                    note = value;
                    NotifyPropertyChanged("NotePD");
                }
            }
        }
        public string NotesPD
        {
            get;
            set;
        }
        #endregion
        #region "系统事件"
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
