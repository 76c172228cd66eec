/*
 * Shows the detail of one saved item on a phone page. The query string gives an index and a type,
 * the app's database view model turns them into an item, and a UserCenterDetailDataHandle built
 * from that item is handed Draw. Draw lays out each detail row and a picture strip as controls
 * built in code. Rows are appended to ListWrapPanelPD in a fixed order, and each picture goes into
 * ImageWrapPanelPD and is downloaded into the border at the same index. The handle's static app
 * and picList members are the shared state that the expand toggle, phone, SMS, map and picture
 * handlers read after drawing, and selectIndex and favsType are kept in the page State across
 * deactivation.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using DalsaTor.UI.Controls;
using DalsaTor.ViewModels;
using SyteNia;
using Datas.Common;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.Device.Location;

namespace DalsaTor.UI
{
    public partial class UserCenterDetail : BasePage
    {
        /// <summary>
        /// Holder reused on every deactivation; the same instance is stored under TombUCenterKey
        /// each time with the current index and type copied in.
        /// </summary>
        UserCenterDetailTombstone uCenterTombStoneObject = new UserCenterDetailTombstone();

        /// <summary>
        /// Value block of the row whose ValueWholePD is set; ContentReloaded rewrites its text, so
        /// DrawListCommon must have assigned it before the toggle is used.
        /// </summary>
        private TextBlock description;
        /// <summary>
        /// Second text block for contentExt; it is created only when the handle's app.contentExt is
        /// non-empty and otherwise stays null, which DrawListCommon checks before stacking it.
        /// </summary>
        private TextBlock descriptionExt;
        /// <summary>
        /// Last hyperlink drawn by DrawListHyperlink; when several rows show one, only the last is
        /// remembered and toggled.
        /// </summary>
        private HyperlinkButton hyperblink;
        /// <summary>
        /// Arrow icon paired with hyperblink; ContentReloaded swaps its picture between fold and
        /// unfold.
        /// </summary>
        private Image HyperlinkImage;
        /// <summary>
        /// Raw query-string text parsed with int.Parse in Load58 and UcPhone_Click, so a
        /// non-numeric value throws FormatException there.
        /// </summary>
        private string selectIndex;
        private string favsType;

        public UserCenterDetail()
        {
            InitializeComponent();
            PhonePageExtras(this);
            // Loaded is raised after OnNavigatedTo has read the query string, which is why drawing
            // waits for it.
            this.Loaded += UserCenterDetail_Loaded;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_OnNavigatedTo");
            base.OnNavigatedTo(e);
            // TryGetValue leaves the field null when the key is absent; the Loaded guard then
            // skips drawing.
            base.NavigationContext.QueryString.TryGetValue("SelectIndex", out selectIndex);
            base.NavigationContext.QueryString.TryGetValue("Favstype", out favsType);
            SyteNia.Debugs.Print("End:MUserCenterDetail_OnNavigatedTo");
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

        }

        protected override void OnActivated(System.Collections.Generic.IDictionary<string, object> state)
        {
            // Reads the page's own State dictionary rather than the state argument, matching where
            // OnDeactivated writes.
            if (this.State.ContainsKey("TombUCenterKey"))
            {
                try
                {
                    // A failed cast lands in the empty catch and leaves both fields as they were.
                    UserCenterDetailTombstone tombStoneObj = (UserCenterDetailTombstone)this.State["TombUCenterKey"];
                    this.favsType = tombStoneObj.favsType;
                    this.selectIndex = tombStoneObj.selectIndex;
                }
                catch { }
            }
        }
        protected override void OnDeactivated(System.Collections.Generic.IDictionary<string, object> state)
        {
            uCenterTombStoneObject.selectIndex = this.selectIndex;
            uCenterTombStoneObject.favsType = this.favsType;

            // Overwrites any earlier entry under the same key.
            this.State["TombUCenterKey"] = uCenterTombStoneObject;
        }

        /// <summary>
        /// 页面第一次加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserCenterDetail_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means Load58 runs at most once per page instance, even when
            // Loaded is raised again after returning from a child page.
            Loaded -= UserCenterDetail_Loaded;
            #region 解决锚定点击后 tabpage 加载后调用 Load58 后导致reset还原成1重载
            if (!string.IsNullOrEmpty(selectIndex) && !string.IsNullOrEmpty(favsType))
            {
                Load58();
            }
            #endregion

        }
        /// <summary>
        /// 加载页面
        /// </summary>
        private void Load58()
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_Load58");

            // Clearing first keeps rows from an earlier load from stacking with the new ones.
            ListWrapPanelPD.Children.Clear();

            #region LoadLocalDataBase

            int tempIndex = int.Parse(selectIndex);

            // Fetches the item for this index and type from the app's database view model; its
            // title, date and browse count fill the header.
            AppDataItem appdataItem = App.DatabaseViewModel.GetAppdataItem(tempIndex, favsType);
            // Draw is handed to the handle as a delegate that takes the detail rows; the local db
            // is not used again.
            UserCenterDetailDataHandle db = new UserCenterDetailDataHandle(appdataItem, Draw);
            TitlePD.Text = appdataItem.Title;
            this.PublishDatePL.Text = appdataItem.PublishDate;
            // Appends the fixed suffix to the count, e.g. 35 becomes "35人浏览".
            this.BrowseCountPL.Text = appdataItem.BrowseCount + "人浏览";
            #endregion
            SyteNia.Debugs.Print("End:UserCenterDetail_Load58");
        }
        /// <summary>
        /// 画界面
        /// </summary>
        /// <param name="dataList"></param>
        private void Draw(ObservableCollection<PostDetailData> dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_Draw");

            // With an empty list LinePL is left untouched and neither rows nor pictures are drawn.
            if (dataList.Count > 0)
            {
                LinePL.Visibility = Visibility.Visible;
                DrawList(dataList);
                // Pictures are drawn after the rows; they come from the handle's static picList,
                // not from dataList.
                DrawImage();
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_Draw");
        }
        /// <summary>
        /// 列表通用
        /// </summary>
        /// <param name="dataList"></param>
        private void DrawListCommon(PostDetailData dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawListCommon");

            //key
            TextBlock keyTextBlock = new TextBlock
            {
                Margin = new Thickness(0, 5, 10, 0),
                Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)),
                FontSize = 20,
                Text = dataList.KeyPD
            };

            // The value width is what remains of the panel after the key text and a 20-pixel
            // allowance; e.g. a 430-wide panel and a 100-wide key leave 310.
            double width = ListWrapPanelPD.Width - keyTextBlock.ActualWidth - 20;
            int offset = 0;
            // A key that reports no width is treated as the swapped key/value case: the value
            // gains 10 pixels and shifts 8 left, so with a 430-wide panel it gets 430 - 0 - 20 +
            // 10 = 420.
            if (keyTextBlock.ActualWidth <= 0)
            {   //key value 交换的情况
                width = width + 10;
                offset = -8;
            }

            //value
            TextBlock valueTextBlock = new TextBlock
            {
                Margin = new Thickness(offset, 5, 0, 0),
                Width = width,
                Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)),
                FontSize = 20,
                Text = dataList.ValuePD,
                TextWrapping = TextWrapping.Wrap,
            };

            //特殊
            if (dataList.ValueForegroundPD == true)
            {
                // Rows flagged by ValueForegroundPD show their value in orange instead of the
                // usual dark grey.
                valueTextBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 137, 21));
            }

            // Only a row carrying ValueWholePD becomes the expandable description; if several rows
            // carry it, the last one drawn wins.
            if (!string.IsNullOrEmpty(dataList.ValueWholePD))
            {
                /*1亍雗A房東房客直租A整租 · 1室0厅 · 15.00平方米 · 朝南*/
                if (!String.IsNullOrEmpty(UserCenterDetailDataHandle.app.contentExt))
                {
                    descriptionExt = new TextBlock
                    {
                        Margin = new Thickness(offset, 5, 0, 0),
                        Width = width,
                        Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)),
                        FontSize = 20,
                        TextWrapping = TextWrapping.Wrap,
                    };
                }

                // The value block itself is kept, so text that ContentReloaded sets later replaces
                // what is drawn here.
                description = valueTextBlock;
            }

            HyperlinkButton tempHyperLinkButton = new HyperlinkButton
            {
                Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 161)),
                FontSize = 20,
                Content = dataList.ValueWithLinkPD,
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            // Every link-valued row dials through the same handler, which uses the handle's phone
            // rather than this row's text.
            tempHyperLinkButton.Click += PhoneHyperLink;

            #region Map View Image
            double tempmapMargin = 0;
            if (dataList.MapImage == Visibility.Visible) {
                ///*根据key、value的长度减去地图图片的宽度，得到地图图片居右的位置*/
                String tempStr = dataList.KeyPD + dataList.ValuePD;
                TextBlock tempTBlock = new TextBlock();
                tempTBlock.Text = tempStr;
                tempTBlock.FontSize = valueTextBlock.FontSize;
                // Measures key plus value at the value's font size and subtracts 34 (the 24
                // allowed for the icon plus 10) from the panel width; the negative of the rest
                // becomes the icon's left margin.
                double mapViewMargin = this.ListWrapPanelPD.Width - tempTBlock.ActualWidth - 24 - 10;
                // Example: a 430 panel and 200 of text give 196, so the margin is -196; 350 of
                // text gives 46, below 74, so the fallback -50 is used.
                if (mapViewMargin < 74) {
                    tempmapMargin = -50;
                }
                else {
                    tempmapMargin = 0 - mapViewMargin;
                }
            }

            Image tempMapimg = new Image();
            tempMapimg.Margin = new Thickness(tempmapMargin, 5, 0, 0);
            tempMapimg.Width = 26;
            tempMapimg.Height = 21;
            tempMapimg.Source = new BitmapImage(new Uri("/Images/map.png", UriKind.Relative));
            tempMapimg.HorizontalAlignment = HorizontalAlignment.Left;
            // The icon is always added to the row but shows only when MapImage is Visible, and the
            // tap handler is attached only in that case.
            tempMapimg.Visibility = dataList.MapImage;

            if (tempMapimg.Visibility == Visibility.Visible) {
                /*地图手势*/
                GestureListener mapGesture = GestureService.GetGestureListener(tempMapimg);
                mapGesture.Tap += MapImageTap;
            }
            #endregion
            StackPanel spl = new StackPanel();
            spl.Orientation = Orientation.Horizontal;
            spl.Margin = new Thickness(0, 0, 0, 3);
            spl.Children.Add(keyTextBlock);
            // A row with no ValueWithLinkPD string shows plain text; otherwise the hyperlink takes
            // the value block's place, inside a border of the same width.
            if (string.IsNullOrEmpty(tempHyperLinkButton.Content as string))
            {
                // The description and the contentExt block are stacked vertically, so
                // ContentReloaded can fill or clear the second one without moving the first.
                if (!string.IsNullOrEmpty(dataList.ValueWholePD) && descriptionExt != null)
                {
                    StackPanel spv = new StackPanel();
                    spv.Orientation = Orientation.Vertical;
                    spv.Margin = new Thickness(0, 0, 0, 3);
                    spv.Children.Add(valueTextBlock);
                    spv.Children.Add(descriptionExt);
                    spl.Children.Add(spv);
                }
                else
                {
                    spl.Children.Add(valueTextBlock);
                }

            }
            else
            {
                Border hyperlinkboder = new Border();
                hyperlinkboder.Margin = new Thickness(0, 0, 0, 0);
                hyperlinkboder.Width = width;

                hyperlinkboder.Child = tempHyperLinkButton;
                spl.Children.Add(hyperlinkboder);
            }
            // The map icon goes last, to the right of the value or link.
            spl.Children.Add(tempMapimg);

            ListWrapPanelPD.Children.Add(spl);
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawListCommon");
        }
        /// <summary>
        /// 线条
        /// </summary>
        /// <param name="dataList"></param>
        private void DrawListLine(PostDetailData dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawListLine");

            // A 450-long stroke inside a 430-wide element, shifted 6 left; the line is added for
            // every row, with its visibility taken from LinePD.
            Line line = new Line
            {
                Margin = new Thickness(-6, 0, 0, 0),
                X1 = 0,
                Y1 = 0,
                X2 = 450,
                Y2 = 0,
                Width = 430,
                Height = 2,
                Stroke = new SolidColorBrush(Color.FromArgb(255, 223, 225, 228)),
                StrokeThickness = 2,
                HorizontalAlignment = HorizontalAlignment.Center,
                Visibility = dataList.LinePD
            };
            ListWrapPanelPD.Children.Add(line);
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawListLine");
        }
        /// <summary>
        /// 超链接
        /// </summary>
        /// <param name="dataList"></param>
        private void DrawListHyperlink(PostDetailData dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawListHyperlink");
            // Nothing is added for rows whose link is not Visible, so the hyperblink and
            // HyperlinkImage fields keep whatever an earlier row set.
            if (dataList.LinkisVisiblePD == Visibility.Visible)
            {
                Border bd = new Border();
                bd.Margin = new Thickness(0, 0, 0, 0);
                bd.Width = 110;

                HyperlinkButton hb = new HyperlinkButton
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    FontSize = 20,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 161)),
                    Content = dataList.LinkContentPD,
                    Visibility = dataList.LinkisVisiblePD,
                    HorizontalAlignment = HorizontalAlignment.Right,
                };

                HyperlinkImage = new Image
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Width = 35,
                    Height = 30,
                    Source = new BitmapImage(new Uri("/Images/unfold.png", UriKind.Relative)),
                    HorizontalAlignment = HorizontalAlignment.Right,
                };

                StackPanel sp = new StackPanel();
                sp.Orientation = Orientation.Horizontal;
                // The 260 left margin and 160 width push the link and its arrow icon toward the
                // right edge.
                sp.Margin = new Thickness(260, 0, 0, 10);
                sp.Width = 160;

                bd.Child = hb;
                sp.Children.Add(bd);
                sp.Children.Add(HyperlinkImage);

                // Both the link click and the arrow tap go to ContentReloaded, which reads this
                // field instead of the sender.
                this.hyperblink = hb;
                hb.Click += new RoutedEventHandler(ContentReloaded);
                HyperlinkImage.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(HyperlinkImage_Tap);
                ListWrapPanelPD.Children.Add(sp);
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawListHyperlink");
        }
        /// <summary>
        /// 温馨提示
        /// </summary>
        /// <param name="dataList"></param>
        private void DrawListNote(PostDetailData dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawListNote");
            // The tip box is added only when NotePD is Visible; its body text comes from NotesPD.
            if (dataList.NotePD == Visibility.Visible)
            {
                string bodyinfo = dataList.NotesPD;
                TextBlock headerTipsText = new TextBlock
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 137, 21)),
                    FontSize = 20, 
                    Text = "58同城温馨提示", 
                    HorizontalAlignment = HorizontalAlignment.Center
                };

                TextBlock bodyTipsText = new TextBlock
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)),
                    FontSize = 16, 
                    LineHeight = 26, 
                    Text = bodyinfo, 
                    HorizontalAlignment = HorizontalAlignment.Left,
                    TextWrapping = TextWrapping.Wrap,
                };

                StackPanel tipsStackPanel = new StackPanel
                {
                    Margin = new Thickness(0, 13, 0, 10), 
                    Orientation = Orientation.Vertical
                };

                Border tipsBorder = new Border
                {
                    Margin = new Thickness(0, 15, 0, 10),
                    Width = 420,
                    BorderThickness = new Thickness(2),
                    BorderBrush = new SolidColorBrush(Color.FromArgb(255, 223, 225, 228)),
                    Visibility = dataList.NotePD
                };

                tipsStackPanel.Children.Add(headerTipsText);
                tipsStackPanel.Children.Add(bodyTipsText);
                tipsBorder.Child = tipsStackPanel;
                ListWrapPanelPD.Children.Add(tipsBorder);
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawListNote");
        }

        #region 相加func
        /// <summary>
        /// 画上去list数据
        /// </summary>
        /// <param name="dataList"></param>
        private void DrawList(ObservableCollection<PostDetailData> dataList)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawList");
            // For each row this appends, in order, the key/value line, the separator, the expand
            // link and the tip box, so the panel's children follow the data order.
            for (int i = 0; i < dataList.Count; i++)
            {
                //基础模板
                DrawListCommon(dataList[i]);
                //线条
                DrawListLine(dataList[i]);
                //超链接
                DrawListHyperlink(dataList[i]);
                //温馨提示
                DrawListNote(dataList[i]);
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawList");
        }

        //加载图片 开始
        /// <summary>
        /// 画图片
        /// </summary>
        private void DrawImage()
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DrawImage");
            // Border i holds picture i, and OpenReadCompleted finds it again as
            // ImageWrapPanelPD.Children[i]; this holds only if the panel had no other children
            // before this loop.
            for (int i = 0; i < UserCenterDetailDataHandle.picList.Count; i++)
            {
                Image tempImage = new Image
                {
                    Source = new BitmapImage(new Uri("/Images/default_listicon.png", UriKind.Relative)),
                    Tag = i,
                };
                // SetImage starts the download before the border is added; the completion handler
                // is raised after this loop's UI work, by which time the border is in place.
                SetImage(i);

                Border bd = new Border
                {
                    Width = 160,
                    Height = 120,
                    Margin = new Thickness(0, 0, 12, 0),
                    BorderThickness = new Thickness(2),
                    BorderBrush = new SolidColorBrush(Color.FromArgb(255, 182, 192, 201)),
                    Child = tempImage,
                };

                ImageWrapPanelPD.Children.Add(bd);

                // The tap listener sits on the border, so DetailImageTap receives the border and
                // reads the index from its child's Tag.
                GestureListener detailPicTagGesture = GestureService.GetGestureListener(bd);
                detailPicTagGesture.Tap += new EventHandler<GestureEventArgs>(DetailImageTap);
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_DrawImage");
        }

        /// <summary>
        /// 配置每张图片
        /// </summary>
        /// <param name="index"></param>
        private void SetImage(int index)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_SetImage");
            string tempPicListStr = UserCenterDetailDataHandle.picList[index];

            // Marks this index in ImageView as still showing the default picture;
            // OpenReadCompleted sets it back to false once the download is applied.
            ImageView.SetDefaultPicturesList(true, index);

            WebClient tempWebClient = new WebClient();

            try
            {
                // The index is passed as user state so the completion handler knows which border
                // to fill.
                tempWebClient.OpenReadAsync(new Uri(tempPicListStr), index);
                tempWebClient.OpenReadCompleted += OpenReadCompleted;
            }
            catch (Exception e)
            {

                string error = e.Message;
            }

            SyteNia.Debugs.Print("End:UserCenterDetail_SetImage");
        }
        /// <summary>
        /// 图片设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_OpenReadCompleted");
            try
            {
                // Any failure here, including a failed download whose Result throws when read,
                // ends in the catch and leaves the placeholder picture.
                if (!e.Result.Equals(null))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.SetSource(e.Result);
                    // The picture is read in by now, so its stream is closed.
                    e.Result.Close();

                    int imageIndex = (int)e.UserState;
                    ImageView.SetDefaultPicturesList(false, imageIndex);

                    // If the child at this index is not a Border, as yields null and the next line
                    // throws into the catch.
                    Border bd = ImageWrapPanelPD.Children[imageIndex] as Border;
                    Image tempImage = bd.Child as Image;
                    tempImage.Source = bi;
                }
            }
            catch (Exception error)
            {

                string errors = "postdetailimage" + error.Message;
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_OpenReadCompleted");
        }

        /// <summary>
        /// 图片单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DetailImageTap(object sender, GestureEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_DetailImageTap");
            Border bd = sender as Border;
            Image image = bd.Child as Image;
            if (image != null && image.Tag != null)
            {
                string indexString = image.Tag.ToString();

                // Tag holds the int set in DrawImage, round-tripped through its string form.
                int index = int.Parse(indexString);
                if (index < 0)
                {
                    index =0;
                }


                // ImageView receives the whole list, and the tapped index travels in the query,
                // e.g. /UI/ImageView.xaml?index=2.
                ImageView.SetPicturesList(UserCenterDetailDataHandle.picList);
                NavigationService.Navigate(new Uri("/UI/ImageView.xaml?index=" + index, UriKind.Relative));
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_DetailImageTap");
        }

        /// <summary>
        /// 触摸超链接图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperlinkImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Passes nulls because ContentReloaded ignores its arguments and works on the stored
            // hyperblink.
            ContentReloaded(null, null);
        }

        /// <summary>
        /// 超链接重新排列文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentReloaded(object sender, RoutedEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UserCenterDetail_ContentReloaded");
            HyperlinkButton reloadedHyperlink = hyperblink;

            // The link's current label is the state: "展开全部" means collapsed, so the tap expands;
            // any other label collapses.
            if (string.Compare(reloadedHyperlink.Content.ToString(), "展开全部") == 0)
            {
                reloadedHyperlink.Content = "收起";
                /*1亍雗A房东房客直租A整租 · 1室0厅 · 15.00平方米 · 朝南*/
                if (!String.IsNullOrEmpty(UserCenterDetailDataHandle.app.contentExt))
                {
                    // The expanded view shows the handle's full content, plus contentExt in the
                    // second block when there is one.
                    description.Text = UserCenterDetailDataHandle.app.content;
                    descriptionExt.Text = UserCenterDetailDataHandle.app.contentExt;
                }
                else
                {
                    description.Text = UserCenterDetailDataHandle.app.content;
                }
                /*end*/

                HyperlinkImage.Source = new BitmapImage(new Uri("/Images/fold.png", UriKind.Relative));
            }
            else
            {
                reloadedHyperlink.Content = "展开全部";
                string source = UserCenterDetailDataHandle.app.content;
                // The collapsed view shows Strings.PerfectExt applied to the full content with 20,
                // 430 and 2, the same font size and width figures used for the rows.
                string target = Strings.PerfectExt(source, 20, 430, 2);
                /*1亍雗A房东房客直租A整租 · 1室0厅 · 15.00平方米 · 朝南*/
                if (!String.IsNullOrEmpty(UserCenterDetailDataHandle.app.contentExt))
                {
                    // The second block is emptied rather than removed, so it keeps its place in
                    // the layout.
                    descriptionExt.Text = "";
                }
                /*end*/
                description.Text = target;
                HyperlinkImage.Source = new BitmapImage(new Uri("/Images/unfold.png", UriKind.Relative));
            }
            SyteNia.Debugs.Print("End:UserCenterDetail_ContentReloaded");
        }
        #endregion

        #region 电话msg
        /// <summary>
        /// 电话拨打
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhoneHyperLink(object sender, RoutedEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:PhoneHyperLink");
            UcPhone_Click(null, null);
            SyteNia.Debugs.Print("End:PhoneHyperLink");
        }

        /// <summary>
        /// 电话拨打
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcPhone_Click(object sender, EventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UcPhone_Click");
            // No call is placed and nothing is recorded when the handle has no phone number.
            if (!string.IsNullOrEmpty(UserCenterDetailDataHandle.app.phone))
            {
                int tempIndex = int.Parse(selectIndex);
                AppDataItem appdataItem = App.DatabaseViewModel.GetAppdataItem(tempIndex, favsType);
                // The item is looked up again and recorded through FavoriteCall before the dialer
                // opens.
                FavoriteCall.SetFavoriteCallInfo(appdataItem, "EFavoriteCall");

                PhoneCallTask phoneCallTask = new PhoneCallTask();
                if (!string.IsNullOrEmpty(UserCenterDetailDataHandle.app.people))
                {
                    // The contact name is set only when known; otherwise the dialer shows just the
                    // number.
                    phoneCallTask.DisplayName = UserCenterDetailDataHandle.app.people;
                }
                phoneCallTask.PhoneNumber = UserCenterDetailDataHandle.app.phone;
                phoneCallTask.Show();
            }
            SyteNia.Debugs.Print("End:UcPhone_Click");
        }

        /// <summary>
        /// 短信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcSms_Click(object sender, EventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UcSms_Click");
            if (!string.IsNullOrEmpty(UserCenterDetailDataHandle.app.phone))
            {
                SmsComposeTask smsComposeTask = new SmsComposeTask();
                smsComposeTask.To = UserCenterDetailDataHandle.app.phone;
                // The body wraps the title currently in TitlePD, so it depends on Load58 having
                // set it.
                smsComposeTask.Body = "您好，我对您在58同城发布的“";
                smsComposeTask.Body += TitlePD.Text;
                smsComposeTask.Body += "”很感兴趣，是否可以探讨下具体事宜。";
                smsComposeTask.Show();
            }
            SyteNia.Debugs.Print("End:UcSms_Click");
        }



        /// <summary>
        /// 显示地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MapImageTap(object sender, GestureEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:UcMapImageTap");
            var mapImg = sender as Image;
            // Tap feedback is applied before the coordinate check, so it shows even when no map
            // follows.
            Clicks.Effect(mapImg);

            if (!string.IsNullOrEmpty(UserCenterDetailDataHandle.app.longtude) && !string.IsNullOrEmpty(UserCenterDetailDataHandle.app.latitude))
            {
                string loateAdress = string.Empty;
                if (!String.IsNullOrEmpty(UserCenterDetailDataHandle.app.address))
                {
                    // Splits on '|' and '#', drops empty pieces and keeps the last one; e.g.
                    // "a|b#c" yields "c". An address made only of separators leaves the empty
                    // string.
                    String[] split = UserCenterDetailDataHandle.app.address.Split(new Char[] { '|', '#', '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length > 0)
                    {
                        loateAdress = split[split.Length - 1];
                    }

                }
                else
                {
                    // With no address at all, the literal "this" is sent as the place label.
                    loateAdress = "this";
                }

                #region 和UCenterPage统一使用地图传地址等参数
                
                // The coordinates go into the query as they are; only the address is escaped,
                // since it may contain spaces or '&'.
                NavigationService.Navigate(new Uri("/UI/MapView.xaml?longtude=" + UserCenterDetailDataHandle.app.longtude + "&latitude=" + UserCenterDetailDataHandle.app.latitude
                                                    + "&loateAddress="+ Uri.EscapeDataString(loateAdress), UriKind.Relative));
                #endregion
            }
            else
            {
                // Without both coordinates the user gets a message and no navigation happens.
                MessageBox.Show("本帖没有坐标数据");
            }
            SyteNia.Debugs.Print("End:UcMapImageTap");
        }
        #endregion

    }
}
