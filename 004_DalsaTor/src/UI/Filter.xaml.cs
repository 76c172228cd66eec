/*
 * Builds and runs a filter page for a post list: a template loaded through FilterDataHandle is
 * drawn as pickers, text boxes, date pickers and tap-to-pick lists, and on submit the page's
 * values are written back as display-text and URI pairs. Draw and TraversalControlsInPage both
 * walk the static FilterDataHandle.fieldIndex through the same slot order: slot 0 is the keyword,
 * slot 1 the area, then one slot per control in FilterControls order, and finally the distance
 * slot when distance is shown. Any control added to Draw must consume and produce exactly one slot
 * in both places, or every later slot shifts. Picks made on other pages come back through public
 * fields and static holders and are applied in Redraw each time the page loads. The back key calls
 * ResumeData, pairing with the BackupData call made on first load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using SyteNia;
using Files;
using DalsaTor.ViewModels;
using DalsaTor.UI.Controls;
using Datas.Common;


namespace DalsaTor.UI {
    public partial class Filter : BasePage {
        /// <summary>
        /// Search keyword; filled from the search page on first load and trimmed from KeyF when the
        /// filter is submitted.
        /// </summary>
        public string keyWord;
        /// <summary>
        /// URI value and display text of a multi-choice list pick; Redraw copies them into the
        /// TextBlock held by FilterPickLonglistByMain.multiCombox.
        /// </summary>
        public string longlistContent;
        public string longlistDispContent;
        /// <summary>
        /// Area URI value and display text; when areaContent is empty on submit, the current city's
        /// dirname and name are used instead.
        /// </summary>
        public string areaContent;
        public string areaDispContent;

        /// <summary>
        /// Maps an option's display name to its query value for ListPicker options; the first name
        /// added wins, because later duplicates are skipped wherever an add is attempted.
        /// </summary>
        Dictionary<string, string> filterField = new Dictionary<string, string>();
        /// <summary>
        /// Option names flagged defaultex "true"; on submit their value is appended to the URI even
        /// when it is empty or "0".
        /// </summary>
        List<string> defaultFilterFieldName = new List<string>();

        /// <summary>
        /// One entry per multi-choice list, looked up by title when its border is tapped.
        /// </summary>
        List<FilterData> multiComboxs = new List<FilterData>();
        public List<Border> borderList = new List<Border>();

        /// <summary>
        /// Static, so the last picked date survives a new page instance and is used to preset the
        /// date picker in Draw; it holds at most one string.
        /// </summary>
        public static List<string> dateContent = new List<string>();

        private bool IsFirstIn = true;

        // 构造函数
        public Filter() {
            Debugs.Print("Begin:Filter()");

            InitializeComponent();
            PhonePageExtras(this);

            Loaded += Filter_Loaded;

            Debugs.Print("End:Filter()");
        }

        /// <summary>
        /// Loaded can fire again when the page is returned to from a picker page, so the template
        /// is loaded and drawn only once, while Redraw runs every time to apply the returned picks.
        /// </summary>
        void Filter_Loaded(object sender, RoutedEventArgs e) {
            Debugs.Print("Begin:Filter_Loaded");

            if (IsFirstIn) {
                Load58();
                IsFirstIn = false;
            }

            Redraw();
        }

        /// <summary>
        /// Sets the title from whichever page opened the filter: "parent-name" when the parent name
        /// is non-empty, otherwise just the name, e.g. parent "A" and name "B" give "A-B".
        /// </summary>
        private void Load58() {
            Debugs.Print("Begin:filter_Load58");

            //拷贝数据
            FilterDataHandle.BackupData();

            //传入controller加载xml模版并执行回调函数
            FilterDataHandle model = new FilterDataHandle(Draw, true);

            // Provisional area text, overwritten by Draw if a saved area slot exists.
            AreaF.Text = TCityIndexData.currentCityData.name;

            switch (PostPage.ComeFrom) {
            //post列表页分类按钮和post详情页分类按钮过来的
            case ComeFrom.SubCategory:
            // Unlisted ComeFrom values fall through with SubCategory and read PostLoadFromSub.
            default:
                TitleF.Text = PostLoadFromSub.subCategoryData.parentName;
                if (!string.IsNullOrEmpty(TitleF.Text)) {
                    TitleF.Text += "-";
                }
                TitleF.Text += PostLoadFromSub.subCategoryData.name;
                break;
            //搜索页过来的
            case ComeFrom.Search:
            case ComeFrom.SearchBySelectCategory:
                TitleF.Text = PostLoadFromSearch.subCategoryData.parentName;
                if (!string.IsNullOrEmpty(TitleF.Text)) {
                    TitleF.Text += "-";
                }
                TitleF.Text += PostLoadFromSearch.subCategoryData.name;
                KeyF.Text = PostLoadFromSearch.searchKey;
                keyWord = PostLoadFromSearch.searchKey;
                break;
            case ComeFrom.SearchBySecondaryTile:
                TitleF.Text = PostLoadFromSearch.subCategoryData.parentName;
                if (!string.IsNullOrEmpty(TitleF.Text)) {
                    TitleF.Text += "-";
                }
                TitleF.Text += PostLoadFromSearch.subCategoryData.name;
                break;
            //filter页过来的
            case ComeFrom.SubCategoryByFilter:
            case ComeFrom.SearchByFilter:
                TitleF.Text = PostLoadFromFilter.subCategoryData.parentName;
                if (!string.IsNullOrEmpty(TitleF.Text)) {
                    TitleF.Text += "-";
                }
                TitleF.Text += PostLoadFromFilter.subCategoryData.name;
                break;
            }

            Debugs.Print("End:filter_Load58");
        }

        /// <summary>
        /// Hides the progress indicator and shows the keyword and area row; Draw calls it before
        /// anything else, so the row appears even when the template failed.
        /// </summary>
        void CloseProgress() {
            Progress.Visibility = System.Windows.Visibility.Collapsed;
            KeyandAreaF.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Callback handed to FilterDataHandle; dataList holds the template controls, while
        /// dispContent and uriContent are the saved slots used to prefill each control by position.
        /// </summary>
        private void Draw(List<object> dataList) {
            Debugs.Print("Begin:filter_Draw");

            // Reset so slot reading starts at the keyword slot.
            FilterDataHandle.fieldIndex = 0;

            int dataCount = FilterDataHandle.GetItemsCount();
            List<string> dispContent = FilterDataHandle.GetDispText();
            List<string> uriContent = FilterDataHandle.GetURI();

            CloseProgress();

            // A null list means the template did not load: the user is told and sent back once the
            // box is closed with OK.
            if (dataList == null) {
                MessageBoxResult messageBoxResult = MessageBox.Show("模板加载失败，请重试", "", MessageBoxButton.OK);
                if (messageBoxResult == MessageBoxResult.OK) {
                    if (NavigationService.CanGoBack) {
                        NavigationService.GoBack();
                    }
                }
                return;
            }

            //1号位为关键字
            if (dataCount > FilterDataHandle.fieldIndex) {
                KeyF.Text = dispContent[FilterDataHandle.fieldIndex];
                // The length limit handler is attached only after the saved keyword is set.
                KeyF.TextChanged += KeyF_TextChanged;
                FilterDataHandle.fieldIndex++;
            }

            //2号位为区域
            if (dataCount > FilterDataHandle.fieldIndex) {
                areaDispContent = dispContent[FilterDataHandle.fieldIndex];
                areaContent = uriContent[FilterDataHandle.fieldIndex];
                AreaF.Text = areaDispContent;
                FilterDataHandle.fieldIndex++;
            }

            foreach (object obj in dataList) {
                if (obj is TComboBox) {
                    TComboBox cb = obj as TComboBox;
                    // Single choice: a ListPicker whose Tag-less items are option names; index
                    // tracks each name's position in Items, so the skipped custom price entry must
                    // not advance it.
                    if (cb.oneOrMutil == "one") {
                        int index = 0;
                        FilterControls.Children.Add(FilterDataHandle.SetTextBlock(cb.title));
                        ListPicker item = FilterDataHandle.SetListPicker(cb.field);
                        foreach (ComboBoxFieldItem field in cb.fieldlist) {
                            //将自定义价格过滤掉，客户端不处理
                            if (field.name.CompareTo("自定义价格区间") == 0) {
                                continue;
                            }
                            //Add
                            if (field.value != null && !filterField.ContainsKey(field.name)) {
                                filterField.Add(field.name, field.value);
                                if (field.defaultex == "true") {
                                    defaultFilterFieldName.Add(field.name);
                                }
                            }
                            if (dataCount > FilterDataHandle.fieldIndex) {
                                string s = dispContent[FilterDataHandle.fieldIndex];
                                // Preselects the option whose name equals the saved slot text, but
                                // never position 0 and only while nothing past position 0 is
                                // selected; e.g. saved text matching the third added name gives
                                // index 2 and SelectedIndex 2.
                                if (string.Compare(s, field.name) == 0 && index != 0 && item.SelectedIndex <= 0) {
                                    item.SelectedIndex = index;
                                }
                            }
                            item.Items.Add(field.name);
                            index++;
                        }
                        // One slot per ListPicker, whether or not a saved slot matched.
                        FilterDataHandle.fieldIndex++;

                        Border border = FilterDataHandle.SetBorder();
                        border.Child = item;
                        FilterControls.Children.Add(border);
                    }
                    else if (cb.oneOrMutil == "multi") {
                        FilterControls.Children.Add(FilterDataHandle.SetTextBlock(cb.title));

                        TextBlock item = FilterDataHandle.SetTextBlock("不限");
                        item.Margin = new Thickness(10, 5, 0, 10);
                        item.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        item.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

                        if (dataCount > FilterDataHandle.fieldIndex) {
                            item.Text = dispContent[FilterDataHandle.fieldIndex];
                            // Each list keeps its own URI value in its TextBlock's Tag.
                            item.Tag = uriContent[FilterDataHandle.fieldIndex];
                        }

                        Border border = FilterDataHandle.SetBorder();
                        border.Height = 58;
                        // The title in the border's Tag is the key LonglistF_Tap uses to find this
                        // list in multiComboxs and the value passed to the picker page.
                        border.Tag = cb.title;
                        border.Child = item;
                        FilterDataHandle.fieldIndex++;

                        FilterControls.Children.Add(border);

                        var gl = GestureService.GetGestureListener(border);
                        gl.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(LonglistF_Tap);

                        FilterData multiCombox = new FilterData();
                        multiCombox.key = cb.title;
                        multiCombox.comboBox = cb;
                        multiCombox.textBlock = item;
                        multiComboxs.Add(multiCombox);
                    }
                }
                else if (obj is TTextBox) {
                    TTextBox tb = obj as TTextBox;
                    //String的客户端硬编码
                    if (tb.isDate != "true") {
                        if (tb.defaultValueType != "cut_date") {
                            FilterControls.Children.Add(FilterDataHandle.SetTextBlock(tb.title));
                            TextBox item = FilterDataHandle.SetTextBox();
                            item.KeyDown += OnKeyDown;
                            item.SelectionChanged += textBox_SelectionChanged;
                            // The InputScope is copied from the page resource because a TextBox
                            // built in code starts without it.
                            TextBox template = (TextBox)this.Resources["TextBoxTemplate"];
                            item.InputScope = template.InputScope;
                            // Tag holds the field name that TraversalControlsInPage turns into
                            // "field=value".
                            item.Tag = tb.field;
                            if (dataCount > FilterDataHandle.fieldIndex) {
                                item.Text = dispContent[FilterDataHandle.fieldIndex];
                            }
                            else {
                                //如果没有默认值
                                if (tb.defaultValueType == "cut_city") {
                                    string rCityName = (string)Files.ULFileService.GetValueFromKey("CurCityName");
                                    if (!string.IsNullOrEmpty(rCityName)) {
                                        item.Text = rCityName;
                                    }
                                    else {
                                        item.Text = "北京";
                                    }
                                }
                            }
                            Border border = FilterDataHandle.SetBorder();
                            border.Child = item;
                            FilterControls.Children.Add(border);

                            GestureService.GetGestureListener(item);
                            FilterDataHandle.fieldIndex++;
                        }
                        else {
                            FilterControls.Children.Add(FilterDataHandle.SetTextBlock(tb.title));
                            DatePicker item = FilterDataHandle.SetDataPicker(tb.field);
                            item.ValueChanged += datePicker_ValueChanged;
                            if (dateContent.Count > 0) {
                                string dest = dateContent[0];
                                // The stored text is split on '-' into year, month and day; any
                                // other part count leaves the picker unset.
                                string[] values = dest.Split('-');
                                if (values.Length == 3) {
                                    DateTime tempDate = new DateTime(Convert.ToInt32(values[0]), Convert.ToInt32(values[1]), Convert.ToInt32(values[2]));
                                    item.Value = tempDate;
                                }
                            }
                            Border border = FilterDataHandle.SetBorder();
                            border.Child = item;
                            FilterControls.Children.Add(border);
                            FilterDataHandle.fieldIndex++;
                        }
                    }
                }
                else if (obj is TRadioBox) {
                    TRadioBox rb = obj as TRadioBox;
                    FilterControls.Children.Add(FilterDataHandle.SetTextBlock(rb.title));
                    ListPicker item = FilterDataHandle.SetListPicker(rb.field);
                    //Add
                    int index = 0;
                    if (!filterField.ContainsKey("FilterRadiobox不限")) {
                        filterField.Add("FilterRadiobox不限", "");
                    }
                    item.Items.Add("不限");
                    index++;
                    var current = item.Items.ElementAt(0);
                    bool modified = false;
                    foreach (RadioBoxFieldItem field in rb.fieldlist) {
                        //连锁餐饮-地理位置单选中不限会加两个
                        if (field.name == "不限" && !modified) {
                            item.Items.Remove(current);
                            modified = true;
                            index = 0;
                        }
                        //Add
                        if (field.value != null && !filterField.ContainsKey(field.name)) {
                            filterField.Add(field.name, field.value);
                        }
                        if (dataCount > FilterDataHandle.fieldIndex) {
                            string s = dispContent[FilterDataHandle.fieldIndex];
                            // Same preselect rule as the single-choice list: match the saved text,
                            // skip position 0, and do not override a selection already made.
                            if (string.Compare(s, field.name) == 0 && index != 0 && item.SelectedIndex <= 0) {
                                item.SelectedIndex = index;
                            }
                        }
                        item.Items.Add(field.name);
                        index++;
                    }
                    FilterDataHandle.fieldIndex++;
                    Border border = FilterDataHandle.SetBorder();
                    border.Child = item;
                    FilterControls.Children.Add(border);
                }
            }

            // IsHideDistance also sets FilterDataHandle.IsHideDistance, which decides whether
            // submit writes the last slot; the distance slot is read only when distance is shown.
            if (!IsHideDistance()) {
                FilterControls.Margin = new Thickness(0, 0, 0, 5);
                if (dataCount > FilterDataHandle.fieldIndex) {
                    DistanceF.Text = dispContent[FilterDataHandle.fieldIndex];
                    SliderF.Value = Double.Parse(uriContent[FilterDataHandle.fieldIndex]);
                    FilterDataHandle.fieldIndex++;
                }
            }
            else {
                // With the distance row hidden, the larger bottom margin keeps the controls clear
                // of the bottom of the page.
                FilterControls.Margin = new Thickness(0, 0, 0, 90);
            }

            Debugs.Print("End:filter_Draw");
        }

        /// <summary>
        /// Applies results from the picker pages: the multi-choice pick goes into the TextBlock of
        /// the list last tapped, and the area text is refreshed.
        /// </summary>
        public void Redraw() {
            Debugs.Print("Begin:filter_Redraw");

            // Writes the picked multi-choice text and value into the TextBlock of the list that
            // was last tapped.
            if (!string.IsNullOrEmpty(longlistDispContent) && FilterPickLonglistByMain.multiCombox.textBlock != null) {
                TextBlock tb = FilterPickLonglistByMain.multiCombox.textBlock;
                tb.Text = longlistDispContent;
                tb.Tag = longlistContent;
            }

            if (!string.IsNullOrEmpty(areaDispContent)) {
                AreaF.Text = areaDispContent;
            }

            if (!IsHideDistance()) {
                FilterControls.Margin = new Thickness(0, 0, 0, 5);
            }
            else {
                FilterControls.Margin = new Thickness(0, 0, 0, 90);
            }

            Debugs.Print("End:filter_Redraw");
        }

        /// <summary>
        /// Distance is shown only when "全" plus the stored real city name equals the current city
        /// name and the stored business name equals the area text; the result is also stored in
        /// FilterDataHandle.IsHideDistance.
        /// </summary>
        private bool IsHideDistance() {
            string cityName = "全" + Files.ULFileService.GetValueFromKey("RealCityName");
            string businessName = Files.ULFileService.GetValueFromKey("RealCityBusinessName") as string;
            string localCityName = TCityIndexData.currentCityData.name;

            if (cityName.CompareTo(localCityName) == 0 && businessName.CompareTo(AreaF.Text) == 0) {
                DistanceF.Visibility = System.Windows.Visibility.Visible;
                DistanceIconF.Visibility = System.Windows.Visibility.Visible;
                FilterDataHandle.IsHideDistance = false;
            }
            else {
                DistanceF.Visibility = System.Windows.Visibility.Collapsed;
                DistanceIconF.Visibility = System.Windows.Visibility.Collapsed;
                FilterDataHandle.IsHideDistance = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the saved slots from the page in the same order Draw reads them; after
        /// ResetData, each SetDispText and SetURI pair is one slot and fieldIndex counts the slots
        /// written.
        /// </summary>
        private void TraversalControlsInPage() {
            Debugs.Print("Begin:TraversalControlsInPage()");

            FilterDataHandle.fieldIndex = 0;
            //一key
            FilterDataHandle.ResetData();

            if (KeyF.Text != null) {
                // Only spaces are trimmed; the keyword URI is "key=" followed by the URL-encoded
                // keyword.
                keyWord = KeyF.Text.Trim(' ');
            }
            FilterDataHandle.SetDispText(keyWord);
            string uri = "key=";
            uri += HttpUtility.UrlEncode(keyWord);
            FilterDataHandle.SetURI(uri);

            FilterDataHandle.fieldIndex++;

            //二号位为区域
            if (FilterDataHandle.fieldIndex == 1) {
                // An area pick wins; otherwise the current city's name and dirname are used, and
                // "北京"/"bj" when the city has no name.
                if (!string.IsNullOrEmpty(areaContent)) {
                    FilterDataHandle.SetDispText(areaDispContent);
                    FilterDataHandle.SetURI(areaContent);
                }
                else {
                    string tempDirname = TCityIndexData.currentCityData.dirname;
                    string tempName = TCityIndexData.currentCityData.name;
                    if (!string.IsNullOrEmpty(tempName)) {
                        FilterDataHandle.SetDispText(tempName);
                        FilterDataHandle.SetURI(tempDirname);
                    }
                    else {
                        FilterDataHandle.SetDispText("北京");
                        FilterDataHandle.SetURI("bj");
                    }
                }
                FilterDataHandle.fieldIndex++;
            }

            // Title TextBlocks sit directly in FilterControls, not in a Border, so they are
            // skipped and only bordered controls produce slots.
            foreach (UIElement obj in FilterControls.Children) {
                obj.GetType();
                //复杂控件的转义
                if (obj is Border) {
                    Border border = obj as Border;
                    if (border.Child is ListPicker) {
                        ListPicker item = border.Child as ListPicker;
                        // Tag is the field name set by SetListPicker; a picker without one
                        // produces no slot.
                        string key = item.Tag as string;
                        if (key != null) {
                            string value = item.SelectedItem as string;
                            FilterDataHandle.SetDispText(value);
                            key += "=";
                            string s = string.Empty;
                            // The URI is "field=" plus the option's value when that value is
                            // neither "0" nor empty; e.g. an option mapped to "5" under field
                            // "price" gives "price=5", while an empty value leaves "price=".
                            if (filterField.TryGetValue(value, out s)) {
                                if (s != "0" && !string.IsNullOrEmpty(s)) {
                                    key += s;
                                }
                                else {
                                    // A "0" value is still sent when an option past position 0 is
                                    // chosen, and any value is sent for names flagged as defaults.
                                    if (item.SelectedIndex > 0 && s == "0") {
                                        key += s;
                                    }
                                    foreach (var fieldName in defaultFilterFieldName) {
                                        if (fieldName == value) {
                                            key += s;
                                            break;
                                        }
                                    }
                                }
                            }
                            FilterDataHandle.SetURI(key);

                            FilterDataHandle.fieldIndex++;
                        }
                    }
                    else if (border.Child is TextBlock) {
                        TextBlock item = border.Child as TextBlock;

                        // Multi-choice lists carry their URI in Tag; without one the slot becomes
                        // "不限" with an empty URI.
                        if (!string.IsNullOrEmpty(item.Tag as string)) {
                            FilterDataHandle.SetDispText(item.Text);
                            FilterDataHandle.SetURI(item.Tag as string);
                        }
                        else {
                            FilterDataHandle.SetDispText("不限");
                            FilterDataHandle.SetURI("");
                        }

                        FilterDataHandle.fieldIndex++;
                    }
                    else if (border.Child is TextBox) {
                        TextBox item = border.Child as TextBox;
                        string key = item.Tag as string;
                        if (key != null) {
                            // The display text is the trimmed text but the URI encodes the
                            // untrimmed text; blank input gives an empty URI.
                            string keyWord = item.Text.Trim(' ');
                            if (!string.IsNullOrEmpty(keyWord)) {
                                key += "=";
                                key += HttpUtility.UrlEncode(item.Text);
                                FilterDataHandle.SetDispText(keyWord);
                                FilterDataHandle.SetURI(key);
                            }
                            else {
                                FilterDataHandle.SetDispText(item.Text);
                                FilterDataHandle.SetURI("");
                            }

                            FilterDataHandle.fieldIndex++;
                        }
                    }
                    else if (border.Child is DatePicker) {
                        DatePicker item = border.Child as DatePicker;
                        string key = item.Tag as string;
                        if (key != null) {
                            key += "=";
                            string dstDate = null;
                            // The date is written as year, month and day joined by '-', used both
                            // as display text and as the URI value.
                            dateConverter(item, ref dstDate);
                            key += dstDate;
                            FilterDataHandle.SetDispText(dstDate);
                            FilterDataHandle.SetURI(key);

                            FilterDataHandle.fieldIndex++;
                        }
                    }
                }
            }

            //最后一位为滑动距离
            if (!FilterDataHandle.IsHideDistance) {
                FilterDataHandle.SetDispText(DistanceF.Text);
                string value = SliderF.Value.ToString();
                FilterDataHandle.SetURI(value);
                FilterDataHandle.fieldIndex++;
            }

            Debugs.Print("End:TraversalControlsInPage");
        }

        /// <summary>
        /// Limits the keyword to 25 characters and puts the cursor at the end; e.g. pasting 30
        /// characters keeps the first 25.
        /// </summary>
        void KeyF_TextChanged(object sender, TextChangedEventArgs e) {
            var textBox = sender as TextBox;
            if (textBox.Text.Length > 25) {
                KeyF.Text = textBox.Text.Substring(0, 25);
                KeyF.SelectionStart = 25;
            }
        }

        void textBox_SelectionChanged(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Keeps the last picked date in the static dateContent so a redrawn page can preset the
        /// picker.
        /// </summary>
        private void datePicker_ValueChanged(object sender, DateTimeValueChangedEventArgs e) {
            Debugs.Print("Begin:datePicker_ValueChanged");

            DatePicker dp = sender as DatePicker;

            string dstDate = null;
            dateContent.Clear();
            dateConverter(dp, ref dstDate);
            dateContent.Add(dstDate);

            Debugs.Print("End:datePicker_ValueChanged");
        }

        /// <summary>
        /// Parses the picker's ValueString and builds year-month-day text; a single-digit day gets
        /// a leading zero while the month is written unpadded.
        /// </summary>
        private void dateConverter(DatePicker dp, ref string dstDate) {
            Debugs.Print("Begin:dateConverter");

            DateTime time = DateTime.Parse(dp.ValueString);
            int year = time.Year;
            int month = time.Month;
            int day = time.Day;
            string date = year.ToString();
            date += "-";
            date += month.ToString();
            date += "-";
            if (day < 10) {
                date += "0";
            }
            date += day.ToString();
            dstDate = date;

            Debugs.Print("End:dateConverter");
        }

        /// <summary>
        /// Can be raised while the page's XAML is still being built, before DistanceF exists, hence
        /// the null check.
        /// </summary>
        private void SliderF_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            Debugs.Print("Begin:SliderF_ValueChanged");

            Slider slider = sender as Slider;

            if (DistanceF == null) {
                return;
            }

            // Values below 1 are forced back to 1 on the slider itself, and the value is truncated
            // to whole kilometres; e.g. 2.7 gives 2 and the label shows 2000 metres.
            int value = (int)(slider.Value = (slider.Value < 1 ? 1 : slider.Value));
            //一公里转化为1000米
            int realValue = 1000 * value;
            DistanceF.Text = "距离我(";
            DistanceF.Text += realValue;
            DistanceF.Text += "米内)";

            Debugs.Print("End:SliderF_ValueChanged");
        }

        /// <summary>
        /// Finds the multi-choice list by the tapped border's title and stores it in
        /// FilterPickLonglistByMain.multiCombox before opening the picker with that title; a fresh
        /// FilterData is stored first so no earlier list stays selected when none matches.
        /// </summary>
        private void LonglistF_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e) {
            Debugs.Print("Begin:LonglistF_Tap");

            Border border = sender as Border;
            string key = border.Tag as string;

            //maincity按钮组件
            if (key != null) {
                FilterPickLonglistByMain.multiCombox = new FilterData();
                for (int i = 0; i < multiComboxs.Count; i++) {
                    if (key.CompareTo(multiComboxs[i].key) == 0) {
                        FilterPickLonglistByMain.multiCombox = multiComboxs[i];
                        break;
                    }
                }
                NavigationService.Navigate(new Uri("/UI/FilterPickLonglist.xaml?title="+key, UriKind.Relative));
            }

            Debugs.Print("End:LonglistF_Tap");
        }

        private void AreaF_Tap(object sender, System.Windows.Input.GestureEventArgs e) {
            NavigationService.Navigate(new Uri("/UI/FilterPickArea.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Marks the post list as opened from the filter, keeping the sub-category or search
        /// origin; other ComeFrom values stay as they are. Slots must be written before navigating
        /// so the list page can read them.
        /// </summary>
        private void FilterButton_Click(object sender, EventArgs e) {
            Debugs.Print("Begin:FilterButton_Click");
            //从列表页的分类按钮过来
            switch (PostPage.ComeFrom) {
            case ComeFrom.SubCategory:
                PostPage.ComeFrom = ComeFrom.SubCategoryByFilter;
                break;
            case ComeFrom.Search:
            case ComeFrom.SearchBySelectCategory:
            case ComeFrom.SearchBySecondaryTile:
                PostPage.ComeFrom = ComeFrom.SearchByFilter;
                break;
            }
            TraversalControlsInPage();
            NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.Relative));

            Debugs.Print("End:FilterButton_Click");
        }

        /// <summary>
        /// Enter in any template text box submits the filter the same way as the button.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e) {
            Debugs.Print("Begin:Filter_OnKeyDown");

            if (e.Key == Key.Enter) {
                FilterButton_Click(null, null);
            }

            Debugs.Print("End:Filter_OnKeyDown");
        }
        
        /// <summary>
        /// The default back action is cancelled and back navigation is done by hand after
        /// ResumeData; if either throws, the back press stays cancelled and the page remains.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e) {
            Debugs.Print("Begin:Filter_OnBackKeyPress");

            e.Cancel = true;
         
            try {
                FilterDataHandle.ResumeData();
                if (NavigationService.CanGoBack) {
                    NavigationService.GoBack();
                }
            }
            catch (Exception) {
                e.Cancel = true;
            }

            Debugs.Print("End:Filter_OnBackKeyPress");
        }

    }
}
