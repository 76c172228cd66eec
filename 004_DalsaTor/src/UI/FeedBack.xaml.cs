/*
 * Runs the feedback form: a content box and a contact box that show placeholder prompts while
 * empty, and a submit action that posts the text to a server. FeedBackPage_Loaded fills in the
 * placeholders, unless OnActivated has just restored saved text, and attaches the tap listeners.
 * Tapping a box clears its placeholder, and tapping elsewhere puts placeholders back into empty
 * boxes. The txtOrContact flag lets the first root tap after a box tap be skipped.
 * ApplicationBarIconButton_Click uses the visible progress bar as the marker for a request in
 * flight, and OnHandleReceive hides the bar on the UI thread before leaving the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DalsaTor.ViewModels;
using Https;
using SyteNia;
using System.Collections.Generic;
using DalsaTor.UI.Controls;
using Microsoft.Phone.Controls;
using Datas.Common;
using System.Net;

namespace DalsaTor.UI
{
    public partial class FeedBack : BasePage
    {
        /// <summary>
        /// The content placeholder. Every emptiness check compares against this exact text, so a
        /// box that still shows it counts as unfilled, and editing the text here changes all of
        /// those checks.
        /// </summary>
        private const string defaultTxt = "您反馈的问题和建议，将是我们进步的动力！";
        private const string defaultContact = "联系方式（手机、QQ或邮箱）";
        /// <summary>
        /// A new instance is created on each submit that passes validation, and OnHandleReceive is
        /// attached to that instance only.
        /// </summary>
        ULHttpModlePost FeedBackNetMgr = null;
        /// <summary>
        /// A tap on either box sets this flag. The next root tap clears it and skips restoring
        /// placeholders.
        /// </summary>
        bool txtOrContact;
        int iCount = 0;
        /// <summary>
        /// Counts the first two TextChanged calls on the content box, moving from 0 to 1 to 2. The
        /// counter label is only written once this reaches 2. The value is saved and restored with
        /// the tombstone.
        /// </summary>
        public int iInit = 0;
        public FeedBack()
        {
            InitializeComponent();
            PhonePageExtras(this);
            Loaded += FeedBackPage_Loaded;
        }

        /// <summary>
        /// One instance is reused on every deactivation. OnDeactivated overwrites all of its fields
        /// before storing it.
        /// </summary>
        FeedbackTombstone fbackTombStoneObject = new FeedbackTombstone();

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);   
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Set by OnActivated when saved state is read back. FeedBackPage_Loaded reads it once and
        /// clears it, so the restored text is not overwritten by the placeholders.
        /// </summary>
        bool IsFromTombston = false;

        protected override void OnActivated(IDictionary<string, object> state)
        {
            // Reads the page State under the same key that OnDeactivated writes. If the cast or
            // any assignment throws, the error is dropped and IsFromTombston stays false, so the
            // page loads with placeholders instead.
            if (State.ContainsKey("TombFeedBackKey"))
            {
                try
                {
                    FeedbackTombstone tmbObject = (FeedbackTombstone)State["TombFeedBackKey"];
                    iCount = tmbObject.iCount;
                    iInit = tmbObject.iInit;
                    feedbackContact.Text = tmbObject.strContact;
                    feedbackTxt.Text = tmbObject.strContent;
                    txtOrContact = tmbObject.txtOrContact;
                    IsFromTombston = true;
                }
                catch
                {

                }
            }
        }

        protected override void OnDeactivated(IDictionary<string, object> state)
        {
            fbackTombStoneObject.iCount = iCount;
            fbackTombStoneObject.iInit = iInit;
            fbackTombStoneObject.strContact = feedbackContact.Text;
            fbackTombStoneObject.strContent = feedbackTxt.Text;
            fbackTombStoneObject.txtOrContact = txtOrContact;
            // Putting the object in State makes it available to OnActivated when the page is
            // brought back.
            State["TombFeedBackKey"] = fbackTombStoneObject;
        }

        void FeedBackPage_Loaded(object sender,RoutedEventArgs e)
        {
            // Unhooked at once, so the placeholders and tap listeners below are set up a single
            // time even if Loaded fires again.
            Loaded -= FeedBackPage_Loaded;
            Statistic.SetActivePoint("menu_feedback");
            if (IsFromTombston)
            {
                IsFromTombston = false;
            }
            else
            {
                feedbackTxt.Text = defaultTxt;
                feedbackContact.Text = defaultContact;
            }
            // GestureService listeners: the one on the contact box clears its placeholder, and the
            // one on LayoutRoot refills empty boxes.
            GestureListener contactlistener = GestureService.GetGestureListener(feedbackContact);
            contactlistener.Tap +=new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(contactlistener_Tap);
            GestureListener rootlistener = GestureService.GetGestureListener(LayoutRoot);
            rootlistener.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(rootlistener_Tap);
        }

        void rootlistener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // Placeholders are refilled only when no box tap has set the flag. Otherwise the flag
            // is consumed and nothing else changes, so one root tap right after a box tap keeps
            // that box empty for typing.
            if (!txtOrContact)
            {
                if (string.IsNullOrEmpty(feedbackTxt.Text) || string.IsNullOrWhiteSpace(feedbackTxt.Text))
                {
                    feedbackTxt.Text = defaultTxt;
                }
                if (string.IsNullOrEmpty(feedbackContact.Text) || string.IsNullOrWhiteSpace(feedbackContact.Text))
                {
                    feedbackContact.Text = defaultContact;
                }
            }
            else
            {
                txtOrContact = false;
            }
        }

        private void Border_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Gives focus to the content box. The box is cleared only if it shows the placeholder
            // or is empty, so text the user typed is kept.
            feedbackTxt.Focus();
            txtOrContact = true;
            if(0 == string.Compare(defaultTxt,feedbackTxt.Text) || string.IsNullOrEmpty(feedbackTxt.Text))
            {
                feedbackTxt.Text = "";
            }
        }

        void contactlistener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            txtOrContact = true;
            if (0 == string.Compare(defaultContact, feedbackContact.Text) || string.IsNullOrEmpty(feedbackContact.Text))
            {
                feedbackContact.Text = "";
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Content that is empty, whitespace only or still the placeholder is refused with a
            // message, before any request state changes.
            if (string.IsNullOrEmpty(feedbackTxt.Text) || 0 == string.Compare(defaultTxt, feedbackTxt.Text) || string.IsNullOrWhiteSpace(feedbackTxt.Text))
            {
                MessageBox.Show("请填写您的意见！");
                return;
            }
            // A visible bar means a request is still waiting, so repeated taps or Enter presses
            // send nothing more.
            if (FeedbackProgressBar.Visibility == Visibility.Visible)
            {
                return;
            }
            
            //收集意见反馈
            Statistic.SetActivePoint("feedback_start");

            FeedbackProgressBar.Visibility = Visibility.Visible;
            Dictionary<string, object> Inputs = new Dictionary<string, object>();
            //content 反馈内容 
            Inputs.Add("content", feedbackTxt.Text);

            //mobile 手机号码 
            if (0 == string.Compare(feedbackContact.Text, defaultContact))
            {
                Inputs.Add("mobile", " ");
            }
            else
            {
                Inputs.Add("mobile", feedbackContact.Text);
            }

            FeedBackNetMgr = new ULHttpModlePost();
            string requestUrl = "http://api.classifieds.example/api/user/leaveword/";

            // The handler is attached before Construct is given the request id, URL and inputs.
            FeedBackNetMgr.ReceiveEvent += OnHandleReceive;
            FeedBackNetMgr.Construct(HttpPostRequestId.EFeedBackReq, requestUrl, Inputs, null);
        }

        public void OnHandleReceive(object sender,ULHttpPostCompleteEventArgs e)
        {
            // Only the error code decides the outcome; the reply body is not read.
            if (e.ErrorCode == WebExceptionStatus.Success)
            {
                // Recorded only when the request went through.
                Statistic.SetActivePoint("feedback_success");
                // BeginInvoke queues the work on the page's dispatcher, where the progress bar,
                // message box and navigation are handled.
                Dispatcher.BeginInvoke(() =>
                {
                    FeedbackProgressBar.Visibility = Visibility.Collapsed;
                    MessageBox.Show("提交成功");
                    // If there is no earlier page, the user stays on this form after the success
                    // message.
                    if (NavigationService.CanGoBack)
                    {
                        NavigationService.GoBack();
                    }
                });
                
            }
            else
            {
                //网络异常,应该给予提示
                Dispatcher.BeginInvoke(() =>
                {
                    // Hidden first, so a later submit is not taken as one still in flight.
                    FeedbackProgressBar.Visibility = Visibility.Collapsed;
                    // The box offers only OK, so closing it normally takes the user back a page
                    // instead of leaving the form open for a retry.
                    MessageBoxResult result = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                    if (result == MessageBoxResult.OK && NavigationService.CanGoBack)
                    {
                        NavigationService.GoBack();
                    }
                });
            }
        }

        private void feedbackTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbtext = sender as TextBox;
            // iCount is updated on every call, including the two calls that return early.
            iCount = tbtext.Text.Length;
            try
            {
                if (0 == iInit)
                {
                    iInit = 1;
                    return;
                }
                else if (1 == iInit)
                {
                    iInit = 2;
                    return;
                }
                else
                {
                    if (iCount < 500)
                    {
                        // The placeholder reads as 0/500, since it is not user text. Example: 37
                        // typed characters show 37/500.
                        if (0 == string.Compare(tbtext.Text, defaultTxt))
                        {
                            textBlock3.Text = "0/500";
                        }
                        else
                        {
                            textBlock3.Text = iCount.ToString();
                            textBlock3.Text += "/500";
                        }
                    }
                    else if (iCount == 500)
                    {
                        textBlock3.Text = "500/500";
                        // At exactly 500 the same text is written back and the caret is placed at
                        // position 500, the end.
                        feedbackTxt.Text = string.Copy(tbtext.Text);
                        feedbackTxt.SelectionStart = 500;
                    }
                    else if (iCount > 500)
                    {
                        // Any text longer than 500 is cut to its first 500 characters. Example:
                        // pasting 520 characters keeps the first 500.
                        textBlock3.Text = "500/500";
                        feedbackTxt.Text = tbtext.Text.Substring(0, 500);
                        feedbackTxt.SelectionStart = 500;
                    }
                }               
            }
            catch (Exception ac)
            {
                // Exceptions from the counter and trimming logic are caught here and do not reach
                // the text box.
                string msg = ac.Message;
            }
        }


        private void feedbackContact_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbtext = sender as TextBox;
            iCount = tbtext.Text.Length;
            // The contact box is capped at 25 characters. Example: pasting 30 characters keeps the
            // first 25 and moves the caret to the end.
            if (iCount > 25)
            {         
                feedbackContact.Text = tbtext.Text.Substring(0, 25);
                feedbackContact.SelectionStart = 25;
            }
        }


        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Debugs.Print("Begin:Filter_OnKeyDown");
            // Enter submits the form. Null is passed because the click handler reads neither
            // argument.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                ApplicationBarIconButton_Click(null,null);
            }
            Debugs.Print("End:Filter_OnKeyDown");
        }
    }

}
