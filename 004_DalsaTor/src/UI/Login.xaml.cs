/*
 * Drives a two-tab account page: pivot index 0 logs in and index 1 registers, both from the same
 * app-bar button. Input is first checked locally, then posted through ULHttpModlePost, whose
 * ReceiveEvent lands in OnHandleReceiveExt. A successful registration is followed at once by a
 * login with the registration fields. A successful login stores the user id, builds the IM host
 * user and starts the IM socket on a new thread. EnterIM then picks the next page from the "imori"
 * query value and saves the account into AppConfig. While a request is pending,
 * resolveControls(true) locks the page and the back key cancels the request instead of leaving.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SyteNia;
using DalsaTor.UI.Controls;
using Https;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows;
using Files;
using Datas.Common;
using IM.Sockets;
using IM.Service;

namespace DalsaTor.UI
{
    public partial class Login : BasePage
    {
        /// <summary>
        /// The constructor assigns the most recently built Login page here, and nothing in this
        /// class clears it.
        /// </summary>
        public static DalsaTor.UI.Login instance = null;



        // POST缓存实例
        private ULHttpModlePost _LoginNetMgr;
        /// <summary>
        /// Kept apart from _LoginNetMgr so the back key can cancel whichever request _selectIndex
        /// points at.
        /// </summary>
        private ULHttpModlePost _SigninNetMgr;
        /// <summary>
        /// True from resolveControls(true) until resolveControls(false). While it is set, the
        /// app-bar click sends nothing and the back key cancels instead of navigating.
        /// </summary>
        private bool IsAppbarForbit;
        /// <summary>
        /// Marks the login that follows a registration. EnterIM reads it to skip or change the
        /// success toast, then clears it on the paths that use it.
        /// </summary>
        private bool IsAutoLogIn;
        /// <summary>
        /// Captured when the request is sent. It is copied to strUserName only when the login reply
        /// succeeds, and EnterIM later saves it as AppConfig.UserName.
        /// </summary>
        private string strRealUserName;
        private string strUserId;
        private string strUserName;
        /// <summary>
        /// Together with IMuserPass, this builds Data.hostUser. The IM connection is attempted only
        /// when both are non-empty.
        /// </summary>
        private string IMuserName;
        private string IMuserPass;
        /// <summary>
        /// The pivot index at the last button click. OnBackKeyPress uses it to pick which request
        /// to cancel.
        /// </summary>
        private int _selectIndex { get; set; }
        /// <summary>
        /// "MainPage" and "PostDetail" make a successful login open AynPopUp and then route to the
        /// IM list or chat. Any other value takes the plain success path. When the key is absent,
        /// TryGetValue leaves this null, which matches neither origin.
        /// </summary>
        string strIMOrigin = "";

        #region 重写导航器到达页面方法
        /// <summary>
        /// 重写导航器到达页面方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            this.NavigationContext.QueryString.TryGetValue("imori", out strIMOrigin);
        }
        #endregion


        #region 登录类构造方法
        /// <summary>
        /// 登录构造方法
        /// </summary>
        public Login()
        {
            // 绑定界面
            InitializeComponent();

            instance = this;
            // 设置窗口管理
            PhonePageExtras(this);
            // A tap anywhere on LayoutRoot reaches rootlistener_Tap, which restores the input
            // placeholders unless an input border has just claimed the tap.
            Microsoft.Phone.Controls.GestureListener listener = Microsoft.Phone.Controls.GestureService.GetGestureListener(this.LayoutRoot);
            listener.Tap += new EventHandler<Microsoft.Phone.Controls.GestureEventArgs>(rootlistener_Tap);

            App.LoadingView.LoadData();
            this.DataContext = App.LoadingView;

        }


        #endregion

        #region 点击选中的触发方法
        /// <summary>
        /// 菜单点击方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            //通过Pivot选中的Index区分登录与注册.
          int iPivotSelectIndex = UserCenterPv.SelectedIndex;
          // Recorded before any request is sent, so a back press during the request cancels the
          // matching manager.
          _selectIndex = iPivotSelectIndex;
          this.Focus();//获取下页面焦点，并使光标在文本框直接转换期间消失
            // The pivot is made untouchable before the busy check. Only IsControlEnable turns
            // hit-testing back on.
            IsControlUnable();//禁用菜单和导航
            // Both branches require IsAppbarForbit to be false, so a second tap while a request is
            // pending sends nothing. Any other pivot index also sends nothing.
            if (iPivotSelectIndex == 0 && IsAppbarForbit == false)
            {
                // The page is locked before validation runs. LogInUser and SignInUser unlock it
                // themselves when their checks fail.
                resolveControls(true);//屏幕锁定
                LogInUser();
                return;
            }
            else if (iPivotSelectIndex == 1 && IsAppbarForbit == false)
            {
                //注册屏幕锁定
                resolveControls(true);//屏幕锁定
                SignInUser();
                return;
            }

        }
        #endregion

        #region 登录方法
        /// <summary>
        /// 登录处理封装
        /// </summary>
        public void LogInUser()
        {
            // LoginAccountCheck shows its own toast on failure. A request goes out only when it
            // returns true.
            if (LoginAccountCheck(userNameTb.Text, passWordTb.Password))
            {

                Dictionary<string, object> dic_post_data = new Dictionary<string, object>();
                dic_post_data.Add("name", userNameTb.Text);
                // The name and password are kept in fields here so the reply handler and the IM
                // login do not reread the text boxes, which ResetDefaultValue may have refilled
                // with placeholders by then.
                strRealUserName = userNameTb.Text;
                dic_post_data.Add("pwd", passWordTb.Password);
                IMuserName = userNameTb.Text;
                IMuserPass = passWordTb.Password;
                // 发送请求
                _LoginNetMgr = new ULHttpModlePost();
                string strHttpSendUrl = "https://api.classifieds.example/api/user/login/";
                _LoginNetMgr.ReceiveEvent += new HttpPostDataReceive(this.OnHandleReceiveExt);
                // ELogin comes back as e.RequestIndex. That is how OnHandleReceiveExt tells login
                // replies from registration replies, since both share one handler.
                _LoginNetMgr.Construct(HttpPostRequestId.ELogin, strHttpSendUrl, dic_post_data, null);
            }
            else
            {
                resolveControls(false);
            }
        }
        #endregion


        #region 自动登录方法
        /// <summary>
        /// Runs after a successful registration and reads the registration tab's fields, not the
        /// login tab's. It skips LoginAccountCheck, relying on SignAccountCheck having passed. The
        /// page stays locked. IsAutoLogIn is set after the post is started and is read later in
        /// EnterIM.
        /// </summary>
        public void AutoLogInUser()
        {
            Dictionary<string, object> dic_post_data = new Dictionary<string, object>();
            dic_post_data.Add("name", userNameSignInTb.Text);
            strRealUserName = userNameSignInTb.Text;
            dic_post_data.Add("pwd", passWordSignInTb.Password);
            IMuserName = userNameSignInTb.Text;
            IMuserPass = passWordSignInTb.Password;
            // 发送请求
            _LoginNetMgr = new ULHttpModlePost();
            string strHttpSendUrl = "https://api.classifieds.example/api/user/login/";
            _LoginNetMgr.ReceiveEvent += new HttpPostDataReceive(this.OnHandleReceiveExt);
            _LoginNetMgr.Construct(HttpPostRequestId.ELogin, strHttpSendUrl, dic_post_data, null);
            IsAutoLogIn = true;
        }
        #endregion

        #region 注册相关方法
        /// <summary>
        /// 注册处理封装
        /// </summary>
        public void SignInUser()
        {
            // SignAccountCheck rejects the input with a toast before anything is posted. Only
            // input that passes reaches the request below.
            if (SignAccountCheck(userNameSignInTb.Text, passWordSignInTb.Password, passWord2SignInTb.Password))
            {

                Dictionary<string, object> dic_post_data = new Dictionary<string, object>();
                dic_post_data.Add("name", userNameSignInTb.Text);
                dic_post_data.Add("pwd", passWordSignInTb.Password);
                // The confirmation password is posted as well, alongside the checked password.
                dic_post_data.Add("pwd2", passWord2SignInTb.Password);

                // 发送请求
                _SigninNetMgr = new ULHttpModlePost();
                string strHttpSendUrl = "https://api.classifieds.example/api/user/reg/";
                _SigninNetMgr.ReceiveEvent += new HttpPostDataReceive(this.OnHandleReceiveExt);
                _SigninNetMgr.Construct(HttpPostRequestId.ESignin, strHttpSendUrl, dic_post_data, null);
            }
           else
            {
                resolveControls(false);//解锁屏幕
            }
        }
        #endregion


        #region 处理返回事件
        /// <summary>
        /// 网络请求返回响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnHandleReceiveExt(object sender, ULHttpPostCompleteEventArgs e)
        {

            // Success here only means the transport completed. Whether the login or registration
            // was accepted is decided by parsing the reply body.
            if (e.ErrorCode == WebExceptionStatus.Success)
            {//网络成功
                switch (e.RequestIndex)
                {
                    case HttpPostRequestId.ELogin:
                        // The login reply is parsed inside BeginInvoke because resolveLoginData
                        // opens the popup and hides the app bar, and UI work must run on the
                        // page's dispatcher.
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            // On success the page stays locked. EnterIM unlocks it once the IM
                            // step reports back, and the return skips the failure toast.
                            if (resolveLoginData(e.StrReceivedData)) {
                                //登录成功
                                return;
                            }

                            string strMsg = "请输入正确的用户名或密码！";
                            Messages(MessageBoxs.Style.Toast, strMsg, IsControlEnable);
                            resolveControls(false);//解锁屏幕
                        });
                        break;
                    case HttpPostRequestId.ESignin:

                        // The registration reply is parsed on the thread that raised the event. 0
                        // leads to an automatic login, 1 to the name-taken toast, and anything
                        // else to the generic failure toast. When the first result is not 0, the
                        // else-if parses the reply a second time.
                        if (resolveSigninData(e.StrReceivedData) == 0)
                        {
                            //注册成功后自动登录
                                this.Dispatcher.BeginInvoke(() =>
                                {
                                    // AutoLogInUser posts a new login while the page stays locked,
                                    // so its reply comes back through the ELogin branch above.
                                    AutoLogInUser();
                                });
                        }
                        else if(resolveSigninData(e.StrReceivedData)==1)
                        {
                            this.Dispatcher.BeginInvoke(() =>
                            {
                                string strMsg = "抱歉，用户名/邮箱已被注册！";
                                Messages(MessageBoxs.Style.Toast, strMsg, IsControlEnable);
                                resolveControls(false);
                            });
                        }
                        else
                        {
                            this.Dispatcher.BeginInvoke(() =>
                            {
                                string strMsg = "注册失败";
                                Messages(MessageBoxs.Style.Toast, strMsg, IsControlEnable);
                                resolveControls(false);
                            });
                           
                        }
                        break;
                }//网络成功的请求处理
            }
            else
            {//网络失败
                // On a transport failure, both request kinds show the same dialog, go back when
                // there is a page to return to, and then unlock the controls.
                switch (e.RequestIndex)
                {
                    case HttpPostRequestId.ELogin:
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            MessageBoxResult msgRes = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                            if (msgRes == MessageBoxResult.OK)
                            {
                                if (NavigationService.CanGoBack)
                                {
                                    NavigationService.GoBack();//断网返回
                                }
                            }
                            resolveControls(false);
                        });
                        break;
                    case HttpPostRequestId.ESignin:
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            MessageBoxResult msgRes = MessageBox.Show("网络异常,请重新设置网络", "网络连接失败", MessageBoxButton.OK);
                            if (msgRes == MessageBoxResult.OK)
                            {
                                if (NavigationService.CanGoBack)
                                {
                                    NavigationService.GoBack();//断网返回
                                }
                            }
                            resolveControls(false);
                        });
                        break;
                }
            }
        }
        #endregion


        #region private method
        /// <summary>
        /// 报料界面
        /// </summary>
        /// <param name="ret"></param>
        private void GotoReport(bool ret)
        {
            // The bool parameter gives this method the callback shape that Messages is handed in
            // EnterIM. The value is ignored.
            NavigationService.Navigate(new Uri("/UI/Report.xaml", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// 返回界面
        /// </summary>
        /// <param name="ret"></param>
        private void GoBack(bool ret)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        /// <summary>
        /// 处理返回的登录数据
        /// </summary>
        /// <param name="sJson"></param>
        /// <returns></returns>
        public bool resolveLoginData(string sJson)
        {
            // The reply is parsed as a login reply. Only a result field of "1" counts as success;
            // anything else returns false, and the caller shows the wrong-credentials toast.
            ULJsonParser jsonPar = new ULJsonParser();
            TJsonData jsonData = jsonPar.Parse(sJson, ParseType.LoginType);
            TLogin loginData = jsonData.GetLoginData();
            if (loginData.tresult.result == "1")
            {
                strUserId = loginData.tresult.userid;
                strUserName = strRealUserName;

            // The IM host user is created with ID 0, and the socket connection is started on a new
            // thread rather than inside the dispatcher callback that called this method.
            if (!string.IsNullOrEmpty(IMuserName) && !string.IsNullOrEmpty(IMuserPass))
                {
                    //添加登陆用户
                 Data.hostUser = new IM.Service.Data.User(IMuserName, IMuserPass);
                Data.hostUser.SetID(0);

                    System.Threading.Thread newthread = new System.Threading.Thread(new System.Threading.ThreadStart(SocketConnect));
                    newthread.Start();//开启线程连接IM服务器
                }
            // For the two IM origins, an overlay of black at alpha 220 (220/255, about 86% opaque)
            // is shown in AynPopUp and the app bar is hidden. The popup is closed in EnterIM or by
            // the back key.
            if (strIMOrigin == "MainPage" || strIMOrigin == "PostDetail")
            {
                AynCanvas.Background = new SolidColorBrush(Color.FromArgb(220, 0, 0, 0));
                AynPopUp.IsOpen = true;
                ApplicationBar.IsVisible = false;
            }

            // Returns true whether or not the IM connection was started.
            return true;
            }
            return false;
        }

        /// <summary>
        /// 处理返回的注册数据
        /// </summary>
        /// <param name="sJson"></param>
        /// <returns></returns>
        public int resolveSigninData(string sJson)
        {
            ULJsonParser jsonPar = new ULJsonParser();
            TJsonData jsonData = jsonPar.Parse(sJson, ParseType.SigninType);
            TSigninData signinResult = jsonData.GetSigninData();
            // Maps the parsed infocode to 0 or 1, and every other code to -1. OnHandleReceiveExt
            // treats 0 as registration success and 1 as the name-taken case.
            if (signinResult.infocode == "000000")
            {
                return 0;
            }
            if (signinResult.infocode == "200106")
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// 检测注册格式匹配
        /// </summary>
        /// <param name="inputStr"></param>
        protected bool CheckRex(string inputStr)
        {
            // Allows CJK characters from the two listed ranges plus letters, digits and
            // underscore, from 4 to 20 characters. Unlike GetRealChaCount, each character counts
            // as one here.
            string cond = @"^[\u4E00-\u9FA5\uF900-\uFA2Da-zA-Z0-9_]{4,20}$";
            Regex rex = new Regex(cond, RegexOptions.IgnoreCase);
            if (rex.IsMatch(inputStr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测注册格式匹配
        /// </summary>
        /// <param name="inputStr"></param>
        protected bool CheckPassword(string inputStr, string Rule)
        {
            // The rule is used as given. IsMatch succeeds on any matching part of the input, so an
            // unanchored rule passes as soon as one piece matches.
            string cond = Rule;
            Regex rex = new Regex(cond, RegexOptions.IgnoreCase);
            if (rex.IsMatch(inputStr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测注册格式匹配
        /// </summary>
        /// <param name="inputStr"></param>
        protected bool CheckUser(string inputStr)
        {
            // Anchored, so the whole name must be word characters or an e-mail address.
            string cond = @"^([\w\u4E00-\u9FA5]+|\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)$";
            Regex rex = new Regex(cond, RegexOptions.IgnoreCase);
            if (rex.IsMatch(inputStr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 注册检查
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool SignAccountCheck(string username, string password,string confimPwd)
        {
            string errorMsg = null;
            int LenghtNum = 0;

            try
            {
                LenghtNum = Encoding.UTF8.GetByteCount(username);
                #region 注册-用户名
                // This weighted length replaces the byte count just computed. CJK counts 2, so
                // "张三" scores 4 and passes the minimum, while "abc" scores 3 and fails.
                LenghtNum = GetRealChaCount(username);
                // The placeholder text counts as empty because ResetDefaultValue writes it into
                // blank fields. The checks run in order, and only the first failure is shown.
                if (username == "请输入用户名" || string.IsNullOrEmpty(username))
                {
                    errorMsg = "请输入用户名";
                }
                else if (password == "请输入密码" || string.IsNullOrEmpty(password))
                {
                    errorMsg = "您还没有输入密码！";
                }
                else if (username == password)
                {
                    // Only registration rejects a password equal to the user name.
                    errorMsg = "用户名与密码不可以相同";
                }
                else if (confimPwd == "请输入密码" || string.IsNullOrEmpty(confimPwd))
                {
                    errorMsg = "您还没有输入确认密码！";
                }
                else if (LenghtNum > 20)
                {
                    errorMsg = "用户名最多允许输入20个字符!";
                }
                else if (LenghtNum < 4)
                {
                    errorMsg = "用户名过短,不低于2个汉字,或4个字符!";
                }
                else if (!CheckUser(username))
                {
                    errorMsg = "用户名仅可使用汉字,字母,数字或下划线!";
                }

                // The toast is handed IsControlEnable as its callback. Returning false makes
                // SignInUser unlock the page.
                if (errorMsg != null)
                {
                    this.Focus();
                    Messages(MessageBoxs.Style.Toast, errorMsg, IsControlEnable);
                    return false;
                }
                #endregion
                #region 密码
                // Password rules are checked in order. "[ \s\S]" matches any character, so the
                // first rule is a plain length of at least 6, and "abc12" fails it. "." excludes a
                // newline, so the second rule caps the length at 16, and a 17-character password
                // fails it. The third rule, which is anchored, rejects "abc-123".
                if (CheckPassword(password, @"^[ \s\S]{6,}$") == false)
                {
                    errorMsg = "密码太短，最少为6位。";
                }
                else if (CheckPassword(password, @"^(.){6,16}$") == false)
                {
                    errorMsg = "密码不应超过16个字符。";
                }
                else if (CheckPassword(password, "^[0-9a-zA-Z_]+$") == false)
                {
                    errorMsg = "密码只能由数字,字母和下划线组成!";
                }
                else if (CheckPassword(password, "([0-9a-zA-Z_])\\1*") == false)
                {
                    errorMsg = "密码要包含不同字符";
                }

                if (errorMsg != null)
                {
                    this.Focus();
                    Messages(MessageBoxs.Style.Toast, errorMsg, IsControlEnable);
                    return false;
                }

                // After the pattern checks, a password of one repeated character such as "aaaaaa"
                // is rejected, and so is a strictly rising or falling run such as "123456" or
                // "fedcba".
                if (IsContinuousSameChar(password))
                {
                    Messages(MessageBoxs.Style.Toast, "密码要包含不同字符", IsControlEnable);
                    return false;
                }
                if (IsContinuousChar(password))
                {
                    Messages(MessageBoxs.Style.Toast, "密码不能为连续字符", IsControlEnable);
                    return false;
                }

                    // The confirmation must be exactly equal, using the ordinal comparison of
                    // string.Equals, so case differences fail.
                    if(!password.Equals(confimPwd))
                    {
                        Messages(MessageBoxs.Style.Toast,"确认密码和密码不相同",IsControlEnable);
                        return false;
                    }
                #endregion
            }
            catch (Exception)
            {
                // Any exception rejects the input without a toast. SignInUser still unlocks the
                // page.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 返回混合字符串的真实长度
        /// </summary>
        /// <param name="s"></param>
        /// 繁中简中半角数字
        /// <returns></returns>
        private int GetRealChaCount(string s)
        {
            // Each character is tested on its own: one from the two CJK ranges adds 2 and any
            // other adds 1. Null or empty gives 0. For example, "ab中文" gives 1+1+2+2 = 6, and a
            // surrogate pair adds 1 for each half.
            int count = 0;
            if (!string.IsNullOrEmpty(s))
            {
                for (int i = 0; i < s.Length; i++)
                {
                    Regex rex = new Regex(@"^[\u4E00-\u9FA5\uF900-\uFA2D]$", RegexOptions.IgnoreCase);
                    if (rex.IsMatch(s[i].ToString()))
                    {
                        count += 2;//是汉字就+2
                    }
                    else
                    {
                        count += 1;//否则+1
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 判断是否相同字符
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool IsContinuousSameChar(string password)
        {
            // Empty gives false. A single character gives true because the loop never runs. For
            // "aaab", the check returns false at the last pair.
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }
            int Len = password.Length;
            char[] tempChar = password.ToCharArray();
            for (int i = 1; i < Len; i++)
            {
                if (tempChar[i - 1] != tempChar[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断密码是否连续
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool IsContinuousChar(string password)
        {
            // Checks whether every next character is exactly one code unit above the previous one
            // (rising) or below it (falling). "abcdef" rises, "987654" falls, and "135790" is
            // neither, giving false. 'Z'+1 is '[', so "XYZabc" does not rise. A single character
            // leaves both flags true.
            bool asc = true;
            bool desc = true;
            bool result = true;
            if (string.IsNullOrEmpty(password))
            {
                result = false;
                return result;
            }
            int Len = password.Length;
            char[] tempChar = password.ToCharArray();
            for (int i = 1; i < Len; i++)
            {
                if (tempChar[i - 1] + 1 != tempChar[i])
                {
                    asc = false;
                }
            }
            for (int i = 1; i < Len; i++)
            {
                if (tempChar[i - 1] - 1 != tempChar[i])
                {
                    desc = false;
                }
            }
            if (asc)
            {
                result = true;
            }
            else
            {
                result = desc;
            }
            return result;
        }

        /// <summary>
        /// 登录输入检查
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool LoginAccountCheck(string username, string password)
        {
            // Mirrors SignAccountCheck without the name-equals-password and confirmation checks.
            // The order differs: the repeated-character and run checks come before the
            // character-set check, and the progress bar is hidden before any toast.
            string errorMsg = null;
            int LenghtNum = 0;

            try
            {
               LenghtNum = Encoding.Unicode.GetByteCount(username);
                #region 登录 -用户名
                LenghtNum = GetRealChaCount(username);
                if (username == "请输入用户名" || string.IsNullOrEmpty(username))
                {
                    errorMsg = "请输入用户名";
                }
                else if (password == "请输入密码" || string.IsNullOrEmpty(password))
                {
                    errorMsg = "您还没有输入密码！";
                }
                else if (LenghtNum > 20)
                {
                    errorMsg = "用户名最多允许输入20个字符!";
                }
                else if (LenghtNum < 4)
                {
                    errorMsg = "用户名过短,不低于2个汉字,或4个字符!";
                }
                else if (!CheckUser(username))
                {
                    errorMsg = "用户名仅可使用汉字,字母,数字,下划线或电子邮箱!";
                }

                if (errorMsg != null)
                {
                    this.Focus();
                    this.LoginProgressBar.Visibility = Visibility.Collapsed;
                    Messages(MessageBoxs.Style.Toast, errorMsg, IsControlEnable);
                    return false;
                }
                #endregion
                #region 密码
                if (CheckPassword(password, @"^[ \s\S]{6,}$") == false)
                {
                    errorMsg = "密码太短，最少为6位。";
                }
                else if (CheckPassword(password, @"^(.){6,16}$") == false)
                {
                    errorMsg = "密码不应超过16个字符。";
                }
                else if (IsContinuousSameChar(password))
                {
                    errorMsg = "密码要包含不同字符";
                }
                else if (IsContinuousChar(password))
                {
                    // A run such as "123456" gets the generic wrong-credentials text, not a rule
                    // message.
                    errorMsg = "用户名或密码输入错误！";
                }
                else if (CheckPassword(password, "[0-9a-zA-Z_]+") == false)
                {
                    errorMsg = "密码只能由数字,字母和下划线组成!";
                }

                if (errorMsg != null)
                {
                    this.Focus();
                    this.LoginProgressBar.Visibility = Visibility.Collapsed;
                    Messages(MessageBoxs.Style.Toast, errorMsg, IsControlEnable);
                    return false;
                }
                #endregion
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion


        #region 返回键解除注册处理
        /// <summary>
        /// 返回登录的处理方式
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Back is cancelled by default and re-allowed only when no request is pending.
            e.Cancel = true;
            try
            {
                if (IsAppbarForbit)//忙时返回,处理为取消数据传输、解除禁用
                {
                        if (_selectIndex == 0 && _LoginNetMgr != null)
                        {
                            // The request is chosen by the pivot index captured at the last click,
                            // not by the tab showing now.
                            _LoginNetMgr.CancelHttpRequest();
                        }
                        else if (_selectIndex == 1 && _SigninNetMgr != null)
                     
                        {
                            _SigninNetMgr.CancelHttpRequest();
                        }
                        resolveControls(false);
                    // Also closes the IM popup and resets the IM state, covering the stage after
                    // the HTTP login succeeded while IM is still connecting.
                    AynPopUp.IsOpen = false;
                    Receives.ImExit();
                    Receives.ResetLoginStatus();
                    }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                e.Cancel = true;
            }
            finally
            {
                // Runs on every path, including a normal back press, so the page always ends
                // unlocked.
                resolveControls(false);
            }
            base.OnBackKeyPress(e);
        }

        #endregion


        #region 切换模式
        /// <summary>
        ///  根据参数改变IsAppbarForbit状态
        /// </summary>
        /// <param name="isForbit"></param>
        /// <returns></returns>
        private bool resolveControls(bool isForbit)
        {
            // Returns false when locking and true when unlocking. Callers in this class ignore the
            // value.
            bool ret = false;
            if (isForbit)//如果需要禁用就禁用
            {
                this.LayoutRoot.IsHitTestVisible = false;
                IsAppbarForbit = true;
                ret = false;

            }
            else//接触禁用
            {
                this.LayoutRoot.IsHitTestVisible = true;
                IsAppbarForbit = false;
                // Unlocking also shows the app bar again, undoing HideApplicationBar and the hide
                // done in resolveLoginData.
                this.ApplicationBar.IsVisible = true;
                ret = true;
            }
            return ret;
        }
        #endregion

        #region 输入切换

        private void BasePage_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so it does its work only on the first Loaded event.
            this.Loaded -= new RoutedEventHandler(BasePage_Loaded);
        }
        #region 登录

        /// <summary>
        /// 输入密码框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

            // Tapping the login password area hides the app bar, swaps the placeholder text for
            // the real PasswordBox, focuses it and clears the placeholder. Setting txtOrContact
            // makes the root tap listener skip its reset for this tap.
            HideApplicationBar();
            LoginPasswordText.Visibility = Visibility.Collapsed;
            passWordTb.Visibility = Visibility.Visible;
            passWordTb.Focus();

            txtOrContact = true;
            if (passWordTb.Password.CompareTo("请输入密码") == 0||string.IsNullOrEmpty(passWordTb.Password))
            {
                passWordTb.Password = "";
            }
            if (string.IsNullOrEmpty(userNameTb.Text) || string.IsNullOrWhiteSpace(userNameTb.Text))
            {
                userNameTb.Text = "请输入用户名";
            }
        }

        /// <summary>
        /// 用户名框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_Tap_1(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The login user-name area clears its placeholder. An empty password goes back to
            // placeholder mode, where the PasswordBox holds the placeholder and is hidden behind
            // LoginPasswordText.
            HideApplicationBar();

            txtOrContact = true;
            if (userNameTb.Text.CompareTo("请输入用户名") == 0||string.IsNullOrEmpty(userNameTb.Text))
            {
                userNameTb.Text = "";
            }

            if (string.IsNullOrEmpty(passWordTb.Password) || string.IsNullOrWhiteSpace(passWordTb.Password))
            {
                passWordTb.Password = "请输入密码";
                LoginPasswordText.Visibility = Visibility.Visible;
                passWordTb.Visibility = Visibility.Collapsed;

            }
        }
        #endregion


        #region 注册

        /// <summary>
        /// 用户名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_Tap_2(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The registration user-name area clears its own placeholder and puts either empty
            // password box back behind its placeholder text.
            HideApplicationBar();

            txtOrContact = true;
            if (userNameSignInTb.Text.CompareTo("请输入用户名") == 0||string.IsNullOrEmpty(userNameSignInTb.Text))
            {
                userNameSignInTb.Text = "";
            }
            if (string.IsNullOrEmpty(passWordSignInTb.Password) || string.IsNullOrWhiteSpace(passWordSignInTb.Password))
            {
                passWordSignInTb.Password = "请输入密码";
                SignPasswordText.Visibility = Visibility.Visible;

                passWordSignInTb.Visibility = Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(passWord2SignInTb.Password) || string.IsNullOrWhiteSpace(passWord2SignInTb.Password))
            {
                passWord2SignInTb.Password = "请输入密码";
                SignOkPasswordText.Visibility = Visibility.Visible;
                passWord2SignInTb.Visibility = Visibility.Collapsed;

            }//显示默认提示语和revetbox框
        }
        /// <summary>
        /// 密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_Tap_3(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The registration password area shows and focuses its PasswordBox. It refills the
            // user name and the confirmation field if they are empty.
            HideApplicationBar();

            SignPasswordText.Visibility = Visibility.Collapsed;
            passWordSignInTb.Visibility = Visibility.Visible;
            passWordSignInTb.Focus();

            txtOrContact = true;
            if (passWordSignInTb.Password.CompareTo("请输入密码") == 0||string.IsNullOrEmpty(passWordSignInTb.Password))
            {
                passWordSignInTb.Password = "";
            }
            if (string.IsNullOrEmpty(userNameSignInTb.Text) || string.IsNullOrWhiteSpace(userNameSignInTb.Text))
            {
                userNameSignInTb.Text = "请输入用户名";
            }

            if (string.IsNullOrEmpty(passWord2SignInTb.Password) || string.IsNullOrWhiteSpace(passWord2SignInTb.Password))
            {
                passWord2SignInTb.Password = "请输入密码";
                SignOkPasswordText.Visibility = Visibility.Visible;

                passWord2SignInTb.Visibility = Visibility.Collapsed;
            }//显示默认提示语和revetbox框

        }

        /// <summary>
        /// 确认密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_Tap_4(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The confirmation area shows and focuses its PasswordBox. It refills the user name
            // and the first password if they are empty.
            HideApplicationBar();

            SignOkPasswordText.Visibility = Visibility.Collapsed;
            passWord2SignInTb.Visibility = Visibility.Visible;
            passWord2SignInTb.Focus();

            txtOrContact = true;
            if (passWord2SignInTb.Password.CompareTo("请输入密码") == 0||string.IsNullOrEmpty(passWord2SignInTb.Password))
            {
                passWord2SignInTb.Password = "";
            }
            if (string.IsNullOrEmpty(userNameSignInTb.Text) || string.IsNullOrWhiteSpace(userNameSignInTb.Text))
            {
                userNameSignInTb.Text = "请输入用户名";
            }
            if (string.IsNullOrEmpty(passWordSignInTb.Password) || string.IsNullOrWhiteSpace(passWordSignInTb.Password))
            {
                passWordSignInTb.Password = "请输入密码";
                SignPasswordText.Visibility = Visibility.Visible;
                passWordSignInTb.Visibility = Visibility.Collapsed;
            }//显示默认提示语和revetbox框

        }
        #endregion


        /// <summary>
        /// 处理非文本框的触点
        /// </summary>
        bool txtOrContact = false;

        private void rootlistener_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (txtOrContact == false) {
                ResetDefaultValue();
            }
            else{
                txtOrContact = false;
            }//抹掉非输入框触点.DoubleTap可以区分
        }

        //复位默认选项
        private void ResetDefaultValue()
        {

            // Shows the app bar, which DisplayApplicationBar allows only when the pivot is
            // hit-testable. Then each empty or whitespace-only field on both tabs is refilled with
            // its placeholder.
            DisplayApplicationBar();

            if (string.IsNullOrEmpty(userNameTb.Text) || string.IsNullOrWhiteSpace(userNameTb.Text))
            {
                userNameTb.Text = "请输入用户名";
            }

            if (string.IsNullOrEmpty(passWordTb.Password) || string.IsNullOrWhiteSpace(passWordTb.Password))
            {
                passWordTb.Password = "请输入密码";
                LoginPasswordText.Visibility = Visibility.Visible;
                passWordTb.Visibility = Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(userNameSignInTb.Text) || string.IsNullOrWhiteSpace(userNameSignInTb.Text))
            {
                userNameSignInTb.Text = "请输入用户名";
            }
            if (string.IsNullOrEmpty(passWordSignInTb.Password) || string.IsNullOrWhiteSpace(passWordSignInTb.Password))
            {
                passWordSignInTb.Password = "请输入密码";
                SignPasswordText.Visibility = Visibility.Visible;
                passWordSignInTb.Visibility = Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(passWord2SignInTb.Password) || string.IsNullOrWhiteSpace(passWord2SignInTb.Password))
            {
                passWord2SignInTb.Password = "请输入密码";
                SignOkPasswordText.Visibility = Visibility.Visible;
                passWord2SignInTb.Visibility = Visibility.Collapsed;
            }//统一复位默认值
        }

        #endregion



        #region 禁用与恢复菜单与页面切换

        /// <summary>
        /// 隐藏菜单
        /// </summary>
        private void HideApplicationBar()
        {
            ApplicationBar.IsVisible = false;
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        private void DisplayApplicationBar()
        {
            //登录中不开放触屏
            if (UserCenterPv.IsHitTestVisible)
            {
                ApplicationBar.IsVisible = true;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 控制登录界面解禁
        /// </summary>
        /// <param name="ret"></param>
        private void IsControlEnable(bool ret)
        {
            // The bool parameter lets this method be passed as a Messages callback. The value is
            // ignored.
            UserCenterPv.IsHitTestVisible = true;
        }

        /// <summary>
        /// 控制登录界面禁用
        /// </summary>
        private void IsControlUnable()
        {
            UserCenterPv.IsHitTestVisible = false;
        }
        #endregion

        #region

        /// <summary>
        /// 设置Socket
        /// </summary>
        private void SocketConnect()
        {
            // A new Sockets client replaces the static SocketClient and connects. This runs on the
            // thread started in resolveLoginData.
            IM.Sockets.Sockets.SocketClient = new Sockets();
            IM.Sockets.Sockets.SocketClient.Connect();
        }
        #endregion

        #region IM
        /// <summary>
        /// LOGIN_SUCCESS finishes the login on the dispatcher. Every other status shows the
        /// wrong-credentials toast and unlocks the page.
        /// </summary>
        public void EnterIM(IM.Service.Consts.E_CALLBACK_TYPE status, object param)
        {
            if (status == IM.Service.Consts.E_CALLBACK_TYPE.LOGIN_SUCCESS)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    // The IM login status is set before any navigation is requested.
                    Data.imStatusLogin = IM.Service.Consts.E_LOGIN_STATUS.E_LOGIN;
                    if (strIMOrigin == "MainPage")
                    {
                        AynPopUp.IsOpen = false;
                        if (IsAutoLogIn)
                        {
                        IsAutoLogIn = false;
                        string strMsg = "用户名，注册成功。已帮您自动登录。";
                        Messages(MessageBoxs.Style.Toast, strMsg);
                        resolveControls(false);
                        }
                        NavigationService.Navigate(new Uri("/UI/IMListPage.xaml", UriKind.Relative));
                    }
                    else if (strIMOrigin == "PostDetail")
                    {
                        AynPopUp.IsOpen = false;
                        NavigationService.Navigate(new Uri("/UI/IMChatPage.xaml", UriKind.Relative));
                    }
                    else
                    {
                        string strMsg = "登录成功";
                        // Without an IM origin, the path continues to the report page when
                        // IsComeFrom matches the post detail page, and goes back otherwise. An
                        // automatic login navigates at once, while a manual one hands the next
                        // step to Messages as its callback after the "登录成功" toast.
                        if (IsComeFrom("/UI/PostDetail.xaml"))
                        {
                            if (IsAutoLogIn)
                            {
                                IsAutoLogIn = false;
                                GotoReport(true);
                            }
                            else
                            {
                                Messages(MessageBoxs.Style.Toast, strMsg, GotoReport);
                        }
                        }
                        else
                        {
                            if (IsAutoLogIn)
                            {
                                IsAutoLogIn = false;
                                GoBack(true);
                            }
                            else
                            {
                                Messages(MessageBoxs.Style.Toast, strMsg, GoBack);
                            }
                        }
                    }

                    // The account is saved after the routing step in every success path. This
                    // relies on Data.hostUser having been set in resolveLoginData, which happens
                    // only when both IM credentials were non-empty.
                    AppConfig.UserId = strUserId;
                    AppConfig.UserName = strUserName;
                    AppConfig.IMUserName = Data.hostUser.name;
                    AppConfig.IMPassword = Data.hostUser.password;
                    AppConfig.IMUserId = Data.hostUser.id.ToString();
                    AppConfig.SaveAppConfigExt();
                    resolveControls(false);
                    return;
                });

            }
            else
            {//登录失败
                this.Dispatcher.BeginInvoke(() =>
                {
                    string strMsg = "请输入正确的用户名或密码！";
                    Messages(MessageBoxs.Style.Toast, strMsg, IsControlEnable);
                    resolveControls(false);
                });
            }
        }
        #endregion
    }
}
