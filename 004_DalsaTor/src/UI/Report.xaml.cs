/*
 * Lets the user report the listing held in PostDetailLoad.infoDetail, giving a report type, a
 * description of at least 15 characters and an optional contact. In the constructor, Draw looks up
 * the listing's category in Vote.data, records the match position in voteIndex and shows one radio
 * button for each report type. RadioButton_Click stores the tapped type in voteTypesIndex.
 * Submit_Click reads both indexes to choose the vote type id. It shows the progress bar as the
 * in-flight marker and posts the form. OnHandleReceive parses the reply into a result code, then
 * shows a toast or an error on the UI thread and returns to the previous page when done.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DalsaTor.ViewModels;
using Https;
using DalsaTor.UI.Controls;
using SyteNia;
using System.Collections.Generic;

using Files;
using System.Windows.Input;
using Microsoft.Phone.Shell;
using Datas.Static;
using Datas.Common;
using Microsoft.Phone.Controls;

namespace DalsaTor.UI
{
    public partial class Report : BasePage
    {
        /// <summary>
        /// A new instance is created on each accepted submit, with OnHandleReceive attached.
        /// </summary>
        ULHttpModlePost ReportNetMgr = null;
        /// <summary>
        /// A tap on either box sets this flag, and the next root tap clears it without refilling
        /// placeholders.
        /// </summary>
        bool txtOrContact;
        /// <summary>
        /// 举报类型选择索引
        /// </summary>
        int voteIndex = -1;
        /// <summary>
        /// Set from a radio button's Tag and kept between 0 and 3. It defaults to 0, so the first
        /// type is sent if no button is tapped.
        /// </summary>
        int voteTypesIndex = 0;//举报类型索引
        /// <summary>
        /// Lets the first two TextChanged calls on the description box pass without touching the
        /// counter.
        /// </summary>
        public int iInit = 0;
        int iCount = 0;

        public Report()
        {
            InitializeComponent();
            PhonePageExtras(this);
            Loaded += Load;
            // Draw runs in the constructor, before Loaded, and reads PostDetailLoad.infoDetail, so
            // that must already hold the listing being reported.
            Draw();
        }

        /// <summary>
        /// On a match, voteIndex ends as that entry's position in Vote.data, because it starts at
        /// -1 and goes up once per entry before the compare. Submit_Click reads
        /// Vote.data[voteIndex] with it. Without a match it is set back to -1.
        /// </summary>
        void Draw()
        {
            voteIndex = -1;
            // The subcategory id takes priority. When it is set, this block always returns and
            // app.realcate is never looked at.
            if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.subcategory.id))
            {
                foreach (Vote.Data item in Vote.data)
                {
                    voteIndex++;
                    if (item.cateId == PostDetailLoad.infoDetail.subcategory.id)
                    {
                        int typeCount = item.types.Length;
                        // Up to four types get buttons. Counts of 2, 3 and 4 show that many
                        // buttons, and any other count shows only the first. Example: 3 types fill
                        // FirstRR to ThirdRR and leave ForthRR as the markup set it.
                        switch (typeCount)
                        {
                            case 2:
                                FirstRR.Content = item.types[0].content;
                                SecondRR.Content = item.types[1].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 3:
                                FirstRR.Content = item.types[0].content;                                
                                SecondRR.Content = item.types[1].content;
                                ThirdRR.Content = item.types[2].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                ThirdRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 4:                             
                                FirstRR.Content = item.types[0].content;                                
                                SecondRR.Content = item.types[1].content;
                                ThirdRR.Content = item.types[2].content;
                                ForthRR.Content = item.types[3].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                ThirdRR.Visibility = System.Windows.Visibility.Visible;
                                ForthRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 1:
                            default: 
                                FirstRR.Content = item.types[0].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                break;

                        }
                        return;
                    }
                }
                voteIndex = -1;
                return;
            }

            // Reached only when the subcategory id is empty. voteIndex is still -1 here, so the
            // per-entry counting works the same way as above.
            if (!string.IsNullOrEmpty(PostDetailLoad.infoDetail.app.realcate))
            {
                foreach (Vote.Data item in Vote.data)
                {
                    voteIndex++;
                    if (item.cateId == PostDetailLoad.infoDetail.app.realcate)
                    {
                        // The same mapping from type count to visible buttons as in the
                        // subcategory branch.
                        int typeCount = item.types.Length;
                        switch (typeCount)
                        {
                            case 2:                                
                                FirstRR.Content = item.types[0].content;
                                SecondRR.Content = item.types[1].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 3:
                                FirstRR.Content = item.types[0].content;
                                SecondRR.Content = item.types[1].content;
                                ThirdRR.Content = item.types[2].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                ThirdRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 4:
                                FirstRR.Content = item.types[0].content;
                                SecondRR.Content = item.types[1].content;
                                ThirdRR.Content = item.types[2].content;
                                ForthRR.Content = item.types[3].content;
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                SecondRR.Visibility = System.Windows.Visibility.Visible;
                                ThirdRR.Visibility = System.Windows.Visibility.Visible;
                                ForthRR.Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 1:
                            default:
                                FirstRR.Content = item.types[0].content;                                
                                FirstRR.Visibility = System.Windows.Visibility.Visible;
                                break;

                        }
                        return;
                    }
                }
                voteIndex = -1;
            }
        }


        void Load(object sender, RoutedEventArgs e)
        {
            Loaded -= Load;
            // When this page was opened from the login page, that entry is removed from the back
            // stack so Back skips the login.
            if (IsComeFrom("/UI/Login.xaml"))
            {
                App.RootFrame.RemoveBackEntry();
            }

            // Placeholders are set on every load. This page does not save or restore typed text
            // across deactivation.
            ReportDetail.Text = "请输入至少15个字的描述";
            ReportContact.Text = "联系方式（手机、QQ或邮箱）";
            GestureListener contactlistener = GestureService.GetGestureListener(ReportContact);
            contactlistener.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(contactlistener_Tap);
            GestureListener rootlistener = GestureService.GetGestureListener(LayoutRoot);
            rootlistener.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(rootlistener_Tap);
        }

        private void ReportDetail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbtext = sender as TextBox;
            iCount = tbtext.Text.Length;
            // The first two calls only move iInit from 0 to 1 and then to 2; the counter label is
            // left alone.
            if (0 == iInit)
            {
                iInit = 1;
                return;
            }
            if (1 == iInit)
            {
                iInit = 2;
                return;
            }
            // Up to and including 500 characters, only the counter changes, and the placeholder
            // reads as 0/500. Example: 120 characters show 120/500.
            if (iCount <= 500)
            {
                if (0 == string.Compare(tbtext.Text, "请输入至少15个字的描述"))
                {
                    ReportWordCount.Text = "0/500";
                }
                else
                {
                    ReportWordCount.Text = iCount.ToString();
                    ReportWordCount.Text += "/500";
                }
            }
            else if (iCount > 500)
            {                
                // Longer text is cut to its first 500 characters with the caret at the end. The
                // counter label is not written during this call.
                ReportDetail.Text = tbtext.Text.Substring(0, 500);
                ReportDetail.SelectionStart = 500;
            }
        }

        private void ReportContact_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbtext = sender as TextBox;
            iCount = tbtext.Text.Length;
            // The contact box is capped at 25 characters, and the caret moves to the end of the
            // kept text.
            if (iCount > 25)
            {
                ReportContact.Text = tbtext.Text.Substring(0, 25);
                ReportContact.SelectionStart = 25;
            }
        }

        private void Border_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Focuses the description box and clears it only if it shows the placeholder or is
            // empty.
            ReportDetail.Focus();
            txtOrContact = true;
            if (0 == string.Compare("请输入至少15个字的描述", ReportDetail.Text) || string.IsNullOrEmpty(ReportDetail.Text))
            {
                ReportDetail.Text = "";
            }
        }

        void rootlistener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // Refills empty or whitespace-only boxes with their placeholders, unless a box tap
            // just set the flag. In that case the flag is only cleared.
            if (!txtOrContact)
            {
                if (string.IsNullOrEmpty(ReportDetail.Text) || string.IsNullOrWhiteSpace(ReportDetail.Text))
                {
                    ReportDetail.Text = "请输入至少15个字的描述";
                }
                if (string.IsNullOrEmpty(ReportContact.Text) || string.IsNullOrWhiteSpace(ReportContact.Text))
                {
                    ReportContact.Text = "联系方式（手机、QQ或邮箱）";
                }
            }
            else
            {
                txtOrContact = false;
            }
        }

        void contactlistener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // Clears the contact placeholder on tap. Text the user typed is kept.
            txtOrContact = true;
            if (0 == string.Compare("联系方式（手机、QQ或邮箱）", ReportContact.Text) || string.IsNullOrEmpty(ReportContact.Text))
            {
                ReportContact.Text = "";
            }
        }

        /// <summary>
        /// 类型选择的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton selectR = sender as RadioButton;
            // The button's Tag string becomes the type index. Example: Tag "2" makes Submit_Click
            // send types[2] of the matched entry. Any value outside 0 to 3 falls back to 0.
            voteTypesIndex = int.Parse(selectR.Tag as string);
            if (voteTypesIndex > 3 || voteTypesIndex < 0)
            {
                voteTypesIndex = 0;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            Debugs.Print("Begin:Filter_OnKeyDown");
            // Enter submits the form, passing null for both arguments, which Submit_Click does not
            // read.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                Submit_Click(null, null);
            }
            Debugs.Print("End:Filter_OnKeyDown");

        }

        private void Submit_Click(object sender, EventArgs e)
        {
            // The in-flight check comes before validation here, so no message appears while a
            // request is pending.
            if (ReportProgressBar.Visibility == System.Windows.Visibility.Visible)
            {
                return;
            }
            if (string.IsNullOrEmpty(ReportDetail.Text) || (0 == string.Compare("请输入至少15个字的描述", ReportDetail.Text)) || string.IsNullOrWhiteSpace(ReportDetail.Text))
            {
                MessageBox.Show("请填写举报理由!");
                return;
            }
            // Length counts every character, spaces included. Example: a 14-character description
            // is refused even if it is not blank.
            if (ReportDetail.Text.Length < 15)
            {
                MessageBox.Show("请填写详细情况，至少输入15个汉字！");
                return;
            }
            // Moves focus to the page and off the text boxes before the request starts.
            this.Focus();
            ReportProgressBar.Visibility = System.Windows.Visibility.Visible;
            // The form combines the listing's category directory name and id, the current city,
            // the user id, the description and the chosen vote type.
            Dictionary<string, object> Inputs = new Dictionary<string, object>();
            //infoCateID 类目id 
            Inputs.Add("infoCateID", PostDetailLoad.infoDetail.subcategory.dirName);

            //contenthtml  内容 
            Inputs.Add("content", ReportDetail.Text);

            //infoCityID 城市id 
            Inputs.Add("infoCityID", TCityIndexData.currentCityData.dirname);

            //infoID 信息id 
            Inputs.Add("infoID", PostDetailLoad.infoDetail.list.UniqueId);

            Inputs.Add("userID", AppConfig.UserId);

            // A listing whose category has no vote entry is sent without a vote type; a null
            // value is left out of the request.
            string voteType = voteIndex < 0 ? null : Vote.data[voteIndex].types[voteTypesIndex].id;
            Inputs.Add("voteTypeId", voteType);

            //phone 举报人手机号 
            if (0 == string.Compare(ReportContact.Text, "联系方式（手机、QQ或邮箱）"))
            {
                Inputs.Add("phone", "");
            }
            else
            {
                Inputs.Add("phone", ReportContact.Text);
            }

            ReportNetMgr = new ULHttpModlePost();
            // The handler is attached before Construct is given the request id, URL and inputs.
            ReportNetMgr.ReceiveEvent += OnHandleReceive;
            ReportNetMgr.Construct(HttpPostRequestId.EReport, "http://api.classifieds.example/api/info/vote/", Inputs, null);
        }


        public void OnHandleReceive(object sender, ULHttpPostCompleteEventArgs e)
        {
            // Stays -1 when no reply body arrives. The dispatched code treats that the same as a
            // failed report.
            int ret = -1;
            if (null != e.StrReceivedData)
            {
                // Parsing runs on the calling thread before the UI work is queued, and the lambda
                // only reads the result.
                ret = ULJsonParser.ParseReport(e.StrReceivedData);
            }              
            Dispatcher.BeginInvoke(() =>
            {
                if (e.ErrorCode == WebExceptionStatus.Success)
                {
                    // A code of 0 means the report was accepted and 1 means it had already been
                    // made. Both hide the bar and show a toast that calls GotoNext.
                    if (ret == 0)
                    {
                        ReportProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                        Messages(MessageBoxs.Style.Toast, string.Format("举报成功，我们会尽快进行核实！"), GotoNext);

                    }
                    else if (ret == 1)
                    {
                        ReportProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                        Messages(MessageBoxs.Style.Toast, string.Format("您已经举报过了！"), GotoNext);
                    }
                    else
                    {
                        // Any other code, including -1, shows a failure toast with no callback.
                        // The page stays open, and with the bar hidden a new submit is accepted.
                        ReportProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                        Messages(MessageBoxs.Style.Toast, string.Format("举报失败,请重新提交试试！"));
                    }
                }
                else
                {
                    ReportProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                    // A network failure shows an OK-only box, and closing it goes back if there is
                    // an earlier page.
                    MessageBoxResult result = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                    if (result == MessageBoxResult.OK && NavigationService.CanGoBack)
                    {
                        NavigationService.GoBack();
                    }
                }
            });
        }

        /// <summary>
        /// The toast's bool is ignored. This only goes back when there is a page to return to.
        /// </summary>
        private void GotoNext(bool ret)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }
}
