/*
 * Shows the saved call history stored under the "EFavoriteCall" key, lets the user open, delete or
 * redial entries, and records each redial back into that same history. The Loaded handler binds
 * the list box to the collection from App.DatabaseViewModel, so changes made through the view
 * model are what the list displays. The static SetFavoriteCallInfo builds the record that
 * CallButton_Click adds before starting the call. The context-menu flag keeps the app-bar
 * delete-all from acting while a row's menu is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using SyteNia;
using Microsoft.Phone.Tasks;
using System.Windows.Resources;
using DalsaTor.UI.Controls;

namespace DalsaTor.UI
{
    public partial class FavoriteCall : BasePage
    {
        private bool isContextMenuVisible;

        public FavoriteCall()
        {
            InitializeComponent();
            PhonePageExtras(this);
            this.Loaded += new RoutedEventHandler(FavoriteCall_Loaded);
        }

        void FavoriteCall_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes at once, so the binding and the flag on the last item are set only on
            // the first load of this page instance, not each time it is shown again.
            this.Loaded -= new RoutedEventHandler(FavoriteCall_Loaded);

            // Only the final entry is flagged; with three entries lastIndex is 2, and items 0 and
            // 1 are left as they are.
            int lastIndex = App.DatabaseViewModel.GetHistoryListItem("EFavoriteCall").Count - 1;
            App.DatabaseViewModel.GetHistoryListItem("EFavoriteCall")[lastIndex].BlankSpaceVisble = Visibility.Visible;
            CalllistBox.ItemsSource = App.DatabaseViewModel.GetHistoryListItem("EFavoriteCall");
        }

        private void FavoriteCall_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb.SelectedIndex == -1)
                return;

            if (lb.SelectedIndex >= 0)
            {
                // The detail page gets the history key and the tapped position, which indexes the
                // same collection bound here. Resetting to -1 afterwards lets the same row be
                // tapped again, and the SelectionChanged with -1 that this raises is dropped by
                // the check above.
                NavigationService.Navigate(new Uri("/UI/UserCenterDetail.xaml?Favstype=" + "EFavoriteCall" + "&SelectIndex=" + (lb.SelectedIndex), UriKind.RelativeOrAbsolute));
                lb.SelectedIndex = -1;
            }
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Phone.Controls.MenuItem mi = sender as Microsoft.Phone.Controls.MenuItem;

            if (mi != null)
            {
                AppDataItem dt = (mi).DataContext as AppDataItem;
                if (dt != null)
                {
                    App.DatabaseViewModel.DeleteToDoItem(dt, "EFavoriteCall");
                }
            }//end-if
            this.Focus();
            // Returns to the previous page only when the deletion left the history empty and there
            // is a page to go back to.
            if (NavigationService.CanGoBack && App.DatabaseViewModel.GetItemsCount("EFavoriteCall") < 1)
            {
                NavigationService.GoBack();
            }
        }

        private void DeleteAll_Click(object sender, EventArgs e)
        {
            // Ignores the app-bar command while a row's context menu is open, as tracked by
            // ContextMenu_Opened and ContextMenu_Closed.
            if (isContextMenuVisible)
                return;

            MessageBoxResult result = MessageBox.Show("确定要删除全部拨打记录吗？", "", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                App.DatabaseViewModel.DeleteAllItems("EFavoriteCall");
                this.Focus();
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }

        private void CallButton_Click(object sender, RoutedEventArgs e)
        {
            Button mi = sender as Button;

            if (mi != null)
            {
                AppDataItem dt = (mi).DataContext as AppDataItem;
                if (dt != null)
                {
                    // The entry is re-added to the history before the dialer opens, so it is
                    // recorded whatever the user then does in the dialer.
                    Statistic.SetActivePoint("center_dial");
                    SetFavoriteCallInfo(dt, "EFavoriteCall");
                    var callNumber = dt.PhoneNumber;
                    var callName = dt.People;
                    var callTask = new PhoneCallTask();
                    // DisplayName is set only for a non-empty contact name; otherwise the dialer
                    // is given just the number.
                    if (!string.IsNullOrEmpty(callName))
                        callTask.DisplayName = callName;
                    callTask.PhoneNumber = callNumber;
                    callTask.Show();
                    CalllistBox.ScrollIntoView(CalllistBox.Items[0]);
                }
            }//end-if
        }

        /// <summary>
        /// Copies the listed fields of data into a new item, sets HistoryType to type, resets
        /// IsComplete to false and passes PostListZ3 through GetFavriteDateTime. It then returns
        /// whatever AddToDoItem reports for adding the item under type. Fields not listed keep
        /// their defaults.
        /// </summary>
        public static bool SetFavoriteCallInfo(SyteNia.AppDataItem data, string type)
        {
            Debugs.Print("Begin:SetFavoriteCallInfo");
            SyteNia.AppDataItem item = new SyteNia.AppDataItem
            {
                PostId = data.PostId,
                HistoryType = type,
                MaxCategoryName = data.MaxCategoryName,
                CategoryName = data.CategoryName,
                CategoryId = data.CategoryId,
                Title = data.Title,
                BrowseCount = data.BrowseCount,
                PublishDate = data.PublishDate,
                Z2 = data.Z2,
                XInfo = data.XInfo,
                PhoneNumber = data.PhoneNumber,
                PhoneIm = data.PhoneIm,
                People = data.People,
                Z3 = data.Z3,
                Lpic = data.Lpic,
                Content = data.Content,
                ContentExt = data.ContentExt,
                Company = data.Company,
                CompanyDetails = data.CompanyDetails,
                Notes = data.Notes,
                IsComplete = false,
                MapCoordinate = data.MapCoordinate,
                PostListTitleExt = data.PostListTitleExt,
                PostListZ1 = data.PostListZ1,
                PostListZ2 = data.PostListZ2,
                PostListZ3 = ViewModels.PostDetailDataHandle.GetFavriteDateTime(data.PostListZ3, type),
            };

            Debugs.Print("End:SetFavoriteCallInfo");

            return App.DatabaseViewModel.AddToDoItem(item, type);
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = false;
            // Restores the application bar whenever a row's menu closes and clears the flag that
            // blocks delete-all.
            ApplicationBar.IsVisible = true;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = true;
        }
    }
}
