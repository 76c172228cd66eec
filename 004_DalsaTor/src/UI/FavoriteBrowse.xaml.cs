/*
 * Shows the "EBrowser" browsing-history records from App.DatabaseViewModel in a list box and lets
 * the user open, delete or clear them. The list is bound once, when the page first loads. Before
 * binding, the last record is flagged so that its blank space is shown. A tap opens the detail
 * page with the record's list position, and the selection is reset right away. After single or
 * bulk deletion, the page goes back once nothing is left, provided there is a page to return to. A
 * flag set while an item's context menu is open blocks the delete-all command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using SyteNia;

using DalsaTor.ViewModels;
using DalsaTor.UI.Controls;
using System.Net.NetworkInformation;
using System.Windows.Resources;
using System.Windows.Interop;
using Microsoft.Phone.Controls;
namespace DalsaTor.UI
{
    /// <summary>
    /// 浏览记录
    /// </summary>
    public partial class FavoriteBrowse : BasePage
    {
        /// <summary>
        /// True between ContextMenu_Opened and ContextMenu_Closed. While it is set, DeleteAll_Click
        /// returns without asking the user.
        /// </summary>
        bool isContextMenuVisible;

        public FavoriteBrowse()
        {
            InitializeComponent();

            PhonePageExtras(this);
            // Binding waits for Loaded, so it runs after InitializeComponent has created
            // BrowselistBox.
            this.Loaded += new RoutedEventHandler(FavoriteBrowse_Loaded);
        }

        void FavoriteBrowse_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the page re-enters the visual tree, for example on
            // back navigation. Removing the handler keeps the flagging and binding to a single
            // run.
            this.Loaded -= new RoutedEventHandler(FavoriteBrowse_Loaded);
            // The last position is Count - 1. With three records, lastIndex is 2.
            int lastIndex = App.DatabaseViewModel.GetHistoryListItem("EBrowser").Count-1;
            // Only the final record gets BlankSpaceVisble set to Visible, before the list is
            // bound.
            App.DatabaseViewModel.GetHistoryListItem("EBrowser")[lastIndex].BlankSpaceVisble = Visibility.Visible;
            this.BrowselistBox.ItemsSource = App.DatabaseViewModel.GetHistoryListItem("EBrowser");
        }

        #region "事件函数"
        //用户选择列表选项操作
        private void FavoriteBrowse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If selected index is -1 (no selection) do nothing
            ListBox l = sender as ListBox;
            // Setting SelectedIndex to -1 below raises SelectionChanged again, and this return
            // swallows that second event.
            if (l.SelectedIndex == -1)
                return;

            // Navigate to the new page
            if (l.SelectedIndex >= 0)
            {
                // The index is the row's position in the bound collection, so the third row
                // navigates with SelectIndex=2.
                NavigationService.Navigate(new Uri("/UI/UserCenterDetail.xaml?Favstype=EBrowser&SelectIndex="
                + l.SelectedIndex, UriKind.RelativeOrAbsolute));

                // Reset selected index to -1 (no selection)
                l.SelectedIndex = -1;
            }
        }

        // Delete a specific record
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the context-menu item, and its DataContext is the row's AppDataItem.
            MenuItem menuItem = sender as MenuItem;

            if (menuItem != null)
            {
                // Get the AppDataItem object that the user wants to delete
                AppDataItem appdata = menuItem.DataContext as AppDataItem;

                if (appdata != null)
                {
                    // Delete it
                    App.DatabaseViewModel.DeleteToDoItem(appdata, "EBrowser");
                }
            }
            this.Focus();
            // After a deletion the page goes back only if there is a previous page and the
            // "EBrowser" count has dropped below one.
            if (NavigationService.CanGoBack)
            {
                if (App.DatabaseViewModel.GetItemsCount("EBrowser") < 1)
                {
                    NavigationService.GoBack();
                }
            }
        }

        // Delete All Records
        private void DeleteAll_Click(object sender, EventArgs e)
        {
            // Ignored while an item's context menu is open.
            if (isContextMenuVisible == true)
                return;

            // Create a new Message Box
            MessageBoxResult messageBoxResult = MessageBox.Show("确定要删除全部浏览记录吗？", "", MessageBoxButton.OKCancel);

            // Do the following if the user selects "OK"
            if (messageBoxResult == MessageBoxResult.OK)
            {
                // Delete all items
                App.DatabaseViewModel.DeleteAllItems("EBrowser");
                this.Focus();
                // After clearing all records the page goes back whenever navigation history
                // allows. Otherwise it stays on the now-empty list.
                if (this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
        }

        // Handles ContextMenu Events
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = false;
            // The application bar is made visible again whenever an item's context menu closes.
            ApplicationBar.IsVisible = true;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = true;
        }
        #endregion

    }
}
