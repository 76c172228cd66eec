/*
 * Builds the detail page for a single post and handles its taps and application-bar buttons. The
 * first Loaded event calls Load58, which creates a PostDetailLoad with Draw as its callback and
 * sets the favorite icon. Draw reads the static PostDetailLoad.infoDetail and picList and fills
 * the page: keyword/value rows, separators, an expand link, notes, thumbnails that download one by
 * one, and the application bar. The handlers read the same static data. TitlePD.Tag holds the
 * string "true" while another task or page has been launched, which blocks further taps and the
 * back key; OnNavigatedTo sets it back to "false".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using System.Collections.ObjectModel;
using System.Device.Location;
using SyteNia;
using DalsaTor.ViewModels;
using System.Windows.Media.Imaging;
using DalsaTor.UI.Controls;
using DalsaTor.Common;
using System.ComponentModel;

namespace DalsaTor.UI
{
    public partial class PostDetail : BasePage
    {
        /// <summary>
        /// The expandable description row's value TextBlock, set by DrawListCommon and rewritten by
        /// ContentReloaded. If several rows carry ValueWholePD, this holds the last one.
        /// </summary>
        private TextBlock description;
        /// <summary>
        /// Second TextBlock for the extended content. It is created only when the post has
        /// contentExt, so ContentReloaded uses it only under that same condition.
        /// </summary>
        private TextBlock descriptionExt;
        /// <summary>
        /// The expand/collapse link built by DrawListHyperlink. Its current text ("展开全部" or "收起")
        /// is the only record of whether the description is expanded.
        /// </summary>
        private HyperlinkButton hyperblink;
        /// <summary>
        /// Arrow image next to the expand link, swapped between unfold.png and fold.png by
        /// ContentReloaded.
        /// </summary>
        private Image HyperlinkImage;
        /// <summary>
        /// Makes sure Load58 runs only on the first Loaded event, not each time the page is shown
        /// again.
        /// </summary>
        public bool IsFirstIn = true;
        /// <summary>
        /// Set to false by Draw when loading fails with no network. The phone, SMS and report
        /// handlers then do nothing.
        /// </summary>
        public bool IsPDNetOk = true;

        /// <summary>
        /// Wires up the page. All data loading waits until the Loaded event.
        /// </summary>
        public PostDetail()
        {
            Debugs.Print("Begin:PostDetail");
            InitializeComponent();

            // Page-level setup from BasePage. It runs after InitializeComponent so the named
            // controls already exist.
            PhonePageExtras(this);

            this.Loaded += new RoutedEventHandler(PostDetail_Loaded);
            Debugs.Print("End:PostDetail");
        }


    //Event
        private void PostDetail_Loaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:PostDetail_Loaded");
            // Removing the handler works even with a new delegate instance, because delegates
            // compare equal when they share the target and method. Later Loaded events, such as
            // those when the page is shown again, do not reach this method.
            this.Loaded -= new RoutedEventHandler(PostDetail_Loaded);
            if (IsFirstIn)
            {
                Load58();
                IsFirstIn = false;
            }

        }
    //Override

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Clears the "task launched" flag each time the page is navigated to. This lets SMS,
            // map and report work again after returning, and lets the back key work again.
            base.OnNavigatedTo(e);
            TitlePD.Tag = "false";
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
        }
    //Load
        /// <summary>
        /// 3.2.1.200 加载 用户详细信息数据底层类
        /// </summary>
        private void Load58()
        {
            Debugs.Print("Begin:PostDetail_Load58");
            PostDetailLoad pdl = new PostDetailLoad(this.Draw);
            if (App.DatabaseViewModel.ThisInfoIsExist(PostDetailLoad.infoDetail.list.UniqueId))
            {
                FavsPD.Source = new BitmapImage(new Uri("/Images/unfavs.png", UriKind.Relative));
            }
            else
            {
                FavsPD.Source = new BitmapImage(new Uri("/Images/favs.png", UriKind.Relative));
            }
            Debugs.Print("End:PostDetail_Load58");
        }
    //Draw
        /// <summary>
        /// 3.2.1.210 Draw 用户详细信息数据底层类
        /// </summary>
        private void Draw(ObservableCollection<PostDetailData> dataList, bool isNetok)
        {
            Debugs.Print("Begin:PostDetail_Draw");
            //关闭进度条            
            CloseProgress();
            //绘制title
            TitlePD.Text = PostDetailLoad.infoDetail.app.title;   
            // The date, view count, rows, images and application bar are drawn only when rows came
            // back. The title is set in both cases.
            if (dataList.Count > 0)
            {
                //绘制下边title
                PublishDatePL.Text = PostDetailLoad.infoDetail.app.publishDate;
                // The view count is joined with a fixed suffix, e.g. 35 becomes "35人浏览".
                BrowseCountPL.Text = PostDetailLoad.infoDetail.app.browseCount + "人浏览";
                LinePL.Visibility = System.Windows.Visibility.Visible;
                //绘制图片
                DrawList(dataList);
                DrawImage();
                PostListData listEntry = PostDetailLoad.infoDetail.list;
                // Swaps the cached list entry's unread marker to read.png, so the list page shows
                // this post as read.
                listEntry.UnreadPL = new BitmapImage(new Uri("/Images/read.png", UriKind.Relative));
                // DrawIMBar must run first. It may remove button 0, and DrawAnonymousAppBar picks
                // its button indexes from the buttons that remain.
                DrawIMBar();
                DrawAnonymousAppBar(); 
                this.ApplicationBar.IsVisible = true;
            }
            else
            {
                Tips.Visibility = System.Windows.Visibility.Visible;
                if (!isNetok)
                {
                    // Blocks all touches on the page while the error box is up and after it
                    // closes.
                    LayoutRoot.IsHitTestVisible = false; //不可点
                    IsPDNetOk = false;
                    MessageBoxResult mbr = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                    // Goes back only when the user pressed OK and there is a page to return to.
                    // Otherwise the locked page stays on screen.
                    if ((System.Windows.MessageBoxResult.OK == mbr) && this.NavigationService.CanGoBack)
                    {
                        this.NavigationService.GoBack();
                    }
                }
            }
            Debugs.Print("End:PostDetail_Draw");
        }

        /// <summary>
        /// 3.2.1.220 用来检查当前详细页面是否正在加载
        /// </summary>
        private bool GetProgressState()
        {
            Debugs.Print("Begin:Detail_GetProgressState");
            if (Progress.Visibility == System.Windows.Visibility.Visible)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 3.2.1.220 Close Progressbar
        /// </summary>
        private void CloseProgress()
        {
            Progress.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// 3.2.2.000 DetailListData_Draw 采用Draw思想实现详细列表页面的绘制
        /// </summary>
        private void DrawListCommon(PostDetailData dataList)
        {
            Debugs.Print("Begin:DrawListCommon");
            //
            // 3.2.2.100 关键字：
            TextBlock key = new TextBlock()
            {
                Margin = new Thickness(0, 5, 10, 0),
                Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)), //黑字
                FontSize = 20,
                Text = dataList.KeyPD,
            };
            //
            // 3.2.2.200 WrapPanel实际大小为480，减去左右边距28得到按钮能使用的宽度452，再减去按钮自身宽度，再减去10的金宇
            double tbsize = ListWrapPanelPD.Width - key.ActualWidth - 20;
            int leftvalue = 0;//有可能关键字是字母或者数字之类的，此时需要调整值
            // When the keyword measures no width, the value widens by 10 and moves 8 to the left
            // to fill the gap.
            if (key.ActualWidth <= 0)
            {
                tbsize += 10;
                leftvalue = -8;
            }
            // 3.2.2.210 值：
            TextBlock value = new TextBlock()
            {
                Margin = new Thickness(leftvalue, 5, 0, 0),
                Width = tbsize,
                Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)), //黑字
                FontSize = 20,
                Text = dataList.ValuePD,
                TextWrapping = TextWrapping.Wrap
            };
            // A flag in the row data switches the value text to orange.
            if (dataList.ValueForegroundPD)
            {
                value.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 137, 21)); //橙色
            }
            // The row carrying ValueWholePD is the expandable description. Its TextBlock is kept
            // in the description field so ContentReloaded can swap between short and full text.
            if (!string.IsNullOrEmpty(dataList.ValueWholePD))
            {
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.contentExt))
                {
                    descriptionExt = new TextBlock()
                    {
                        Margin = new Thickness(leftvalue, 5, 0, 0),
                        Width = tbsize,
                        Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)), //黑字
                        FontSize = 20,
                        TextWrapping = TextWrapping.Wrap
                    };
                }
                description = value;
            }
            //
            // 3.2.2.220 地图：
            Image map;
            GestureListener glMap;
            double mapLeftMargin = 0;
            // Only visible map icons are positioned. Keyword and value text are measured together,
            // and the space left after that text plus 34 becomes a negative left margin that pulls
            // the icon back toward the text.
            if (dataList.MapImage == System.Windows.Visibility.Visible)
            {
                string tempstr = dataList.KeyPD + dataList.ValuePD;
                TextBlock temptb = new TextBlock()
                {
                    Text = tempstr,
                    FontSize = value.FontSize,
                };
                //
                double temptbsize = ListWrapPanelPD.Width - temptb.ActualWidth - 24 - 10; //24 = 8+16
                //
                if (temptbsize < 74)
                {
                    mapLeftMargin = -50;
                }
                else
                {
                    mapLeftMargin = 0 - temptbsize;
                }
            }
            map = new Image()
            {
                Margin = new Thickness(mapLeftMargin, 5, 0, 0),
                Width = 26, Height = 21,
                Source = new BitmapImage(new Uri("/Images/map.png", UriKind.Relative)),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Visibility = dataList.MapImage
            };
            // The tap handler is attached only to a visible icon. The collapsed icon is still
            // added to the row.
            if (map.Visibility == System.Windows.Visibility.Visible)
            {
                glMap = GestureService.GetGestureListener(map);
                glMap.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(MapImageTap);
            }
            //
            // 3.2.2.310 端： Begins
            HyperlinkButton hb = new HyperlinkButton()
            {
                Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 161)), //蓝字
                FontSize = 20,
                Content = dataList.ValueWithLinkPD,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // Tapping the link starts the same call flow as the phone button, with the same
            // guards.
            hb.Click += new RoutedEventHandler(PhoneHyperLink);
            //
            StackPanel sp = new StackPanel()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 3)
            };
            sp.Children.Add(key);
            //
            // 3.2.2.320 内容：
            if (string.IsNullOrEmpty(hb.Content as string))
            {
                // Value and extended text are stacked vertically in their own panel. In the
                // horizontal row they would sit side by side.
                if (!string.IsNullOrEmpty(dataList.ValueWholePD) && descriptionExt != null)
                {
                    StackPanel spdes = new StackPanel() //内容共用展开收起问题，需要另外单开Panel
                    {
                        Orientation = System.Windows.Controls.Orientation.Vertical,
                        Margin = new Thickness(0, 0, 0, 3)
                    };
                    spdes.Children.Add(value);
                    spdes.Children.Add(descriptionExt);
                    sp.Children.Add(spdes);
                }
                else
                {
                    sp.Children.Add(value);
                }
            }
            else
            {
                // The link is wrapped in a Border of the same width the value text would have had,
                // keeping the map icon's position the same.
                Border bd0 = new Border();
                bd0.Margin = new Thickness(0, 0, 0, 0);
                bd0.Width = tbsize;

                bd0.Child = hb;
                sp.Children.Add(bd0);
            }
            //
            // 3.2.2.330 （装载关键字与内容） 与 地图：
            sp.Children.Add(map);
            //
            ListWrapPanelPD.Children.Add(sp);
            Debugs.Print("End:DrawListCommon");
        }

        /// <summary>
        /// 3.2.3.000 分割线制作
        /// </summary>
        private void DrawListLine(PostDetailData dataList)
        {
            Debugs.Print("Begin:DrawListLine");
            //
            // 3.2.3.100 分割线：
            Line ld = new Line()
            {
                Margin = new Thickness(-6, 0, 0, 0),
                X1 = 0, Y1 = 0,
                X2 = 450, Y2 = 0,
                Width = 430, Height = 2,
                Stroke = new SolidColorBrush(Color.FromArgb(255, 223, 225, 228)),
                StrokeThickness = 2,
                HorizontalAlignment = HorizontalAlignment.Center,
                Visibility = dataList.LinePD,
            };
            ListWrapPanelPD.Children.Add(ld);
            Debugs.Print("End:DrawListLine");
        }            

        /// <summary>
        /// 3.2.3.000 展开详细制作
        /// </summary>
        private void DrawListHyperlink(PostDetailData dataList)
        {
            Debugs.Print("Begin:DrawListHyperlink");
            if(dataList.LinkisVisiblePD == System.Windows.Visibility.Visible)
            {
                Border bd0 = new Border();
                bd0.Margin = new Thickness(0, 0, 0, 0);
                bd0.Width = 110;

                //
                // 3.2.3.100 展开详细：
                HyperlinkButton hyperlink = new HyperlinkButton()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    FontSize = 20,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 161)), // 蓝字
                    Content = dataList.LinkContentPD,
                    Visibility = dataList.LinkisVisiblePD,
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                //
                // 3.2.3.200 加向下箭头：
                HyperlinkImage = new Image()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Width = 35, Height = 30,
                    Source = new BitmapImage(new Uri("/Images/unfold.png", UriKind.Relative)), //向下
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                //
                // 3.2.3.300 Stack：
                StackPanel sphb = new StackPanel()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    Margin = new Thickness(260, 0, 0, 10),
                    Width = 160
                };
                sphb.Children.Add(bd0);
                //
                bd0.Child = hyperlink;
                //
                sphb.Children.Add(HyperlinkImage); //管理这两个id // 3.2.3.200
                //
                hyperblink = hyperlink;
                hyperlink.Click += new RoutedEventHandler(ContentReloaded);
                HyperlinkImage.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(this.HyperlinkImage_Tap);
                //
                ListWrapPanelPD.Children.Add(sphb);
            }
            Debugs.Print("End:DrawListHyperlink");
        }
        /// <summary>
        /// 3.2.3.000 便条制作
        /// </summary>
        private void DrawListNote(PostDetailData dataList)
        {
            Debugs.Print("Begin:DrawListNote");
            if (dataList.NotePD == System.Windows.Visibility.Visible)
            {
                String notes = dataList.NotesPD;
                //
                // 3.2.4.100 便条标题：
                TextBlock title = new TextBlock()
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 137, 21)), // 橙字
                    FontSize = 20,
                    Text = "示例网温馨提示",
                    HorizontalAlignment = HorizontalAlignment.Center,
                };
                //
                // 3.2.4.200 便条内容：
                TextBlock tips = new TextBlock()
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55)), // 黑字
                    FontSize = 16, 
                    LineHeight = 26,
                    Text = notes,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    TextWrapping = TextWrapping.Wrap
                };
                //
                // 3.2.4.300 整体：
                StackPanel sptips = new StackPanel()
                {
                    Margin = new Thickness(0, 13, 0, 10),
                    Orientation = System.Windows.Controls.Orientation.Vertical,
                };
                Border bd0 = new Border();
                bd0.Margin = new Thickness(0, 15, 0, 10);
                bd0.Width = 420;
                bd0.BorderThickness = new Thickness(2);
                bd0.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 223, 225, 228));
                // Repeats the row's visibility on the border, which is always Visible inside this
                // branch.
                bd0.Visibility = dataList.NotePD;

                //
                sptips.Children.Add(title);
                sptips.Children.Add(tips);
                //            
                bd0.Child = sptips;
                //
                ListWrapPanelPD.Children.Add(bd0);
            }
            Debugs.Print("End:DrawListNote");
        }

        /// <summary>
        /// 3.2.0.000 DetailListData_Draw 采用Draw思想实现详细列表页面的绘制
        /// </summary>
        private void DrawList(ObservableCollection<PostDetailData> dataList)
        {
            Debugs.Print("Begin:DrawList");
            for (int i = 0; i < dataList.Count; ++i)
            {
                DrawListCommon(dataList[i]); //左边关键字，右边内容
                DrawListLine(dataList[i]); //自定义分割线
                DrawListHyperlink(dataList[i]); //展开收起详细
                DrawListNote(dataList[i]);
            }
            Debugs.Print("End:DrawList");
        }

        /// <summary>
        /// 绘画Im底部图标
        /// </summary>
        private void DrawIMBar()
        {
            if (PostDetailLoad.infoDetail.users.isonline == "1")
            {
                ((ApplicationBarIconButton)this.ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/IM/bangbang-icon.png", UriKind.Relative);
            }
            else if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.users.userid) && long.Parse(PostDetailLoad.infoDetail.users.userid) > 1)
            {
                ((ApplicationBarIconButton)this.ApplicationBar.Buttons[0]).IconUri = new Uri("/Images/IM/bangbang-icon-offline.png", UriKind.Relative);
            }
            else
            {
                this.ApplicationBar.Buttons.RemoveAt(0);
            }
            
        }
        /// <summary>
        /// 3.2.0.200 DrawAnonymousAppBar 匿名AppBar
        /// </summary>
        private void DrawAnonymousAppBar()
        {
            // Indexes here refer to the buttons left by DrawIMBar. With chat kept, the anonymous
            // branch disables chat and call. With chat removed, it disables call and SMS.
            if (string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.phone) && PostDetailLoad.infoDetail.app.people == "匿名用户")
            {
                if (this.ApplicationBar.Buttons[0] != null)
                {
                    ((ApplicationBarIconButton)this.ApplicationBar.Buttons[0]).IsEnabled = false;
                }
                if (this.ApplicationBar.Buttons[1] != null)
                {
                    ((ApplicationBarIconButton)this.ApplicationBar.Buttons[1]).IsEnabled = false;
                }
            }
            else if (string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.phone))
            {
                // Call and SMS are the last two buttons, whether or not chat was removed.
                int callIndex = this.ApplicationBar.Buttons.Count - 2;
                if (this.ApplicationBar.Buttons[callIndex] != null)
                {
                    ((ApplicationBarIconButton)this.ApplicationBar.Buttons[callIndex]).IsEnabled = false;
                }
                if (this.ApplicationBar.Buttons[callIndex + 1] != null)
                {
                    ((ApplicationBarIconButton)this.ApplicationBar.Buttons[callIndex + 1]).IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// 3.2.8 标题 - 详细页面 - 绘画详细中的图片部份
        /// </summary>
        private void DrawImage()
        {
            Debugs.Print("Begin:DrawImage");
            for (int j = 0; j < PostDetailLoad.picList.Count; ++j)
            {
                Image image = new Image()
                {
                    Source = new BitmapImage(new Uri("/Images/default_listicon.png", UriKind.Relative)),
                    Tag = j
                };
                //
                SetImage(j);
                //
                Border bd0 = new Border();
                
                bd0.Width = 160;
                bd0.Height = 120;
                bd0.Margin = new Thickness(0, 0, 12, 0);
                bd0.BorderThickness = new Thickness(2);
                bd0.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 182, 192, 201));

                bd0.Child = image;
                //            
                ImageWrapPanelPD.Children.Add(bd0);
                //添加事件
                GestureListener rightflip = GestureService.GetGestureListener(bd0);
                // The tap is attached to the border, which is why DetailImageTap reads the Image
                // through bd.Child.
                rightflip.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(this.DetailImageTap);
            }
            Debugs.Print("End:DrawImage");
        }

        /// <summary>
        /// 3.2.8 设置图片
        /// </summary>
        /// <param name="index"></param>
        private void SetImage(int index)
        {
            Debugs.Print("Begin:SetImage");
            string iosurl = PostDetailLoad.picList[index];
            ImageView.SetDefaultPicturesList(true,index);
            WebClient wc = new WebClient();
            
            try
            {
                wc.OpenReadAsync(new System.Uri(iosurl), index);
                wc.OpenReadCompleted += new OpenReadCompletedEventHandler(OpenReadCompleted);
            }
            catch (Exception ex)
            {
                String str = ex.Message;
            }
            Debugs.Print("End:SetImage");
        }

        /// <summary>
        /// 3.2.8 设置图片 - OpenReadCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Debugs.Print("Begin:PostDetail_OpenReadCompleted");
            try
            {
                if (!e.Result.Equals(null))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.SetSource(e.Result);
                    // The picture is read in by now, so its stream is closed.
                    e.Result.Close();
                    int curimageindex = (int)e.UserState;
                    ImageView.SetDefaultPicturesList(false, curimageindex);
                    // The index from user state doubles as the child position in ImageWrapPanelPD,
                    // which matches the order DrawImage used.
                    Border bd = ImageWrapPanelPD.Children[curimageindex] as Border;
                    Image image = bd.Child as Image;
                    image.Source = bi;
                }
            }
            catch (Exception ex)
            {
                String str = "postdetailimage" + ex.Message;
            }
            Debugs.Print("End:PostDetail_OpenReadCompleted");
        }

        #region 端

        /// <summary>
        /// 点击图片，查看大图
        /// </summary>
        private void DetailImageTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            Debugs.Print("Begin:DetailImageTap");
            if (GetProgressState())
            {
                return;
            }
            Statistic.SetActivePoint("detail_poto");
            Border bd = sender as Border;
            Image image = bd.Child as Image;
            if (image != null && image.Tag != null)
            {
                string indexcurstr = image.Tag.ToString();
                int indexcur = int.Parse(indexcurstr);
                if (indexcur < 0)
                {
                    indexcur = 0;
                }
                ImageView.SetPicturesList(PostDetailLoad.picList);
                this.NavigationService.Navigate(new System.Uri("/UI/ImageView.xaml?index=" + indexcur, System.UriKind.Relative));
            }
            Debugs.Print("End:DetailImageTap");
        }

        /// <summary>
        /// The arrow image does the same as the link. ContentReloaded ignores its arguments, so
        /// nulls are passed.
        /// </summary>
        private void HyperlinkImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ContentReloaded(null, null);
        }

        /// <summary>
        /// 链接重载点击事件
        /// </summary>
        private void ContentReloaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:ContentReloaded");
            HyperlinkButton expandLink = this.hyperblink;
            if (string.Compare(expandLink.Content.ToString(), "展开全部") == 0)
            {
                expandLink.Content = "收起";
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.contentExt))
                {
                    description.Text = PostDetailLoad.infoDetail.app.content;
                    descriptionExt.Text = PostDetailLoad.infoDetail.app.contentExt;
                } 
                else
                {
                    description.Text = PostDetailLoad.infoDetail.app.content;
                }
                HyperlinkImage.Source = new BitmapImage(new Uri("/Images/fold.png", UriKind.Relative));
            }
            else
            {
                expandLink.Content = "展开全部";
                string content = PostDetailLoad.infoDetail.app.content;
                string str = SyteNia.Strings.PerfectExt(content,20,430,2);
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.contentExt))
                {
                    // descriptionExt exists only when contentExt does, so this check also guards
                    // against a null field.
                    descriptionExt.Text = "";
                } 
                description.Text = str;
                HyperlinkImage.Source = new BitmapImage(new Uri("/Images/unfold.png", UriKind.Relative));
            }
            Debugs.Print("End:ContentReloaded");
        }

        /// <summary>
        /// 超级链接打电话
        /// </summary>
        private void PhoneHyperLink(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:PhoneHyperLink");
            Phone_Click(null,null);
            Debugs.Print("End:PhoneHyperLink");
        }  
        #endregion
  
        #region Click

        /// <summary>
        /// Opens chat when the IM user name is set, and the login page otherwise. Both URLs carry
        /// imori=PostDetail in the query.
        /// </summary>
        private void IM_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Files.AppConfig.IMUserName))
            {
                this.NavigationService.Navigate(new System.Uri("/UI/IMChatPage.xaml?imori=PostDetail", System.UriKind.Relative));
            } else
            {
                this.NavigationService.Navigate(new System.Uri("/UI/Login.xaml?imori=PostDetail", System.UriKind.Relative));
            }
        }
        /// <summary>
        /// 电话
        /// </summary>
        private void Phone_Click(object sender, EventArgs e)
        {
            Debugs.Print("Begin:Phone_Click");
            if (!IsPDNetOk)
            {
                return;
            }
            if (GetProgressState() || TitlePD.Tag as string == "true")
            {
                return;
            }
            //统计--客户端拨打详细页面电话按钮
            Statistic.SetActivePoint("detail_dial");
            if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.phone))
            {
                // Called before the dialer is shown and only when a phone number exists.
                PostDetailDataHandle.SetCallContent();
                //
                PhoneCallTask phoneCallTask = new PhoneCallTask();
                // The contact name is set only when present; the dialer still shows the number
                // either way.
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.people))
                {
                    phoneCallTask.DisplayName = PostDetailLoad.infoDetail.app.people;
                }
                phoneCallTask.PhoneNumber = PostDetailLoad.infoDetail.app.phone;
                phoneCallTask.Show();
            }
            Debugs.Print("End:Phone_Click");
        }
        /// <summary>
        /// 短信
        /// </summary>
        private void Sms_Click(object sender, EventArgs e)
        {
            Debugs.Print("Begin:Sms_Click");
            if (!IsPDNetOk)
            {
                return;
            }
            if (GetProgressState() || TitlePD.Tag == "true")
            {
                return;
            }
            Statistic.SetActivePoint("detail_message");
            if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.phone))
            {
                TitlePD.Tag = "true";
                SmsComposeTask sms = new SmsComposeTask();
                sms.To = PostDetailLoad.infoDetail.app.phone;
                sms.Body = "您好，我对您在示例网发布的“";
                sms.Body += PostDetailLoad.infoDetail.app.title;
                sms.Body += "”很感兴趣，是否可以探讨下具体事宜。";
                sms.Show();
            }
            Debugs.Print("End:Sms_Click");
        }
        /// <summary>
        /// 链接事件，在地图上标出位置
        /// </summary>
        private void MapImageTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            Debugs.Print("Begin:MapImageTap");
            if (GetProgressState() || TitlePD.Tag == "true")
            {
                return;
            }
            Statistic.SetActivePoint("detail_map");
            //
            Image imagemap = sender as Image;
            Clicks.Effect(imagemap);
            //
            if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.longtude) && !string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.latitude))
            {
                TitlePD.Tag = "true";
                string address = string.Empty;
                if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.address))
                {
                    // Splits the address on '|' and '#', drops empty parts and keeps the last one.
                    // For example, "A|B#C" yields "C". An address made only of separators leaves
                    // it as an empty string.
                    string[] addr = PostDetailLoad.infoDetail.app.address.Split(new char[] { '|', '#', '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (addr.Length > 0)
                    {
                        address = addr[addr.Length - 1];
                    }
                }
                else
                {
                    address = "this";
                }
                // The address is escaped because it may contain characters that are not allowed in
                // a query string.
                this.NavigationService.Navigate(new System.Uri("/UI/MapView.xaml?longtude=" + PostDetailLoad.infoDetail.app.longtude + "&latitude=" + PostDetailLoad.infoDetail.app.latitude + "&loateAddress=" + Uri.EscapeDataString(address), System.UriKind.Relative));
            }
            else
            {
                MessageBox.Show("本帖没有坐标数据");
            }
            Debugs.Print("End:MapImageTap");
        }
        /// <summary>
        /// 举报
        /// </summary>
        private void Report_Click(object sender, EventArgs e)
        {
            Debugs.Print("Begin:Report_Click");
            if (!IsPDNetOk)
            {
                return;
            }
            if (GetProgressState() || TitlePD.Tag == "true")
            {
                return;
            }
            Statistic.SetActivePoint(PointName.report);
            if (!string.IsNullOrEmpty(Files.AppConfig.UserId))
            {
                TitlePD.Tag = "true";
                this.NavigationService.Navigate(new System.Uri("/UI/Report.xaml", System.UriKind.Relative));
            }
            else
            {
                MessageBoxResult result =
                    MessageBox.Show("需要登录才能举报！",
                    "", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    TitlePD.Tag = "true";
                    GotoLoginBeforeReport(true);
                }
            }
        }
        /// <summary>
        /// 跳转登录
        /// </summary>
        /// <param name="ret"></param>
        private void GotoLoginBeforeReport(bool ret)
        {
            this.NavigationService.Navigate(new System.Uri("/UI/Login.xaml", System.UriKind.Relative));
        }
        /// <summary>
        /// 收藏
        /// </summary>
        private void Favoritys_Click(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Debugs.Print("Begin:Favoritys_Click");
            if (GetProgressState())
            {
                return;
            }
            //统计--客户端收藏详细页面按钮
            Statistic.SetActivePoint("detail_collect");
            Image imagemap = sender as Image;
            Clicks.Effect(imagemap);
            //向数据库中写数据
            bool IsAddSuccess = PostDetailDataHandle.SetFavoriteContent();
            if (IsAddSuccess)
            {
                Messages(MessageBoxs.Style.Toast, "收藏成功");
                FavsPD.Source = new BitmapImage(new Uri("/Images/unfavs.png", UriKind.Relative));
            }
            else
            {
                Messages(MessageBoxs.Style.Toast, "收藏已取消");
                FavsPD.Source = new BitmapImage(new Uri("/Images/favs.png", UriKind.Relative));
            }
            Debugs.Print("End:Favoritys_Click");
        }
        #endregion
        /// <summary>
        /// back
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Debugs.Print("Begin:postdetail_OnBackKeyPress");
            if (TitlePD.Tag == "true")
            {
                e.Cancel = true;
            }
        }
    }
}
