/*
 * Shows the app's about text and opens two web links in the browser. NavigateGoBack is a one-shot
 * flag: Loaded and OnNavigatedTo set it, a link tap clears it while launching the browser, and the
 * back key works only while it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.ComponentModel;

namespace _calnoRia
{
    public partial class AboutPage : DalsaTor.UI.Controls.BasePage
    {
        /// <summary>
        /// True after the page loads or is navigated to; false right after a link has been opened.
        /// </summary>
        public Boolean NavigateGoBack = false;

        public AboutPage()
        {
            InitializeComponent();

            PhonePageExtras(this);

            AboutDisplay();
        }

        private void AboutDisplay()
        {
            SyteNia.Statistic.SetActivePoint("menu_about");
            AboutIntroduction.Text = "    示例网成立于2005年12月12日，总部设在北京，截止至今，示例网已在天津、上海、广州、深圳、武汉、大连、南京等24个城市成立了分公司，目前已经在379个城市开通分站。示例网是中国最大的分类信息网站，本地化、自主且免费、真实高效是示例网的三大特色。其服务覆盖生活的各个领域，提供房屋租售、招聘求职、商家黄页、二手买卖、汽车租售、宠物票务、旅游交友、餐饮娱乐等多种生活信息。 \r\n";
            AboutVersion.Text = "示例网芒果版 \r\n版本号：1.3.0.0 \r\n";
            AboutContact.Text = "客服电话：010-55501234转1000 \r\n";
            AboutContact.Text += "客服邮箱：service@mail.example";

            // The contact labels use += and are appended to any text already there.
            AboutContact1.Text += "官方微博：";
            AboutContact1Btn.Content = "http://weibo.com/exampleapp"; 

            AboutContact2.Text += "wap网址：";
            AboutContact2Btn.Content = "http://wap.example"; 

            AboutContact3.Text +=  "QQ体验群：100000000";

        }
              
        private void AboutContact1Btn_Click(object sender, RoutedEventArgs e)
        {
            // A second tap before the page is navigated to again does nothing, so only one browser
            // task is launched.
            if (NavigateGoBack)
            {
                NavigateGoBack = false;
                WebBrowserTask webtask = new WebBrowserTask();
                webtask.Uri = new Uri("http://weibo.com/exampleapp");
                webtask.Show();
            }
           
        }

        private void AboutContact2Btn_Click(object sender, RoutedEventArgs e)
        {
            if (NavigateGoBack)
            {
                NavigateGoBack = false;
                WebBrowserTask webtask = new WebBrowserTask();
                webtask.Uri = new Uri("http://wap.example");
                webtask.Show();
            }
        }
         
        private void BasePage_Loaded_1(object sender, RoutedEventArgs e)
        {
            this.NavigateGoBack = true;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            this.NavigateGoBack = true;

        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            SyteNia.Debugs.Print("mainPage_OnBackKeyPress");
            // Cancelled by default, so an exception before the check also keeps the user on this
            // page.
            e.Cancel = true;
            try
            {
                if (this.NavigateGoBack)
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                e.Cancel = true;
            }
        }
    }
}
