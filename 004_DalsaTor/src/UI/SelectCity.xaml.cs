/*
 * Lets the user pick a city, either from a province list or from the tile showing the city that
 * location lookup found, and then fetches that city's area data before leaving the page. Picking a
 * city calls DownloadArea, which starts an HTTP GET through CityNetMgr, starts a DispatcherTimer
 * that cancels the request if it runs too long, and locks the page behind a progress bar.
 * OnHandleReceive handles the reply. On success it parses and stores the area data, saves the city
 * and navigates. On failure or cancel it restores the saved city name and unlocks the page. The
 * fields CityNetMgr, _cityData, IsConnectingState, theCurCityName and timer are shared state
 * across one request. When AppConfig.IsFromGuild is set, drawing waits for a location-consent
 * dialog in the Loaded handler; otherwise the constructor draws at once.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using SyteNia;
using DalsaTor.UI.Controls;
using DalsaTor.ViewModels;
using Datas.Common;
using Files;
using Https;
using Microsoft.Phone.Controls;
using Microsoft.Devices;


namespace DalsaTor.UI
{
    public partial class SelectCity : BasePage
    {
        /// <summary>
        /// Replaced by every DownloadArea call, so the timer and the back key can only cancel the
        /// most recent request.
        /// </summary>
        private ULHttpModleGet CityNetMgr = null;
     
        /// <summary>
        /// True from DownloadArea until HideProgressBar. The back key reads it to choose between
        /// cancelling the request and leaving the page.
        /// </summary>
        public bool IsConnectingState = false;
        /// <summary>
        /// Set to the picked city's name when a request starts, and reset from the saved
        /// "CurCityName" key when a request fails or is cancelled. OnNavigatedFrom hands it to
        /// MainPage.
        /// </summary>
        public string theCurCityName = "";
        /// <summary>
        /// Private copy of the city being downloaded. OnHandleReceive takes dirname and name from
        /// it, so the reply is always applied to the latest pick.
        /// </summary>
        private TCityIndexData _cityData = null;

        public DispatcherTimer timer = null;
        /// <summary>
        /// Set to true when TimerProc fires while a request object exists.
        /// </summary>
        public bool IsTimerOut = false;
        
        /// <summary>
        /// Draw runs here only for the normal flow. In the guide flow it waits for the consent
        /// answer in SelectCityLoaded, because Draw reads AppConfig.IsLocationOn.
        /// </summary>
        public SelectCity()
        {
            Debugs.Print("Begin:SelectCity");
            InitializeComponent();
            PhonePageExtras(this);

            Loaded += SelectCityLoaded; 

            if (Files.AppConfig.IsFromGuild == false)
            {
                Draw();
            }
            if (Files.AppConfig.IsFromGuild == true &&
                App.RootFrame.BackStack.Count() > 0) 
            {
               // The count is taken once before the loop because each RemoveBackEntry call shrinks
               // BackStack by one. This leaves the journal empty, so CanGoBack is false on this
               // page.
               int backEntryCount =  App.RootFrame.BackStack.Count();
               for (int i = 0; i < backEntryCount; i++)
               {
                   App.RootFrame.RemoveBackEntry();
               }
            }

            Debugs.Print("End:SelectCity");
        }

        private void SelectCityLoaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:SelectCityLoaded");
            // Unsubscribing means the consent dialog appears only on the first load, even if
            // Loaded fires again when the page is returned to.
            this.Loaded -= SelectCityLoaded;

            if (Files.AppConfig.IsFromGuild == true)
            {
                MessageBoxResult result = MessageBox.Show(
                                        "• 确定允许“城市助手”获取并使用您的位置信息吗？\n• 共享此信息有助于城市助手为您提供更精准的服务，我们不会使用此信息识别您的身份或与您联系，亦不会泄露您的隐私\n                                          \n                                          \n                                          \n                                          \n",
                                        "", MessageBoxButton.OKCancel);
                // Either answer stores the choice and then draws the page; only IsLocationOn
                // differs between the two branches.
                if (result == MessageBoxResult.OK)
                {
                    Files.AppConfig.IsLocationOn = true;
                    Draw();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    Files.AppConfig.IsLocationOn = false;
                    Draw();
                }
            }
        }

        private void Draw()
        {
            Debugs.Print("Begin:SelectCity_Draw");
            // The static panel is assigned before CitysDataHandle is constructed, and DownloadArea
            // is passed to it as the pick callback.
            CitysDataHandle.wrapPanel = cityPanel;

            new CitysDataHandle(this.DownloadArea);
            // With IsLocationOn off, Location starts no lookup and never calls back, so the
            // title set below stays.
            new Location(this.LocateCallback);

            // With location on, the title shows the in-progress text and the spinner starts;
            // LocateCallback later replaces the title and stops the spinner.
            if (Files.AppConfig.IsLocationOn == false)
            {
                LocationTitle.Text = "定位不可用";
                LocCityBorder.Background = new SolidColorBrush(Color.FromArgb(255, 175, 176, 176));
            }
            else
            {
                LocationTitle.Text = "定位中...";
                ImageRotate.Initial(LocationImage);
            }

            // Draw runs once per page instance, either from the constructor or from the Loaded
            // handler that unsubscribes itself, so this handler is attached only once.
            CityProvinceList.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(CityProvinceList_Tap);
            
            Debugs.Print("End:SelectCity_Draw");
        }
  
        /// <summary>
        /// Shares its logic with CityProvinceList_Tap. Entries with a null or empty dirname start
        /// no download.
        /// </summary>
        private void CityProvinceList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:CityProvinceList_SelectionChanged");
            
            TCityIndexData citydata = CityProvinceList.SelectedItem as TCityIndexData;
            if (citydata != null && !String.IsNullOrEmpty(citydata.dirname)) 
            {
                TCityIndexData.SetCurrentCityData(citydata);
                DownloadArea(citydata);
            }
            Debugs.Print("End:CityProvinceList_SelectionChanged");
        }
        
        private void CityProvinceList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Debugs.Print("Begin:CityProvinceList_Tap");
            // A tap also fires for the item that is already selected, which SelectionChanged does
            // not report, so tapping the same city again retries the download.
            TCityIndexData citydata = CityProvinceList.SelectedItem as TCityIndexData;
            if (citydata != null && !String.IsNullOrEmpty(citydata.dirname))
            {
                TCityIndexData.SetCurrentCityData(citydata);
                DownloadArea(citydata);
                
            }
            Debugs.Print("End:CityProvinceList_Tap");
 
        }
        
        private void LocCityBorder_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Debugs.Print("Begin:LocCityBorder_Tap");
            
            // With location off, the tile ignores taps.
            if (Files.AppConfig.IsLocationOn == false)
            {
                return;
            }

            // Dispatches on the title text LocateCallback or Draw set, so these literals must
            // match those assignments exactly. While a lookup is running the tap is ignored, after
            // a failure it starts a new lookup, and any other text picks the located city.
            switch (LocationTitle.Text)
            {
                case "定位中...":
                    {
                        break;
                    }
                case "定位失败，请重试":
                    {
                        LocationTitle.Text = "定位中...";
                        new Location(this.LocateCallback);
                        break;
                    }
                default:
                    {
                        // The located city is found by the directory name stored under
                        // "RealCityDirName". If no city comes back, or its dirname is empty,
                        // nothing happens.
                        string strCityDirName = ULFileService.GetValueFromKey("RealCityDirName") as string;

                        TCityIndexData citydata = CitysByProvince.GetCity(strCityDirName);
                        if (citydata != null && !String.IsNullOrEmpty(citydata.dirname))
                        {
                            TCityIndexData.SetCurrentCityData(citydata);
                            DownloadArea(citydata);
                        }
                        break;
                    }
            }
           
            Debugs.Print("End:LocCityBorder_Tap");
        }
        /// <summary>
        /// Builds the request URL as a fixed prefix, then the city's dirname, then "/?timstamp="
        /// and a fresh timestamp, so two requests for the same city get different URLs.
        /// </summary>
        public void DownloadArea(TCityIndexData cityData)
        {
            Debugs.Print("Begin:DownloadArea");

            CityNetMgr = new ULHttpModleGet();

            string RequestStr = "http://api.citylife.example/api/info/city/1/0.9.9.9/";
            RequestStr += cityData.dirname;
            RequestStr += "/";
            RequestStr += "?timstamp=";
            RequestStr += Pages<string>.GetTimeStamp();

            // The handler is attached before the timer and progress bar start. It is attached to a
            // new CityNetMgr each time, so an earlier request object keeps only its own
            // subscription.
            CityNetMgr.Construct(RequestId.EAreaVersionCheck , RequestStr);
            CityNetMgr._httpDataReceiveEvent += OnHandleReceive;
            // The timer runs for ConstantData.iTimerOutSecond seconds; if it fires first,
            // TimerProc cancels the request.
            StartNetTimer(Datas.Static.ConstantData.iTimerOutSecond);
            ShowProgressBar();
            
            IsConnectingState = true;
            
            // The list item is copied before theCurCityName is read from the copy, so the name
            // shown to MainPage is the name of the city being fetched.
            CopyTempData(cityData);
            theCurCityName = _cityData.name;
            Debugs.Print("End:DownloadArea");
        }
        /// <summary>
        /// Handles three outcomes: success, cancellation (from the timer or the back key) and any
        /// other network error. All UI work is posted through Dispatcher.BeginInvoke.
        /// </summary>
        public void OnHandleReceive(Object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:SelectCity_OnHandleReceive");
            
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Stopping the DispatcherTimer is posted to the dispatcher because the timer
                // belongs to the UI thread.
                CloseNetTimer();
            }));

            if (WebExceptionStatus.Success == e.ErrorCode)
            {
                if (e.RequestIndex == RequestId.EAreaVersionCheck && (null != e.StrReceivedData))
                {
                    // A success reply for this request id with data is parsed against the dirname
                    // of the city copied in DownloadArea.
                    if (true == HandleAreaContent(e.StrReceivedData , _cityData.dirname))
                    {
                        // The city config and its name are saved before navigation is queued.
                        ULFileService.WriteConfigFile(_cityData);
                        ULFileService.SetKeyValue("CurCityName", _cityData.name);
                        Dispatcher.BeginInvoke(() =>
                        {
                            // In the guide flow the back stack was emptied, so the page moves
                            // forward to MainPage. Otherwise it returns to the page that opened
                            // it, and OnNavigatedFrom passes theCurCityName if that page is
                            // MainPage.
                            if (Files.AppConfig.IsFromGuild == true)
                            {
                                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                if (NavigationService.CanGoBack == true)
                                {
                                    NavigationService.GoBack();
                                }
                            }
                        });
                    }
                    else
                    {
                        // The city picked for this download is dropped, and the page takes input
                        // again.
                        Files.ULFileService.ReadConfigFile();
                        theCurCityName = ULFileService.GetValueFromKey("CurCityName") as string;
                        Dispatcher.BeginInvoke(() =>
                        {
                            HideProgressBar();
                        });
                    }
                }
            }
            else if (e.ErrorCode == WebExceptionStatus.RequestCanceled)
            {
                // Restores the last saved city name, so a cancelled pick does not reach MainPage.
                Files.ULFileService.ReadConfigFile();
                theCurCityName = Files.ULFileService.GetValueFromKey("CurCityName") as string;
                // A cancel by the timer leaves the page waiting otherwise; after a cancel by the
                // back key the bar is already hidden.
                Dispatcher.BeginInvoke(() =>
                {
                    HideProgressBar();
                });
            }
            else //网络连接出现错误
            {
                // Restores the saved name, then shows the error dialog. Exceptions thrown while
                // showing the dialog are swallowed inside the posted action.
                Files.ULFileService.ReadConfigFile();
                theCurCityName = Files.ULFileService.GetValueFromKey("CurCityName") as string;

                Dispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        HideProgressBar();
                        MessageBoxResult result = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                        if (result == MessageBoxResult.OK)
                        {
                            // GotoNext leaves the page only outside the guide flow, so a guide
                            // user stays and can pick again.
                            GotoNext();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    
                });
            }

            Debugs.Print("End:SelectCity_OnHandleReceive");
        }
        /// <summary>
        /// Returns false for a null dirname or a reply the parser cannot turn into data; any parsed
        /// reply returns true.
        /// </summary>
        private bool HandleAreaContent(string str, string cityDirName)
        {
            if (cityDirName == null)
            {
                return false;
            }

            ULJsonParser parser = new ULJsonParser();

            TJsonData data = parser.Parse(str, ParseType.AreaType);
            if (data != null)
            {
                TArea areaData = data.GetAreaData();
                if(areaData.tresult.ver.CompareTo("0.9.9.9") > 0)
                {
                  ULFileService.writeAreaFile(str, cityDirName);
                }
                
                Files.AppConfig.IsFirstInScene = false;
                return true;
              
            }
            return false;
        }

        /// <summary>
        /// Builds a separate TCityIndexData from fresh string copies of all seven fields.
        /// String.Copy throws ArgumentNullException on a null argument, so every one of these
        /// fields must be non-null.
        /// </summary>
        private void CopyTempData(TCityIndexData cityData)
        {
            _cityData = new TCityIndexData();
            _cityData.dirname = String.Copy(cityData.dirname);
            _cityData.hot = String.Copy(cityData.hot);
            _cityData.id = String.Copy(cityData.id);
            _cityData.name = String.Copy(cityData.name);
            _cityData.proid = String.Copy(cityData.proid);
            _cityData.sort = String.Copy(cityData.sort);
            _cityData.tuan = String.Copy(cityData.tuan);
 
        }

        /// <summary>
        /// In the guide flow the page stays put, because there is no entry to go back to.
        /// </summary>
        private void GotoNext()
        {
            if (Files.AppConfig.IsFromGuild == true)
            {
                return;
            }
            if (NavigationService.CanGoBack == true)
            {
                NavigationService.GoBack();
                //未发生跳转的情况下，GoBack会导致错误，所以此处限制一下界面要能回退
            }

        }

        /// <summary>
        /// Disabling hit testing on LayoutRoot blocks any new pick or tap while a request is
        /// running.
        /// </summary>
        public void ShowProgressBar()
        {
            downloadProgressBar.Visibility = Visibility.Visible;
            LayoutRoot.IsHitTestVisible = false;
        }

        /// <summary>
        /// This is the only place IsConnectingState is cleared, so every path that ends a request
        /// goes through here to re-enable the page.
        /// </summary>
        public void HideProgressBar()
        {
            downloadProgressBar.Visibility = Visibility.Collapsed;
            IsConnectingState = false;
            LayoutRoot.IsHitTestVisible = true;
        }

     
        /// <summary>
        /// Reads the result from the "RealCityName" key rather than from the callback arguments.
        /// The literal "No Text" marks a failed lookup and switches the title to the retry text
        /// that LocCityBorder_Tap matches.
        /// </summary>
        private void LocateCallback(Object sender, bool ret)
        {
            Debugs.Print("Begin:LocateCallback");
          
            string locateCity = Files.ULFileService.GetValueFromKey("RealCityName") as string;

            Dispatcher.BeginInvoke(() =>
                {
                    // The title is written on the dispatcher, and the spinner stops in both cases.
                    if (LocationTitle != null)
                    {
                        if (locateCity == "No Text")
                        {
                            LocationTitle.Text = "定位失败，请重试";
                        }
                        else
                        {
                            LocationTitle.Text = "已定位城市，";
                            LocationTitle.Text += locateCity;
                        }
                    }
                    ImageRotate.Closes();
                }
                );

            Debugs.Print("End:LocateCallback");
        }
	
	
        /// <summary>
        /// Flips the pivot between its two items once a clockwise 180-degree rotation of cityImage
        /// completes. The transition is stopped before the index changes.
        /// </summary>
        private void cityImage_Click(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:cityImage_Click");

            var transitionElement = new RotateTransition
            {
                Mode = RotateTransitionMode.In180Clockwise
            };

            // The index toggles 0 to 1 and 1 to 0, because (1 + 1) % 2 = 0.
            var transition = transitionElement.GetTransition(cityImage);
            transition.Completed += delegate
            {
                transition.Stop();
                // SelectedIndex in the source control is exclusive 0 or 1.
                this.cityPivot.SelectedIndex = (this.cityPivot.SelectedIndex + 1) % 2;
            };
            transition.Begin();
            Debugs.Print("End:cityImage_Click");
        }

        /// <summary>
        /// Mirrors cityImage_Click for the way back, rotating MoreCity counterclockwise before
        /// toggling the pivot.
        /// </summary>
        private void GoBack_Click(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:GoBack_Click");
           
            var transitionElement = new RotateTransition
            {
                Mode = RotateTransitionMode.Out180Counterclockwise
            };

            var transition = transitionElement.GetTransition(MoreCity);
            transition.Completed += delegate
            {
                transition.Stop();
                // SelectedIndex in the source control is exclusive 0 or 1.
                this.cityPivot.SelectedIndex = (this.cityPivot.SelectedIndex + 1) % 2;
            };
            transition.Begin();
            Debugs.Print("End:GoBack_Click");
        }

        private void PageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:PageSelectionChanged");

            // Assumes the sender is a Pivot whose selected item is a PivotItem with a header.
            Pivot pivot = sender as Pivot;

            string curHeader = ((pivot.SelectedItem as PivotItem).Header).ToString();
            int compareValue = curHeader.CompareTo("热门城市");
                        
            Debugs.Print("End:PageSelectionChanged");
        }


        /// <summary>
        /// Cancel starts as true, so the page stays unless a later branch clears it. While a
        /// request is running, the back key cancels it, restores the saved name and unlocks the
        /// page without leaving. Otherwise both branches let the navigation proceed, and any
        /// exception keeps the page.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Debugs.Print("Begin:SelectCity_OnBackKeyPress");
            e.Cancel = true;
            try
            {
                if (IsConnectingState == true)
                {
                    // Cancelling also leads OnHandleReceive into its cancel branch, which hides
                    // the progress bar a second time.
                    CityNetMgr.CancelHttpRequest();
                    Files.ULFileService.ReadConfigFile();
                    theCurCityName = Files.ULFileService.GetValueFromKey("CurCityName") as string;

                    HideProgressBar();
                }
                else
                {
                    if (Files.AppConfig.IsFirstInApp == true && Files.AppConfig.IsFirstInScene == true && Files.AppConfig.IsFromGuild == true)
                    {

                        e.Cancel = false;

                    }
                    else
                    {
                        e.Cancel = false;
                    }
                }
            }
            catch (Exception exception)
            {
                string strMsg = exception.Message;
                e.Cancel = true;
            }
            Debugs.Print("End:SelectCity_OnBackKeyPress");
        }

        /// <summary>
        /// Remembers which selector opened its group view, so the close animation can later close
        /// that same view; it is set to null after closing.
        /// </summary>
        private LongListSelector currentSelector = new LongListSelector();

        /// <summary>
        /// Swivels each group tile in by animating its Border's projection about the X axis. Items
        /// without a generated container or a Border child are skipped.
        /// </summary>
        private void LongListSelector_GroupViewOpened(object sender, GroupViewOpenedEventArgs e)
        {
            currentSelector = sender as LongListSelector;

            IEasingFunction easingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
            Storyboard _swivelHide = new Storyboard();
            var itemsControl = e.ItemsControl;
            foreach (var item in itemsControl.Items)
            {
                var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                if (container != null)
                {
                    var child = VisualTreeHelper.GetChild(container, 0) as Border;
                    if (child != null)
                    {
                        //rotateX

                        var itemOpacityAnimation = new DoubleAnimationUsingKeyFrames();
                        // The tilt goes from -60 degrees at 0 ms to 0 degrees at 85 ms with a
                        // quadratic ease-out.
                        var frame1 = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(0), Value = -60, EasingFunction = easingFunction };
                        var frame2 = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(85), Value = 0, EasingFunction = easingFunction };
                        itemOpacityAnimation.KeyFrames.Add(frame1);
                        itemOpacityAnimation.KeyFrames.Add(frame2);

                        Storyboard.SetTargetProperty(itemOpacityAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                        Storyboard.SetTarget(itemOpacityAnimation, child.Projection);
                        _swivelHide.Children.Add(itemOpacityAnimation);
                    }
                }
            }
            _swivelHide.Begin();
        }

        private void LongListSelector_GroupViewClosing(object sender, GroupViewClosingEventArgs e)
        {
                // The close is cancelled so that the swivel-out animation can play first;
                // _swivelHide_Completed then closes the group view for real.
                e.Cancel = true;

                if (e.SelectedGroup != null)
                {
                    // The list scrolls to the chosen group while the group view is still covering
                    // it.
                    currentSelector.ScrollToGroup(e.SelectedGroup);
                }

                Dispatcher.BeginInvoke(() =>
                {
                    IEasingFunction easingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
                    Storyboard _swivelHide = new Storyboard();
                    var itemsControl = e.ItemsControl;
                    foreach (var item in itemsControl.Items)
                    {
                        var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                        if (container != null)
                        {
                            var child = VisualTreeHelper.GetChild(container, 0) as Border;
                            if (child != null)
                            {
                                //rotateX

                                var itemOpacityAnimation = new DoubleAnimationUsingKeyFrames();
                                var frame1 = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(0), Value = 0, EasingFunction = easingFunction };
                                // The tilt goes from 0 to 90 degrees over 125 ms, which leaves the
                                // tiles edge-on and invisible before the view closes.
                                var frame2 = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(125), Value = 90, EasingFunction = easingFunction };
                                itemOpacityAnimation.KeyFrames.Add(frame1);
                                itemOpacityAnimation.KeyFrames.Add(frame2);

                                Storyboard.SetTargetProperty(itemOpacityAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                                Storyboard.SetTarget(itemOpacityAnimation, child.Projection);
                                _swivelHide.Children.Add(itemOpacityAnimation);
                            }
                        }
                    }
                    _swivelHide.Completed += _swivelHide_Completed;
                    _swivelHide.Begin();

                });
            
        }

        /// <summary>
        /// Closes the remembered group view and clears the reference, so a second completion does
        /// nothing.
        /// </summary>
        void _swivelHide_Completed(object sender, EventArgs e)
        {

            if (currentSelector != null)
            {
                currentSelector.CloseGroupView();
                currentSelector = null;
            }

        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            if (e != null)
            {
                if (e.Content != null)
                {
                    // The city name is handed over only outside the guide flow and only when the
                    // destination is MainPage.
                    if (e.Content is MainPage && Files.AppConfig.IsFromGuild == false)
                    {
                        MainPage mainpage = e.Content as MainPage;
                        mainpage.theCurCityName = this.theCurCityName;
                    }

                }
            }
        }



        /// <summary>
        /// Converts seconds to ticks: 20 seconds gives 20 × 10,000,000 = 200,000,000 ticks. A new
        /// timer object is created on each call.
        /// </summary>
        public void StartNetTimer(int dueTime)
        {
            timer = new DispatcherTimer();
            timer.Tick += TimerProc;
            timer.Interval = new System.TimeSpan(System.TimeSpan.TicksPerSecond * dueTime); ;
            timer.Start();
        }

        /// <summary>
        /// 停止计时器
        /// </summary>
        public void CloseNetTimer()
        {
            // Needs StartNetTimer to have run first. If TimerProc has already stopped the timer,
            // nothing happens here.
            if (timer.IsEnabled == true)
            {
                timer.Tick -= TimerProc;
                timer.Stop();
            }
        }

        /// <summary>
        /// Fires at most once per request: it cancels the HTTP request, then detaches itself and
        /// stops its own timer.
        /// </summary>
        private void TimerProc(object sender, EventArgs e)
        {
            DispatcherTimer dt = sender as DispatcherTimer;
            if (CityNetMgr != null)
            {
                IsTimerOut = true;
                CityNetMgr.CancelHttpRequest();
            }
            if (dt.IsEnabled == true)
            {
                dt.Tick -= TimerProc;
                dt.Stop();
            }
            
        }
    

    }
}
