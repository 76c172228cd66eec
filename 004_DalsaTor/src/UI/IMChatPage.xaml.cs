/*
 * Runs a one-to-one chat screen. On load it picks the peer from the navigation origin (a post
 * detail, the friend list or the recent-talk list) and fills the shared IMViewModel message list
 * from that peer's stored last-talk rows. It sends typed text after escaping XML characters. Sent
 * and received messages are added as bubbles and saved through SettleIMData's lastTalkIm store,
 * which is reloaded after each change, so indexOfLastTalkset is looked up again from userid each
 * time. MappingSendMsg ties a send's sequence number to its bubble, so UpdateMessageView can mark
 * an unsent bubble and ReSendBtn_Click can send it again. Times are stored as year-less MM-dd
 * HH:mm:ss text, which GroupInTime and GroupInTimeExtra parse to decide which bubbles show a time
 * header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Text;
using System.Collections.ObjectModel;
using DalsaTor.ViewModels;
using IM.Service;
using IM.Sockets;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;
using IM.Service.Database;
using Microsoft.Phone.Info;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Globalization;

namespace DalsaTor.UI
{
    public partial class IMChatPage : DalsaTor.UI.Controls.BasePage
    {
        /// <summary>
        /// Holds the "imori" query value, which picks the PostDetail, IMListPage or IMLastTalkPage
        /// branch in loading, sending and resending. With any other value the page stays empty and
        /// sends do nothing.
        /// </summary>
        private string strIMChatOrigin = "";
        private string strIndex = "";
        /// <summary>
        /// Position in friendIm.friendSets taken from the "index" query. It is used only for the
        /// IMListPage origin and is bounds-checked before each use.
        /// </summary>
        private int indexOfFriendset = -1;
        /// <summary>
        /// Position of the peer's group in lastTalkIm.LastSets, or -1 when there is none. A reload
        /// can change the order of LastSets, so the code recomputes this from userid before relying
        /// on it, and IsIndexValid guards every read.
        /// </summary>
        private int indexOfLastTalkset = -1;
        /// <summary>
        /// Static, so it outlives page instances. It holds a snapshot of the bubbles taken when the
        /// page is left by a non-Back navigation, and OnNavigatedTo restores it when no socket
        /// client exists.
        /// </summary>
        private static ObservableCollection<IMItemViewModel> messagesback = new ObservableCollection<IMItemViewModel>();
        /// <summary>
        /// Post title for the PostDetail origin; it is set to empty for the friend-list origin.
        /// </summary>
        private string strDetailTitle = "";

        /// <summary>
        /// The most recently constructed page, exposed statically so code outside the page can
        /// reach Draw or UpdateMessageView.
        /// </summary>
        public static IMChatPage instance;

        /// <summary>
        /// Set to true between a local send and the Draw it triggers. Draw reads it to decide
        /// whether to add the user's own text or an incoming message, and AddChatContent resets it
        /// after adding an own bubble.
        /// </summary>
        private bool IsSendOrRec;
        /// <summary>
        /// Uid of the open peer, set in DrawTalkList. Every later group lookup goes through it.
        /// </summary>
        private ulong userid;

        /// <summary>
        /// Maps a send sequence number to the index of its bubble in Messages, with the index
        /// stored as a boxed int. Entries are added on send and removed once UpdateMessageView
        /// handles that number.
        /// </summary>
        private Dictionary<uint, object>  MappingSendMsg = new Dictionary<uint, object>();

        /// <summary>
        /// Any navigation away other than Back calls Receives.ImExit and copies the current bubbles
        /// into messagesback. Leaving by Back discards the snapshot. In both cases the callback
        /// state becomes OTHER and the shared Messages list is emptied.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            if (e.NavigationMode != NavigationMode.Back)
            {
                Receives.ImExit();
                messagesback.Clear();
                foreach (var item in IMViewModel.Instance.Messages)
                {
                    messagesback.Add(item);
                }
            }
            else
            {
                messagesback.Clear();
            }
            Data.imStatusPage = IM.Service.Consts.E_CALLBACK_TYPE.OTHER;
            IMViewModel.Instance.Messages.Clear();
        }

        /// <summary>
        /// Convert.ToInt32 turns a missing index into 0 and throws on text that is not a number.
        /// The snapshot is restored only when Sockets.SocketClient is null. IMChatPage_Loaded
        /// unhooks itself after its first run, so it does not clear a restored list when an
        /// existing page instance is shown again.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            NavigationContext.QueryString.TryGetValue("imori", out strIMChatOrigin);
            NavigationContext.QueryString.TryGetValue("index", out strIndex);
            if (strIMChatOrigin == "IMListPage")
            {
                indexOfFriendset = Convert.ToInt32(strIndex);
            }
            else if (strIMChatOrigin == "IMLastTalkPage")
            {
                indexOfLastTalkset = Convert.ToInt32(strIndex);
            }
            Data.imStatusPage = IM.Service.Consts.E_CALLBACK_TYPE.CHAT;
            if (Sockets.SocketClient == null && messagesback.Count > 0)
            {
                foreach (var item in messagesback)
                {
                    IMViewModel.Instance.Messages.Add(item);
                }
            }
        }

        /// <summary>
        /// Binds the page to the shared IMViewModel and registers it as the static instance. If any
        /// back entry is the login page opened with imori=PostDetail, RemoveBackEntry is called
        /// once, which drops the newest back entry.
        /// </summary>
        public IMChatPage()
        {
            InitializeComponent();
            PhonePageExtras(this);
            DataContext = IMViewModel.Instance;
            instance = this;
            this.Loaded += new RoutedEventHandler(IMChatPage_Loaded);
            foreach (var se in App.RootFrame.BackStack.Reverse())
            {
                string str = se.Source.ToString();
                if (str == "/UI/Login.xaml?imori=PostDetail")
                {
                    App.RootFrame.RemoveBackEntry();
                    break;
                }
            }
        }

        /// <summary>
        /// Runs once per page instance because it unhooks itself first. It clears Messages, sets
        /// the titles for the origin, and calls DrawTalkList with the peer uid (PostDetail,
        /// IMListPage) or with the whole LastTalkLastSet (IMLastTalkPage). Convert.ToUInt64 throws
        /// if the post's userid text is not a number.
        /// </summary>
        void IMChatPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= IMChatPage_Loaded;
            IMViewModel.Instance.Messages.Clear();
            if (strIMChatOrigin == "PostDetail")
            {
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.title))
                {
                    ApplicationTitle.Text = PostDetailLoad.infoDetail.app.title;
                    this.strDetailTitle = PostDetailLoad.infoDetail.app.title;
                }
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.users.username))
                {
                    PageTitle.Text = PostDetailLoad.infoDetail.users.username;
                }
                ulong tmpUid = Convert.ToUInt64(PostDetailLoad.infoDetail.users.userid);
                DrawTalkList("PostDetail", tmpUid);
            }
            else if (strIMChatOrigin == "IMListPage")
            {
                this.strDetailTitle = "";
                // An out-of-range friend index draws nothing, so the list stays empty.
                if (indexOfFriendset < SettleIMData.ImSettle.friendIm.friendSets.Count && indexOfFriendset >= 0)
                {
                    PageTitle.Text = SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Name;
                    ulong tmpUid = SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Id;
                    DrawTalkList("IMListPage", tmpUid);
                }
            }
            else if (strIMChatOrigin == "IMLastTalkPage")
            {
                // The group is taken directly by the index from the query. userid is set inside
                // DrawTalkList from that group.
                if (IsIndexValid())
                {
                    LastTalkLastSet tmpLastTalkSet = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset];
                    PageTitle.Text = tmpLastTalkSet.imName;
                    DrawTalkList("IMLastTalkPage", tmpLastTalkSet);
                }
            }
        }

        /// <summary>
        /// With no network the user only sees a message box and nothing is sent. Blank or
        /// whitespace-only text is ignored; any other text queues SendMessages on the dispatcher
        /// instead of running it inline.
        /// </summary>
        private void OnSend(object sender, EventArgs e)
        {
            bool isNetstate = NetworkInterface.GetIsNetworkAvailable();
            if (!isNetstate)
            {
                MessageBoxResult aResult = MessageBox.Show("网络连接失败", "网络异常,请重新设置网络", MessageBoxButton.OK);
                if (aResult == MessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(txtMessage.Text)) return;

                base.Dispatcher.BeginInvoke(() =>
                {
                    SendMessages();
                });
            }
        }

        /// <summary>
        /// Each branch puts the recipient in IM.Service.Data.user before SendMsgAfterTransferChars,
        /// since the send is given only the text. Setting IsSendOrRec before Draw makes the queued
        /// Draw add an own bubble from txtMessage, and AddChatContent then clears the box.
        /// </summary>
        private void SendMessages()
        {
            if (!string.IsNullOrEmpty(txtMessage.Text))
            {
                if (strIMChatOrigin == "PostDetail")
                {
                    // When the post's userid is empty, nothing is sent and no bubble is drawn.
                    if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.users.userid))
                    {
                        IM.Service.Data.user = new Data.User();
                        IM.Service.Data.user.SetID(Convert.ToUInt64(PostDetailLoad.infoDetail.users.userid));
                        IM.Service.Data.user.SetName(PostDetailLoad.infoDetail.users.username);
                        SendMsgAfterTransferChars(txtMessage.Text);
                        IsSendOrRec = true;
                        Draw(IM.Service.Consts.E_CALLBACK_TYPE.CHAT, null);
                    }
                }
                else if (strIMChatOrigin == "IMListPage")
                {
                    if (indexOfFriendset < SettleIMData.ImSettle.friendIm.friendSets.Count && indexOfFriendset >= 0)
                    {
                        // Refreshes the page title from the friend entry before sending.
                        PageTitle.Text = SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Name;
                        IM.Service.Data.user = new Data.User();
                        IM.Service.Data.user.SetID(SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Id);
                        IM.Service.Data.user.SetName(SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Name);
                        SendMsgAfterTransferChars(txtMessage.Text);
                        IsSendOrRec = true;
                        Draw(IM.Service.Consts.E_CALLBACK_TYPE.CHAT, null);
                    }
                }
                else if (strIMChatOrigin == "IMLastTalkPage")
                {
                    // LastSets may have been reloaded since the page was drawn, so the peer's
                    // group is looked up again.
                    indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                    if (IsIndexValid())
                    {
                        LastTalkLastSet tmpLastTalkSet = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset];
                        IM.Service.Data.user = new Data.User();
                        IM.Service.Data.user.SetID(tmpLastTalkSet.imUid);
                        // The recipient's name comes from the page title that was set at load.
                        IM.Service.Data.user.SetName(PageTitle.Text);
                        SendMsgAfterTransferChars(txtMessage.Text);
                        IsSendOrRec = true;
                        Draw(IM.Service.Consts.E_CALLBACK_TYPE.CHAT, null);
                    }
                }
            }
        }

        //画开始之前要做的工作
        public void Draw(IM.Service.Consts.E_CALLBACK_TYPE status, object param)
        {
            // The work is queued on the dispatcher, so IsSendOrRec and txtMessage are read when it
            // runs, not when Draw is called.
            this.Dispatcher.BeginInvoke(() =>
            {
                // For an incoming call, param must be a Data.UserInfo. A message from the open
                // peer is shown from Data.userInformation.content. A message from anyone else is
                // only stored as an unread last-talk row for that sender, labelled with this
                // page's ApplicationTitle.
                if (!IsSendOrRec)
                {
                    Data.UserInfo uinfo = (Data.UserInfo)param;
                    if (userid == uinfo.uid)
                    {
                        // Skipped when no content is pending. AddChatContent empties the content
                        // after showing it, so the same message is not added twice.
                        if (Data.userInformation != null && !string.IsNullOrEmpty(Data.userInformation.content))
                        {
                            AddChatContent(2, ref Data.userInformation.content);
                        }
                    }
                    else
                    {
                        LastTalkSet tmplastTalk = new LastTalkSet();
                        tmplastTalk.imUid = uinfo.uid;
                        tmplastTalk.imName = uinfo.name;
                        tmplastTalk.imDataTime = uinfo.time;
                        tmplastTalk.imRecord = uinfo.content;
                        tmplastTalk.imSource = ApplicationTitle.Text;
                        tmplastTalk.imUnread = true;
                        tmplastTalk.ImChatSource = false;
                        SettleIMData.ImSettle.lastTalkIm.SaveLastTalk(tmplastTalk);
                        SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                        // The reload puts the latest conversation first, so the open peer's group
                        // is looked up again.
                        indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                    }
                }
                else
                {
                    // The own bubble is built from the text box, which is cleared only after the
                    // bubble is added.
                    string content = txtMessage.Text;
                    AddChatContent(1, ref content);
                }
            });
        }
        /// <summary>
        /// Rebuilding the DateTime from its parts drops the fraction of a second. The MM-dd
        /// HH:mm:ss result has no year and is the only format ParseDate accepts.
        /// </summary>
        public string NowTimeStamp()
        {
            DateTime tmpDataTime = DateTime.Now;
            tmpDataTime = new DateTime(tmpDataTime.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            return tmpDataTime.ToString("MM-dd HH:mm:ss");
        }
        /// <summary>
        /// meOrOther 1 adds an own bubble from content; meOrOther 2 adds an incoming bubble whose
        /// stored time and text come from Data.userInformation. In both cases a LastTalkSet row is
        /// saved, LastSets is reloaded, the group index is recomputed, and only the first and last
        /// time headers are refreshed.
        /// </summary>
        private void AddChatContent(int meOrOther, ref string content)
        {
            IMItemViewModel tmpmessage = new IMItemViewModel { Text = content };
            LastTalkSet tmplastTalk = new LastTalkSet();
            // The row is filed under the current recipient id, which DrawTalkList and the send
            // paths set.
            tmplastTalk.imUid = IM.Service.Data.user.id;
            tmplastTalk.imSource = this.strDetailTitle;
            tmplastTalk.imUnread = false;
            tmplastTalk.imName = PageTitle.Text;
            if (meOrOther == 1)
            {
                tmpmessage.UserName = "me";
                tmpmessage.SendingDate = "";
                tmpmessage.TmpTime = NowTimeStamp();
                tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
     , 0xe1, 0xec, 0xf7));
                tmplastTalk.ImChatSource = true;
                tmplastTalk.imDataTime = NowTimeStamp();
                tmplastTalk.imRecord = content;

                // Count before the Add is the index the new bubble will take: with 3 bubbles
                // shown, the sequence maps to 3. A sequence already in the map keeps its older
                // index. Body.sequence is read when this runs, which is after the send that
                // SendMessages made before queuing Draw.
                if (!MappingSendMsg.ContainsKey(Body.sequence))
                {
                    MappingSendMsg.Add(Body.sequence, IMViewModel.Instance.Messages.Count - 1 + 1);
                }

            }
            else
            {
                tmpmessage.UserName = "other";
                tmpmessage.SendingDate = "";
                tmpmessage.TmpTime = NowTimeStamp();
                tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
      , 0xf3, 0xd6, 0x8f));
                tmplastTalk.ImChatSource = false;
                tmplastTalk.imDataTime = IM.Service.Data.userInformation.time;
                tmplastTalk.imRecord = IM.Service.Data.userInformation.content;
            }
            IMViewModel.Instance.Messages.Add(tmpmessage);

            ChatListbox.SelectedItem = tmpmessage;
            // imSource is set again here, so the row is saved with ApplicationTitle rather than
            // the strDetailTitle value assigned above.
            tmplastTalk.imSource = ApplicationTitle.Text;
            SettleIMData.ImSettle.lastTalkIm.SaveLastTalk(tmplastTalk);
            SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
            indexOfLastTalkset = GetLastTalkIndexByUid(userid);


            GroupInTimeExtra(IMViewModel.Instance.Messages);

            // For an own message the input box is cleared and refocused. For an incoming one, the
            // ref clears Data.userInformation.content, so Draw's emptiness check skips it next
            // time.
            if (meOrOther == 1)
            {
                IsSendOrRec = false;
                ChatListbox.Focus();
                txtMessage.Text = string.Empty;
                txtMessage.Focus();
            }
            else if (meOrOther == 2)
            {
                content = string.Empty;
            }
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                IMItemViewModel messageItem = menuItem.DataContext as IMItemViewModel;
                if (messageItem != null)
                {
                    int tmpIndex = -1;
                    // An earlier delete or resend changed the stored rows without loading them
                    // again, so LastSets is reloaded and the peer's group looked up again.
                    SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                    indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                    int count = IMViewModel.Instance.Messages.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (messageItem == IMViewModel.Instance.Messages[i])
                        {
                            // Bubbles are built in reverse Linklist order, and the newest bubble
                            // is Linklist[0] however many older rows are not shown, so bubble i
                            // matches Linklist[count - 1 - i]. With 5 bubbles, the top bubble (0)
                            // is Linklist[4].
                            tmpIndex = count - 1 - i;
                            break;
                        }
                    }
                    // The bubble is removed even when no group is found, but the stored row is
                    // deleted only when the group exists. GroupInTime then recomputes every
                    // header, because removing a middle bubble changes which neighbour the next
                    // bubble is compared with.
                    if (tmpIndex >= 0 && tmpIndex < IMViewModel.Instance.Messages.Count)
                    {
                        IMViewModel.Instance.Messages.Remove(messageItem);
                        if (IsIndexValid())
                        {
                            SettleIMData.ImSettle.lastTalkIm.DeteleLastTalk(SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[tmpIndex]);
                        }
                            GroupInTime(IMViewModel.Instance.Messages);
                    }
                }
            }
            this.Focus();
        }

        /// <summary>
        /// After confirmation, clears every bubble and deletes the peer's whole stored group. When
        /// no group is found, only the screen is cleared.
        /// </summary>
        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("是否删除全部记录？", "", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                IMViewModel.Instance.Messages.Clear();
                SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                if (IsIndexValid())
                {
                    SettleIMData.ImSettle.lastTalkIm.DeleteLastTalkGroup(SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset]);
                }
            }
        }

        /// <summary>
        /// Sets userid and builds the bubbles for the peer, then makes that uid the current
        /// recipient and recomputes all time headers. Each branch shows at most the 100 newest
        /// stored rows, walking from index count-1 down to 0 so Linklist[0] ends at the bottom.
        /// With 150 rows, Linklist[99] is first and Linklist[0] is last.
        /// </summary>
        public void DrawTalkList(string ori, object para)
        {
            switch (ori)
            {
                case "PostDetail":
                    userid = (ulong)para;
                    // GetLastTalkByUid supplies the rows. The group index is looked up separately
                    // and passed to SetUnreadLastTalk, even when it is -1.
                    ObservableCollection<LastTalkSet> linklist = SettleIMData.ImSettle.lastTalkIm.GetLastTalkByUid(userid);
                    indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                    SettleIMData.ImSettle.lastTalkIm.SetUnreadLastTalk(indexOfLastTalkset);
                    int count = (linklist.Count > 100 ? 100 : linklist.Count);
                    for (int i = count - 1; i >= 0; i--)
                    {
                        IMItemViewModel tmpmessage = new IMItemViewModel { Text = linklist[i].imRecord};
                        if (linklist[i].ImChatSource)
                        {
                            tmpmessage.UserName = "me";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
     , 0xe1, 0xec, 0xf7));
                        }
                        else
                        {
                            tmpmessage.UserName = "other";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
     , 0xf3, 0xd6, 0x8f));
                        }
                        tmpmessage.TmpTime = linklist[i].imDataTime;
                        IMViewModel.Instance.Messages.Add(tmpmessage);
                    }
                    // Points the selection at the newest bubble; with no rows this is -1.
                    ChatListbox.SelectedIndex = IMViewModel.Instance.Messages.Count - 1;
                    // Only this branch enables the input box.
                    txtMessage.IsEnabled = true;
                    break;
                case "IMListPage":
                    userid = (ulong)para;
                    ObservableCollection<LastTalkSet> linklist_im = SettleIMData.ImSettle.lastTalkIm.GetLastTalkByUid(userid);
                    indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                    if (IsIndexValid())
                    {
                        // The group's stored source replaces the app title unless it is empty or
                        // equal to the fixed literal compared here.
                        if (!string.IsNullOrEmpty(SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource)
                                     && SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource.CompareTo("我的好友") != 0)
                        {
                            ApplicationTitle.Text = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource;
                        }
                    }
                    SettleIMData.ImSettle.lastTalkIm.SetUnreadLastTalk(indexOfLastTalkset);
                    int count_im = (linklist_im.Count > 100 ? 100 : linklist_im.Count);
                    for (int i = count_im - 1; i >= 0; i--)
                    {
                        IMItemViewModel tmpmessage = new IMItemViewModel { Text = linklist_im[i].imRecord };
                        if (linklist_im[i].ImChatSource)
                        {
                            tmpmessage.UserName = "me";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
    , 0xe1, 0xec, 0xf7));
                        }
                        else
                        {
                            tmpmessage.UserName = "other";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
    , 0xf3, 0xd6, 0x8f));
                        }
                        tmpmessage.TmpTime = linklist_im[i].imDataTime;
                        IMViewModel.Instance.Messages.Add(tmpmessage);
                    }
                    ChatListbox.SelectedIndex = IMViewModel.Instance.Messages.Count - 1;
                    break;
                case "IMLastTalkPage":
                    // para must be a LastTalkLastSet here; passing a uid, as the other branches
                    // take, throws InvalidCastException. This branch checks the title with the
                    // query-derived indexOfLastTalkset and does not touch the unread flag.
                    LastTalkLastSet lastTalkLastSet = (LastTalkLastSet)para;
                    userid = lastTalkLastSet.imUid;
                    if (IsIndexValid())
                    {
                        if (!string.IsNullOrEmpty(SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource)
                                     && SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource.CompareTo("我的好友") != 0)
                        {
                            ApplicationTitle.Text = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].imSource;
                        }
                    }
                    int count_lt = (lastTalkLastSet.Linklist.Count > 100 ? 100 : lastTalkLastSet.Linklist.Count);
                    for (int i = count_lt - 1; i >= 0; i--)
                    {
                        IMItemViewModel tmpmessage = new IMItemViewModel { Text = lastTalkLastSet.Linklist[i].imRecord, TmpTime = lastTalkLastSet.Linklist[i].imDataTime };
                        if (lastTalkLastSet.Linklist[i].ImChatSource)
                        {
                            tmpmessage.UserName = "me";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
    , 0xe1, 0xec, 0xf7));
                        }
                        else
                        {
                            tmpmessage.UserName = "other";
                            tmpmessage.SendingDate = "";
                            tmpmessage.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
    , 0xf3, 0xd6, 0x8f));
                        }
                        IMViewModel.Instance.Messages.Add(tmpmessage);
                    }
                    ChatListbox.SelectedIndex = IMViewModel.Instance.Messages.Count - 1;
                    break;
            }
            // Data.user is left with only the id set; the send branches set the name later.
            IM.Service.Data.user = new Data.User();
            IM.Service.Data.user.SetID(userid);
            GroupInTime(IMViewModel.Instance.Messages);
        }

        /// <summary>
        /// Linear search that returns the first group whose imUid matches, or -1 when none does.
        /// IsIndexValid treats -1 as invalid.
        /// </summary>
        private int GetLastTalkIndexByUid(ulong uId)
        {
            int index = -1;
            ObservableCollection<LastTalkLastSet> lastTalkList = SettleIMData.ImSettle.lastTalkIm.LastSets;
            for (int i = 0; i < lastTalkList.Count; i++)
            {
                if (lastTalkList[i].imUid == uId)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Clears any selection at once so no bubble stays highlighted. Setting -1 raises the event
        /// again, and that call sets -1 once more without a further change.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            listBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Marks the bubble mapped to seqId, then drops the mapping whether or not a bubble was
        /// marked, so each number is handled once. With more than 5 bubbles, only the last six
        /// positions count: with 10 bubbles, indexes 4 to 9 are marked and an older index is
        /// ignored.
        /// </summary>
        public void UpdateMessageView(uint seqId)
        {
            if (MappingSendMsg.ContainsKey(seqId))
            {
                int index = (int)MappingSendMsg[seqId];
                if (IMViewModel.Instance.Messages.Count <= 5)
                {
                    #region
                    if (index >= 0 && index < IMViewModel.Instance.Messages.Count)
                    {
                        // A non-empty SendingDate marks the bubble as not sent (SENDMSGFAILED).
                        // HyperLinkTag holds its index as text; ReSendBtn_Click takes a tag as the
                        // mark and finds the bubble itself, as deletes and resends move it.
                        IMViewModel.Instance.Messages[index].SendingDate = DateTime.Now.ToShortDateString();
                        IMViewModel.Instance.Messages[index].HyperLinkTag = index.ToString();
                    }
                    #endregion
                }
                else if (IMViewModel.Instance.Messages.Count > 5)
                {
                    if (index >= IMViewModel.Instance.Messages.Count - 1 - 5
                        && index < IMViewModel.Instance.Messages.Count)
                    {
                        IMViewModel.Instance.Messages[index].SendingDate = DateTime.Now.ToShortDateString();
                        IMViewModel.Instance.Messages[index].HyperLinkTag = index.ToString();
                    }
                }
                MappingSendMsg.Remove(seqId);
            }
        }

        /// <summary>
        /// Only bubbles tagged by UpdateMessageView can be resent. The bubble is found through its
        /// DataContext and copied with a fresh time, and its stored row is copied from LastSets.
        /// The old bubble and row are then removed, the copy is appended, the copied row is saved
        /// with the new time, and the send is queued through ReSendMessages. Any exception, such as
        /// one from a missing group leaving indexOfLastTalkset at -1, is caught and dropped, and
        /// the steps that already ran stay done.
        /// </summary>
        private void ReSendBtn_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkButton button = sender as HyperlinkButton;
            string tag = (string)button.Tag;
            IMItemViewModel messageItem = null;
            LastTalkSet tmplastTalk = null;
            try
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    int index = IMViewModel.Instance.Messages.IndexOf(button.DataContext as IMItemViewModel);
                    if (index >= 0 && index < IMViewModel.Instance.Messages.Count)
                    {
                        messageItem = new IMItemViewModel();
                        messageItem.Text = IMViewModel.Instance.Messages[index].Text;
                        messageItem.UserName = IMViewModel.Instance.Messages[index].UserName;
                        messageItem.TmpTime = NowTimeStamp();
                        messageItem.SendingDate = "";
                        if (messageItem.UserName == "me")
                        {
                            messageItem.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
     , 0xe1, 0xec, 0xf7));
                        }
                        else
                        {
                            messageItem.ChatBackGround = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff
     , 0xf3, 0xd6, 0x8f));
                        }
                        SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                        indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                        // This uses the same reverse mapping as delete. With 8 bubbles, bubble 6
                        // is Linklist[1]. A negative result is clamped to the first entry.
                        int linkIndex = IMViewModel.Instance.Messages.Count - 1 - index;
                        if (linkIndex < 0)
                        {
                            linkIndex = 0;
                        }
                        tmplastTalk = new LastTalkSet();
                        tmplastTalk.ImChatSource = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].ImChatSource;
                        tmplastTalk.imDataTime = NowTimeStamp();
                        tmplastTalk.imName = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imName;
                        tmplastTalk.imRecord = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imRecord;
                        tmplastTalk.imSeqId = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imSeqId;
                        tmplastTalk.imSource = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imSource;
                        tmplastTalk.imUid = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imUid;
                        tmplastTalk.imUnread = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imUnread;
                        tmplastTalk.imUnreadCount = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex].imUnreadCount;

                        // The old bubble is removed before the copy is appended, so the copy is
                        // last and ReSendMessages can map the new sequence to Count - 1.
                        IMViewModel.Instance.Messages.RemoveAt(index);
                        SettleIMData.ImSettle.lastTalkIm.DeteleLastTalk(SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset].Linklist[linkIndex]);

                        IMViewModel.Instance.Messages.Add(messageItem);
                        SettleIMData.ImSettle.lastTalkIm.UpdateLastTalk(tmplastTalk);
                        GroupInTimeExtra(IMViewModel.Instance.Messages);
                        if (IM.Sockets.Sockets.SocketClient == null)
                        {
                            base.Dispatcher.BeginInvoke(() =>
                            {
                                ReSendMessages(messageItem.Text);
                            });
                        }
                        else
                        {
                            base.Dispatcher.BeginInvoke(() =>
                            {
                                ReSendMessages(messageItem.Text);
                            });
                        }
                        ChatListbox.Focus();
                    }
                }
            }
            catch (Exception exp)
            {
                string expstr = exp.Message;
            }
        }

        /// <summary>
        /// This works like SendMessages but without Draw, because the caller has already appended
        /// the new bubble, so the send is mapped to that last bubble here.
        /// </summary>
        private void ReSendMessages(string s)
        {
            if (strIMChatOrigin == "PostDetail")
            {
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.users.userid))
                {
                    IM.Service.Data.user = new Data.User();
                    IM.Service.Data.user.SetID(Convert.ToUInt64(PostDetailLoad.infoDetail.users.userid));
                    IM.Service.Data.user.SetName(PostDetailLoad.infoDetail.users.username);
                    SendMsgAfterTransferChars(s);
                    // The indexer assignment replaces any older mapping for the same sequence,
                    // unlike the Add in AddChatContent.
                    MappingSendMsg[Body.sequence] = IMViewModel.Instance.Messages.Count - 1;
                }
            }
            else if (strIMChatOrigin == "IMListPage")
            {
                if (indexOfFriendset < SettleIMData.ImSettle.friendIm.friendSets.Count && indexOfFriendset >= 0)
                {
                    PageTitle.Text = SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Name;
                    IM.Service.Data.user = new Data.User();
                    IM.Service.Data.user.SetID(SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Id);
                    IM.Service.Data.user.SetName(SettleIMData.ImSettle.friendIm.friendSets[indexOfFriendset].Name);
                    SendMsgAfterTransferChars(s);
                    MappingSendMsg[Body.sequence] = IMViewModel.Instance.Messages.Count - 1;
                }
            }
            else if (strIMChatOrigin == "IMLastTalkPage")
            {
                indexOfLastTalkset = GetLastTalkIndexByUid(userid);
                if (IsIndexValid())
                {
                    LastTalkLastSet tmpLastTalkSet = SettleIMData.ImSettle.lastTalkIm.LastSets[indexOfLastTalkset];
                    IM.Service.Data.user = new Data.User();
                    IM.Service.Data.user.SetID(tmpLastTalkSet.imUid);
                    IM.Service.Data.user.SetName(PageTitle.Text);
                    SendMsgAfterTransferChars(s);
                    MappingSendMsg[Body.sequence] = IMViewModel.Instance.Messages.Count - 1;
                }
            }
        }


        /// <summary>
        /// Recomputes every header. The first bubble always shows its time, and each later one
        /// shows it only when it is more than one minute after the bubble before it. For 10:00:00,
        /// 10:00:50 and 10:02:00, the headers are shown, hidden, shown. A bubble older than the one
        /// above gives a negative span and is hidden.
        /// </summary>
        private void GroupInTime(ObservableCollection<IMItemViewModel> messages)
        {
            if (messages.Count <= 0)
                return;
            if (messages.Count == 1)
            {
                DateTime dt = ParseDate(messages[0].TmpTime);
                messages[0].MessageTime = FormatDate(dt);
                messages[0].IsTimeVisible = true;
                return;
            }
            else
            {
                DateTime dt = ParseDate(messages[0].TmpTime);
                messages[0].MessageTime = FormatDate(dt);
                messages[0].IsTimeVisible = true;
                for (int i = 1; i < messages.Count; i++)
                {
                    DateTime dt1 = ParseDate(messages[i - 1].TmpTime);
                    DateTime dt2 = ParseDate(messages[i].TmpTime);
                    TimeSpan span = dt2 - dt1;
                    if (span.TotalMinutes <= 1)
                    {
                        messages[i].MessageTime = null;
                        messages[i].IsTimeVisible = false;
                    }
                    else
                    {
                        messages[i].MessageTime = FormatDate(dt2);
                        messages[i].IsTimeVisible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a single appended bubble. It updates only the first and last bubble, comparing
        /// the last with the one before it under the same one-minute rule. An empty list is left
        /// alone, and middle headers keep their earlier values.
        /// </summary>
        private void GroupInTimeExtra(ObservableCollection<IMItemViewModel> messages)
        {
            if (messages.Count == 1)
            {
                DateTime dt1 = ParseDate(messages[0].TmpTime);
                messages[0].MessageTime = FormatDate(dt1);
                messages[0].IsTimeVisible = true;
                return;
            }
            else if (messages.Count > 1)
            {
                DateTime dt1 = ParseDate(messages[0].TmpTime);
                messages[0].MessageTime = FormatDate(dt1);
                messages[0].IsTimeVisible = true;
                DateTime dt2 = ParseDate(messages[messages.Count - 2].TmpTime);
                DateTime dt3 = ParseDate(messages[messages.Count - 1].TmpTime);
                TimeSpan span2 = dt3 - dt2;
                if (span2.TotalMinutes <= 1)
                {
                    messages[messages.Count - 1].MessageTime = null;
                    messages[messages.Count - 1].IsTimeVisible = false;
                    return;
                }
                else
                {
                    messages[messages.Count - 1].MessageTime = FormatDate(dt3);
                    messages[messages.Count - 1].IsTimeVisible = true;
                }
            }
        }
        private static DateTime ParseDate(string value)
        {
            // Stamps carry no year, so each is read into the latest year that holds its day and
            // puts it no later than a day ahead: 02-29 into a leap year, a December stamp read in
            // January into the year before. Any string not in exactly this format throws
            // FormatException, so every TmpTime and stored imDataTime must follow it.
            DateTime date = DateTime.ParseExact("2000-" + value, "yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AssumeLocal);
            int year = DateTime.Now.Year;
            while (date.Day > DateTime.DaysInMonth(year, date.Month) || date.AddYears(year - 2000) > DateTime.Now.AddDays(1))
            {
                year--;
            }
            return date.AddYears(year - 2000);
        }

        /// <summary>
        /// Measures from midnight today. A time today or later gives HH:mm, a time from yesterday
        /// (its midnight included) gives the literal prefix plus HH:mm, and anything older gives
        /// MM-dd HH:mm. For 23:00 yesterday the span is about 0.04 days, so the prefix form is
        /// used.
        /// </summary>
        private string FormatDate(DateTime date)
        {
            string tmpTime = null;
            TimeSpan span = DateTime.Today - date;

            if (span.TotalDays <= 1)
            {
                if (span.TotalDays <= 0)
                {
                    tmpTime = date.ToString("HH:mm");
                }
                else if (span.TotalDays <= 1)
                {
                    tmpTime = "昨天 " + date.ToString("HH:mm");
                }
            }
            else
            {
                tmpTime = date.ToString("MM-dd HH:mm");
            }


            return tmpTime;
        }

        /// <summary>
        /// True only when indexOfLastTalkset points inside the current LastSets.
        /// </summary>
        private bool IsIndexValid()
        {
            if (indexOfLastTalkset > -1 && SettleIMData.ImSettle.lastTalkIm.LastSets.Count > indexOfLastTalkset)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The text goes to UTF-16 bytes and back, then is escaped one character at a time. Each
        /// input character adds at least one output character, so only empty input gives an empty
        /// result, and that sends nothing.
        /// </summary>
        private void SendMsgAfterTransferChars(string text)
        {
            string transText = string.Empty;
            Byte[] bytes = Encoding.Unicode.GetBytes(text);
            char[] chars = Encoding.Unicode.GetChars(bytes);
            for (int i = 0; i < chars.Length; i++)
            {
                // Characters above 256 pass unchanged, and the rest have the five XML special
                // characters replaced. For example, a<b & "c" becomes a&lt;b &amp; &quot;c&quot;.
                // Text already holding &lt; is escaped again to &amp;lt;.
                if (chars[i] > 256)//Encode unicode Chinese char  
                {
                    transText += chars[i];
                }
                else
                {
                    switch (chars[i])
                    {
                        case '\'':
                            transText += "&apos;";
                            break;
                        case '"':
                            transText += "&quot;";
                            break;
                        case '&':
                            transText += "&amp;";
                            break;
                        case '>':
                            transText += "&gt;";
                            break;
                        case '<':
                            transText += "&lt;";
                            break;
                        default:
                            transText += chars[i];
                            break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(transText))
            {
                // Only the escaped text is passed; the recipient is whatever IM.Service.Data.user
                // holds at this moment.
                IM.Sockets.Talk.ToConverse(transText);
            }
        }
    }
}
