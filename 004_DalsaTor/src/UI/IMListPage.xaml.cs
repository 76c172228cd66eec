/*
 * Shows the instant-messaging home page with two pivot panes, recent conversations and friends,
 * each bound to a collection held by SettleIMData.ImSettle. The Loaded handler is never
 * unsubscribed, so it reloads both lists every time the page appears, and returning from a chat
 * refreshes times, unread state and online icons. Selecting a row opens IMChatPage with an origin
 * tag and the row index. Each pane shows a named TextBlock notice when its list is empty. The
 * application bar holds delete-all and is visible only on the first pane while conversations
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using DalsaTor.UI.Controls;
using IM.Service.Database;
using System.Globalization;
using Microsoft.Phone.Shell;
using IM.Service;
using IM.Sockets;

namespace DalsaTor.UI
{
    /// <summary>
    /// 即时通讯聊天列表
    /// </summary>
    public partial class IMListPage : BasePage
    {
        /// <summary>
        /// Set in the constructor, so it refers to the most recently constructed page.
        /// </summary>
        public static IMListPage instance;

        private bool isContextMenuVisible;

        /// <summary>
        /// 会话数量
        /// </summary>
        private static int lastTalkTotal = 0;

        /// <summary>
        /// 添加控件
        /// </summary>
        private TextBlock tb;
       
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Leaving by back navigation skips ImExit. Forward navigation calls it unless the
            // destination is IMChatPage, so opening a conversation does not trigger ImExit.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                if (e != null)
                {
                    if (e.Content != null)
                    {
                        if (e.Content is IMChatPage)
                        {
                            return;
                        }
                    }
                }
                IM.Sockets.Receives.ImExit();
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }



        /// <summary>
        /// Drops the newest back-stack entry if its URI exactly equals the login URI with
        /// imori=MainPage. Extra or reordered query parameters will not match. RemoveBackEntry can
        /// only remove the newest entry, so a login entry deeper in the stack is left.
        /// </summary>
        public IMListPage()
        {
            InitializeComponent();
            instance = this;
            PhonePageExtras(this);
            this.Loaded += new RoutedEventHandler(IMListPage_Loaded);

            string BackStackName="";
            
                foreach (var item in App.RootFrame.BackStack.Take(1))
                { 
                    BackStackName=item.Source.ToString();
                    if (BackStackName == "/UI/Login.xaml?imori=MainPage")
                    {
                        App.RootFrame.RemoveBackEntry();
                        break;
                    }
                }            
            Draw();
        }

        void IMListPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load. The title shows the host user's name and both lists are rebuilt,
            // then the friends notice is shown or removed to match the friends count.
            ImTitle.Text = IM.Service.Data.hostUser.name;
            LoadLastTalkList();
            LoadFriendsList();

            if (FriendsIm.Items.Count <= 0)
            { AddFriendsNotification("您还没有添加好友"); }
            else { DeleteFriendsNotification(); }

        }


        private void Draw()
        {            
        }

        private void FriendsIm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb.SelectedIndex > -1)
            {   
                  
                // The index is the row in FriendsIm, which is bound to friendSets, so the chat
                // page receives a position in that collection. Resetting to -1 lets the same row
                // be chosen again, and the -1 event is filtered by the check above.
                NavigationService.Navigate(new Uri("/UI/IMChatPage.xaml?imori=IMListPage&index=" + lb.SelectedIndex.ToString(), UriKind.Relative));
                lb.SelectedIndex = -1;
            }           
        }

        private void LastListIm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb.SelectedIndex > -1)
            {
                // Unread state is updated for the tapped conversation, by its position in
                // LastSets, before navigating. The origin tag IMLastTalkPage distinguishes this
                // pane from the friends pane's IMListPage tag.
                IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.SetUnreadLastTalk(lb.SelectedIndex);
                NavigationService.Navigate(new Uri("/UI/IMChatPage.xaml?imori=IMLastTalkPage&index=" + lb.SelectedIndex.ToString(), UriKind.Relative));
                lb.SelectedIndex = -1;
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = true;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            isContextMenuVisible = false;
        }

        private void ImListDeleteOne_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Phone.Controls.MenuItem mi = sender as Microsoft.Phone.Controls.MenuItem;

            if (mi != null)
            {
                LastTalkSet lt = (mi).DataContext as LastTalkSet;
                // Removes the conversation bound to the menu's row, then refreshes the app bar and
                // the empty notice from the list's new count.
                IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.DeleteLastTalkGroup(lt);
                AppBarStatus();               
               
            }

            if (LastListIm.Items.Count <= 0)
            { AddNotification("您暂时没有会话消息"); }
            else { DeleteNotification(); }
       
        }

        private void ImListDeleteAll_Click(object sender, EventArgs e)
        {
            // Ignored while a row's context menu is open. After confirmation the notice is added
            // directly, since no conversations remain.
            if (!isContextMenuVisible)
            {
                MessageBoxResult result = MessageBox.Show("确定要删除全部记录吗？", "", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.DeleteAllLastTalk();
                    AddNotification("您暂时没有会话消息");
                    AppBarStatus();
                }
            } 
        }

        public void LoadFriendsList()
        {
            // Friends are loaded from the store only when the in-memory collection is empty; an
            // existing collection is reused as is.
            if (IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets.Count < 1)
            {
                IM.Service.Database.SettleIMData.ImSettle.friendIm.LoadFriends();
            }
            for (int i = 0; i < IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets.Count; i++)
            {
                // A friend counts as online if either Status or MobileStatus is "1"; any other
                // value, including null, gets the offline icon. The icon is reassigned on every
                // call, so status changes show on the next load.
                if (IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets[i].Status == "1" || IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets[i].MobileStatus == "1")
                {
                    IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets[i].Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/IM/online.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets[i].Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/IM/offline.png", UriKind.RelativeOrAbsolute));
                }
            }
            FriendsIm.ItemsSource = IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets;
        }

        public void LoadLastTalkList()
        {
            // Conversations are loaded from the store only when the in-memory collection is empty.
            if (IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count < 1)
            {
                IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
            }
            for (int i = 0; i < IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count; i++)
            {
                // Each conversation's displayed time is taken from the first entry of its Linklist
                // and reformatted by FormatDate, overwriting the value previously held on the set.
                IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets[i].imDataTime =
                    FormatDate(IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets[i].Linklist[0].imDataTime);
            }
            // Clearing ItemsSource first forces the list to rebind, even though the same
            // collection instance is assigned again.
            LastListIm.ItemsSource = null;
            LastListIm.ItemsSource = IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets;

            if (LastListIm.Items.Count <= 0)
            { AddNotification("您暂时没有会话消息"); }     
            else { DeleteNotification(); }

            // lastTalkTotal is static, so it survives across page instances. The list scrolls to
            // the top only when GetLastTalkTotal differs from the value seen at the last scroll.
            // It starts at 0, so the first load with a nonzero total scrolls.
            if (LastListIm.Items.Count > 0 && lastTalkTotal != IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.GetLastTalkTotal())
            {
                lastTalkTotal = IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.GetLastTalkTotal();
                LastListIm.UpdateLayout();
                LastListIm.ScrollIntoView(LastListIm.Items[0]);
            }
            AppBarStatus();
        }

        /// <summary>
        /// 时间格式转换
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private string FormatDate(string dateTime)
        {
            if (dateTime == null)
            {
                return "";
            }
            string strDateTime = null;
            // The input carries no year, so ParseExact uses the current year. A string not in
            // MM-dd HH:mm:ss form makes it throw FormatException.
            DateTime dt = DateTime.ParseExact(dateTime, "MM-dd HH:mm:ss", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AssumeLocal);
            // ts is today's midnight minus the message time. Yesterday 15:30 gives 0.35 days and
            // the yesterday label; today 09:00 gives -0.375 and the today label. Two days ago at
            // 23:00 gives 1.04 and falls through to month-day format. Exactly midnight yesterday
            // counts as yesterday, and exactly midnight today counts as today.
            TimeSpan ts = DateTime.Today - dt;

            if (ts.TotalDays <= 1 && ts.TotalDays > 0)
            {
                strDateTime = "昨天" + " " + dt.ToString("HH:mm");
            }
            else if (ts.TotalDays <= 0 && ts.TotalDays > -1)
            {
                strDateTime = "今天" + " " + dt.ToString("HH:mm");
            }
            else strDateTime = dt.ToString("MM-dd HH:mm");
            return strDateTime;
        }

        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pivot pv = sender as Pivot;
            // Shows the app bar only on the conversations pane while conversations exist.
            if (pv.SelectedIndex == 0 && IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count > 0)
            { ApplicationBar.IsVisible = true; }
            else { ApplicationBar.IsVisible = false; }
            // When both lists are empty the IM data is requested again and the bar stays hidden.
            if (IM.Service.Database.SettleIMData.ImSettle.friendIm.friendSets.Count == 0 && IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count == 0)
            {
                SettleIMData.ImSettle.LoadImData();
                ApplicationBar.IsVisible = false;
            }
        }

        /// <summary>
        /// 添加会话消息提示
        /// </summary>
        /// <param name="s"></param>
        private void AddNotification(String s)
        {
            // A new TextBlock is built on each call but added only if the grid holds no child
            // named NoLastTalk, so repeated calls leave a single notice.
            tb = new TextBlock();
            tb.Name = "NoLastTalk";
            tb.Text = s;
            tb.Margin = new Thickness(100, 200, 0, 0);
            tb.FontSize = 24;
            tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            bool noticeShown = false;
            foreach (UIElement u in LastTalkGrid.Children)
            {
                if (u is TextBlock)
                {
                    TextBlock t = u as TextBlock;
                    if (t.Name == "NoLastTalk")
                    {
                        noticeShown = true;
                    }
                }
            }
            if (!noticeShown)
            {
                LastTalkGrid.Children.Add(tb);
            }
        }

        private void AddFriendsNotification(String s)
        {
            // Same pattern as AddNotification, applied to the friends grid under the name
            // NoFriends.
            tb = new TextBlock();
            tb.Name = "NoFriends";
            tb.Text = s;
            tb.Margin = new Thickness(100, 200, 0, 0);
            tb.FontSize = 24;
            tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            bool noticeShown = false;
            foreach (UIElement u in FriendsGrid.Children)
            {
                if (u is TextBlock)
                {
                    TextBlock t = u as TextBlock;
                    if (t.Name == "NoFriends")
                    {
                        noticeShown = true;
                    }
                }
            }
            if (!noticeShown)
            {
                FriendsGrid.Children.Add(tb);
            }
        }

        /// <summary>
        /// 删除提示信息方法
        /// </summary>
        private void DeleteNotification()
        {
            foreach (UIElement u in LastTalkGrid.Children)
            {
                if (u is TextBlock)
                {
                    TextBlock t = u as TextBlock;
                    if (t.Name == "NoLastTalk")
                    {
                        // Stopping right after Remove is needed because changing Children during
                        // the foreach would make the next iteration throw. Only the first matching
                        // notice is removed.
                        LastTalkGrid.Children.Remove(t);
                        break;
                    }
                }
            }
        }

        private void DeleteFriendsNotification()
        {
            foreach (UIElement u in FriendsGrid.Children)
            {
                if (u is TextBlock)
                {
                    TextBlock t = u as TextBlock;
                    if (t.Name == "NoFriends")
                    {
                        // Breaks after removal for the same reason as DeleteNotification.
                        FriendsGrid.Children.Remove(t);
                        break;
                    }
                }
            }
        }

        private void AppBarStatus()
        {
            // Also called after deletions and reloads, so the bar hides once the last conversation
            // is gone or when another pane is selected.
            if (ImListPivot.SelectedIndex == 0 && IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count > 0)
            { ApplicationBar.IsVisible = true; }
            else { ApplicationBar.IsVisible = false; }
        }

    }
}
