/*
 * Lists the rows stored under the "EFavoritePhone" key and lets the user open one or delete one or
 * all of them. Tapping a row hands its list index to UserCenterDetail.xaml. The page goes back
 * once the store is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyteNia;
using DalsaTor.UI.Controls;

namespace DalsaTor.UI
{
    /// <summary>
    /// 收藏记录: the "EFavoritePhone" rows, newest first.
    /// </summary>
    public partial class FavoritePhone : BasePage
    {
        public FavoritePhone()
        {
            InitializeComponent();
            PhonePageExtras(this);
            FavoritelistBox.ItemsSource = App.DatabaseViewModel.GetHistoryListItem("EFavoritePhone");
        }

        private void FavoritePhone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox l = sender as ListBox;
            // Resetting SelectedIndex to -1 below raises this handler again, and this guard ends
            // that second call.
            if (l.SelectedIndex == -1)
                return;

            NavigationService.Navigate(new Uri("/UI/UserCenterDetail.xaml?Favstype=EFavoritePhone&SelectIndex="
                + l.SelectedIndex, UriKind.RelativeOrAbsolute));
            l.SelectedIndex = -1;
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Phone.Controls.MenuItem mi = sender as Microsoft.Phone.Controls.MenuItem;
            if (mi != null)
            {
                AppDataItem dt = mi.DataContext as AppDataItem;
                if (dt != null)
                {
                    App.DatabaseViewModel.DeleteToDoItem(dt, "EFavoritePhone");
                }
            }
            // After a delete, the page goes back only when the "EFavoritePhone" count has dropped
            // below 1. A list that still has rows stays on screen.
            this.Focus();
            if (NavigationService.CanGoBack && App.DatabaseViewModel.GetItemsCount("EFavoritePhone") < 1)
            {
                NavigationService.GoBack();
            }
        }

        private void DeleteAll_Click(object sender, EventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("确定要删除全部收藏记录吗？", "", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                App.DatabaseViewModel.DeleteAllItems("EFavoritePhone");
                this.Focus();
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }
    }
}
