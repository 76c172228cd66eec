/*
 * Shows, for the current search keyword, how many posts each category holds, and opens the post
 * list for the category the user taps. The constructor sets the title and calls DownLoad, which
 * builds the query URL, subscribes OnHandleReceive and starts a timeout timer. The reply is
 * handled on the page's Dispatcher: the timer is closed and Draw parses the JSON into two
 * index-aligned lists. If the timer fires first, TimerProc cancels the request.
 * ListSRS_SelectionChanged reads listSRS by the tapped row's index, so Draw must append to both
 * lists together.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using Https;
using SyteNia;
using Datas;
using Datas.Common;
using DalsaTor.ViewModels;
using DalsaTor.UI.Controls;
using System.Windows.Controls.Primitives;

namespace DalsaTor.UI
{
    public partial class SearchResultSecondCategory : BasePage
    {
        /// <summary>
        /// Kept as a field so TimerProc can cancel this request on timeout.
        /// </summary>
        private ULHttpModleGet SearchResultNetMgr;
        /// <summary>
        /// Rows bound to the ListSRS control; entry i describes the same category as listSRS[i].
        /// </summary>
        private ObservableCollection<SearchResult.ItemSRS> datas = new ObservableCollection<SearchResult.ItemSRS>();
        /// <summary>
        /// Holds the full category data behind each displayed row, in the same order as datas.
        /// </summary>
        private List<SubCategoryData> listSRS = new List<SubCategoryData>();
        /// <summary>
        /// Static, so the value is shared by every instance of this page; a non-empty id adds a cid
        /// filter to the request.
        /// </summary>
        public static SubCategoryData subCategoryData = new SubCategoryData();
        public DispatcherTimer timer;
        /// <summary>
        /// Set to true by TimerProc just before the request is cancelled.
        /// </summary>
        public bool IsTimerOut;

        public SearchResultSecondCategory()
        {
            Debugs.Print("Begin:SearchResultSecondCategory");
            this.InitializeComponent();
            this.PhonePageExtras(this);
            this.TitleSRS.Text = PostLoadFromSearch.searchKey;
            this.DownLoad();
            Debugs.Print("End:SearchResultSecondCategory");
        }

        private void DownLoad()
        {
            Debugs.Print("Begin:SearchResultSecondCategory_DownLoad");
            // The URL is the base path, the city's dirname and a slash, then the query; with
            // dirname "bj" it starts ".../infocount2/bj/?pic=1&key=".
            string url = "http://api.classifieds.example/api/info/infocount2/";
            url += TCityIndexData.currentCityData.dirname;
            url += "/";

            url += "?pic=1&key=";
            // The keyword is URL-encoded so that spaces and non-ASCII characters survive in the
            // query string.
            url += HttpUtility.UrlEncode(PostLoadFromSearch.searchKey);
            url += "&page=1&showsize=20";
            if (!String.IsNullOrEmpty(subCategoryData.id))
            {
                url += "&cid=";
                url += subCategoryData.id;
            }

            url += "&timstamp=";
            // Adds a timestamp so that each request URL is distinct.
            url += Pages<String>.GetTimeStamp();

            SearchResultNetMgr = new ULHttpModleGet(); 
            // The RequestId given here comes back as e.RequestIndex, and OnHandleReceive checks it
            // before drawing.
            SearchResultNetMgr.Construct(RequestId.ESearchResult, url);
            SearchResultNetMgr._httpDataReceiveEvent +=
                        new HttpGetDataReceive(OnHandleReceive);
            // The timeout runs for ConstantData.iTimerOutSecond seconds from this point.
            this.StartNetTimer(Datas.Static.ConstantData.iTimerOutSecond);
            Debugs.Print("End:SearchResultSecondCategory_DownLoad");
        }

        private void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:SearchResultSecondCategory_OnHandleReceive");
            // Closing the timer is queued on the page's Dispatcher, as are the UI updates below,
            // so this work runs on the UI thread whatever thread raises the callback.
            this.Dispatcher.BeginInvoke(new Action(
              () =>
              {
                  this.CloseNetTimer();
              }));
            if (e.ErrorCode == WebExceptionStatus.Success)
            {
                if (e.RequestIndex == RequestId.ESearchResult)
                {
                    this.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        this.CloseProgress();
                        this.Draw(e.StrReceivedData);
                    }));
                }
            }
            else
            {
                // On failure the spinner is hidden, textBlock1 is shown and a message box appears;
                // pressing OK goes back when there is a page to return to.
                this.Dispatcher.BeginInvoke(new Action(
               () =>
               {
                   this.CloseProgress();
                   this.textBlock1.Visibility = Visibility.Visible;
                   MessageBoxResult result = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                   if (result == MessageBoxResult.OK)
                   {
                       if (this.NavigationService.CanGoBack)
                           this.NavigationService.GoBack();
                   }
               }));
            }
            Debugs.Print("End:SearchResultSecondCategory_OnHandleReceive");
        }

        private void CloseProgress()
        {
            this.Progress.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Parses the reply and fills both lists; a null parse result leaves the page empty. Rows
        /// are appended, not replaced.
        /// </summary>
        private void Draw(string json)
        {
            Debugs.Print("Begin:SearchResultSecondCategory_Draw");
            ULJsonParser parser = new ULJsonParser();
            TJsonData jsonData = parser.Parse(json, ParseType.SearchResultType);
            if (jsonData != null)
            {

                TSearchResult searchResult = jsonData.GetSearchResultData();
                // A "000000" infocode fills the list from lcate; any other code does the same, but
                // only when lcate is non-empty.
                if (searchResult.tresult.llist.infocode == "000000")
                {
                    foreach (CateItem item in searchResult.tresult.lcate)
                    {

                        SubCategoryData subcategoryData = new SubCategoryData();
                        subcategoryData.dirName = item.dirName;
                        subcategoryData.parentName = null;
                        subcategoryData.name = item.name;
                        subcategoryData.id = item.id;
                        subcategoryData.postCount = item.postCount;
                        subcategoryData.state = item.state;
                        this.listSRS.Add(subcategoryData);


                        SearchResult.ItemSRS Srs = new SearchResult.ItemSRS();
                        Srs.CatrgorySRS = item.name;
                        // With postCount 12 this builds the count label "(12)".
                        Srs.CountSRS = "(";
                        Srs.CountSRS += item.postCount;
                        Srs.CountSRS += ")";
                        this.datas.Add(Srs);
                    }
                    this.ListSRS.ItemsSource = this.datas;
                }
                else if (searchResult.tresult.lcate.Count > 0)
                {
                    foreach (CateItem item in searchResult.tresult.lcate)
                    {

                        SubCategoryData subcategoryData = new SubCategoryData();
                        subcategoryData.dirName = item.dirName;
                        subcategoryData.parentName = null;
                        subcategoryData.name = item.name;
                        subcategoryData.id = item.id;
                        subcategoryData.postCount = item.postCount;
                        subcategoryData.state = item.state;
                        this.listSRS.Add(subcategoryData);


                        SearchResult.ItemSRS Srs = new SearchResult.ItemSRS();
                        Srs.CatrgorySRS = item.name;
                        Srs.CountSRS = "(";
                        Srs.CountSRS += item.postCount;
                        Srs.CountSRS += ")";
                        this.datas.Add(Srs);
                    }
                    this.ListSRS.ItemsSource = this.datas;
                }
            }
            Debugs.Print("End:SearchResultSecondCategory_Draw");
        }

        /// <summary>
        /// Stores the tapped category in PostLoadFromSearch.subCategoryData and navigates to
        /// PostList. Setting SelectedIndex back to -1 raises this event again, and the early return
        /// at the top ends that call, so the same row can be tapped again later.
        /// </summary>
        private void ListSRS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:ListSRS_SelectionChanged");
            ListBox list = sender as ListBox;
            if (list.SelectedIndex == -1) { return; }
            if (list.SelectedIndex >= 0)
            {
                int index = list.SelectedIndex;
                PostLoadFromSearch.subCategoryData = new SubCategoryData();
                PostLoadFromSearch.subCategoryData = listSRS[index];
                this.NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.RelativeOrAbsolute));
                list.SelectedIndex = -1;
            }
            Debugs.Print("End:ListSRS_SelectionChanged");
        }
        public void StartNetTimer(int dueTime)
        {
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);

            // The interval is in seconds converted to ticks; with dueTime 30 that is 300,000,000
            // ticks, which is 30 seconds.
            timer.Interval = new TimeSpan(TimeSpan.TicksPerSecond * dueTime);
            timer.Start();
        }

        public void CloseNetTimer()
        {
            // Does the work only while the timer is running, so a call after TimerProc has already
            // stopped it changes nothing.
            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler(TimerProc);
                timer.Stop();
            }
        }

        //@des:time out process
        private void TimerProc(object sender, EventArgs e)
        {
            // Acts on the first tick only: it cancels the request and then stops the timer and
            // unhooks its handler, so the timer fires at most once.
            DispatcherTimer timer = sender as DispatcherTimer;

            if (SearchResultNetMgr != null)
            {
                IsTimerOut = true;
                SearchResultNetMgr.CancelHttpRequest();
            }

            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler(TimerProc);
                timer.Stop();
            }
        }
    }

}
