/*
 * Builds and drives the app's home panorama. At construction it loads stored config, asks for the
 * device location, draws four user-centre buttons and four keyword tiles, and clears the back
 * stack. It also checks content versions with the server, starts the IM socket login on a
 * background thread and posts device statistics. Replies from the several ULHttpModleGet requests
 * all arrive in OnHandleReceive, which routes them by RequestId to version comparison, file writes
 * or tile redraws. IM events reach OnIMCallback and are replayed on the UI thread, where they
 * update the unread badge, friend names and login state. A DispatcherTimer pumps the XNA
 * FrameworkDispatcher while a notification sound plays.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Microsoft.Phone.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using Https;
using Microsoft.Phone.Shell;
using Datas.Common;
using Datas.Static;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Threading;
using Coding4Fun.Phone.Controls;
using Files;
using DalsaTor.UI;
using DalsaTor.UI.Controls;
using Datas;
using System.IO;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using System.Threading;
using SyteNia;
using DalsaTor.ViewModels;

using IM.Service.Database;

using Color = System.Windows.Media.Color;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace DalsaTor
{
    public partial class MainPage : BasePage
    {
        /// <summary>
        /// Each of these request objects is replaced by a fresh one every time its download starts.
        /// All four report to OnHandleReceive, which tells them apart by the RequestId given to
        /// Construct.
        /// </summary>
        private ULHttpModleGet _CheckVerNetMgr;
        private ULHttpModleGet _CateVerNetMgr;
        private ULHttpModleGet _CityIndexNetMgr;
        private ULHttpModleGet _HotKeyNetMgr;
        /// <summary>
        /// Server versions are held here from CheckContentVersion until the matching download
        /// succeeds; only then does OnHandleReceive store them in the config. A failed download
        /// leaves the old stored version, so the next check asks again.
        /// </summary>
        private string _SubCategoryVersion;
        private string _CityIndexVersion;
        /// <summary>
        /// Built-in keyword list from DefaultHottile, used for tile titles, taps and pins until a
        /// server list arrives. It must hold at least four items, because initHotKey and the tap
        /// and pin handlers index 0 to 3.
        /// </summary>
        public List<HotKeyItem> _hotKeyContent;
        /// <summary>
        /// Server keyword list. It stays null until ShowHotKey receives exactly four items, so when
        /// it is non-null it has four entries and takes precedence over _hotKeyContent.
        /// </summary>
        public List<HotKeyItem> _defaultSearchContent;
        public int _tileIndex;
        public string _HistroyType;
        /// <summary>
        /// True while a tile's context menu is open: CateHold sets it and ContextMenu_Closed clears
        /// it. OnBackKeyPress skips its exit prompt in that state.
        /// </summary>
        private bool hotMenuVisible;
        /// <summary>
        /// When other code sets this, MainPage_Loaded shows it instead of the stored CurCityName,
        /// unless AppConfig.IsFromGuild is true.
        /// </summary>
        public string theCurCityName;
        /// <summary>
        /// _imButton and _imButtonImage are filled by userCenterClick when the IM tile was marked
        /// hot. OnNavigatedTo puts the plain image and style back on that button once this page is
        /// shown again.
        /// </summary>
        public Button _imButton;
        public ImageBrush _imButtonImage;
        /// <summary>
        /// Request for the statistics post; SendStaticsReq replaces it on each call.
        /// </summary>
        private ULHttpModlePost _StaticsNetMgr;
        private bool _isListening;
        /// <summary>
        /// Holds -1 until the first navigation here, then 0, and 1 after Pin_Click1 or Pin_Click2.
        /// While it is 1, the next tap on tile 3 or 4 is consumed without searching and resets it
        /// to 0.
        /// </summary>
        private int IsMainTileTab = -1;
        /// <summary>
        /// Ticks about 30 times a second (33.3 ms) to call FrameworkDispatcher.Update, which XNA's
        /// MediaPlayer needs in a Silverlight app. It runs only while IsListening is true.
        /// </summary>
        private DispatcherTimer dt = new DispatcherTimer();

        public static SubCategoryData _HotKeysubCategoryData = new SubCategoryData();
        /// <summary>
        /// Last selected panorama item index. It is static, so it is shared by every instance, and
        /// it is written by Panorama_SelectionChanged.
        /// </summary>
        public static int _PanormaIndex = 0;

        public MainPage()
        {
            InitializeComponent();
            PhonePageExtras(this);
            // XAML bindings resolve against the shared App.ViewModel, including the ExtraItems
            // counts filled in MainPage_Loaded.
            DataContext = App.ViewModel;
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);

            // The stored config is read first. The rest of the constructor and the later handlers
            // read keys such as CurCityName and SubCatVersion through ULFileService.
            ULFileService.ReadConfigFile();
            Vote.GetData(); // 初始化投票数据
            Debugs.ReadInfo();
            Statistic.ReadInfo();
            // Cleared on every construction. MainPage_Loaded shows the stored city directly only
            // if something sets this back to true before the page loads.
            AppConfig.IsFromGuild = false;
            object objCheckFlag;
            // The location lookup runs when the session flag is absent or holds anything other
            // than HasChecked. Only the second path writes HasChecked. PhoneApplicationService
            // state lasts for the app session and survives tombstoning.
            if (PhoneApplicationService.Current.State.TryGetValue("IsCheckLocation", out objCheckFlag))
            {
                string CheckFlag = objCheckFlag as string;
                if (CheckFlag != @"HasChecked")
                {
                    // The Location object is not kept; its result comes back through
                    // LocateCallback.
                    Location currentLocation = new Location(LocateCallback);
                    PhoneApplicationService.Current.State["IsCheckLocation"] = @"HasChecked";
                }
            }
            else
            {
                Location currentLocation = new Location(LocateCallback);
            }
            // DrawUserCenter must run before any UpdateImCount call, because UpdateImCount reads
            // userCenter.Children[0] as the IM tile.
            DrawUserCenter();
            // Default keywords are drawn first, so the tiles have titles and images even if the
            // server list never arrives. DownLoadHotKey may replace them later.
            initHotKey();
            DownLoadHotKey();
            
            // 清理掉多余的BackEntry
            if (App.RootFrame.BackStack.Count() > 0)
            {
                // The count is taken once before the loop, because each RemoveBackEntry shrinks
                // BackStack. This leaves MainPage as the only entry, so a back press here leaves
                // the app once OnBackKeyPress allows it.
                for (int i = 0, backCount = App.RootFrame.BackStack.Count(); i < backCount; i++)
                {
                    App.RootFrame.RemoveBackEntry();
                }
            }

            // Starts the version check. Its reply may trigger DownLoadCategory and
            // DownLoadCityIndex through CheckContentVersion.
            ContentVersionCheck();

            // 开始登录引擎
            IM.Sockets.Receives.iCallBack = new IM.Sockets.Receives.ICallback(OnIMCallback);

            // IM login is attempted only for a signed-in user. An empty IMUserId gives the host
            // user id 0; otherwise the value must parse as UInt64.
            if( !string.IsNullOrEmpty(AppConfig.UserId))
            {
                IM.Service.Data.hostUser = new IM.Service.Data.User(AppConfig.IMUserName,AppConfig.IMPassword);
                if (string.IsNullOrEmpty(AppConfig.IMUserId)) IM.Service.Data.hostUser.SetID(0);
                else IM.Service.Data.hostUser.SetID(UInt64.Parse(AppConfig.IMUserId));
                IM.Service.Database.SettleIMData.ImSettle.SetHostAcount(IM.Service.Data.hostUser.id);
                // SocketConnect runs on its own thread, so the connect happens off the UI thread.
                // Its results come back through OnIMCallback.
                Thread connectThread = new Thread(SocketConnect);
                connectThread.Start();
                // Set to E_LOGPROCESS right after the thread starts. userCenterClick already lets this
                // state open the IM list.
                IM.Service.Data.imStatusLogin = IM.Service.Consts.E_LOGIN_STATUS.E_LOGPROCESS;
            }
            object objSendStaticsReqFlag;
            // Statistics are posted when this session has no flag yet, or when OnHandleReceiveExt
            // recorded the last attempt as NotSend. After a reply of 1 the flag becomes Send, and
            // later MainPage instances skip the post.
            if (PhoneApplicationService.Current.State.TryGetValue("IsSendStaticsReq", out objSendStaticsReqFlag))
            {
                string SendStaticsReqFlag = objSendStaticsReqFlag as string;
                if (SendStaticsReqFlag == @"NotSend")
                {
                    SendStaticsReq();
                }
            }
            else
            {
                SendStaticsReq();
            }
            
            // isPlaySound is static and set on each construction. If the user's music is already
            // playing, the IM notification sound, which goes through MediaPlayer.Play, stays off
            // so it does not replace that music.
            if (MediaPlayer.State == MediaState.Playing)
            {
                isPlaySound = false;
            }
            else
            {
                isPlaySound = true;
            }
            // The timer is configured here but started only through IsListening, when PlayIMSong
            // plays the notification.
            dt.Interval = TimeSpan.FromMilliseconds(33.3);
            dt.Tick += new EventHandler(TimerTick);
            // Pumps the XNA framework once before any MediaPlayer playback; later pumps come from
            // TimerTick.
            FrameworkDispatcher.Update();
            
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Any value other than 1 becomes 0. Keeping 1 lets the pin flag survive the trip to
            // the Start screen that ShellTile.Create causes, so it is still set when the user
            // comes back.
            if (IsMainTileTab != 1)
            {
                IsMainTileTab = 0;
            }
            // Applies the plain IM look prepared by userCenterClick only after the hot flag has
            // been cleared, and only if the background is not already that brush.
            if (!AppConfig.IMIsHot && _imButtonImage != null && _imButton != null && _imButton.Background != _imButtonImage)
            {
                _imButton.Background = _imButtonImage;
                _imButton.Style = (Style)Resources["UserCenterStyle3"];
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // When the target is UserGuide opened from here, its GotoMainBtn is hidden.
            if (e != null && e.Content != null )
            {
                if (e.Content is UserGuide)
                {
                    UserGuide instance = e.Content as UserGuide;
                    instance.GotoMainBtn.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            // Leaving for anything that is not a BasePage closes the IM connection, if a socket
            // exists. This covers deactivation, the lock screen and external tasks.
            if (IsTombOrLock(e) && IM.Sockets.Sockets.SocketClient != null)
            {
                IM.Sockets.Receives.ImExit();
            }
        }

        /// <summary>
        /// Returns false only when the navigation target is one of the app's BasePage pages. A null
        /// argument, null content or any other content type counts as leaving the app.
        /// </summary>
        private bool IsTombOrLock(NavigationEventArgs e)
        {
            if (e != null && e.Content != null)
            {
                if (e.Content is BasePage)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        private void LocateCallback(Object sender, bool ret)
        {
            // The city name and prompt text are read on the calling thread. The dialog is shown
            // through Dispatcher.BeginInvoke because MessageBox needs the UI thread. When ret is
            // false, nothing is shown.
            string RealCity = ULFileService.GetValueFromKey("RealCityName") as string;
            string NotifyContent = @"定位显示您当前在" + RealCity + "，确定要切换城市吗？";
            Dispatcher.BeginInvoke(() =>
            {
                if (ret)
                {
                    MessageBoxResult mbr = MessageBox.Show(NotifyContent, "", MessageBoxButton.OKCancel);
                    if (mbr == MessageBoxResult.OK)
                    {
                        // GotoSelectChangeCity ignores the argument and always opens the city
                        // picker.
                        GotoSelectChangeCity(true);
                    }
                }
            });
        }

        private void GotoSelectChangeCity(bool ret)
        {
            NavigationService.Navigate(new Uri(@"/UI/SelectCity.xaml", UriKind.Relative));
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load, including returns from other pages, so the city labels, login
            // text and history counts are refreshed each time.
            PostList.InitPostData();
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }

            // Both panorama items hold a TextBlock named currentCity inside their templates, so
            // each one is found by name in its item's visual tree.
            TextBlock CurrCityTextBlock = (TextBlock)itemMain.FindVisualChild("currentCity");
            TextBlock CurrCateCityTextBlock = (TextBlock)itemCate.FindVisualChild("currentCity");
            // The code treats No Text as a missing key, and in that case a fixed default city name
            // is shown. Otherwise the stored name wins when IsFromGuild is true, then
            // theCurCityName if set, then the stored name.
            if (ULFileService.GetValueFromKey("CurCityName") as string != "No Text")
            {
                if (AppConfig.IsFromGuild)
                {
                    CurrCityTextBlock.Text = ULFileService.GetValueFromKey("CurCityName") as string;
                    CurrCateCityTextBlock.Text = ULFileService.GetValueFromKey("CurCityName") as string;
                }
                else
                {
                    if (theCurCityName != null)
                    {
                        CurrCityTextBlock.Text = theCurCityName;
                        CurrCateCityTextBlock.Text = theCurCityName;
                    }
                    else
                    {                        
                        CurrCityTextBlock.Text = ULFileService.GetValueFromKey("CurCityName") as string;
                        CurrCateCityTextBlock.Text = ULFileService.GetValueFromKey("CurCityName") as string;
                    }
                }
            }
            else
            {
                CurrCityTextBlock.Text = "北京";
                CurrCateCityTextBlock.Text = "北京";
            }

            // Only the logged-in text is set here; LoginBtn_Click changes it back on logout.
            if (!String.IsNullOrEmpty(AppConfig.UserName))
            {
                TextBlock LoginStateTextBlock = itemPerson.FindVisualChild("logInState") as TextBlock;
                LoginStateTextBlock.Text = "已登录";
            }

            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            // ExtraItems 0 to 2 show the favourites, call history and browse history counts from
            // the local database, as strings.
            App.ViewModel.ExtraItems[0].PcCount = App.DatabaseViewModel.GetItemsCount("EFavoritePhone").ToString();
            App.ViewModel.ExtraItems[1].PcCount = App.DatabaseViewModel.GetItemsCount("EFavoriteCall").ToString();
            App.ViewModel.ExtraItems[2].PcCount = App.DatabaseViewModel.GetItemsCount("EBrowser").ToString();
            
            IM.Sockets.Receives.UpdateUnreadCount(
                false,
                null
                );
            // Stops the FrameworkDispatcher timer whenever the page loads; PlayIMSong starts it
            // again for the next sound.
            IsListening = false;
           
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Called about every 33 ms while listening, so XNA media playback keeps being
            // serviced.
            FrameworkDispatcher.Update();
        }
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox Item = sender as ListBox;
            // Resetting SelectedIndex to -1 below fires this handler again with -1, which returns
            // at once. The reset lets the same category be tapped twice in a row.
            if (Item.SelectedIndex == -1)
            {
                return;
            }
            else
            {
                if (Item.SelectedIndex >= 0)
                {
                    GotoSubCategory(Item.SelectedIndex); /** 跳转到子分类 **/
                    Item.SelectedIndex = -1;
                }
            }

        }
        public void GotoSubCategory(int MainCatIndex)
        {
            String SubCatIndex = null;
            // _catMapIndex maps a main-category list index to the sub-category index passed in the
            // query string. An index without a mapping is ignored, and a mapping to an empty value
            // shows a no-subcategory message.
            bool MatchFlag = App.ViewModel._catMapIndex.TryGetValue(MainCatIndex, out SubCatIndex);
            if (MatchFlag)
            {
                if (!String.IsNullOrEmpty(SubCatIndex))
                {
                    NavigationService.Navigate(new Uri(@"/UI/SubCategoryPage.xaml?subCatIndex=" + SubCatIndex, UriKind.Relative));
                }
                else
                {
                    MessageBox.Show("没有相关的小类");
                }
            }
            else
            {
                return;
            }
        }
        public void ContentVersionCheck()
        {
            string configSubCategoryVer = null;
            string configCityIndexVer = null;

            _CheckVerNetMgr = new ULHttpModleGet();
            // Starting from null works because string concatenation treats null as empty.
            String url = null;
            url += @"http://api.classifieds.example/api/info/load/cate,";
            configSubCategoryVer = (string)ULFileService.GetValueFromKey("SubCatVersion");
            if (!String.IsNullOrEmpty(configSubCategoryVer) && configSubCategoryVer != "No Text")
            {
                url += configSubCategoryVer;
            }
            else
            {
                url += @"0.9.9.9";
            }
            url += @";city,";
            configCityIndexVer = (string)ULFileService.GetValueFromKey("CityIndexVersion");
            if (!String.IsNullOrEmpty(configCityIndexVer) && configCityIndexVer != "No Text")
            {
                url += configCityIndexVer;
            }
            else
            {
                url += @"0.9.9.9";
            }
            url += @"/1";
            url += @"?tsp=";
            url += GetTimeStamp();
            // The request id lets OnHandleReceive route the reply to CheckContentVersion.
            _CheckVerNetMgr.Construct(RequestId.EVersionCheck, url);
            _CheckVerNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
        }
        public void CheckContentVersion(string str)
        {
            // Parses the reply into separate cate and city versions and decides for each,
            // independently, whether to download.
            ULJsonParser Parser = new ULJsonParser();
            TJsonData Data = Parser.Parse(str, ParseType.ContentVersionCheckType);

            TContentVersionData ContentVersionData = Data.GetContentVerCheckData();

            // 查看小类分类的版本
            String subCatVersContrast = (string)ULFileService.GetValueFromKey("SubCatVersion");
            if (subCatVersContrast != "No Text")
            {
                if (ContentVersionData.result.cate.CompareTo(@"1") != 0)
                {
                    // Kept until the download reply arrives; SubCatVersion in the config is
                    // updated only then.
                    _SubCategoryVersion = ContentVersionData.result.cate;
                    DownLoadCategory();
                }
                else
                {
                    // 不需要更新小类数据
                }
            }
            else
            {
                if (ContentVersionData.result.cate.CompareTo(@"0.9.9.9") > 0)
                {
                    _SubCategoryVersion = ContentVersionData.result.cate;  // 用来存储下载的json数据的版本
                    DownLoadCategory();
                }
            }



            // 城市列表分类的版本
            String cityIndexVersContrast = (string)ULFileService.GetValueFromKey("CityIndexVersion");
            // Same rules as the category check above, applied to the city list and
            // CityIndexVersion.
            if (cityIndexVersContrast != "No Text")
            {
                if (ContentVersionData.result.city.CompareTo(@"1") != 0)
                {
                    _CityIndexVersion = ContentVersionData.result.city;
                    DownLoadCityIndex();
                }
                else
                {
                    // 不需要更新热门城市数据
                }
            }
            else
            {
                if (ContentVersionData.result.city.CompareTo(@"0.9.9.9") > 0)
                {
                    _CityIndexVersion = ContentVersionData.result.city;  // 用来存储下载的json数据的版本
                    DownLoadCityIndex();
                }
            }
        }
        public void DownLoadCategory()
        {
            // Fetches the full category data; OnHandleReceive writes the reply to data file key 1.
            _CateVerNetMgr = new ULHttpModleGet();
            String url = null;
            url += @"http://api.classifieds.example/api/info/cate/1/7/bj";
            url += @"?tsp=";
            // The tsp parameter changes every second, so repeated requests do not share a URL.
            url += GetTimeStamp();
            _CateVerNetMgr.Construct(RequestId.ECategory, url);
            _CateVerNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
        }
        public void DownLoadCityIndex()
        {
            // Fetches the city index; OnHandleReceive writes the reply to data file key 2.
            _CityIndexNetMgr = new ULHttpModleGet();
            String url = null;
            url += @"http://api.classifieds.example/api/info/city/1";
            url += @"?tsp=";
            url += GetTimeStamp();
            _CityIndexNetMgr.Construct(RequestId.ECityIndex, url);
            _CityIndexNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
        }
        public String GetTimeStamp()
        {
            // Returns whole seconds since the Unix epoch. DateTime ticks are 100 ns, so dividing
            // the tick difference by 10,000,000 gives seconds, truncated. For example, 15,000,000
            // ticks past the epoch yields 1.
            DateTime dateTimeStamp = new DateTime(1970, 1, 1);
            return (((DateTime.UtcNow.Ticks - dateTimeStamp.Ticks) / 10000000)).ToString();
        }
        public void OnHandleReceive(Object sender, Https.ULHttpCompleteEventArgs e)
        {
            // Replies that failed at the network level are dropped with no retry. The next check
            // happens when a MainPage is built again.
            if (e.ErrorCode == WebExceptionStatus.Success)
            {
                if (e.RequestIndex == RequestId.EVersionCheck)
                {
                    // Version handling is queued on the UI thread, while the file writes for the
                    // other replies run on the calling thread.
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (e.StrReceivedData != null)
                        {
                            CheckContentVersion(e.StrReceivedData);
                        }
                    });
                }
                else if (e.RequestIndex == RequestId.ECategory)
                {
                    if (e.StrReceivedData != null)
                    {
                        ULFileService.writeUpdateFile(e.StrReceivedData, 1);  /***  data文件写入接口  key = 1  小类 key = 2 热门 ***/
                        // The flag and the version are stored only after the file write. Until a
                        // download succeeds, the stored version stays old and the next check
                        // fetches again.
                        ULFileService.SetKeyValue("IsInternalCateData", "false");
                        ULFileService.SetKeyValue("SubCatVersion", _SubCategoryVersion);
                    }
                }
                else if (e.RequestIndex == RequestId.ECityIndex)
                {
                    if (e.StrReceivedData != null)
                    {
                        ULFileService.writeUpdateFile(e.StrReceivedData, 2);  /***  data文件写入接口  key = 1  小类 key = 2 热门 ***/
                        ULFileService.SetKeyValue("IsInternalCityIndexData", "false");
                        ULFileService.SetKeyValue("CityIndexVersion", _CityIndexVersion);
                    }
                }
                else if (e.RequestIndex == RequestId.ESearchHotKey)
                {
                    if (e.StrReceivedData != null)
                    {
                        // ShowHotKey does its own parsing and marshals the tile updates to the UI
                        // thread.
                        this.ShowHotKey(e.StrReceivedData);
                    }
                }
                else if (e.RequestIndex == RequestId.ENoneId)
                {
                    if (e.StrReceivedData != null)
                    {

                    }
                }
            }
        }
        private void ChangeCityBtn_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri(@"/UI/SelectCity.xaml", UriKind.Relative));
        }

        // 获取热门搜索的关键词
        public void DownLoadHotKey()
        {
            // Unlike the other GET requests, this URL carries no tsp parameter.
            _HotKeyNetMgr = new ULHttpModleGet();
            String url = null;
            url += @"http://api.classifieds.example/api/info/keyword2/7/1";
            _HotKeyNetMgr.Construct(RequestId.ESearchHotKey, url);
            _HotKeyNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
        }

        // 显示热门搜索的关键词
        public void ShowHotKey(String s)
        {
            ULJsonParser Parser = new ULJsonParser();
            String str = null;
            // IsNullParseData is checked first. When it reports no usable data, the tiles keep
            // their current keywords.
            if (Parser.IsNullParseData(s, ref str))
            {
                return;
            }
            TJsonData Data = Parser.Parse(s, ParseType.HotKeyType);

            THotKeyData HotKeyData = Data.GetHotKeyData();
            // A list is accepted only when infocode is "000000" and it holds at least one item.
            if (!(HotKeyData.infocode == @"000000" && HotKeyData._HotKeyItems != null && HotKeyData._HotKeyItems.Count > 0))
            {
                return;
            }
            Dispatcher.BeginInvoke(() =>
            {
                // The tiles are redrawn only when exactly four items arrive, and the taps and pins
                // search _defaultSearchContent from then on, so they search what the tiles show.
                // With any other count the tiles and their words stay.
                if (HotKeyData._HotKeyItems.Count == 4)
                {
                    this._defaultSearchContent = HotKeyData._HotKeyItems;
                    // Image paths from the server must be absolute URIs, since each Uri is built
                    // without a UriKind.
                    cate1.Source = new BitmapImage(new Uri(_defaultSearchContent[0].imagepath));
                    cate1.Title = _defaultSearchContent[0].content;
                    cate2.Source = new BitmapImage(new Uri(_defaultSearchContent[1].imagepath));
                    cate2.Title = _defaultSearchContent[1].content;
                    cate3.Source = new BitmapImage(new Uri(_defaultSearchContent[2].imagepath));
                    cate3.Title = _defaultSearchContent[2].content;
                    cate4.Source = new BitmapImage(new Uri(_defaultSearchContent[3].imagepath));
                    cate4.Title = _defaultSearchContent[3].content;
                }
            });
        }

        // 加载默认的热门搜索关键词
        public void initHotKey()
        {
            // Fills DefaultHottile.DefaultHotKey, which must have at least four entries. Titles
            // come from it, while the images are fixed local files for tiles 1 to 4 in order.
            DefaultHottile.initDefaultHotKey();
            _hotKeyContent = DefaultHottile.DefaultHotKey;
            cate1.Title = _hotKeyContent[0].content;
            cate1.Source = new BitmapImage(new Uri(@"/Images/HubTile/house.png", UriKind.RelativeOrAbsolute));
            cate2.Title = _hotKeyContent[1].content;
            cate2.Source = new BitmapImage(new Uri(@"/Images/HubTile/car.png", UriKind.RelativeOrAbsolute));
            cate3.Title = _hotKeyContent[2].content;
            cate3.Source = new BitmapImage(new Uri(@"/Images/HubTile/phone.png", UriKind.RelativeOrAbsolute));
            cate4.Title = _hotKeyContent[3].content;
            cate4.Source = new BitmapImage(new Uri(@"/Images/HubTile/coupon.png", UriKind.RelativeOrAbsolute));
        }


        private void SearchBtn_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri(@"/UI/Search.xaml", UriKind.Relative));
        }

        private void GotoSearch(string keyword)
        {
            // The Search object is created with the keyword and then dropped. The keyword reaches
            // PostList only through whatever the Search constructor does with it.
            Search _SearchPage = new Search(keyword);
            NavigationService.Navigate(new Uri(@"/UI/PostList.xaml", UriKind.Relative));
        }
        // 以下4个函数皆为对应响应的按钮所要做的动作（当点击某个按钮后进入搜索页面并且自动搜索当前按钮的关键词）
        private void Category1_Tap(object sender, GestureEventArgs e)
        {

            // Handled keeps one tap from being processed twice and stops it reaching parent
            // handlers. A non-null server list has four entries, so the count check passes; the
            // built-in list is used only while no server list exists.
            if (!e.Handled)
            {
                e.Handled = true;
                if (_defaultSearchContent != null)
                {
                    if (_defaultSearchContent.Count > 0)
                    {
                        GotoSearch(_defaultSearchContent[0].content);
                    }
                }
                else
                {
                    GotoSearch(_hotKeyContent[0].content);
                }
            }
        }

        private void Category2_Tap(object sender, GestureEventArgs e)
        {
            // Same pattern as Category1_Tap, for the second keyword.
            if (!e.Handled)
            {
                e.Handled = true;
                if (_defaultSearchContent != null)
                {
                    if (_defaultSearchContent.Count > 1)
                    {
                        GotoSearch(_defaultSearchContent[1].content);
                    }
                }
                else
                {
                    GotoSearch(_hotKeyContent[1].content);
                }
            }
        }

        private void Category3_Tap(object sender, GestureEventArgs e)
        {
            if (!e.Handled)
            {
                // Tiles 3 and 4 check the pin flag. The first tap after Pin_Click1 or Pin_Click2
                // set it to 1 is consumed and returns the flag to 0 without searching.
                if (IsMainTileTab != 1)
                {
                    e.Handled = true;
                    if (_defaultSearchContent != null)
                    {
                        if (_defaultSearchContent.Count > 2)
                        {
                            GotoSearch(_defaultSearchContent[2].content);
                        }
                    }
                    else
                    {
                        GotoSearch(_hotKeyContent[2].content);
                    }
                }
                else
                {
                    e.Handled = true;
                    IsMainTileTab = 0;
                } 
            }
        }

        private void Category4_Tap(object sender, GestureEventArgs e)
        {
            if (!e.Handled)
            {
                if (IsMainTileTab != 1)
                {
                    e.Handled = true;
                    if (_defaultSearchContent != null)
                    {
                        if (_defaultSearchContent.Count > 3)
                        {
                            GotoSearch(_defaultSearchContent[3].content);
                        }
                    }
                    else
                    {
                        GotoSearch(_hotKeyContent[3].content);
                    }
                }
                else
                {
                    e.Handled = true;
                    IsMainTileTab = 0;
                } 
            }
        }

        // 下面是"固定到磁盘新增文件夹"的功能函数
        private void Pin_Click1(object sender, RoutedEventArgs e)
        {

            MenuItem pinItem = sender as MenuItem;

            // A tile already pinned for slot 1 is found by its query marker, so each slot is
            // pinned at most once. When the tile exists, only the flag and focus below are set.
            ShellTile FindTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("DefaultTitle1=FromTile1"));
            StandardTileData shellData = null;

            if (FindTile == null)
            {
                // The server keyword is used when that list exists, the built-in one otherwise.
                // The same string goes to SecondaryTile.SetDatas and to the front and back titles.
                if (pinItem != null && _defaultSearchContent != null && _defaultSearchContent.Count > 0)
                {
                    shellData
                    = new StandardTileData
                    {
                        BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                        Title = _defaultSearchContent[0].content,
                        BackTitle = _defaultSearchContent[0].content,
                        BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                    };
                    SecondaryTile.SetDatas(this._defaultSearchContent[0].content);
                    // Creating a secondary tile takes the user to the Start screen, so this page
                    // is left right after.
                    ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle1=FromTile1", UriKind.RelativeOrAbsolute), shellData);
                }
                else
                {
                    if (_defaultSearchContent == null || _defaultSearchContent.Count <= 0)
                    {
                        shellData
                        = new StandardTileData
                        {
                            BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                            Title = _hotKeyContent[0].content,
                            BackTitle = _hotKeyContent[0].content,
                            BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                        };
                        SecondaryTile.SetDatas(this._hotKeyContent[0].content);
                        ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle1=FromTile1", UriKind.RelativeOrAbsolute), shellData);
                    }
                }
            }
            // Set even when the tile already exists; see IsMainTileTab.
            IsMainTileTab = 1;
            this.Focus();
        }

        private void Pin_Click2(object sender, RoutedEventArgs e)
        {
            // Mirrors Pin_Click1 for keyword index 1 and the marker DefaultTitle2=FromTile2.
            MenuItem pinItem = sender as MenuItem;
            ShellTile FindTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("DefaultTitle2=FromTile2"));
            StandardTileData shellData = null;
            if (FindTile == null)
            {
                if (pinItem != null && _defaultSearchContent != null && _defaultSearchContent.Count > 0)
                {
                    shellData
                    = new StandardTileData
                    {
                        BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                        Title = _defaultSearchContent[1].content,
                        BackTitle = _defaultSearchContent[1].content,
                        BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                    };
                    SecondaryTile.SetDatas(this._defaultSearchContent[1].content);
                    ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle2=FromTile2", UriKind.RelativeOrAbsolute), shellData);

                }
                else
                {
                    if (_defaultSearchContent == null || _defaultSearchContent.Count <= 0 )
                    {
                        shellData
                        = new StandardTileData
                        {
                            BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                            Title = _hotKeyContent[1].content,
                            BackTitle = _hotKeyContent[1].content,
                            BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                        };
                        SecondaryTile.SetDatas(this._hotKeyContent[1].content);
                        ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle2=FromTile2", UriKind.RelativeOrAbsolute), shellData);
                    }
                }
            }
            IsMainTileTab = 1;
            this.Focus();
        }

        private void Pin_Click3(object sender, RoutedEventArgs e)
        {
            // Mirrors Pin_Click1 for keyword index 2 and its own marker, but leaves IsMainTileTab
            // unchanged.
            MenuItem pinItem = sender as MenuItem;
            ShellTile FindTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("DefaultTitle3=FromTile3"));
            StandardTileData shellData = null;
            if (FindTile == null)
            {
                if (pinItem != null && _defaultSearchContent != null && _defaultSearchContent.Count > 0)
                {
                    shellData
                    = new StandardTileData
                    {
                        BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                        Title = _defaultSearchContent[2].content,
                        BackTitle = _defaultSearchContent[2].content,
                        BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                    };
                    SecondaryTile.SetDatas(this._defaultSearchContent[2].content);
                    ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle3=FromTile3", UriKind.RelativeOrAbsolute), shellData);
                }
                else
                {
                    if (_defaultSearchContent == null || _defaultSearchContent.Count <= 0)
                    {
                        shellData
                        = new StandardTileData
                        {
                            BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                            Title = _hotKeyContent[2].content,
                            BackTitle = _hotKeyContent[2].content,
                            BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                        };
                        SecondaryTile.SetDatas(this._hotKeyContent[2].content);
                        ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle3=FromTile3", UriKind.RelativeOrAbsolute), shellData);
                    }
                }
            }
            this.Focus();
        }

        private void Pin_Click4(object sender, RoutedEventArgs e)
        {
            // Mirrors Pin_Click1 for keyword index 3 and its own marker, and also leaves
            // IsMainTileTab unchanged.
            MenuItem pinItem = sender as MenuItem;
            ShellTile FindTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("DefaultTitle4=FromTile4"));
            StandardTileData shellData = null;
            if (FindTile == null)
            {
                if (pinItem != null && _defaultSearchContent != null && _defaultSearchContent.Count > 0)
                {
                    shellData
                    = new StandardTileData
                    {
                        BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                        Title = _defaultSearchContent[3].content,
                        BackTitle = _defaultSearchContent[3].content,
                        BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                    };
                    SecondaryTile.SetDatas(this._defaultSearchContent[3].content);
                    ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle4=FromTile4", UriKind.RelativeOrAbsolute), shellData);
                }
                else
                {
                    if (_defaultSearchContent == null || _defaultSearchContent.Count <= 0)
                    {
                        shellData
                        = new StandardTileData
                        {
                            BackgroundImage = new Uri(@"/Images/PinTile/Red.jpg", UriKind.RelativeOrAbsolute),
                            Title = _hotKeyContent[3].content,
                            BackTitle = _hotKeyContent[3].content,
                            BackBackgroundImage = new Uri(@"/Images/PinTile/Blue.jpg", UriKind.RelativeOrAbsolute)
                        };
                        SecondaryTile.SetDatas(this._hotKeyContent[3].content);
                        ShellTile.Create(new Uri("/UI/PostList.xaml?DefaultTitle4=FromTile4", UriKind.RelativeOrAbsolute), shellData);
                    }
                }
            }
            this.Focus();
        }
        private void LoginBtn_Click(object sender, RoutedEventArgs e)
        {
            // With a user name set, a confirmed logout clears the account and the badge; without
            // one, the login page opens. The logout prompt appears only while the label shows the
            // logged-in text set by MainPage_Loaded.
            if( !string.IsNullOrEmpty(AppConfig.UserName))
            {
                TextBlock LoginStateTextBlock = itemPerson.FindVisualChild("logInState") as TextBlock;
                if (LoginStateTextBlock.Text == "已登录")
                {
                    string notifyContent = "确定要注销";
                    notifyContent += AppConfig.UserName;
                    notifyContent += @"吗？";
                    MessageBoxResult mbr = MessageBox.Show(notifyContent, "", MessageBoxButton.OKCancel);
                    if (mbr == MessageBoxResult.OK)
                    {
                        ResetUserAccount();
                        // AppConfig.UserName is already empty here, so UpdateImCount takes its
                        // logged-out branch and clears the badge.
                        UpdateImCount(0);
                        LoginStateTextBlock.Text = "未登录";
                    }
                }
            }
            else
            {
                NavigationService.Navigate(new Uri(@"/UI/Login.xaml", UriKind.Relative));
            }
        }
        private void ResetUserAccount()
        {
            // Clears and saves the credentials, then closes the IM connection and login state.
            // Last, it empties the in-memory friend and recent-chat sets, so a later login starts
            // without the previous user's lists.
            AppConfig.UserId = "";
            AppConfig.UserName = "";
            AppConfig.IMUserName = "";
            AppConfig.IMPassword = "";
            AppConfig.IMUserId = "";


            AppConfig.SaveAppConfigExt();

			
            IM.Sockets.Receives.ImExit();
            IM.Sockets.Receives.ResetLoginStatus();

            SettleIMData.ImSettle.friendIm.friendSets.Clear();
            SettleIMData.ImSettle.lastTalkIm.LastSets.Clear();
            
        }


        private void AddItem(Object itemName,Object dirName)
        {
            // Each user-centre entry is a 200 by 200 button. Its Tag carries the type string that
            // userCenterClick and GotoHistoryList switch on. An unknown type keeps the default
            // look but still gets the click handler.
            Button btn = new Button { Width = 200, Height = 200, BorderThickness = new Thickness(0) };
            btn.Content =itemName;
            btn.Tag = dirName;
            btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            btn.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            
            ImageBrush temp = new ImageBrush();
            // 为每个Item设置对应的布局和数据
            switch (dirName as string)
            {
                // The IM tile has a hot and a plain image and style, chosen by AppConfig.IMIsHot.
                // userCenterClick and OnNavigatedTo switch it back to plain later.
                case @"EIMessanger":
                    if (AppConfig.IMIsHot)
                    {
                        temp.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/IMessager_hot.png", UriKind.Relative));
                        btn.Style = (Style)Resources["UserCenterStyle31"];
                    }
                    else
                    {
                        temp.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/IMessager.png", UriKind.Relative));
                        btn.Style = (Style)Resources["UserCenterStyle3"];
                    }
                    btn.Background = temp;
                    btn.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    btn.ContentTemplate = (DataTemplate)Resources["UCDataTemplate4"];
                    btn.Margin = new Thickness(4, 12, 0, 0);
  
                    break;
                case @"EFavoritePhone":
                    temp.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/favi.png", UriKind.Relative));
                    btn.Background = temp;
                    btn.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    btn.Style = (Style)Resources["UserCenterStyle"];
                    btn.ContentTemplate = (DataTemplate)Resources["UCDataTemplate1"];
                    // A top margin of -200, equal to the button height, moves this button back up
                    // beside the one added before it, offset 188 to the right. This relies on the
                    // order used in DrawUserCenter.
                    btn.Margin = new Thickness(188, -200, 0, 0);
                    break;
                case @"EFavoriteCall":
                    temp.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/callhistory.png", UriKind.Relative));
                    btn.Background = temp;
                    btn.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    btn.Style = (Style)Resources["UserCenterStyle1"];
                    btn.ContentTemplate = (DataTemplate)Resources["UCDataTemplate3"];
                    btn.Margin = new Thickness(4, -16, 0, 0);
                    break;
                case @"EBrowser":
                    temp.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/browsehistory.png", UriKind.Relative));
                    btn.Background = temp;
                    btn.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    btn.Style = (Style)Resources["UserCenterStyle2"];
                    btn.ContentTemplate = (DataTemplate)Resources["UCDataTemplate2"];
                    btn.Margin = new Thickness(188, -200, 0, 0);
                    break;
                default:
                    break;
            }

            btn.Click += new RoutedEventHandler(userCenterClick);
            userCenter.Children.Add(btn);
        }

        private void UpdateImFriends()
        {
            // Refreshes the friend list only while an IMListPage instance exists.
            if (IMListPage.instance != null)
                IMListPage.instance.LoadFriendsList();
        }

        private void UpdateImCount(int count)
        {
            ImageBrush temp = new ImageBrush();
            // Child 0 of userCenter is the IM tile, because DrawUserCenter adds it first. When
            // logged out, the badge text and background are cleared whatever count is passed.
            if (string.IsNullOrEmpty(AppConfig.UserName))
            {
                if (userCenter.Children[0] is Button)
                {
                    Button imTile = userCenter.Children[0] as Button;
                    TextBlock _UnreadMessageCount = imTile.FindVisualChild("UnreadMessageCount") as TextBlock;
                    Button _unreadBack = imTile.FindVisualChild("unreadBack") as Button;
                    if (_UnreadMessageCount != null)
                    {
                        _UnreadMessageCount.Text = "";
                    }
                    if (_unreadBack != null)
                    {
                        _unreadBack.Background = null;
                    }
                }
            }
            else
            {
                if (userCenter.Children[0] is Button)
                {ImageBrush unreadBrush;
                    Button imTile = userCenter.Children[0] as Button;
                    TextBlock _UnreadMessageCount = imTile.FindVisualChild("UnreadMessageCount") as TextBlock;
                    Button _unreadBack = imTile.FindVisualChild("unreadBack") as Button;
                    if (_UnreadMessageCount != null )
                    {
                        // Counts above 99 show as 99, keeping the badge to two digits.
                        if (count > 99)
                            count = 99;

                        if ( count == 0 )
                        {
                            _UnreadMessageCount.Text = "";
                            if (_unreadBack != null)
                            {
                                _unreadBack.Background = null;
                            }
                        }
                        else
                        {
                            // The text is measured in a separate TextBlock and centred in a
                            // 52-wide badge that starts 108 from the tile's left; two-digit counts
                            // move a further 3 left. For example, a width of 10 for 5 gives
                            // (52-10)/2+108 = 129, and a width of 20 for 25 gives (52-20-6)/2+108
                            // = 121.
                            double Width = 0;
                            double Left = 0;
                            TextBlock Text = new TextBlock() { Text = count.ToString() };
                            Width = Text.ActualWidth;
                            if (count >= 10)
                            {
                                Left = (52 - Width - 6) / 2 + 108;
                            }
                            else
                            {
                                Left = (52 - Width) / 2 + 108;
                            }
                            _UnreadMessageCount.Margin = new Thickness(Left, -80, -16, -77);
                            _UnreadMessageCount.Text = count.ToString();
                            if (_unreadBack != null)
                            {
                                unreadBrush = new ImageBrush();
                                unreadBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/IMunRead.png", UriKind.Relative));
                                unreadBrush.Stretch = Stretch.Fill;
                                _unreadBack.Background = unreadBrush;
                            }
                        }
                    }
                }
				
                // The recent-chat list is refreshed on every logged-in update, whatever the count.
                if (IMListPage.instance != null)
                    IMListPage.instance.LoadLastTalkList();
            }
        }

        private void DrawUserCenter()
        {
            // Order matters: index 0 must be the IM entry, which UpdateImCount reads as
            // userCenter.Children[0]. The margins in AddItem also assume this sequence.
            for (int i = 0; i < 4; ++i)
            {
                switch (i)
                {
                    case 0:
                        AddItem(@"我的帮帮", @"EIMessanger");
                        break;
                    case 1:
                        AddItem(@"收藏夹", @"EFavoritePhone");
                        break;
                    case 2:
                        AddItem(@"拨打记录", @"EFavoriteCall");
                        break;
                    case 3:
                        AddItem(@"浏览记录", @"EBrowser");
                        break;
                    default:
                        break;
                }

            }
        }

        private void userCenterClick(Object sender, RoutedEventArgs e)
        {
            Button usBtn = sender as Button;
            int count = 0;
            string noneTip = null;
            switch (usBtn.Tag as string)
            {
                case @"EIMessanger":
                    {
                        // The IM list opens when an IM user name exists and login has finished or
                        // is still in progress. Otherwise the login page opens with
                        // imori=MainPage.
                        if (!string.IsNullOrEmpty(AppConfig.IMUserName) && IM.Service.Data.imStatusLogin == IM.Service.Consts.E_LOGIN_STATUS.E_LOGIN)
                        {
                            NavigationService.Navigate(new Uri(@"/UI/IMListPage.xaml", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(AppConfig.IMUserName) && IM.Service.Data.imStatusLogin == IM.Service.Consts.E_LOGIN_STATUS.E_LOGPROCESS)
                            {
                                NavigationService.Navigate(new Uri(@"/UI/IMListPage.xaml", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                NavigationService.Navigate(new Uri(@"/UI/Login.xaml?imori=MainPage", UriKind.Relative));
                            }
                        }
                        // Opening the IM tile clears the hot flag in the saved config and reloads
                        // it. The plain brush is prepared now, but OnNavigatedTo applies it when
                        // this page returns.
                        if (AppConfig.IMIsHot)
                        {
                            AppConfig.SaveIMModuleConfig(false);
                            AppConfig.LoadIMModuleConfig();
                            _imButton = usBtn;
                            _imButtonImage = new ImageBrush();
                            _imButtonImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/UserCenter/IMessager.png", UriKind.Relative));
                        }
                    }
                    // The IM case returns here, so the empty-history check below applies only to
                    // the three history tiles.
                    return;
                case @"EFavoritePhone":
                    count = App.DatabaseViewModel.GetItemsCount("EFavoritePhone");
                    Statistic.SetActivePoint ("center_collectphone_detail");
                    noneTip = "收藏夹为空";
                    break;
                case @"EFavoriteCall":
                    count = App.DatabaseViewModel.GetItemsCount("EFavoriteCall");
                    Statistic.SetActivePoint ("center_dial_detail");
                    noneTip = "拨打记录为空";
                    break;
                case @"EBrowser":
                    count = App.DatabaseViewModel.GetItemsCount("EBrowser");
                    Statistic.SetActivePoint ("center_detail");
                    noneTip = "浏览记录为空";
                    break;
                default:
                    break;
            }

            // An empty history shows a toast instead of opening an empty list page.
            if (count <= 0)
            {
                Messages(MessageBoxs.Style.Toast, noneTip);
                return;
            }

            GotoHistoryList(usBtn.Tag as string);
        }

        /*
         * UI跳转********************************************************
        */
        private void GotoHistoryList(string historyType)
        {
            // EPublish and unknown types do nothing.
            switch (historyType)
            {
                case @"EFavoritePhone":
                    NavigationService.Navigate(new Uri(@"/UI/FavoritePhone.xaml", UriKind.Relative));
                    break;
                case @"EFavoriteCall":
                    NavigationService.Navigate(new Uri(@"/UI/FavoriteCall.xaml", UriKind.Relative));
                    break;
                case @"EBrowser":
                    NavigationService.Navigate(new Uri(@"/UI/FavoriteBrowse.xaml", UriKind.Relative));
                    break;
                case @"EPublish":
                    break;
                default:
                    break;
            }
        }

        // 启动socket连接
        private void SocketConnect()
        {
            // Runs on the thread started in the constructor. The new client goes into the static
            // SocketClient, which OnNavigatedFrom checks before calling ImExit.
            IM.Sockets.Sockets.SocketClient = new IM.Sockets.Sockets();
            IM.Sockets.Sockets.SocketClient.Connect();
        }

        /// <summary>
        /// 这是一个回调函数，SocketCilent发出任何事情将调用这里返回结果，
        /// 在作登录连接时，当连接返回结果的时候，将走完作登录请求的操作。
        /// </summary>
        private void OnIMCallback(IM.Service.Consts.E_CALLBACK_TYPE type, Object parameter)
        {
            // Every case is replayed on the UI thread through Dispatcher.BeginInvoke, so the
            // handlers below may touch pages and controls.
            Dispatcher.BeginInvoke(delegate()
            {
                switch (type)
                {
                    case IM.Service.Consts.E_CALLBACK_TYPE.CHAT:
                        /*是返回数据，可能要显示出什么东西了，如果聊吧界面没创建，则忽略*/
                        if (IMChatPage.instance != null)
                        {
                            IMChatPage.instance.Draw(type, parameter);
                        }
                        break;
                    // A fresh login and a repeated login both save the account and hand over to
                    // the Login page, if it is open.
                    case IM.Service.Consts.E_CALLBACK_TYPE.RE_LOGIN:
                    case IM.Service.Consts.E_CALLBACK_TYPE.LOGIN_SUCCESS:
                        //写入帐号
                        AppConfig.SaveAppConfigExt();
                        if (Login.instance != null)
                        {
                            Login.instance.EnterIM(type, parameter);
                        }
                        break;
                    // A background login saves the config and refreshes friends only when
                    // parameter is true. It then marks the status as logged in, which
                    // userCenterClick checks.
                    case IM.Service.Consts.E_CALLBACK_TYPE.BACKLOGIN_SUCCESS:
                        AppConfig.SaveAppConfigExt();
                        if (parameter is bool)
                        {
                            if ((bool)parameter == true)
                            {
                                UpdateImFriends();
                            }
                        }
                        IM.Service.Data.imStatusLogin = IM.Service.Consts.E_LOGIN_STATUS.E_LOGIN;
                        break;
                    case IM.Service.Consts.E_CALLBACK_TYPE.CALLBACK_HELP_LOGIN_OK:
                        IM.Service.Data.imStatusLogin = IM.Service.Consts.E_LOGIN_STATUS.E_LOGIN;
                        break;
                    case IM.Service.Consts.E_CALLBACK_TYPE.LOADING:
                        // An empty tip string ends the whole callback without showing the loading
                        // view.
                        if (parameter is string)
                        {
                            string TipString =parameter  as string;
                            if (string.IsNullOrEmpty(TipString))
                            {
                                return;
                            }
                            App.LoadingView.LoadData(TipString);
                        }
                        break;

                    case IM.Service.Consts.E_CALLBACK_TYPE.UPDATE_UNREAD:
                        // Queued on the dispatcher a second time, so this work runs after anything
                        // already waiting on the UI thread.
                        Dispatcher.BeginInvoke(() =>
                        {

                            // Incoming recent chats are saved one by one and the list is reloaded
                            // before counting, so the total includes them.
                            if (parameter is ObservableCollection<LastTalkSet>)
                            {
                                ObservableCollection<LastTalkSet> lastSet = parameter as ObservableCollection<LastTalkSet>;
                                foreach (LastTalkSet i in lastSet)
                                {
                                    IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.SaveLastTalk(i);
                                }
                                IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                            }

                            // Sums every non-empty imUnreadCount, each of which must parse as an
                            // int. For example, 3, empty and 12 give 15.
                            int count = 0;
                            for (int i = 0; i < IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets.Count; i++)
                            {
                                if (!string.IsNullOrEmpty(IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets[i].imUnreadCount))
                                {
                                    count += Int32.Parse(IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LastSets[i].imUnreadCount);
                                }
                            }
                            UpdateImCount(count);

                            // The sound plays only when sound is allowed, the total is above zero
                            // and it differs from the total last played for, kept in the static
                            // countFlag. Totals of 3, 3 and 4 play on the first and third update.
                            if (isPlaySound)
                            {
                                if (count > 0)
                                {
                                    if (countFlag != count )
                                    {
                                        countFlag = count;
                                        PlayIMSong();
                                    }
                                }
                            }
                        }
                        );
                        break;

                    case IM.Service.Consts.E_CALLBACK_TYPE.FRIEND_LIST:
                        // Copies each friend's current name onto every recent-chat entry with that
                        // friend's id. The list is reloaded only if IMListPage is open.
                        Dispatcher.BeginInvoke(() =>
                        {
                            if (parameter is ObservableCollection<FriendsSet>)
                            {
                                ObservableCollection<FriendsSet> friendSetsTemp = parameter as ObservableCollection<FriendsSet>;
                                for (int i = 0; i < friendSetsTemp.Count; ++i)
                                {
                                    ObservableCollection<LastTalkSet> lastTalkSet = IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.GetLastTalkByUid(friendSetsTemp[i].Id);
                                    for (int j = 0; j < lastTalkSet.Count; ++j )
                                    {
                                        lastTalkSet[j].imName = friendSetsTemp[i].Name;
                                        IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.UpdateLastTalk(lastTalkSet[j]);
                                    }
                                }
								
                                if (IMListPage.instance != null)
                                {
                                    IM.Service.Database.SettleIMData.ImSettle.lastTalkIm.LoadLastTalk();
                                    IMListPage.instance.LoadLastTalkList();
                                }
                            }
                        }
                        );
                        break;
                    case IM.Service.Consts.E_CALLBACK_TYPE.KICKOUT:
                        // OK asks the socket layer to reconnect. Cancel closes IM and leaves the
                        // IM page, first removing its back entry when coming from IMListPage.
                        MessageBoxResult mbr = MessageBox.Show("您的账户在其他终端登录，是否重新登录？", "", MessageBoxButton.OKCancel);
                        if (mbr == MessageBoxResult.OK)
                        {
                            IM.Sockets.Receives.Reconnect();
                        }
                        else if (mbr == MessageBoxResult.Cancel)
                        {
                            IM.Sockets.Receives.ImExit();
                            if (IsComeFrom(@"/UI/IMListPage.xaml"))
                            {
                                App.RootFrame.RemoveBackEntry();
                            }
                            if (NavigationService.CanGoBack)
                            {
                                NavigationService.GoBack();
                            }
                        }
                        break;
                    case IM.Service.Consts.E_CALLBACK_TYPE.SOCKET_RECEIVE_BIG_MESSAGE:
                        IM.Sockets.Talk.Converse(null);
                        break;
                    case IM.Service.Consts.E_CALLBACK_TYPE.SENDMSGFAILED:
                        // Only a uint message id is handled; other parameter types are ignored.
                        if (parameter is uint)
                        {
                            uint id = (uint)parameter;
                            // A send refused at once (no connection) is reported before the chat
                            // page's Draw has mapped its bubble, so the mark waits behind it.
                            Dispatcher.BeginInvoke(() => IMChatPage.instance.UpdateMessageView(id));
                        }
                        break;
                }
            });
        }

        public bool IsListening
        {
            get
            {
                return _isListening;
            }
            set
            {
                // Starts or stops the media pump timer only when the value changes, so setting the
                // same value again has no effect.
                if (_isListening != value )
                {
                    _isListening = value;
                    if (_isListening)
                    {
                        // StartListening
                        dt.Start();
                    }
                    else
                    {
                        // StopListening
                        dt.Stop();
                    }
                }
            }
        }
        /// <summary>
        /// Static, so this setting and the last played total are shared by every MainPage instance.
        /// </summary>
        private static bool isPlaySound = false;
        private static int countFlag = 0;
        private void PlayIMSong()
        {
            // The timer must run for XNA playback to be serviced, so it is started before Play.
            // MainPage_Loaded and OnBackKeyPress stop it.
            IsListening = true;
            string path = @"/Sound/IMNotify.mp3";
            // Song.FromUri takes a name and a URI; the same relative path serves as both.
            var song = Song.FromUri(path, new Uri(path, UriKind.RelativeOrAbsolute));
            MediaPlayer.Play(song);
        }

        private void ListBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            ListBox Item = sender as ListBox;
            // Same reset pattern as ListBox_SelectionChanged, applied to the extras list.
            if (Item.SelectedIndex == -1)
            {
                return;
            }
            else
            {
                if (Item.SelectedIndex >= 0)
                {
                    GotoExtra(Item.SelectedIndex);
                    Item.SelectedIndex = -1;
                }
            }

        }

        public void GotoExtra(int index)
        {
            // Indexes follow the extras list order: 0 feedback, 1 user guide, 2 marketplace
            // review, 3 about, 4 settings. Any other index does nothing.
            switch (index)
            {
                case 0:
                    NavigationService.Navigate(new Uri(@"/UI/FeedBack.xaml", UriKind.Relative));
                    break;
                case 1:
                    NavigationService.Navigate(new Uri(@"/UI/UserGuide.xaml", UriKind.Relative));
                    break;
                case 2:
                    MarketplaceReviewTask mrketPlaceTask = new MarketplaceReviewTask();
                    mrketPlaceTask.Show();
                    break;
                case 3:
                    NavigationService.Navigate(new Uri(@"/_calnoRia/About.xaml", UriKind.Relative));
                    break;
                case 4:
                    NavigationService.Navigate(new Uri(@"/UI/Setting.xaml", UriKind.Relative));
                    break;
                default:
                    break;
            }
        }
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Debugs.Print("mainPage_OnBackKeyPress");
            // The press is cancelled by default. The back key leaves the app only after OK in the
            // prompt, which stops the timer and lifts the cancel. With a context menu open, no
            // prompt is shown and the press stays cancelled; an exception also leaves it
            // cancelled.
            e.Cancel = true;
            Statistic.SetActivePoint ("menu_exit");
            try
            {
                if (!hotMenuVisible)
                {
                    MessageBoxResult mbr = MessageBox.Show("确定要退出吗？", "", MessageBoxButton.OKCancel);
                    if (mbr == MessageBoxResult.OK)
                    {
                        this.IsListening = false;
                        e.Cancel = false;
                    }
                    else if (mbr == MessageBoxResult.Cancel)
                    {
                        Statistic.SetActivePoint("exit_cancel");
                    }
                }
            }
            catch (Exception ex)
            {
                string test = ex.Message;
                e.Cancel = true;
            }
        }

        private void Panorama_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Panorama tp = sender as Panorama;
            // Stored in the static field shared by all instances.
            _PanormaIndex = tp.SelectedIndex;
        }
    
        private void CateHold(object sender, GestureEventArgs e)
        {
            hotMenuVisible = true;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            hotMenuVisible = false;
        }

        private void TestStat()
        {
            String TestUrl = (Statistic.ReadInfo()).ToString();
            Zip58File TestModle = new Zip58File();
            byte[] Gzipbody = TestModle.GotoGZip();
            Dictionary<string, object> body = ULHttpModlePost.ConstructBody();
            _StaticsNetMgr = new ULHttpModlePost();
            string url = @"http://10.58.156.24/log/c";
            _StaticsNetMgr.ReceiveEvent += new HttpPostDataReceive(OnStatisHandleReceive);
            _StaticsNetMgr.Construct(HttpPostRequestId.EStatistics, url, body, Gzipbody);
            byte[] UnZip = TestModle.GotoUnGzip(Gzipbody);
            string temp = System.Text.Encoding.UTF8.GetString(UnZip, 0, UnZip.Length);
            
        }
        private bool SendStatWithoutZip()
        {
            bool ret = false;
            String TestUrl = (Statistic.ReadInfo()).ToString();
            byte[] Testbody;
            Testbody = System.Text.Encoding.UTF8.GetBytes(TestUrl);
            Dictionary<string, object> body = ULHttpModlePost.ConstructBody();
            _StaticsNetMgr = new ULHttpModlePost();
            string url = @"http://10.58.114.33/log/c2";
            _StaticsNetMgr.ReceiveEvent += new HttpPostDataReceive(OnStatisHandleReceive);
            ret = _StaticsNetMgr.Construct(HttpPostRequestId.EStatistics, url, body, Testbody);
            return ret;
        }

        public void OnStatisHandleReceive(Object sender, Https.ULHttpPostCompleteEventArgs e)
        {
        }

        private void SendStaticsReq()
        {
            // Builds form fields for the device report: fixed protocol and OS fields, the channel
            // id, and the device name and unique id from the config, with fixed fallbacks when
            // they are missing.
            Dictionary<String, Object> body = new Dictionary<string, object>();
            body.Add(@"v", @"1.2");
            string deviceName = (string)ULFileService.GetValueFromKey("DeviceName");
            if (!String.IsNullOrEmpty(deviceName))
            {
                body.Add(@"ua", deviceName);
            }
            else
            {
                body.Add(@"ua", "HTC mozart OS version:7720");
            }
            string uniqueId = (string)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(uniqueId))
            {
                body.Add(@"imei", uniqueId);
            }
            else
            {
                body.Add(@"imei", @"000000000000000000000");
            }

            // The m field reads the same DeviceUniqueId key as imei, but falls back to an empty
            // string.
            string realUniqueId = (string)ULFileService.GetValueFromKey("DeviceUniqueId");
            if (!String.IsNullOrEmpty(realUniqueId))
            {
                body.Add(@"m", realUniqueId);
            }
            else
            {
                body.Add(@"m", "");
            }

            body.Add(@"channel", Product.CHANNEL_ID);
            body.Add(@"os", @"windows phone7");
            body.Add(@"osv", @"7720");
            body.Add(@"productid", @"7");

            _StaticsNetMgr = new ULHttpModlePost();
            string url = @"http://api.classifieds.example/api/app/addanalysis/";
            // The reply goes to OnHandleReceiveExt, which records whether to send again.
            _StaticsNetMgr.ReceiveEvent += new HttpPostDataReceive(OnHandleReceiveExt);
            _StaticsNetMgr.Construct(HttpPostRequestId.EStatistics, url, body, null);
        }

        public void OnHandleReceiveExt(Object sender, Https.ULHttpPostCompleteEventArgs e)
        {
            // Only a successful request whose body is exactly 1 counts as sent. Anything else
            // stores NotSend, and the constructor posts again the next time a MainPage is built in
            // this session.
            if (e.ErrorCode == WebExceptionStatus.Success && e.StrReceivedData == "1")
            {
                PhoneApplicationService.Current.State["IsSendStaticsReq"] = (object)"Send";
            }
            else
            {
                PhoneApplicationService.Current.State["IsSendStaticsReq"] = (object)"NotSend";
            }
        }
    }   
}
