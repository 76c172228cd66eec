/*
 * Shows a no-results page whose message wraps the search key from PostLoadFromSearch in a fixed
 * sentence. The text is built once, by Draw in the constructor, so a later change of the key is
 * not reflected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.ComponentModel;
using Files;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Info;
using SyteNia;
using DalsaTor.ViewModels;

namespace DalsaTor.UI
{
    public partial class SearchFail : Controls.BasePage
    {
        public string searchFailText ;

        public string SearchFailText
        {
            get
            {
                return searchFailText;
            }
            set
            {
                // A null value is ignored, so the field keeps its previous value and no change
                // notification is raised.
                if (value != null)
                {
                    searchFailText = value;
                    NotifyPropertyChanged("SearchFailText");
                }
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
        public SearchFail()
        {
            InitializeComponent();
            PhonePageExtras(this);
            Draw();
        }
        private void Draw()
        {
            SearchFailText = PostLoadFromSearch.searchKey;
            SearchResultTxt.Text = "       抱歉，未找到与“";
            // With a null key the message still appears, with nothing between the quotation marks.
            if (SearchFailText != null)
            {
                SearchResultTxt.Text += SearchFailText;
            }
            SearchResultTxt.Text += "”相关的信息，请搜索其它关键词试试！";
        }
    }
}
