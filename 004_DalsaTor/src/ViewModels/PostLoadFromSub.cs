/*
 * Loads one page of listings for the current city and subcategory over HTTP, turns the JSON reply
 * into PostListData rows appended to a static list, and then downloads each row's picture. Both
 * constructors set the paging state in static fields shared by all instances and start the request
 * at once, together with a 30-second DispatcherTimer that cancels the request when it fires.
 * OnHandleReceive closes the timer and hands the list to the callback with a status: 1 for loaded
 * or no subcategory, 2 for cancelled, 3 for timed out and 0 for other errors. Picture downloads
 * write into rows by index and are dropped once a later first-page load has replaced the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using System.Windows.Threading;

using Https;
using Microsoft.Phone.Tasks;
using Coding4Fun.Phone.Controls;

using DalsaTor.ViewModels;
using DalsaTor.UI.Controls;
using Datas.Common;
using SyteNia;

namespace DalsaTor.ViewModels
{
    public class PostLoadFromSub:BasePage
    {
        /// <summary>
        /// Static, so it is shared by every instance: the first constructor always replaces it,
        /// while the second keeps appending pages unless curPage is 0.
        /// </summary>
        public static ObservableCollection<PostListData> dataList = new ObservableCollection<PostListData>();
        public static SubCategoryData subCategoryData = new SubCategoryData();
        /// <summary>
        /// Page size; it is also the number of rows per page used for the row-index math, and
        /// matches the "/20/" in the request URL.
        /// </summary>
        private const int maxItemsCountOneTime = 20;
        /// <summary>
        /// One-based number of the page being requested, used both in the URL and to locate rows in
        /// dataList.
        /// </summary>
        public static int currentPage = 0;  //当前显示的那一页数据
        public static int getNetIconCount = 0;  //每次加载都需要
        public ULHttpModleGet PostListNetMgr;
        /// <summary>
        /// Receives the shared list and a status code once a request finishes, fails or is skipped.
        /// </summary>
        private Pages<ObservableCollection<PostListData>, int>.Callback CallBack;
        public DispatcherTimer timer;
        /// <summary>
        /// Set only by TimerProc just before it cancels the request, so a cancellation can be
        /// reported as a timeout (3) rather than a plain cancel (2).
        /// </summary>
        public bool IsTimerOut;
        // The list this load's picture downloads index into; a later first load replaces dataList.
        private ObservableCollection<PostListData> pictureList;
        /// <summary>
        /// Starts a fresh listing: empty list and page 1.
        /// </summary>
        public PostLoadFromSub(Pages<ObservableCollection<PostListData>,int>.Callback callback)
        {
            Debugs.Print("Begin:PostLoadFromSub");

            dataList = new ObservableCollection<PostListData>();
            currentPage = 1;
            getNetIconCount = 0;
            CallBack = callback;

            // The statistics key joins both directory names, e.g. parent "a" and child "b" give
            // "fc_a_sc_b".
            Statistic.SetActivePoint("fc_" + subCategoryData.parentDirName + "_sc_" + subCategoryData.dirName);

            this.DownloadPostList(0);   //currentPage用全局变量替代(换城市之后会重新置为1)

            Debugs.Print("Begin:PostLoadFromSub");
        }
        /// <summary>
        /// 切换城市之后重载此页
        /// </summary>
        /// <param name="callback"></param>
        public PostLoadFromSub(Pages<ObservableCollection<PostListData>, int>.Callback callback,int curPage)
        {
            Debugs.Print("Begin:PostLoadFromSub_2");
            // Passing 0 restarts at page 1 with a new list. Any other value keeps the list and
            // moves the shared page on by one, e.g. currentPage 2 requests page 3.
            if(curPage==0)
            {
                currentPage = 0;
                dataList = new ObservableCollection<PostListData>();
            }

            getNetIconCount = 0;
            currentPage++;
            CallBack = callback;

            Statistic.SetActivePoint("fc_" + subCategoryData.parentDirName + "_sc_" + subCategoryData.dirName + "_allcity_page" + currentPage);

            this.DownloadPostList(0);   //currentPage用全局变量替代(换城市之后会重新置为1)

            Debugs.Print("End:PostLoadFromSub_2");
        }

        private void DownloadPostList(int SelectIndex)
        {
            Debugs.Print("Begin:DownloadPostList");

            // Without a subcategory no request is made, and the callback gets the current list
            // with status 1 right away.
            if (subCategoryData.dirName != null)
            {
                PostListNetMgr = new ULHttpModleGet();

                //加时间戳是为了在同一页不加载缓存
                string selectUrl = "http://api.wap.listings.example/api/info/infolisttemplate/";

                // For city "c1", subcategory "s1" and page 2 the URL becomes
                // ".../c1/s1/2/20/?pic=1&timstamp=..."; the time stamp keeps repeated requests for
                // the same page from coming from cache.
                selectUrl += Datas.Common.TCityIndexData.currentCityData.dirname;
                selectUrl += "/";
                selectUrl += subCategoryData.dirName;
                selectUrl += "/";
                selectUrl += currentPage;
                selectUrl += "/20/?pic=1";
                selectUrl += "&timstamp=" + Pages<string>.GetTimeStamp();

                PostListNetMgr.Construct(RequestId.EPostList, selectUrl);
                PostListNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);

                // If no reply arrives within 30 seconds, TimerProc cancels the request through
                // PostListNetMgr.
                this.StartNetTimer(30);
            }
            else
            {
                if(this.CallBack!=null)
                {
                    this.CallBack(dataList, 1);
                }
            }

            Debugs.Print("End:DownloadPostList");
        }

        public void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromSub_OnHandleReceive");

            // The timer is closed through the dispatcher; parsing and every callback below are
            // also queued there rather than run inline.
            base.Dispatcher.BeginInvoke(() =>
            {
                this.CloseNetTimer();
            });

            // The error code chooses the status: success with a post-list id parses the reply,
            // success with another id reports 1, a cancel reports 2 or 3, and anything else
            // reports 0.
            if (e.ErrorCode == System.Net.WebExceptionStatus.Success)
            {
                if (e.RequestIndex == RequestId.EPostList)
                {
                    if (e.StrReceivedData != null)
                    {
                        // UI Thread process data
                        base.Dispatcher.BeginInvoke(() =>
                            {
                                LoadPostList(e.StrReceivedData);
                            });
                    }
                }
                else
                {
                    if(this.CallBack!=null)
                    {
                        base.Dispatcher.BeginInvoke(() =>
                        {
                            this.CallBack(dataList, 1);
                        });
                    }
                }
            }
            else if(e.ErrorCode==System.Net.WebExceptionStatus.RequestCanceled)
            {    
                 if(this.CallBack!=null)
                 {
                     base.Dispatcher.BeginInvoke(() =>
                     {
                         // IsTimerOut tells a cancel made by the timer (3) apart from any other
                         // cancel (2).
                         if(!this.IsTimerOut)
                         {
                             this.CallBack(dataList, 2);
                         }
                         else
                         {
                             this.CallBack(dataList, 3); //网络访问超时
                         }
                       
                     });
                 }
            }
            else
            {
                if(this.CallBack!=null)
                {
                    base.Dispatcher.BeginInvoke(() =>
                        {
                            this.CallBack(dataList, 0);
                        });
                }
            }

            Debugs.Print("End:PostLoadFromSub_OnHandleReceive");
        }

        private void LoadPostList(string s)
        {
            Debugs.Print("Begin:PostLoadFromSub_LoadPostList");

            ULJsonParser jp = new ULJsonParser();

            TJsonData jsonData = jp.Parse(s, ParseType.PostListType);
            TPostListData postList = jsonData.GetPostData();

            // When parsing yields no list, no rows are added, but the callback below still reports
            // status 1 with the list unchanged.
            if(postList!=null&&postList.result!=null&&postList.result.l!=null)
            {
                int dataItemCount = postList.result.l.Length;
                for (int i = 0; i < dataItemCount; i++)
                {
                    PostListData pData = new PostListData();

                    // A row gets a 100x100 placeholder only when the reply sets p to "1" and the
                    // row has a picture path; the download below later replaces the placeholder.
                    // Other rows get size 0 so no image space is shown.
                    if (postList.result.p == "1" && !string.IsNullOrEmpty(postList.result.l[i].p))   //是否有照片路径－－－－>第一张照片信息（置默认信息）
                    {
                        try
                        {
                            pData.ImageWidthPL = 100;
                            pData.ImageHighPL = 100;
                            pData.ImagePL = new BitmapImage(new Uri("/Images/default_listicon.png", UriKind.RelativeOrAbsolute));
                        }
                        catch(Exception e)
                        {
                            string msg = e.Message;
                        }
                    }
                    else
                    {
                        pData.ImageWidthPL = 0;
                        pData.ImageHighPL = 0;
                    }

                    pData.WholeTitlePL = postList.result.l[i].t;
                    pData.TitlePL = Strings.PerfectExt(pData.WholeTitlePL ,24, 430, 1);
                    
                    pData.TimeAreaPL = postList.result.l[i].z1;
                    pData.DistancePL = postList.result.l[i].d;

                    // A "c_" or "C_" prefix is replaced with "信", e.g. "c_500" becomes "信500", and
                    // the parsed item is overwritten with that value as well.
                    if(postList.result.l[i].z2.StartsWith("c_")|| postList.result.l[i].z2.StartsWith("C_"))
                    {
                        string strPrice = postList.result.l[i].z2.Substring(2);
                        pData.PricePL = "信" + strPrice;

                        postList.result.l[i].z2 = pData.PricePL;

                    }else
                    {
                      pData.PricePL = postList.result.l[i].z2;
                    }

                    pData.OtherPL =  Strings.PerfectExt(postList.result.l[i].z3 ,19, 270, 1);
                    
                    pData.UniqueId = postList.result.l[i].i;
                    // The read or unread icon comes from the database view model's record of
                    // opened items.
                    if ((App.DatabaseViewModel.ThisInfoIsRead(pData.UniqueId)))
                    {
                        pData.UnreadPL = new BitmapImage(new Uri("/Images/read.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        pData.UnreadPL = new BitmapImage(new Uri("/Images/unread.png", UriKind.RelativeOrAbsolute));
                    }


                    //每20条最后有个显示下20条的部件,先把健加上再加数据-1
                    {
                        // Hides the previous page's "load next" row. For page 2 the index is
                        // 20*1-1 = 19, the 20th row; on page 1 it is -1, so nothing changes.
                        int index = maxItemsCountOneTime * (currentPage - 1) - 1;

                        if(index>0&&index<dataList.Count)
                        {
                            dataList[index].NextPL = Visibility.Collapsed;
                        }
                    }

                    // Only the 20th row of this batch (i = 19) shows the "load next 20" button, so
                    // a batch shorter than 20 rows gets none.
                    if ((i + 1) % maxItemsCountOneTime == 0)
                    {
                        pData.NextPL = Visibility.Visible;
                        pData.NextContentPL = "加载下20条";
                        pData.NextMarginPL = new Thickness(0, -15, 0, 0);
                    }else
                    {
                       pData.NextPL = Visibility.Collapsed;
                    }

                    dataList.Add(pData);
                }


                //开始下载照片
                pictureList = dataList;
                // LoadPostList already runs on the UI thread, so this queued work runs after the
                // method returns, after the callback below has received the list.
                base.Dispatcher.BeginInvoke(() =>
                {
                    for (int i = 0; i < dataItemCount; i++)
                    {
                        WebClient wc = new WebClient();
                        string str = postList.result.l[i].p;
                        if (!string.IsNullOrEmpty(postList.result.l[i].p))
                        {
                            // The global row index, e.g. page 3 and i = 4 give 20*2+4 = 44; it
                            // equals the row's position in dataList when each earlier page added
                            // exactly 20 rows.
                            int userStat = maxItemsCountOneTime * (currentPage - 1) + i;

                            try
                            {
                                wc.OpenReadAsync(new Uri(str), userStat);  //把集合里的下标传过去(OpenReadCompelted)
                                wc.OpenReadCompleted += new OpenReadCompletedEventHandler(OpenReadCompleted);
                            }
                            catch(Exception ex)
                            {
                                string msg = ex.Message;
                            }
                        }
                    }
                });
            }

            if(this.CallBack!=null)
            {
                this.CallBack(dataList,1);
            }

            Debugs.Print("End:PostLoadFromSub_LoadPostList");
        }

        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromSub_OpenReadCompleted");
            try
            {
                // Reading e.Result throws when the download failed; the catch below absorbs that,
                // and the row keeps its placeholder.
                if (!e.Result.Equals(null))
                {
                    BitmapImage bmi = new BitmapImage();
                    bmi.SetSource(e.Result);
                    // The stream is closed once SetSource has read it.
                    e.Result.Close();

                    // UserState carries the dataList index chosen when the download started. It
                    // is used only while that list is still the one shown.
                    if (pictureList == dataList)
                    {
                        // The UserState index set when the download started picks the row to
                        // update.
                        dataList[(int)e.UserState].ImagePL = bmi;
                    }
                }
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
            }

            Debugs.Print("End:PostLoadFromSub_OpenReadCompleted");
        }

        //访问网络计时器
        public void StartNetTimer(int dueTime)
        {
            // Each call creates a new timer and replaces the reference held in the timer field.
            this.timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);
            // The due time is in seconds, e.g. 30 gives 30 × 10,000,000 = 300,000,000 ticks.
            timer.Interval = new TimeSpan(TimeSpan.TicksPerSecond * dueTime);
            timer.Start();
        }

        public void CloseNetTimer()
        {
            // Stops the timer only while it is still running; after a timeout, TimerProc has
            // already stopped it.
            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler(TimerProc);
                timer.Stop();
            }
        }

        /// <summary>
        /// Fires at most once per request: it flags the timeout, cancels the request, which leads
        /// OnHandleReceive to report status 3, and then stops itself.
        /// </summary>
        private void TimerProc(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer mytimer = sender as DispatcherTimer;
            if (this.PostListNetMgr != null)
            {
                this.IsTimerOut = true;
                this.PostListNetMgr.CancelHttpRequest();
            }
            if (mytimer.IsEnabled)
            {
                mytimer.Tick -= new EventHandler(TimerProc);
                mytimer.Stop();
            }
        }
    }
}
