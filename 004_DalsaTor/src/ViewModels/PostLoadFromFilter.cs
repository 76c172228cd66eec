/*
 * Pages through a filtered post listing from a remote list API. Each JSON page becomes display
 * rows that are appended to a static list shared by all instances, and thumbnails are then fetched
 * for those rows. A constructor either resets or advances the static page counter and starts the
 * request. The HTTP manager's receive event runs OnHandleReceive, which hands work to the UI
 * dispatcher, while a DispatcherTimer cancels the request after 30 seconds. The callback gets the
 * shared list and a status: 1 loaded, 0 failed, 2 cancelled, 3 timed out. Also holds a small
 * change-notifying loading-text model and an area-keyed collection.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using DalsaTor.UI.Controls;
using DalsaTor.ViewModels;
using System.Windows.Media.Imaging;
using Https;
using Datas;
using Datas.Common;
using SyteNia;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows; 

namespace DalsaTor.ViewModels
{
    public class PostLoadFromFilter : BasePage 
    {
        /// <summary>
        /// Page size used in the request URL segment "/20/", in the row index arithmetic, and to
        /// place the "load next" button.
        /// </summary>
        private const int maxItemsCountOneTime = 20;//一次加载20条列表
        public ULHttpModleGet PostListNetMgr;
        /// <summary>
        /// Invoked with the shared list and a status code; every result path checks it for null
        /// before calling.
        /// </summary>
        private Pages<ObservableCollection<PostListData>, int>.Callback CallBack;
        public System.Windows.Threading.DispatcherTimer timer;
        /// <summary>
        /// Set only by TimerProc, and read when a cancelled request is reported, to choose status 3
        /// over 2.
        /// </summary>
        public bool IsTimerOut;
        // The list this load's thumbnail downloads index into; a later first load replaces dataList.
        private ObservableCollection<PostListData> pictureList;

        /// <summary>
        /// Rows from every loaded page accumulate here. A first-page load replaces the instance, so
        /// code holding the old list can detect the switch by reference.
        /// </summary>
        public static ObservableCollection<PostListData> dataList = new ObservableCollection<PostListData>();
        public static SubCategoryData subCategoryData = new SubCategoryData();
        /// <summary>
        /// One-based page number sent in the URL and used to turn a row's position within a page
        /// into an index in dataList.
        /// </summary>
        public static int currentPage = 0;
        public static int getNetIconCount = 0;

        /// <summary>
        /// Starts a fresh listing: empty list, page 1, a start statistic, then the request.
        /// </summary>
        public PostLoadFromFilter(Pages<ObservableCollection<PostListData>, int>.Callback callback)
        {
            Debugs.Print("Begin:PostLoadFromFilter");
            dataList = new ObservableCollection<PostListData>();
            currentPage = 1;
            getNetIconCount = 0;
            CallBack = callback;
            Statistic.SetActivePoint("fc_" + PostLoadFromFilter.subCategoryData.parentDirName +
                            "_sc_" + PostLoadFromFilter.subCategoryData.dirName + "_allcity_select_start");
            DownloadPostList(0);
            Debugs.Print("End:PostLoadFromFilter");
        }

        /// <summary>
        /// A curPage of 0 restarts at page 1 with a new list. Any other value advances from the
        /// static currentPage, not from the argument. For example, with currentPage 2, passing 2
        /// moves it to 3 and requests page 3 into the existing list.
        /// </summary>
        public PostLoadFromFilter(Pages<ObservableCollection<PostListData>, int>.Callback callback, int curPage)
        {
            Debugs.Print("Begin:PostLoadFromFilter_2参数");
            if (curPage == 0)
            {
                currentPage = 0;
                dataList = new ObservableCollection<PostListData>();
            }
            getNetIconCount = 0;
            currentPage++;
            CallBack = callback;
            Statistic.SetActivePoint("fc_" + PostLoadFromFilter.subCategoryData.parentDirName +
                            "_sc_" + PostLoadFromFilter.subCategoryData.dirName + "_allcity_page" + currentPage.ToString());
            DownloadPostList(0);
            Debugs.Print("End:PostLoadFromFilter_2参数");
        }


        /// <summary>
        /// Builds the URL as base + city + "/" + dirName + "/" + page + "/20/?pic=1" + filter query
        /// + "&amp;timstamp=" + timestamp. It then subscribes the receive handler and starts the
        /// 30-second timeout. With no dirName, no request is made and the callback gets status 1
        /// with the list unchanged.
        /// </summary>
        private void DownloadPostList(int SelectIndex)
        {
            Debugs.Print("Begin:DownloadPostList");
            if (PostLoadFromFilter.subCategoryData.dirName != null)
            {
                PostListNetMgr = new ULHttpModleGet();
                string str = "http://api.classifieds.example/api/info/infolisttemplate/";
                //判断城市
                System.Collections.Generic.List<string> uriSplit = FilterDataHandle.GetURI();
                // When the second element of the filter URI parts is non-empty, it overrides the
                // current city's dirname.
                if (!string.IsNullOrEmpty(uriSplit[1]))
                {
                    str += uriSplit[1];
                }
                else
                {
                    str += TCityIndexData.currentCityData.dirname;
                }
                str += "/";
                str += PostLoadFromFilter.subCategoryData.dirName;
                str += "/";
                str += currentPage;
                str += "/20/" + "?pic=1";
                str += FilterDataHandle.GetUriContent();
                str += "&timstamp=";
                // The timestamp makes every request URL distinct, even for the same page and
                // filter.
                str += Pages<string>.GetTimeStamp();
                PostListNetMgr.Construct(RequestId.EPostList, str);
                PostListNetMgr._httpDataReceiveEvent += OnHandleReceive;
                StartNetTimer(30);
            }
            else if (CallBack != null)
            {
                CallBack(PostLoadFromFilter.dataList, 1);
            }
            Debugs.Print("End:DownloadPostList");
        }

        /// <summary>
        /// 在线程中处理数据
        /// </summary>
        public void OnHandleReceive(Object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromFilter_OnHandleReceive");
            // The timer is a DispatcherTimer, so it is stopped through the dispatcher because this
            // handler may run off the UI thread.
            this.Dispatcher.BeginInvoke(() =>
            {
                this.CloseNetTimer();
            });
            if (e.ErrorCode == System.Net.WebExceptionStatus.Success)
            {
                // A success for some other request id reports status 1 without parsing anything.
                // The success statistic is recorded in both cases.
                if (e.RequestIndex == RequestId.EPostList)//列表数据获取
                {
                    // A successful list response with null data invokes no callback at all.
                    if (e.StrReceivedData != null)
                    {
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            LoadPostList(e.StrReceivedData);
                        });
                    }
                }
                else
                {
                    if (CallBack != null)
                    {
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            CallBack(PostLoadFromFilter.dataList, 1);
                        });
                    }
                }
                Statistic.SetActivePoint("fc_" + PostLoadFromFilter.subCategoryData.parentDirName +
                                "_sc_" + PostLoadFromFilter.subCategoryData.dirName + "_allcity_select_success");
            }
            else if (e.ErrorCode == System.Net.WebExceptionStatus.RequestCanceled)
            {
                // A cancel raised by TimerProc reports 3; any other cancel reports 2.
                if (CallBack != null)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsTimerOut)
                        {
                            CallBack(PostLoadFromFilter.dataList, 2);
                        }
                        else
                        {
                            CallBack(PostLoadFromFilter.dataList, 3);
                        }
                    });
                }
            }
            else if (CallBack != null)
            {
                // Any other error records the fail statistic and reports 0. Without a callback,
                // neither happens.
                Statistic.SetActivePoint("fc_" + PostLoadFromFilter.subCategoryData.parentDirName +
                                "_sc_" + PostLoadFromFilter.subCategoryData.dirName + "_allcity_select_fail");
                this.Dispatcher.BeginInvoke(() =>
                {
                    CallBack(PostLoadFromFilter.dataList, 0);
                });
            }
            Debugs.Print("End:PostLoadFromFilter_OnHandleReceive");
        }

        /// <summary>
        /// Runs on the dispatcher. It appends one row per item in the response, queues thumbnail
        /// downloads, and then reports status 1, even if the response parsed to nothing.
        /// </summary>
        private void LoadPostList(string s)
        {
            Debugs.Print("Begin:LoadPostList");
            ULJsonParser Json = new ULJsonParser();
            TJsonData data = Json.Parse(s, ParseType.PostListType);
            TPostListData res = data.GetPostData();
            if (res != null && res.result != null && res.result.l != null)
            {
                int dataItemCount = res.result.l.Length;
                for (int i = 0; i < dataItemCount; i++)
                {
                    //是否显示图片
                    PostListData itemData = new PostListData();
                    // The placeholder image appears only when the response enables pictures ("1")
                    // and the item has a picture URL. Otherwise the image area is sized 0 by 0.
                    if (res.result.p == "1" && !String.IsNullOrEmpty(res.result.l[i].p))
                    {
                        //加载前默认显示图片
                        try
                        {
                            itemData.ImageWidthPL = 100;
                            itemData.ImageHighPL = 100;
                            itemData.ImagePL = new BitmapImage(new Uri("/Images/default_listicon.png", UriKind.Relative));
                        }
                        catch (Exception ex)
                        {
                            String str = ex.Message;
                        }
                    }
                    else
                    {
                        itemData.ImageWidthPL = 0;
                        itemData.ImageHighPL = 0;
                    }
                    //标题
                    itemData.WholeTitlePL = res.result.l[i].t;
                    itemData.TitlePL = Strings.PerfectExt(itemData.WholeTitlePL, 24, 430, 1);
                    //区域
                    itemData.TimeAreaPL = res.result.l[i].z1;
                    //距离
                    itemData.DistancePL = res.result.l[i].d;
                    //价格
                    if (res.result.l[i].z2.StartsWith("c_") || res.result.l[i].z2.StartsWith("C_"))
                    {
                        // Prices prefixed "c_" or "C_" lose the prefix and gain "信", so "c_500"
                        // becomes "信500".
                        String strSub = res.result.l[i].z2.Substring(2);
                        itemData.PricePL = "信" + strSub;
                        res.result.l[i].z2 = itemData.PricePL;
                    }
                    else
                    {
                        itemData.PricePL = res.result.l[i].z2;
                    }
                    //内容
                    itemData.OtherPL = Strings.PerfectExt(res.result.l[i].z3, 19, 270, 1);
                    //链接
                    itemData.UniqueId = res.result.l[i].i;
                    // The read or unread marker comes from the local database, keyed by the item's
                    // id.
                    if (App.DatabaseViewModel.ThisInfoIsRead(itemData.UniqueId))
                    {
                        itemData.UnreadPL = new BitmapImage(new Uri("/Images/read.png", UriKind.Relative));
                    }
                    else
                    {
                        itemData.UnreadPL = new BitmapImage(new Uri("/Images/unread.png", UriKind.Relative));
                    }
                    // Points at the last row of the previous page, for example 39 on page 3. That
                    // row's "load next" button is hidden now that the next page has arrived. On
                    // page 1 the value is -1, so nothing is touched.
                    int preIndex = PostLoadFromFilter.maxItemsCountOneTime * (currentPage - 1) - 1;
                    if (preIndex > 0 && preIndex < PostLoadFromFilter.dataList.Count)
                    {
                        PostLoadFromFilter.dataList[preIndex].NextPL = Visibility.Collapsed;
                    }
                    // Only the 20th, 40th, ... row of this response carries the "load next 20"
                    // button, so a page with fewer than 20 rows shows none.
                    if ((i + 1) % PostLoadFromFilter.maxItemsCountOneTime == 0)
                    {
                        itemData.NextPL = Visibility.Visible;
                        itemData.NextContentPL = "加载下20条";
                        itemData.NextMarginPL = new Thickness(0, -15, 0, 0);
                    }
                    else
                    {
                        itemData.NextPL = Visibility.Collapsed;
                    }
                    PostLoadFromFilter.dataList.Add(itemData);
                }
                // Snapshot of the list the thumbnail indexes refer to; OpenReadCompleted compares
                // it with dataList before writing.
                pictureList = PostLoadFromFilter.dataList;
                // Queued with BeginInvoke, so the downloads start after this method, including its
                // callback, has returned.
                this.Dispatcher.BeginInvoke(() =>
                {
                    for (int i = 0; i < dataItemCount; i++)
                    {
                        var wc = new WebClient();
                        string imageUri = res.result.l[i].p;
                        if (!String.IsNullOrEmpty(res.result.l[i].p))
                        {
                            // Position in dataList, counting 20 rows per earlier page; for page 2
                            // and i = 5 this gives 25.
                            int itemIndex = PostLoadFromFilter.maxItemsCountOneTime
                                         * (currentPage - 1) + i;
                            try
                            {
                                // The row index travels as the download's user state and comes
                                // back in e.UserState.
                                wc.OpenReadAsync(new Uri(imageUri), itemIndex);
                                wc.OpenReadCompleted += OpenReadCompleted;
                            }
                            catch (Exception ex)
                            {
                                String str = ex.Message;
                            }
                        }
                    }
                });
            }
            if (CallBack != null)
            {
                CallBack(PostLoadFromFilter.dataList, 1);
            }
            Debugs.Print("End:LoadPostList");
        }

        /// <summary>
        /// Decodes the downloaded stream into a bitmap, closes the stream, and assigns the bitmap
        /// to the row by its index. Reading Result on a failed download throws, and the catch
        /// swallows it, so the row keeps its placeholder.
        /// </summary>
        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromFilter_OpenReadCompleted");
            try
            {
                if (!e.Result.Equals(null))
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.SetSource(e.Result);
                    e.Result.Close();
                    // The index holds only while the list it was taken in is still the one shown.
                    if (pictureList == PostLoadFromFilter.dataList)
                    {
                        PostLoadFromFilter.dataList[(int)e.UserState].ImagePL = bitmap;
                    }
                }
            }
            catch (Exception ex)
            {
                String str = ex.Message;
            }
            Debugs.Print("End:PostLoadFromFilter_OpenReadCompleted");
        }

        /// <summary>
        /// Creates a new timer on each call; a dueTime of 30 gives an interval of 30 × 10,000,000
        /// ticks.
        /// </summary>
        public void StartNetTimer(int dueTime)
        {
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += TimerProc;
            timer.Interval = new System.TimeSpan(TimeSpan.TicksPerSecond * dueTime);
            timer.Start();
        }

        /// <summary>
        /// Only an enabled timer is unhooked and stopped, so a timer that has already fired and
        /// stopped is left alone.
        /// </summary>
        public void CloseNetTimer()
        {
            if (timer.IsEnabled)
            {
                timer.Tick -= TimerProc;
                timer.Stop();
            }
        }

        /// <summary>
        /// Marks the timeout and cancels the HTTP request. That cancel reaches OnHandleReceive as
        /// RequestCanceled, which reports status 3. The timer then stops, so it fires only once.
        /// </summary>
        private void TimerProc(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
            if (PostListNetMgr != null)
            {
                IsTimerOut = true;
                PostListNetMgr.CancelHttpRequest();
            }
            if (timer.IsEnabled)
            {
                timer.Tick -= TimerProc;
                timer.Stop();
            }
        }
    }

    /// <summary>
    /// Holds a loading message for binding and raises PropertyChanged whenever the text changes.
    /// </summary>
    public class LoadingViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        public LoadingViewModel() { }

        string _loadingText = "";

        public void LoadData()
        {
            LoadingText = "登录中"; 
        }

        public void LoadData(String s)
        {
            LoadingText = s;
        }

        public string LoadingText
        {
            get { return _loadingText; }
            set
            {
                // Assigning the same text raises no event.
                if (_loadingText != value)
                {
                    _loadingText = value;
                    NotifyPropertyChanged("LoadingText");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising when nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
    }

    /// <summary>
    /// A business-area item collection tagged with the area name it was built for.
    /// </summary>
    public class FilterPickAreaInMain : ObservableCollection<Datas.Common.TBusinessAreaItem>
    {
        public FilterPickAreaInMain(string aeraName)
        {
            aeraKey = aeraName;
        }
        public string aeraKey { get; set; }
    }

}
