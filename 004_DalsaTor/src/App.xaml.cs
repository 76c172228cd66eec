/*
 * Sets up the phone application: it builds the root frame, creates the local database if it is
 * missing, loads the database view model and the IM data, and stores the device id and name once,
 * all in the constructor. The lifecycle handlers load the app and IM configuration on a fresh
 * launch, and on activation only when the process was not kept in memory. They save that
 * configuration on closing and on an unhandled exception. The first navigation to "/Splash.xaml"
 * is cancelled and sent to AppConfig.StartPage instead. ViewModel and LoadingView are created on
 * first read, while DatabaseViewModel is only set by the constructor.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;


using DalsaTor.ViewModels;
using SyteNia;
using Files;

namespace DalsaTor
{
    public partial class App : Application
    {
        /// <summary>
        /// 提供对电话应用程序的根框架的轻松访问。
        /// </summary>
        /// <returns>电话应用程序的根框架。</returns>
        public static PhoneApplicationFrame RootFrame { get; private set; }
        
        /// <summary>
        /// Stays null until the ViewModel getter first runs; Application_Activated goes through
        /// that getter, so the model exists before IsDataLoaded is checked.
        /// </summary>
        private static MainViewModel viewModel = null;
        /// <summary>
        /// 提供对应用程序的视图模型的轻松访问。
        /// </summary>
        /// <returns>应用程序的视图模型。</returns>
        public static MainViewModel ViewModel
        {
            get
            {

                // The first read creates the instance and every later read returns that same
                // object.
                if (viewModel == null)
                {
                    viewModel = new MainViewModel();
                }
                return viewModel;
            }
        }

        private static LoadingViewModel _loadingView = null;
        /// <summary>
        /// Uses the same create-on-first-read pattern as ViewModel.
        /// </summary>
        public static LoadingViewModel LoadingView
        {
            get
            {
                if(_loadingView==null)
                {
                    _loadingView = new LoadingViewModel();
                }
                return _loadingView;
            }
        }

        private static DalsaTor.ViewModels.AppDataViewModel databaseViewModel;
        /// <summary>
        /// Has no setter and no lazy creation, so it reads null until the constructor assigns it
        /// after the database check.
        /// </summary>
        public static DalsaTor.ViewModels.AppDataViewModel DatabaseViewModel
        {
            get
            {
                return databaseViewModel;
            }
        }

        /// <summary>
        /// 使用 Silverlight 对象模型初始化手机应用程序对象。
        /// </summary>
        public App()
        {
            // 全局处理未捕获的异常。
            UnhandledException += Application_UnhandledException;

            InitializeComponent();

            // 特定于电话的初始化
            InitializePhoneApplication();

            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = false;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            

            //这里如果数据库没有建好的话就会创建。
            using (SyteNia.AppDataContext appDataContext = new SyteNia.AppDataContext(SyteNia.AppDataContext.DBConnectionString))
            {
                // The database is created only when absent, so stored data survives restarts; this
                // must come before the view model below, which loads its collections from this
                // database.
                if (!appDataContext.DatabaseExists())
                {
                    appDataContext.CreateDatabase();
                }
            }

            databaseViewModel = new AppDataViewModel(SyteNia.AppDataContext.DBConnectionString);

            databaseViewModel.LoadCollectionsFromDatabase();

            //开启消息线程
            IM.Service.Database.SettleIMData.ImSettle = new IM.Service.Database.SettleIMData();
            // The IM data object is kept in a static field on SettleIMData and loaded once here at
            // startup.
            IM.Service.Database.SettleIMData.ImSettle.LoadImData();

            // Runs last in the constructor, after the database and IM data are loaded.
            SaveDeviceInfoForApp();
        }

       
        // 应用程序启动(例如，从“开始”菜单启动)时执行的代码
        // 此代码在重新激活应用程序时不执行
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // A fresh launch always loads both configurations; Application_Activated repeats this
            // only for a process that was not preserved.
            AppConfig.LoadAppConfig();

            AppConfig.LoadIMModuleConfig();
        }

        // 应用程序激活(已启动到前台)时执行的代码
        // 此代码在首次启动应用程序时不执行
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // 确保我们还没有被加载过
            if (!e.IsApplicationInstancePreserved)
            {
                AppConfig.LoadAppConfig();
                AppConfig.LoadIMModuleConfig();
                // Marks the resume as coming from a tombstoned process, and AppExt.ResumeGlobal is
                // called only on this path.
                AppConfig.IsFromTombston = true;
                AppExt.ResumeGlobal();
            }
            // Runs on every activation, preserved or not, and loads data only when the view model
            // reports it has not done so yet.
            if (!ViewModel.IsDataLoaded)
            {
                ViewModel.LoadData();
            }
        }

        // 应用程序停用(发送到后台)时执行的代码
        // 此代码在应用程序关闭时不执行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 应用程序关闭(例如，用户点击“后退”)时执行的代码
        // 此代码在应用程序停用时不执行
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // The app configuration is skipped when IsFromGuild is set, while the IM configuration
            // below is always saved.
            if(!AppConfig.IsFromGuild)
            {
                AppConfig.SaveAppConfig();
            }
            AppExt.PreserveGlobal();

            // Both branches save the IM configuration and differ only in passing the current
            // IMIsHot value.
            if(AppConfig.IMIsHot)
            {
                AppConfig.SaveIMModuleConfig(true);
            }
            else
            {
                AppConfig.SaveIMModuleConfig(false);
            }
        }

        // 导航到失败时执行的代码
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 导航已失败; 中断到调试器
                System.Diagnostics.Debugger.Break();
            }
        }

        // 出现未处理的异常时执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The configuration is saved before the debugger break, the log writes and the message
            // box.
            AppConfig.SaveAppConfig();
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 出现未处理的异常; 中断到调试器
                System.Diagnostics.Debugger.Break();
            }

            //把日志写入文件
           SyteNia.Debugs.WriteInfo();
            SyteNia.Statistic.WriteInfo();

            // The exception message is shown first, followed by a fixed notice that the app must
            // close.
            MessageBox.Show(e.ExceptionObject.Message+"应用出错需要关闭");
        }

        #region 特定于电话的应用程序初始化

        // 避免双重初始化
        private bool phoneApplicationInitialized = false;

        // 请勿向此方法中添加任何其他代码
        private void InitializePhoneApplication()
        {
            // Guards against a second call, which would attach the frame handlers twice.
            if (phoneApplicationInitialized)
                return;

            // 创建框架但先不将它设置为 RootVisual；这允许启动屏幕保持活动状态，直到应用程序准备好呈现。
            RootFrame = new TransitionFrame();
            // RootVisual is set only on the first Navigated event, so the splash screen stays up
            // until the first page has loaded.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航失败
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            //加这个代码过来的目的是为了应用从后台激活的过程有加载界面，以调出最终规定的StartPage
            RootFrame.Navigating += RootFrame_Navigating;

            // 确保尚未初始化
            phoneApplicationInitialized = true;
        }

        // 请勿向此方法中添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 设置根视觉对象以允许应用程序呈现
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 删除此处理程序，因为不再需要它
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// The handler detaches itself first, so only the frame's first navigation is inspected,
        /// whatever its target.
        /// </summary>
        void RootFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            RootFrame.Navigating -= RootFrame_Navigating;
            // Exact string match on the requested URI; any other first page is left to load
            // normally.
            if (e.Uri.ToString() == "/Splash.xaml")
            {
                Uri newuri = new Uri(AppConfig.StartPage, UriKind.Relative); //定制项目将页面写在Start里
                // The new navigation is queued on the dispatcher so it starts after this handler
                // returns and the current one has been cancelled.
                RootFrame.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RootFrame.Navigate(newuri);
                }));
                e.Cancel = true;
            }
        }

        #endregion

        #region 保存设备信息以供使用

        private void SaveDeviceInfoForApp()
        {
            object value = Files.ULFileService.GetValueFromKey("DeviceUniqueId");
            // A "No Text" value is treated as not yet stored, so the id is read from the device
            // only until it has been saved once.
            if ((string)value == "No Text")
            {   
                byte[] devId = DeviceExtendedProperties.GetValue("DeviceUniqueId") as byte[];
                if (devId.Length > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (byte hexDigit in devId)
                    {
                        // Each byte becomes two uppercase hex digits, e.g. bytes 0x0A and 0xFF
                        // give "0AFF".
                        sb.Append(hexDigit.ToString("X2"));
                    }
                    string tmp = sb.ToString();
                    Files.ULFileService.SetKeyValue("DeviceUniqueId", tmp);
                }
            }

            // The device name follows the same store-once rule as the id.
            if ((string)Files.ULFileService.GetValueFromKey("DeviceName") == "No Text")
            {
                string tmp = DeviceExtendedProperties.GetValue("DeviceName") as string;
                Files.ULFileService.SetKeyValue("DeviceName", tmp);
            }

        }

        #endregion
    }
}
