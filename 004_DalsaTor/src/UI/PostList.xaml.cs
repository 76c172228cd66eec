/*
 * Shows a list of posts for one of six origins held in PostPage.ComeFrom: a subcategory, a keyword
 * search, either of those narrowed by a filter, a search narrowed by category, or a secondary
 * tile. The page hands its Draw method as the callback to a PostLoadFromSub, PostLoadFromSearch or
 * PostLoadFromFilter loader, and the static data those loaders hold also feeds the detail and
 * filter pages. A busy flag kept in TitlePanel.Tag is raised by each user action that starts a
 * load or a navigation; CloseProgress or the next Loaded event lowers it, so taps cannot overlap.
 * The connectState field and the stored netManager decide whether the back key is swallowed or
 * cancels the pending request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using DalsaTor.UI.Controls;
using System.Windows.Resources;
using System.Windows.Navigation;
using System.Collections.ObjectModel;
using Datas.Common;
using SyteNia;
using Files;
using System.Windows.Threading;
using DalsaTor.ViewModels;
using Https;
using Coding4Fun.Phone.Controls;

namespace DalsaTor.UI
{
    public partial class PostList : BasePage
    {
        /// <summary>
        /// True until the first Loaded event has run LoadPosts. Loaded fires again each time the
        /// user comes back to this page instance, and without this guard every return would start a
        /// fresh load.
        /// </summary>
        public bool IsFirstIn = true;

        /// <summary>
        /// Left at 0 until a search load starts, which sets it to 1; Draw always ends by setting it
        /// to 2. OnBackKeyPress swallows a back press whenever the value is not 2.
        /// </summary>
        public int connectState;

        /// <summary>
        /// Request handle taken from the most recent search loader. OnBackKeyPress uses it to
        /// cancel the request. Subcategory and filter loads never assign it, so it keeps whatever
        /// the last search load left.
        /// </summary>
        public ULHttpModleGet netManager;

        public PostList()
        {
            Debugs.Print("Begin:PostList");

            InitializeComponent();
            PhonePageExtras(this);
            Loaded += new RoutedEventHandler(PostList_Loaded);
            // Only the constructor reads the config file, so that happens once per page instance
            // and not again on later Loaded events.
            ULFileService.ReadConfigFile();
            
            Debugs.Print("End:PostList");
        }

        /// <summary>
        /// Runs on the first display and again on each return to the page. The return path matters:
        /// other pages are reached with the busy flag still raised, and the FinishNetworkApp call
        /// here is what lowers it again.
        /// </summary>
        private void PostList_Loaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:PostList_Loaded");
            if (IsFirstIn)
            {
                // The origin-specific load starts only on the first Loaded.
                LoadPosts();
                IsFirstIn = false;
            }
            
            Focus();
            // Clears any busy flag left by a click that navigated away from this page.
            FinishNetworkApp();

            // With an empty back stack there are no entries to trim, and the method returns early.
            // That return also skips the statistic call and the FilterDataHandle construction
            // below.
            if (App.RootFrame.BackStack.Count() <= 0)
            {
                return;
            }

            // RemoveBackEntry drops the newest journal entry each time. Coming from Filter or
            // SearchResultFirstCategory removes two pages, and coming from
            // SearchResultSecondCategory removes three, so Back from the refreshed list skips the
            // intermediate selection pages.
            if (IsComeFrom("/UI/Filter.xaml") || IsComeFrom("/UI/SearchResultFirstCategory.xaml"))
            {
                App.RootFrame.RemoveBackEntry();
                App.RootFrame.RemoveBackEntry();
            }
            else if (IsComeFrom("/UI/SearchResultSecondCategory.xaml"))
            {
                App.RootFrame.RemoveBackEntry();
                App.RootFrame.RemoveBackEntry();
                App.RootFrame.RemoveBackEntry();
            }

            Statistic.SetActivePoint("allcity");
            // Every case, the default included, constructs the same FilterDataHandle(false), so
            // the origin does not change what runs here.
            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                default:
                    new FilterDataHandle(false);
                    break;
                case ComeFrom.Search:
                    new FilterDataHandle(false);
                    break;
                case ComeFrom.SubCategoryByFilter:
                    new FilterDataHandle(false);
                    break;
                case ComeFrom.SearchByFilter:
                    new FilterDataHandle(false);
                    break;
                case ComeFrom.SearchBySelectCategory:
                    new FilterDataHandle(false);
                    break;
                case ComeFrom.SearchBySecondaryTile:
                    new FilterDataHandle(false);
                    break;
            }

            Debugs.Print("End:PostList_Loaded");
        }

        /// <summary>
        /// Starts the first load for the current origin and sets the header. The spinner shown by
        /// Progressing stays up until the loader calls Draw.
        /// </summary>
        private void LoadPosts()
        {
            Debugs.Print("Begin:PostList_LoadPosts");

            // An empty back stack means nothing was opened before this page, and only in that case
            // does it ask SecondaryTile for its data.
            if (App.RootFrame.BackStack.Count() <= 0)
            {
                SecondaryTile.GetDatas();
            }

            Progressing();
            string cityName = TCityIndexData.currentCityData.name;
            CityAndCategory.Text = cityName;
            // Category names get a 48-point title and search keys a 30-point title. The three
            // search-based origins also keep the loader's request handle and set connectState to
            // 1, so a back press during the load is handled by OnBackKeyPress.
            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                default:
                    new PostLoadFromSub(this.Draw);
                    PostListTitle.Text = PostLoadFromSub.subCategoryData.name;
                    PostListTitle.FontSize = 48;
                    break;
                case ComeFrom.Search:
                    PostLoadFromSearch searchLoader = new PostLoadFromSearch(this.Draw);
                    netManager = searchLoader.PostListNetMgr;
                    this.connectState = 1;
                    PostListTitle.Text = PostLoadFromSearch.searchKey;
                    PostListTitle.FontSize = 30;
                    break;
                case ComeFrom.SubCategoryByFilter:
                    new PostLoadFromFilter(this.Draw);
                    // Filtered origins show the current filter summary on the filter button.
                    FilterButtonPL.Content = FilterDataHandle.GetDispContent();
                    PostListTitle.Text = PostLoadFromFilter.subCategoryData.name;
                    PostListTitle.FontSize = 48;
                    break;
                case ComeFrom.SearchByFilter:
                    new PostLoadFromFilter(this.Draw);
                    FilterButtonPL.Content = FilterDataHandle.GetDispContent();
                    PostListTitle.Text = PostLoadFromSearch.searchKey;
                    PostListTitle.FontSize = 30;
                    break;
                case ComeFrom.SearchBySelectCategory:
                    PostLoadFromSearch categorySearchLoader = new PostLoadFromSearch(this.Draw);
                    netManager = categorySearchLoader.PostListNetMgr;
                    this.connectState = 1;

                    PostListTitle.Text = PostLoadFromSearch.searchKey;
                    PostListTitle.FontSize = 30;
                    break;
                case ComeFrom.SearchBySecondaryTile:
                    PostLoadFromSearch tileSearchLoader = new PostLoadFromSearch(this.Draw);
                    netManager = tileSearchLoader.PostListNetMgr;
                    this.connectState = 1;

                    PostListTitle.Text = PostLoadFromSearch.searchKey;
                    PostListTitle.FontSize = 30;
                    break;
            }

            Debugs.Print("End:PostList_LoadPosts");
        }

        /// <summary>
        /// Callback the loaders receive. It takes the loaded list and a status code: 0 means the
        /// list is cleared and bound empty, 2 sets connectState, and 0 or 3 together with an empty
        /// list brings up the network-failure dialog. It lowers the busy flag through CloseProgress
        /// and then repaints the filter button.
        /// </summary>
        private void Draw(ObservableCollection<PostListData> dataList, Int32 netOk)
        {
            Debugs.Print("Begin:PostList_Draw");
            // CloseProgress paints the filter button orange, and the next three lines set it
            // straight back to grey with Tag "false". Each branch below then decides whether
            // filtering is enabled.
            CloseProgress();
            FilterButtonPL.Tag = "false";
            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
            if (netOk == 2)
            {
                this.connectState = 2;
            }
            // The list is cleared in place rather than replaced. With the count then at 0, the
            // empty branch below runs, and because netOk is 0 the failure dialog is shown.
            if (netOk == 0)
            {
                dataList.Clear();
                PostListBox.ItemsSource = dataList;
            }

            if (dataList.Count > 0)
            {
                switch (PostPage.ComeFrom)
                {
                    case ComeFrom.SubCategory:
                    default:
                        // Collapses NextPL on every item except the last. With 5 items, indices 0
                        // to 3 are collapsed and item 4 keeps its setting. An empty list never
                        // reaches this loop.
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }
                        PostListBox.ItemsSource = dataList;
                        ApplicationBar.IsVisible = false;
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                    case ComeFrom.Search:
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }

                        // The last item's margin changes only when there are at least two items.
                        // With a single item, Count - 1 is 0 and the margin is left alone.
                        if (dataList.Count - 1 > 0)
                        {
                            dataList[dataList.Count - 1].NextMarginPL = new Thickness(0, -15, 0, 50);
                        }

                        PostListBox.ItemsSource = dataList;
                        // Among the filled-list cases, only Search and SearchBySelectCategory show
                        // the application bar, which carries Fresh_Click and Class_Click.
                        ApplicationBar.IsVisible = true;

                        // A search without a chosen subcategory, meaning its id is null, cannot be
                        // filtered, so the button stays grey and Tag stays "false".
                        if (PostLoadFromSearch.subCategoryData.id == null)
                        {
                            FilterButtonPL.Tag = "false";
                            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        }
                        else
                        {
                            FilterButtonPL.Tag = "true";
                            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        }
                        break;
                    case ComeFrom.SubCategoryByFilter:
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }
                        PostListBox.ItemsSource = dataList;
                        ApplicationBar.IsVisible = false;
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                    case ComeFrom.SearchByFilter:
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }
                        PostListBox.ItemsSource = dataList;
                        ApplicationBar.IsVisible = false;
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                    case ComeFrom.SearchBySelectCategory:
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }

                        if (dataList.Count - 1 > 0)
                        {
                            dataList[dataList.Count - 1].NextMarginPL = new Thickness(0, -15, 0, 50);
                        }

                        PostListBox.ItemsSource = dataList;
                        ApplicationBar.IsVisible = true;

                        if (PostLoadFromSearch.subCategoryData.id == null)
                        {
                            FilterButtonPL.Tag = "false";
                            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        }
                        else
                        {
                            FilterButtonPL.Tag = "true";
                            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        }
                        break;
                    case ComeFrom.SearchBySecondaryTile:
                        for (int i = 0; i < dataList.Count - 1; i++)
                        {
                            dataList[i].NextPL = System.Windows.Visibility.Collapsed;
                        }
                        PostListBox.ItemsSource = dataList;
                        ApplicationBar.IsVisible = false;
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                }
            }
            else
            {
                // Empty result. Filtered origins keep the filter button enabled so the user can
                // loosen the filter. Search origins show a no-results tip that names the search
                // key, and the plain subcategory origin sets no tip text.
                switch (PostPage.ComeFrom)
                {
                    case ComeFrom.SubCategory:
                    default:
                        FilterButtonPL.Tag = "false";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        break;
                    case ComeFrom.Search:
                        FilterButtonPL.Tag = "false";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        Tips.Text = "抱歉，没有找到\r\n“" + PostLoadFromSearch.searchKey + "”\r\n相关信息，请搜索其他关键词试试！";
                        break;
                    case ComeFrom.SubCategoryByFilter:
                        Tips.Text = "抱歉，没有找到相关信息！";
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                    case ComeFrom.SearchByFilter:
                        Tips.Text = "抱歉，没有找到相关信息！";
                        FilterButtonPL.Tag = "true";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        break;
                    case ComeFrom.SearchBySelectCategory:
                        FilterButtonPL.Tag = "false";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        Tips.Text = "抱歉，没有找到\r\n“" + PostLoadFromSearch.searchKey + "”\r\n相关信息，请搜索其他关键词试试！";
                        break;
                    case ComeFrom.SearchBySecondaryTile:
                        FilterButtonPL.Tag = "false";
                        FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
                        FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                        Tips.Text = "抱歉，没有找到\r\n“" + PostLoadFromSearch.searchKey + "”\r\n相关信息，请搜索其他关键词试试！";
                        break;
                }

                PopTips.Visibility = System.Windows.Visibility.Visible;
                ApplicationBar.IsVisible = false;

                // For statuses 0 and 3, the dialog is shown. Going back happens only when the user
                // presses OK and there is a page to return to.
                if (netOk == 0 || netOk == 3)
                {
                    MessageBoxResult msg = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                    if (msg == MessageBoxResult.OK && NavigationService.CanGoBack)
                    {
                        NavigationService.GoBack();
                    }
                }
            }
            // Runs on every path, so a back press after any Draw is no longer swallowed by
            // OnBackKeyPress.
            this.connectState = 2;
            Debugs.Print("End:PostList_Draw");
        }

        /// <summary>
        /// Reports whether the loading spinner is visible. FilterButton_Click uses it to refuse
        /// navigation while a load is showing.
        /// </summary>
        private bool GetProgressState()
        {
            Debugs.Print("Begin:GetProgressState");
            if (this.Progress.Visibility == System.Windows.Visibility.Visible)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the spinner and greys the filter button. Only the colours change; Tag is left as
        /// it is, and Tag is what FilterButton_Click tests.
        /// </summary>
        private void Progressing()
        {
            this.Progress.Visibility = Visibility.Visible;

            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
        }

        /// <summary>
        /// Hides the spinner, paints the filter button orange and lowers the busy flag. Draw calls
        /// it first, so every finished load releases the flag.
        /// </summary>
        private void CloseProgress()
        {
            this.Progress.Visibility = Visibility.Collapsed;

            FilterButtonPL.Background = new SolidColorBrush(Color.FromArgb(255, 255, 149, 45));
            FilterButtonPL.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            FinishNetworkApp();
        }

        /// <summary>
        /// Busy flag off. TitlePanel.Tag holds the string "false" or "true" and is used only as
        /// this page's flag.
        /// </summary>
        private void FinishNetworkApp()
        {
            Debugs.Print("Begin:FinishNetworkApp");
            this.TitlePanel.Tag = "false";
            Debugs.Print("~~~~~~~~~~~~~~~0~~~~~~~~~~~~~~~");
            Debugs.Print("End:FinishNetworkApp");
        }

        /// <summary>
        /// Busy flag on. Every handler that starts a load or a navigation calls this after checking
        /// GetNetworkAppState, and each path must later reach FinishNetworkApp, directly or through
        /// CloseProgress or the next Loaded event.
        /// </summary>
        private void BeginNetworkApp()
        {
            Debugs.Print("Begin:BeginNetworkApp");
            this.TitlePanel.Tag = "true";
            Debugs.Print("~~~~~~~~~~~~~~~1~~~~~~~~~~~~~");
            Debugs.Print("End:BeginNetworkApp");
        }

        private bool GetNetworkAppState()
        {
            // Any Tag value other than the string "true", null included, counts as not busy.
            if (this.TitlePanel.Tag as string == "true") return true;
            return false;
        }

        /// <summary>
        /// Loads the next page of results for the current origin. The loader is constructed with a
        /// second argument of 1, where Fresh_Click passes 0.
        /// </summary>
        private void NextBtn_Click(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:NextBtn_Click");
            Button nextBtn = sender as Button;

            // A click that lands while another action is running is dropped.
            if (GetNetworkAppState()) return;
            BeginNetworkApp();


            // Moves the spinner for the in-list loading position. Nothing in this page sets the
            // margin back.
            Progress.Margin = new Thickness(30, 0, 0, 0);

            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                default:
                    // A new load starts only when the loader's getNetIconCount is 0. Otherwise
                    // nothing is requested and the flag is released at once.
                    if (PostLoadFromSub.getNetIconCount == 0)
                    {
                        Debugs.Print("sub-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        // Replaces the button text with a loading label until Draw binds the new
                        // list.
                        nextBtn.Content = "正在加载中...";
                        new PostLoadFromSub(this.Draw, 1);
                    }
                    else
                    {
                        Debugs.Print("sub-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromSub.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
                case ComeFrom.Search:
                    if (PostLoadFromSearch.getNetIconCount == 0)
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        nextBtn.Content = "正在加载中...";
                        // Search loads keep the new loader's request handle so OnBackKeyPress can
                        // cancel it. The connectState is not set back to 1 here.
                        netManager = new PostLoadFromSearch(this.Draw, 1).PostListNetMgr;
                    }
                    else
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromSearch.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
                case ComeFrom.SubCategoryByFilter:
                    if (PostLoadFromFilter.getNetIconCount == 0)
                    {
                        Debugs.Print("filter-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        nextBtn.Content = "正在加载中...";
                        new PostLoadFromFilter(this.Draw, 1);
                    }
                    else
                    {
                        Debugs.Print("filter-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromFilter.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
                case ComeFrom.SearchByFilter:
                    if (PostLoadFromFilter.getNetIconCount == 0)
                    {
                        Debugs.Print("filter-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        nextBtn.Content = "正在加载中...";
                        new PostLoadFromFilter(this.Draw, 1);
                    }
                    else
                    {
                        Debugs.Print("filter-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromFilter.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
                case ComeFrom.SearchBySelectCategory:
                    if (PostLoadFromSearch.getNetIconCount == 0)
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        nextBtn.Content = "正在加载中...";
                        netManager = new PostLoadFromSearch(this.Draw, 1).PostListNetMgr;
                    }
                    else
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromSearch.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
                case ComeFrom.SearchBySecondaryTile:
                    if (PostLoadFromSearch.getNetIconCount == 0)
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount=0");
                        Progressing();
                        nextBtn.Content = "正在加载中...";
                        netManager = new PostLoadFromSearch(this.Draw, 1).PostListNetMgr;
                    }
                    else
                    {
                        Debugs.Print("search-NextBtn_Click=>NetIconCount is not 0=" + PostLoadFromSearch.getNetIconCount);
                        // No load starts, so the busy flag is released here.
                        FinishNetworkApp();
                    }
                    break;
            }

            Debugs.Print("End:NextBtn_Click");
        }

        /// <summary>
        /// Opens the filter page for the current subcategory, but only if Draw left the filter
        /// button enabled and no load is showing.
        /// </summary>
        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:FilterButton_Click");
            if (GetNetworkAppState()) return;
            BeginNetworkApp();

            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                    // The second assignment replaces the fresh instance at once. For the two
                    // filtered origins, the default case keeps the subcategory the filter loader
                    // already holds.
                    PostLoadFromFilter.subCategoryData = new SubCategoryData();
                    PostLoadFromFilter.subCategoryData = PostLoadFromSub.subCategoryData;
                    break;
                case ComeFrom.Search:
                    PostLoadFromFilter.subCategoryData = new SubCategoryData();
                    PostLoadFromFilter.subCategoryData = PostLoadFromSearch.subCategoryData;
                    break;
                case ComeFrom.SearchBySelectCategory:
                    PostLoadFromFilter.subCategoryData = new SubCategoryData();
                    PostLoadFromFilter.subCategoryData = PostLoadFromSearch.subCategoryData;
                    break;
                case ComeFrom.SearchBySecondaryTile:
                    PostLoadFromFilter.subCategoryData = new SubCategoryData();
                    PostLoadFromFilter.subCategoryData = PostLoadFromSearch.subCategoryData;
                    break;
                default:
                    break;
            }

            // Compares Tag against the string "false". A null Tag therefore counts as enabled.
            if ((string)FilterButtonPL.Tag != "false" && !GetProgressState())
            {
                // The statistic key is built from the subcategory's parent and own directory
                // names, so the subcategory must be set before this line.
                Statistic.SetActivePoint("fc_" + PostLoadFromFilter.subCategoryData.parentDirName + "_sc_" + PostLoadFromFilter.subCategoryData.dirName + "_allcity_select");
                // The busy flag stays raised across the navigation and is lowered by
                // PostList_Loaded when the user comes back.
                NavigationService.Navigate(new Uri("/UI/Filter.xaml", UriKind.RelativeOrAbsolute));
            }
            else
            {
                FinishNetworkApp();
            }

            Debugs.Print("End:FilterButton_Click");
        }

        /// <summary>
        /// Reloads the current origin from the start, passing 0 to the loader. The busy flag stays
        /// raised until the loader calls Draw, which releases it through CloseProgress.
        /// </summary>
        private void Fresh_Click(object sender, EventArgs e)
        {
            Debugs.Print("Begin:Fresh_Click");
            if (GetNetworkAppState()) return;
            BeginNetworkApp();

            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                default:
                    new PostLoadFromSub(this.Draw, 0);
                    break;
                case ComeFrom.SubCategoryByFilter:
                    new PostLoadFromFilter(this.Draw, 0);
                    break;
                case ComeFrom.SearchByFilter:
                    new PostLoadFromFilter(this.Draw, 0);
                    break;
                case ComeFrom.Search:
                    netManager = new PostLoadFromSearch(this.Draw, 0).PostListNetMgr;
                    break;
                case ComeFrom.SearchBySelectCategory:
                    netManager = new PostLoadFromSearch(this.Draw, 0).PostListNetMgr;
                    break;
                case ComeFrom.SearchBySecondaryTile:
                    netManager = new PostLoadFromSearch(this.Draw, 0).PostListNetMgr;
                    break;
            }
            Debugs.Print("End:Fresh_Click");
        }

        /// <summary>
        /// Lets a search result be narrowed by category. It only acts for the Search and
        /// SearchBySelectCategory origins, and only when SearchResult.listSR has entries.
        /// </summary>
        private void Class_Click(object sender, EventArgs e)
        {
            Debugs.Print("Begin:Class_Click");
            if (GetNetworkAppState()) return;
            BeginNetworkApp();

            if (PostPage.ComeFrom == ComeFrom.Search || PostPage.ComeFrom == ComeFrom.SearchBySelectCategory)
            {
                if (SearchResult.listSR != null && SearchResult.listSR.Count > 0)
                {
                    // The origin is switched before navigating. After a category is chosen, the
                    // page then loads and draws as SearchBySelectCategory, and PostList_Loaded
                    // trims the selection pages from the back stack.
                    PostPage.ComeFrom = ComeFrom.SearchBySelectCategory;
                    NavigationService.Navigate(new Uri("/UI/SearchResultFirstCategory.xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
            }
            // Reached when no navigation happened, so the flag is released here.
            FinishNetworkApp();
        }

        /// <summary>
        /// Opens the detail page for the tapped item. It builds a new DetailData from the origin
        /// loader's subcategory and from the item at the same index in that loader's static
        /// dataList, so the ListBox items must line up with that list.
        /// </summary>
        private void PostListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:PostListSelectionChanged");

            ListBox postListBox = sender as ListBox;
            if (GetNetworkAppState())
            {
                Debugs.Print("GetNetworkAppState is false, so you can't look details");
                return;
            }

            // The reset to -1 at the end raises this handler again, and that second call ends here
            // or at the busy check above.
            if (postListBox.SelectedIndex == -1) return;
            if (postListBox.SelectedIndex >= 0)
            {
                // Raised before navigating and lowered by PostList_Loaded on return, which also
                // blocks a second tap during the transition.
                BeginNetworkApp();
                PostDetailLoad.infoDetail = new DetailData();

                switch (PostPage.ComeFrom)
                {
                    case ComeFrom.SubCategory:
                    default:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromSub.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromSub.dataList[postListBox.SelectedIndex];
                        break;
                    case ComeFrom.Search:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromSearch.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromSearch.dataList[postListBox.SelectedIndex];
                        break;
                    case ComeFrom.SubCategoryByFilter:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromFilter.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromFilter.dataList[postListBox.SelectedIndex];
                        break;
                    case ComeFrom.SearchByFilter:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromFilter.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromFilter.dataList[postListBox.SelectedIndex];
                        break;
                    case ComeFrom.SearchBySelectCategory:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromSearch.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromSearch.dataList[postListBox.SelectedIndex];
                        break;
                    case ComeFrom.SearchBySecondaryTile:
                        PostDetailLoad.infoDetail.subcategory = PostLoadFromSearch.subCategoryData;
                        PostDetailLoad.infoDetail.list = PostLoadFromSearch.dataList[postListBox.SelectedIndex];
                        break;
                }

                NavigationService.Navigate(new Uri("/UI/PostDetail.xaml", UriKind.RelativeOrAbsolute));
                postListBox.SelectedIndex = -1;
            }

            Debugs.Print("End:PostListSelectionChanged");
        }

        /// <summary>
        /// Resets all static state the list, filter, search and detail loaders share: lists,
        /// subcategories, search key, current pages and icon counters. With getNetIconCount back at
        /// 0, NextBtn_Click can start a load again.
        /// </summary>
        public static void InitPostData()
        {
            SearchResult.listSR = new List<SubCategoryData>();

            PostLoadFromFilter.dataList = new ObservableCollection<PostListData>();
            PostLoadFromFilter.subCategoryData = new SubCategoryData();
            PostLoadFromFilter.currentPage = 0;
            PostLoadFromFilter.getNetIconCount = 0;

            PostLoadFromSearch.dataList = new ObservableCollection<PostListData>();
            PostLoadFromSearch.subCategoryData = new SubCategoryData();
            PostLoadFromSearch.searchKey = string.Empty;
            PostLoadFromSearch.currentPage = 0;
            PostLoadFromSearch.getNetIconCount = 0;

            PostLoadFromSub.dataList = new ObservableCollection<PostListData>();
            PostLoadFromSub.subCategoryData = new SubCategoryData();
            PostLoadFromSub.currentPage = 0;
            PostLoadFromSub.getNetIconCount = 0;

            PostDetailLoad.dataList = new ObservableCollection<PostDetailData>();
            PostDetailLoad.picList = new List<string>();
            PostDetailLoad.infoDetail = new DetailData();

            FilterDataHandle.dataList = new List<object>();
            FilterDataHandle.fieldIndex = 0;
            FilterDataHandle.IsHideDistance = false;
        }

        /// <summary>
        /// Back is cancelled first, then allowed only on the paths below. While connectState is not
        /// 2, the first press is swallowed and sets the state to 2, so the second press leaves. A
        /// page that never finished a load starts at 0, so its first press is swallowed too.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Debugs.Print("Begin:PostList_OnBackKeyPress");

            e.Cancel = true;
            if (this.connectState != 2)
            {
                this.connectState = 2;
                return;
            }

            try
            {
                // A stored search request is cancelled and cleared before leaving, so a later back
                // press does not cancel it again.
                if (this.netManager != null)
                {
                    netManager.CancelHttpRequest();
                    this.netManager = null;
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
                e.Cancel = true;
            }

            Debugs.Print("End:PostList_OnBackKeyPress");
        }

    }
}
