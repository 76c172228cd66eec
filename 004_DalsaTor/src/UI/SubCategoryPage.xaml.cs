/*
 * Lists the subcategories of one main category as tappable tiles and sends the chosen one on to
 * the post list page. The category index comes from the query string in OnNavigatedTo or from page
 * State in OnActivated. A one-time Loaded handler parses category JSON, fills subCategory and adds
 * a tile for each entry through AddItem. A tap finds its entry by text in _wrapPanelData, stores
 * it in shared view-model statics and navigates. OnDeactivated saves the parent name, selected
 * index and category index, but not the directory name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Datas;
using Datas.Static;
using Datas.Common;

namespace DalsaTor.UI
{
    public partial class SubCategoryPage : Controls.BasePage
    {
        /// <summary>
        /// Only non-null list items get entries, so tile indexes point into this list, not into the
        /// parsed one.
        /// </summary>
        private List<ViewModels.SubCategoryData> subCategory = new List<ViewModels.SubCategoryData>();
        /// <summary>
        /// Starts at -1; this page only saves and restores it.
        /// </summary>
        public int _SelectIndex = -1;
        
        public string _subCategoryIndex = null;
        public string _parentName = null; //暂存页面
        public string _parentDirName = null; //暂存页面

        /// <summary>
        /// One entry per tile, holding its text and its position in subCategory; WrapPanel_Tap
        /// searches it by text.
        /// </summary>
        private List<SubCategoryWrapPanelData> _wrapPanelData = new List<SubCategoryWrapPanelData>();

        private SubCatTombstone subCatTombStoneObject = new SubCatTombstone();

        public SubCategoryPage()
        {
            InitializeComponent();

            PhonePageExtras(this);

            this.Loaded += SubCategoryPage_Loaded;
        }

        /// <summary>
        ///  Navigated到SubCategoryPage方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Leaves _subCategoryIndex null if the parameter is absent, and GetSubCategory is then
            // called with null.
            this.NavigationContext.QueryString.TryGetValue("subCatIndex", out _subCategoryIndex);
        }

        /// <summary>
        /// Navigated离开SubCategoryPage
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// tombstone 启动状态
        /// </summary>
        /// <param name="state"></param>
        protected override void OnActivated(IDictionary<string, object> state)
        {
            // Reads the page's State dictionary, not the state argument. A stored value of another
            // type makes the cast throw, and the catch leaves the fields unchanged.
            if (State.ContainsKey("TombSubCatKey"))
            {
                try
                {
                    SubCatTombstone ts = (SubCatTombstone)State["TombSubCatKey"];
                    _parentName = ts._parentName;
                    _SelectIndex = ts._SelectIndex;
                    _subCategoryIndex = ts._subCategoryIndex;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// tombstone 挂起状态
        /// </summary>
        /// <param name="state"></param>
        protected override void OnDeactivated(IDictionary<string, object> state)
        {
            // The same object is filled again and stored on each deactivation.
            subCatTombStoneObject._parentName = _parentName;
            subCatTombStoneObject._SelectIndex = _SelectIndex;
            subCatTombStoneObject._subCategoryIndex = _subCategoryIndex;

            State["TombSubCatKey"] = subCatTombStoneObject;
        }

        private void SubCategoryPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps the list and the tiles from being built twice if the page loads
            // again.
            this.Loaded -= SubCategoryPage_Loaded;

            // Reset here, so the shared selection stays empty until a tile is tapped.
            ViewModels.PostLoadFromSub.subCategoryData = new ViewModels.SubCategoryData();
            List<object> SubCategoryList = null;
            TJsonData jdataOP = null;
            SyteNia.ULJsonParser parser = new SyteNia.ULJsonParser();
            string isIC = Files.ULFileService.GetValueFromKey("IsInternalCateData") as string;
            // Only the exact text "false" uses downloaded update file 1; a missing or different
            // value uses the data built into the app.
            if (isIC == "false")
            {
                string strData = Files.ULFileService.readUpdateFile(1).ToString();
                jdataOP = parser.Parse(strData, SyteNia.ParseType.CategoryType);
            }
            else
            {
                jdataOP = parser.Parse(Datas.Static.AppInternalData._jCategoryData, SyteNia.ParseType.CategoryType);
            }
            SubCategoryList = jdataOP.GetSubCategory(_subCategoryIndex);
            if (SubCategoryList.Count == 0)
            {
                // After the message the page keeps no title and no tiles.
                MessageBox.Show("没有相关的小类");
                return;
            }

            // Fills both names; the directory name forms the statistics point, e.g. "fc_" +
            // dir.
            jdataOP.GetMainCategoryName(_subCategoryIndex, out _parentName, out _parentDirName);

            SyteNia.Statistic.SetActivePoint("fc_" + _parentDirName);
            PageTitle.Text = _parentName;
            List<SubCatItem> ItemData = new List<SubCatItem>();

            // Counts every element, nulls included, for the panel height.
            int sIndex = 0;
            // Only the first non-null element's type is checked; the foreach then casts every
            // element to TData.
            if(SubCategoryList.Count >0 && SubCategoryList.Find(o => o != null) is TData)
            {
                foreach (Datas.Common.TData item in SubCategoryList)
                {
                    SubCatItem SI;
                    ViewModels.SubCategoryData sd;
                    if (item!=null)
                    {
                        SI = new SubCatItem();
                        SI.SubCategoryText = item.name;
                        ItemData.Add(SI);

                        sd = new ViewModels.SubCategoryData();
                        sd.parentDirName = _parentDirName;
                        sd.dirName = item.dirname;
                        sd.parentName = _parentName;
                        sd.name = item.name;
                        sd.id = item.id;
                        subCategory.Add(sd);

                        // The tile records its entry's position in subCategory, which skips nulls.
                        AddItem(subCategory.Count - 1, item.name, item.dirname);
                    }

                    sIndex++;
                }
                // Two tiles per row at 70 each: 5 elements give (2 + 1) * 70 = 210.
                SubCatWrapPanel.Height = (sIndex / 2 + sIndex % 2) * 70;
            }
        }


        /// <summary>
        /// Builds one fixed-size tile: a bordered Border holding the name, with dirName as the
        /// text's Tag. It hooks the toolkit tap gesture to WrapPanel_Tap.
        /// </summary>
        private void AddItem(int idx, string itemName, string dirName)
        {
            SubCategoryWrapPanelData item = new SubCategoryWrapPanelData();
            item.index = idx;
            item.text = itemName;
            _wrapPanelData.Add(item);

            Border border = new Border()
            {
                Width = 228,
                Height = 50,
                Background = new SolidColorBrush(Color.FromArgb(255, 225, 236, 247)),
                BorderThickness = new Thickness(2),
                Margin = new Thickness(-2,8,6,8),
            };
            // The border colour follows the theme's foreground resource, while the fill and text
            // colours stay fixed.
            border.BorderBrush = (SolidColorBrush)Resources["PhoneForegroundBrush"];

            TextBlock text = new TextBlock()
            {
                Text = itemName,
                Tag = dirName,
                Margin = new Thickness(3, 3, 0, 0),
                FontSize = 24,
                Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))
            };

            border.Child = text;

            GestureListener gestureListener = GestureService.GetGestureListener(border);
            gestureListener.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(WrapPanel_Tap);
            SubCatWrapPanel.Children.Add(border);
        }

        private void WrapPanel_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            //点click特效
            Border border = (Border)sender;
            TextBlock textblock = (TextBlock)border.Child;

            // Matching is by shown text, so with two subcategories of the same name both tiles
            // open the first one's entry. The index test always holds, as AddItem only ever gets
            // Count - 1 after an add.
            foreach (SubCategoryWrapPanelData item in _wrapPanelData)
            {
                if (textblock.Text == item.text && item.index >= 0)
                {
                    UI.Controls.Clicks.Effect(border);
                    // Stores the chosen entry and the origin in shared statics and resets the
                    // filter data before navigating.
                    ViewModels.PostLoadFromSub.subCategoryData = subCategory[item.index];
                    ViewModels.PostPage.ComeFrom = ViewModels.ComeFrom.SubCategory;
                    ViewModels.FilterDataHandle.InitData();  
                    NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.Relative));
                    break;
                }
            }

        }
        
        #region for test
                /// <summary>
                /// Navigates without choosing a tile, so the shared subcategory holds whatever
                /// Loaded or an earlier tap left there.
                /// </summary>
                private void Button_Click(object sender, RoutedEventArgs e)
                {
        
                    NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.Relative));
                }
        #endregion
    }
}
