/*
 * Drives the search page. It shows a history list read from ULFileService, whose final row always
 * acts as a "clear history" entry. A search can be started from the text box with the button or
 * the Enter key, or by tapping a history row. Each keyword is first cleaned by FilterSpecialWords
 * and written back to the history file. SearchKeyword then puts the keyword and origin into static
 * fields on PostLoadFromSearch, PostPage and FilterDataHandle before navigating to PostList.xaml.
 * The back key stays blocked until the page's Loaded handler has run.
 */
using SyteNia;
using Files;
using DalsaTor.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace DalsaTor.UI
{
    public partial class Search : BasePage
    {
        /// <summary>
        /// Records whether SearchHistorySelectedChanged is attached, so RedrawSearch subscribes at
        /// most once and unsubscribes only when it is attached.
        /// </summary>
        private Boolean IsSettedEventHandler = false;
        /// <summary>
        /// Number of rows currently shown, counting the trailing clear row; 1 means only the clear
        /// row is present.
        /// </summary>
        private int searchHistoryListCount;
        /// <summary>
        /// Set only in Search_Loaded; until then OnBackKeyPress cancels every back press.
        /// </summary>
        private Boolean IsCanGoback = false;

        public Search()
        {
            Debugs.Print("Begin:Search()");
            this.InitializeComponent();

            PhonePageExtras(this);
            //如果从小图标进入，则刷新搜索历史界面，并弹出键盘
            this.Loaded += new RoutedEventHandler(Search_Loaded);

            Debugs.Print("End:Search()");
        }

        //搜索二级类目图标
        public Search(string keyword)
        {
            // Unlike the default constructor, this one does not subscribe to Loaded, so
            // RedrawSearch is not run and IsCanGoback stays false. SearchByCategory only sets the
            // shared search state; it does not navigate.
            Debugs.Print("Begin:Search(string keyword)");
            this.InitializeComponent();

            SearchByCategory(keyword);

            Debugs.Print("End:Search(string keyword)");
        }
        //搜索历史界面
        private void Search_Loaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:Search_Loaded");

            // The history list is rebuilt every time the page loads, so entries written by earlier
            // searches appear.
            RedrawSearch();

            SearchTextBox.Visibility = Visibility.Visible;
            SearchTextBox.IsEnabled = true;
            // Focus goes to the text box after it has been made visible and enabled, so typing can
            // start at once.
            SearchTextBox.Focus();
            IsCanGoback = true;

            Debugs.Print("End:Search_Loaded");
        }
        /// <summary>
        /// 刷新历史搜索界面
        /// </summary>
        private void RedrawSearch()
        {
            Debugs.Print("Begin:RedrawSearch");

            List<SearchHistory> filteredHistory = new List<SearchHistory>();
            // A count of 0 or 1 is treated as "nothing to delete": the file then holds at most the
            // clear entry itself.
            int count = ULFileService.readSearchHistoryFile().Count;
            if (count <= 1)
            {
                if (count < 1)//改进程序健壮性，在没有历史数据的情况下手动添加搜索的最后一项
                {
                    // With an empty file, the clear entry is written so that later history reads
                    // have it as their last item.
                    ULFileService.writeSearchHistoryFile(SearchHistory.lastItem);//write "清除历史记录" at frist time
                }

                // Only the grey clear row is shown. The selection handler is detached, so tapping
                // this row does nothing.
                searchHistoryListCount = 1;
                SearchHistory history = new SearchHistory();
                history.TextSH = SearchHistory.lastItem;
                history.ColorSH = new SolidColorBrush(Color.FromArgb(255, 141, 142, 142));
                filteredHistory.Add(history);
                SearchHistoryList.ItemsSource = filteredHistory;
                if (IsSettedEventHandler)
                {
                    IsSettedEventHandler = false;
                    SearchHistoryList.SelectionChanged -= SearchHistorySelectedChanged;

                }
            }
            else
            {
                // The file is read again here. Its last entry is always displayed as the clear
                // row, whatever text it holds. For example, [a, b, x] shows rows a, b and
                // "清除历史记录", and the count becomes 3.
                List<String> historys = ULFileService.readSearchHistoryFile();
                //最后一个数值代表【清除历史记录】
                searchHistoryListCount = historys.Count;
                int rowNumber = 0;
                foreach (String key in historys)
                {
                    SearchHistory history = new SearchHistory();
                    rowNumber++;
                    // The last row gets orange text; all earlier rows use dark grey.
                    if (rowNumber == searchHistoryListCount)
                    {
                        history.TextSH = SearchHistory.lastItem;
                        history.ColorSH = new SolidColorBrush(Color.FromArgb(255, 255, 137, 21));
                    }
                    else
                    {
                        history.TextSH = key;
                        history.ColorSH = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55));
                    }
                    filteredHistory.Add(history);
                }
                SearchHistoryList.ItemsSource = filteredHistory;
                // The handler is attached only when it isn't already, so repeated redraws don't
                // make one tap fire several times.
                if (!IsSettedEventHandler)
                {
                    IsSettedEventHandler = true;
                    SearchHistoryList.SelectionChanged += new SelectionChangedEventHandler(SearchHistorySelectedChanged);
                }
            }

            Debugs.Print("End:RedrawSearch");
        }

        void SearchHistorySelectedChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:SearchHistorySelectedChanged");

            ListBox lb = sender as ListBox;
            // Resetting SelectedIndex to -1 below raises this event again; that second call stops
            // here.
            if (lb.SelectedIndex == -1)
            {
                return;
            }
            if (lb.SelectedIndex >= 0)
            {
                // Reached only if the handler is still attached while only the clear row is shown.
                // It returns before the selection is reset.
                if (searchHistoryListCount == 1)
                {
                    MessageBox.Show("没有可删除记录");
                    return;
                }

                // Any row before the last one re-runs that search. The row index is used directly
                // as an index into the history file, so display order and file order must match.
                if (lb.SelectedIndex < searchHistoryListCount - 1)
                {
                    Statistic.SetActivePoint("searchrecord");
                    DownLoadSearchHistory(lb.SelectedIndex);
                }
                else
                {
                    // The last row clears the file, then redraws. The redraw falls into the
                    // one-row branch and rewrites the clear entry.
                    Files.ULFileService.ClearSearchHistoryFile();
                    Messages(MessageBoxs.Style.Toast, "历史记录已清除");
                    RedrawSearch();
                }
                // The selection is cleared so the same row can be tapped again.
                lb.SelectedIndex = -1;
            }

            Debugs.Print("End:SearchHistorySelectedChanged");
        }
        /// <summary>
        /// 按【搜索按钮】后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchHistoryBtn_Click(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:SearchHistoryBtn_Click");

            // The keyword is cleaned first; a null result, from empty input or input made only of
            // quotes, backslashes or spaces, starts no search.
            string key = FilterSpecialWords(SearchTextBox.Text);
            string keyWord = HttpUtility.UrlEncode(key);
            if (!string.IsNullOrEmpty(key))
            {
                ULFileService.writeSearchHistoryFile(key);
                // The statistics point name carries the raw cleaned keyword after "search_start?".
                Statistic.SetActivePoint("search_start?" + key);
                SearchKeyword(key);
            }

            Debugs.Print("End:SearchHistoryBtn_Click");
        }
        /// <summary>
        /// 根据【二级类目图标】搜索
        /// </summary>
        /// <param name="keyword"></param>
        private void SearchByCategory(string keyword)
        {
            Debugs.Print("Begin:SearchByCategory");

            // Sets the same static state as SearchKeyword, but marks the origin as
            // SearchBySecondaryTile and does not navigate.
            string key = FilterSpecialWords(keyword);
            if (!string.IsNullOrEmpty(key))
            {
                ULFileService.writeSearchHistoryFile(key);
                DalsaTor.ViewModels.PostLoadFromSearch.searchKey = key;
                DalsaTor.ViewModels.PostPage.ComeFrom = ViewModels.ComeFrom.SearchBySecondaryTile;
                DalsaTor.ViewModels.FilterDataHandle.InitData();
                DalsaTor.ViewModels.PostLoadFromSearch.subCategoryData = new DalsaTor.ViewModels.SubCategoryData();
            }

            Debugs.Print("End:SearchByCategory");
        }

        /// <summary>
        /// 通用搜索关键字
        /// </summary>
        /// <param name="key">关键字</param>
        private void SearchKeyword(string key)
        {
            Debugs.Print("Begin:SearchKeyword");

            // The keyword, origin, filter reset and fresh SubCategoryData are all assigned before
            // the navigation call is made.
            DalsaTor.ViewModels.PostLoadFromSearch.searchKey = key;
            DalsaTor.ViewModels.PostPage.ComeFrom = ViewModels.ComeFrom.Search;
            DalsaTor.ViewModels.FilterDataHandle.InitData();
            DalsaTor.ViewModels.PostLoadFromSearch.subCategoryData = new DalsaTor.ViewModels.SubCategoryData();

            this.NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.RelativeOrAbsolute));

            Debugs.Print("End:SearchKeyword");
        }

        /// <summary>
        /// 下载搜索历史数据
        /// </summary>
        /// <param name="index">第几个搜索历史项</param>
        private void DownLoadSearchHistory(int index)
        {
            Debugs.Print("Begin:DownLoadSearchHistory");

            // The history file is read fresh and indexed by the tapped row. An index past the
            // file's end would throw here.
            List<String> keyList = ULFileService.readSearchHistoryFile();
            String key = keyList[index];
            SearchKeyword(key);
            // The key is written to history again after navigation has been requested.
            ULFileService.writeSearchHistoryFile(key);

            Debugs.Print("End:DownLoadSearchHistory");
        }
        /// <summary>
        /// 在搜索页面 按回车执行搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(Object sender, KeyEventArgs e)
        {
            Debugs.Print("Begin:search_OnKeyDown");

            if (e.Key == Key.Enter)
            {
                string key = FilterSpecialWords(SearchTextBox.Text);
                if (!string.IsNullOrEmpty(key))
                {
                    Files.ULFileService.writeSearchHistoryFile(key);
                    if (!String.IsNullOrEmpty(key))
                    {
                        SearchKeyword(key);
                    }
                }
            }

            Debugs.Print("End:search_OnKeyDown");
        }

        /// <summary>
        /// 过滤特殊字符
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string FilterSpecialWords(string key)
        {
            Debugs.Print("Begin:FilterSpecialWords");

            string searchKey = null;
            string tempKey = null;

            // A null or empty input returns null, which all callers treat as "no search".
            if (string.IsNullOrEmpty(key))
            {
                return searchKey;
            }
            // Splitting on '"' and '\' and joining the pieces removes those characters. For
            // example, ` "ab\c" ` becomes " abc ", which is then trimmed to "abc".
            string[] array = key.Split(new Char[] { '"', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int index = 0; index < array.Length; index++)
            {
                tempKey += array[index];
            }
            if (String.IsNullOrEmpty(tempKey))
            {
                return searchKey;
            }
            // Only leading and trailing spaces are removed; inner spaces stay, so "a  b" is kept
            // as is.
            string tempLeftKey = tempKey.TrimStart(new char[] { ' ' });
            searchKey = tempLeftKey.TrimEnd(new char[] { ' ' });

            if (!String.IsNullOrEmpty(tempKey))
            {
                // If nothing but spaces remained, splitting gives no pieces and the method returns
                // null.
                string[] keyArray = searchKey.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (keyArray.Length <= 0)
                {
                    return null;
                }
            }

            Debugs.Print("End:FilterSpecialWords");
            return searchKey;
        }
        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox _sender = sender as TextBox;
            // Caps input at 25 characters. Setting Text raises this event again, but the length is
            // then exactly 25, so it does not loop. The caret is moved to the end.
            if (_sender.Text.Length > 25)
            {
                SearchTextBox.Text = _sender.Text.Substring(0, 25);
                SearchTextBox.SelectionStart = 25;
            }
        }
        /// <summary>
        /// 处理退出
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Debugs.Print("Begin:Search_OnBackKeyPress");

            // The back press is cancelled unless Loaded has run. If anything throws, the cancel is
            // kept.
            e.Cancel = true;
            try
            {
                if (this.IsCanGoback)
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                e.Cancel = true;
            }

            Debugs.Print("End:Search_OnBackKeyPress");
        }

        public class SearchHistory
        {
            /// <summary>
            /// The text shown for the clear row. RedrawSearch also writes it into an empty history
            /// file.
            /// </summary>
            public static string lastItem = "清除历史记录";
            public string TextSH { get; set; }
            public System.Windows.Media.Brush ColorSH { get; set; }
        }
    }
}
