/*
 * Fetches one page of up to 20 search results for the current city, search key and optional
 * subcategory, turns them into PostListData rows and reports back through a callback. The list,
 * page number, key and subcategory are static, so successive instances continue one result list,
 * while each instance holds one request, its timeout timer and its callback. A constructor builds
 * the URL, hands it to the HTTP helper and starts the timer. OnHandleReceive stops the timer and
 * queues LoadPostList on the UI thread, which appends rows, queues thumbnail downloads and calls
 * back. Callback codes are 1 for loaded, 0 for a failed request, 2 for a cancelled one and 3 for
 * one cancelled by the timeout.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using Https;
using Microsoft.Phone.Tasks;
using System.Windows.Media.Imaging;
using Datas.Common;
using System.Collections.Generic;
using System.Linq;
using DalsaTor.UI.Controls;
using SyteNia;

namespace DalsaTor.ViewModels
{
    public class PostLoadFromSearch : BasePage
    {
        #region 字段
        /// <summary>
        /// Shared across loads: a first load replaces it, and later pages append to it.
        /// </summary>
        public static ObservableCollection<PostListData> dataList = new ObservableCollection<PostListData>();
        public static SubCategoryData subCategoryData = new SubCategoryData();
        /// <summary>
        /// Set by callers before loading; it is URL-encoded into the key parameter.
        /// </summary>
        public static string searchKey = string.Empty;//有存储加载的作用
        /// <summary>
        /// Holds the page last requested, starting at 1; the next-page constructor increments it.
        /// </summary>
        public static int currentPage = 0;//有存储加载的作用
        public static int getNetIconCount = 0;

        /// <summary>
        /// Page size. It matches showsize=20 in the URL and is used for the next-page marker and
        /// the picture indices.
        /// </summary>
        const int maxItemsCountOneTime = 20;
        public ULHttpModleGet PostListNetMgr;
        Pages<ObservableCollection<PostListData>, int>.Callback CallBack;

        public DispatcherTimer timer;
        /// <summary>
        /// Set only by TimerProc, so a cancel can be reported as a timeout (code 3) rather than
        /// code 2.
        /// </summary>
        public bool IsTimerOut;
        // The list this load's picture downloads index into; a later first load replaces dataList.
        private ObservableCollection<PostListData> pictureList;
        #endregion

        #region 构造
        /// <summary>
        /// Starts a new search at page 1 with an empty list.
        /// </summary>
        public PostLoadFromSearch(Pages<ObservableCollection<PostListData>, int>.Callback callback)
        {
            Debugs.Print("Begin:PostLoadFromSearch");
            dataList = new ObservableCollection<PostListData>();
            currentPage = 1;
            getNetIconCount = 0;

            CallBack = callback;
            DownloadPostList();
            Debugs.Print("End:PostLoadFromSearch");
        }

        /// <summary>
        /// With curPage 0 it starts over like the other constructor. Any other value only means
        /// "next page", so the value itself is not used: after page 2, passing 5 still requests
        /// page 3.
        /// </summary>
        public PostLoadFromSearch(Pages<ObservableCollection<PostListData>, int>.Callback callback, int curPage)
        {
            Debugs.Print("Begin:PostLoadFromSearch_2");
            if (curPage == 0)
            {
                currentPage = 0;
                dataList = new ObservableCollection<PostListData>();
            }
            getNetIconCount = 0;
            currentPage++;

            CallBack = callback;
            // Records the page view under the subcategory's parent and directory names.
            Statistic.SetActivePoint("fc_" + subCategoryData.parentDirName + "_sc_" + subCategoryData.dirName + "_allcity_page" + currentPage);
            DownloadPostList();
            Debugs.Print("End:PostLoadFromSearch_2");
        }
        #endregion

        #region 方法
        #region 加载网络数据
        /// <summary>
        /// Builds the GET URL from the city's directory name, the encoded key, the page and page
        /// size, the category id when present and a timestamp. It then subscribes to the reply and
        /// starts a 30-second timeout.
        /// </summary>
        private void DownloadPostList()
        {
            Debugs.Print("Begin:DownloadPostList");

            PostListNetMgr = new Https.ULHttpModleGet();
            #region api调用
            //GET方式
            string url = "http://api.listings.example/api/info/infocount2/";
            url += Datas.Common.TCityIndexData.currentCityData.dirname;
            url += "/";
            url += "?pic=1&key=";
            url += System.Net.HttpUtility.UrlEncode(searchKey);
            url += "&page=";
            url += currentPage;
            url += "&showsize=20";
            // Without a category id, the search covers every category.
            if (!string.IsNullOrEmpty(subCategoryData.id))
            {
                url += "&cid=";
                url += subCategoryData.id;
            }

            url += "&timstamp=";
            url += Pages<string>.GetTimeStamp();
            PostListNetMgr.Construct(RequestId.ESearch, url);
            #endregion

            PostListNetMgr._httpDataReceiveEvent += new Https.HttpGetDataReceive(OnHandleReceive);
            StartNetTimer(30);
            Debugs.Print("End:DownloadPostList");
        }

        /// <summary>
        /// All UI-side work is queued with Dispatcher.BeginInvoke. A success counts as
        /// search_success before the body is parsed; parsing and the code 1 callback happen later
        /// in LoadPostList.
        /// </summary>
        public void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromSearch_OnHandleReceive");
            Dispatcher.BeginInvoke(() =>
            {
                // Stops the timeout so a late tick cannot cancel a request that has already
                // finished.
                CloseNetTimer();
            });
            if (e.ErrorCode == System.Net.WebExceptionStatus.Success)
            {
                if (e.RequestIndex == RequestId.ESearch)
                {
                    if (e.StrReceivedData != null)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            LoadPostList(e.StrReceivedData);
                        });
                    }
                }
                else
                {
                    // A reply for another request id skips parsing and reports the list as it is.
                    if (CallBack != null)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            CallBack.Invoke(dataList, 1);
                        });
                    }
                }
                Statistic.SetActivePoint("search_success");
            }
            else if (e.ErrorCode == System.Net.WebExceptionStatus.RequestCanceled)
            {
                if (CallBack != null)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // TimerProc cancels with IsTimerOut set, so a timeout gives code 3 and any
                        // other cancel gives code 2.
                        if (!IsTimerOut)
                            CallBack.Invoke(dataList, 2);
                        else
                            CallBack.Invoke(dataList, 3);
                    });
                }
            }
            else
            {
                if (CallBack != null)
                {
                    Statistic.SetActivePoint("search_fail");
                    Dispatcher.BeginInvoke(() =>
                    {
                        CallBack.Invoke(dataList, 0);
                    });
                }
            }
            Debugs.Print("End:PostLoadFromSearch_OnHandleReceive");
        }

        /// <summary>
        /// Parses the JSON body. When the list part reports infocode 000000 and has items, it
        /// appends one row per item. Code 1 is reported at the end even when nothing was added.
        /// </summary>
        private void LoadPostList(string s)
        {
            Debugs.Print("Begin:PostLoadFromSearch_LoadPostList");
            ULJsonParser jsonParser = new ULJsonParser();
            TJsonData jsonData = jsonParser.Parse(s, ParseType.SearchResultType);

            TSearchResult PostList = jsonData.GetSearchResultData();
            if (PostList != null && PostList.tresult != null)
            {//数据填充
             ////列表加载
                if (PostList.tresult.llist != null && PostList.tresult.llist.infocode == "000000"
                    && PostList.tresult.llist.sResult != null && PostList.tresult.llist.sResult.l != null)
                {
                    List<TPostListDataSubItem> listSP = PostList.tresult.llist.sResult.l;
                    int dataItemCount = listSP.Count;
                    for (int i = 0; i < dataItemCount; i++)
                    {
                        PostListData postListData = new PostListData();

                        // A row gets a 100x100 default icon only if the response has a picture
                        // part and this item has a picture URL; otherwise its image size is 0. The
                        // downloaded picture later replaces the icon.
                        if (PostList.tresult.llist.sResult.p != null && !string.IsNullOrEmpty(listSP[i].p))
                        {//图片
                            try
                            {
                                postListData.ImageWidthPL = 100;
                                postListData.ImageHighPL = 100;
                                postListData.ImagePL = new BitmapImage(new Uri("/Images/default_listicon.png", UriKind.RelativeOrAbsolute));//将默认图片加上
                            }
                            catch (Exception ex)
                            {
                                ex.ToString();
                            }
                        }
                        else
                        {//无图片
                            postListData.ImageWidthPL = 0;
                            postListData.ImageHighPL = 0;
                        }
                        //标题
                        postListData.WholeTitlePL = listSP[i].t;
                        postListData.TitlePL = Strings.PerfectExt(postListData.WholeTitlePL, 24, 430, 1);
                        //时间地址
                        postListData.TimeAreaPL = listSP[i].z1;
                        //距离
                        postListData.DistancePL = listSP[i].d;
                        //类型
                        if (listSP[i].z2.StartsWith("c_") || listSP[i].z2.StartsWith("C_"))
                        {//信
                            // A c_ or C_ prefix is replaced by 信, so c_5 becomes 信5. The new text
                            // is also written back into the source item.
                            string xinStr = listSP[i].z2.Substring(2);
                            postListData.PricePL = "信" + xinStr;
                            listSP[i].z2 = postListData.PricePL;
                        }
                        else
                        {//价格
                            postListData.PricePL = listSP[i].z2;
                        }
                        postListData.OtherPL = Strings.PerfectExt(listSP[i].z3, 19, 270, 1);
                        //ID
                        postListData.UniqueId = listSP[i].i;
                        //已读图标
                        if (App.DatabaseViewModel.ThisInfoIsRead(postListData.UniqueId))
                        {
                            postListData.UnreadPL = new BitmapImage(new Uri("/Images/read.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            postListData.UnreadPL = new BitmapImage(new Uri("/Images/unread.png", UriKind.RelativeOrAbsolute));
                        }

                        //设置显示“下一页”token
                        int listPostion = maxItemsCountOneTime * (currentPage - 1) - 1;
                        // listPostion is the last row of the previous page, 20 × (page − 1) − 1:
                        // 19 on page 2, 39 on page 3. Its "load next 20" marker is hidden now that
                        // the next page is loading. On page 1 the value is −1, so the check skips
                        // it.
                        if (listPostion > 0 && listPostion < dataList.Count)
                        {//上次加载的信息列表
                            dataList[listPostion].NextPL = Visibility.Collapsed;
                        }
                        //再次加载
                        if ((i + 1) % maxItemsCountOneTime == 0)
                        {
                            // Only the 20th row of a batch shows the marker, so a page with fewer
                            // than 20 rows shows no "load next 20" link.
                            postListData.NextPL = Visibility.Visible;
                            postListData.NextContentPL = "加载下20条";
                            postListData.NextMarginPL = new Thickness(0, -15, 0, 0);//让齿条状加载提示条显示完整不被遮挡
                        }
                        else
                        {
                            postListData.NextPL = Visibility.Collapsed;
                        }
                        dataList.Add(postListData);
                    }

                    //图片网路加载
                    pictureList = dataList;
                    // Downloads are queued after the rows are added, and each image finds its row
                    // through an index passed as the user state.
                    Dispatcher.BeginInvoke(() =>
                    {
                        //加载图片
                        for (int i = 0; i < dataItemCount; i++)
                        {
                            WebClient webClient = new WebClient();
                            string getPhotoNet = listSP[i].p;
                            if (!string.IsNullOrEmpty(listSP[i].p))
                            {
                                // The row index in dataList is 20 × (page − 1) + i; for example,
                                // page 2, item 3 gives 23.
                                int id = maxItemsCountOneTime * (currentPage - 1) + i;
                                try
                                {
                                    webClient.OpenReadAsync(new Uri(getPhotoNet), id);
                                    webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(OpenReadCompleted);
                                }
                                catch (Exception ee)
                                {
                                    ee.ToString();
                                }
                            }
                        }
                    });
                }
                //搜索列表
                if (PostPage.ComeFrom == ComeFrom.Search || PostPage.ComeFrom == ComeFrom.SearchBySecondaryTile)
                {
                    if (PostList.tresult.lcate != null && PostList.tresult.lcate.Count > 0)
                    {
                        SetSearchResult(PostList.tresult.lcate);
                    }
                }
            }

            if (CallBack != null)
            {
                CallBack.Invoke(dataList, 1);
            }
            Debugs.Print("End:PostLoadFromSearch_LoadPostList");
        }

        /// <summary>
        /// Decodes the downloaded stream into a bitmap, closes the stream and puts the bitmap on
        /// the row at the index carried in UserState. Any exception, including one from Result
        /// after a failed download, is caught, and the row keeps its default icon.
        /// </summary>
        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Debugs.Print("Begin:PostLoadFromSearch_OpenReadCompleted");
            try
            {
                if (!(e.Result).Equals(null))
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.SetSource(e.Result);
                    e.Result.Close();
                    // The index holds only while the list it was taken in is still the one shown.
                    if (pictureList == dataList)
                    {
                        dataList[(int)(e.UserState)].ImagePL = bitmapImage;
                    }
                }
            }
            catch (Exception eee)
            {
                eee.Message.ToString();
            }
            Debugs.Print("End:PostLoadFromSearch_OpenReadCompleted");
        }

        /// <summary>
        /// Rebuilds SearchResult.listSR from the categories in the reply. If the first category's
        /// state is "1", it is copied into the static subCategoryData, which sets the category id
        /// and statistics tags of later loads. From a secondary tile the loop stops after that
        /// first category, leaving listSR empty; from search, every category is added, the first
        /// included.
        /// </summary>
        public void SetSearchResult(List<Datas.Common.CateItem> lcate)
        {
            Debugs.Print("Begin:SetSearchResult");
            SearchResult.listSR = new List<SubCategoryData>();
            bool isPrimerKey = false;
            foreach (Datas.Common.CateItem item in lcate)
            {
                if (!isPrimerKey)
                {//主搜索页加载
                    if (item.state == "1")
                    {
                        subCategoryData.dirName = item.dirName;
                        subCategoryData.parentName = null;
                        subCategoryData.name = item.name;
                        subCategoryData.id = item.id;
                        subCategoryData.postCount = item.postCount;
                        subCategoryData.state = item.state;
                    }
                    isPrimerKey = true;
                    if (PostPage.ComeFrom == ComeFrom.SearchBySecondaryTile)
                        break;
                }


                SubCategoryData resultItem = new SubCategoryData();
                resultItem.dirName = item.dirName;
                resultItem.parentName = null;
                resultItem.name = item.name;
                resultItem.id = item.id;
                resultItem.postCount = item.postCount;
                resultItem.state = item.state;
                SearchResult.listSR.Add(resultItem);
            }
            Debugs.Print("End:SetSearchResult");
        }

        #region 计时器关闭
        /// <summary>
        /// Creates a new timer on each call, which fires after dueTime seconds.
        /// </summary>
        public void StartNetTimer(int dueTime)
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);
            timer.Interval = new TimeSpan(TimeSpan.TicksPerSecond * dueTime);
            timer.Start();
        }

        /// <summary>
        /// Detaches and stops the timer only while it is running; after a timeout, TimerProc has
        /// already done both.
        /// </summary>
        public void CloseNetTimer()
        {
            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler(TimerProc);
                timer.Stop();
            }
        }

        /// <summary>
        /// On timeout, marks the instance as timed out so OnHandleReceive can report the cancel as
        /// code 3, then cancels the request. The timer then stops, so it fires only once.
        /// </summary>
        private void TimerProc(object sender, EventArgs e)
        {
            DispatcherTimer dTimer = sender as DispatcherTimer;
            if (PostListNetMgr != null)
            {
                IsTimerOut = true;
                PostListNetMgr.CancelHttpRequest();
            }
            if (dTimer.IsEnabled)
            {
                dTimer.Tick -= new EventHandler(TimerProc);
                dTimer.Stop();
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
