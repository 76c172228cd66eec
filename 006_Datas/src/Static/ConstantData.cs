/*
 * Shared constant values grouped in regions: storage keys, page paths, user-facing message text,
 * image paths and request addresses. Every member is const, so code in other assemblies keeps the
 * value it was built with, and changing a value needs those assemblies rebuilt. Several members
 * hold identical text under different names; each is its own constant, so editing one leaves its
 * twins unchanged.
 */
namespace Datas.Static
{
    //静态数据类（包含页间跳转所需静态信息、网络url部分）
    public class ConstantData
    {
        #region 系统版本
        /// <summary>
        /// Fixed at true, so any branch keyed on it takes the same path in every build.
        /// </summary>
        public const bool MessageboxSystemOpened = true;
        
        #endregion

        #region 静态参数
        //tombstone参数
        public const string strTombstoneFileNameKey = "TombstoneFileName";
        /// <summary>
        /// The four tombstone key strings are all different, so no two of them name the same entry.
        /// </summary>
        public const string strTombSubCatKey = "TombSubCatKey";
        public const string strTombUCenterKey = "TombUCenterKey";
        public const string strTombFeedBackKey = "TombFeedBackKey";

        //页面
        public const string strUserGuild = "/UI/UserGuide.xaml"; //用户引导页
        public const string strMain = "/MainPage.xaml"; //主页面

        //config
        public const string strConfigKey = "AppConfigKey";
        /// <summary>
        /// Lowercase text, unlike bool.ToString(), which gives "True" and "False"; a case-sensitive
        /// comparison between the two forms fails.
        /// </summary>
        public const string strTrue = "true";
        public const string strFalse = "false";
        //退出登录
        public const string strExitFromIm = "您的账户在其他终端登录，是否重新登录？";

        //MainPage
        public const string strCheckLocation = "IsCheckLocation";
        /// <summary>
        /// Read as a pair: the first text ends mid-sentence and the second finishes it, so text
        /// placed between them forms one message.
        /// </summary>
        public const string strMainMessagebox1 = "定位显示您当前在";
        public const string strMainMessagebox2 = "，确定要切换城市吗？";

        //获取类别缓存数据
        public const string strIsInternalCateData = "IsInternalCateData"; //表示是否是内置cate数据
        public const string strIsInternalCityIndexData = "IsInternalCityIndexData"; //表示是否是内置cityindex数据
        public const string strCateVersion = "SubCatVersion";
        public const string strCityIndexVersion = "CityIndexVersion";

        //搜索结果列表（二级列表）
        public const string strSearchResultFirstTitle = "当前类别";
        public const string strSearchResultSecondTitle = "选择要切换的类别";

        //user center
        public const string strNotLogIn = "未登录";
        public const string strLogIn = "已登录";
        /// <summary>
        /// Another split pair: the first half ends mid-sentence and the second closes a question,
        /// so the inserted text goes between them.
        /// </summary>
        public const string strSignOutSub1 = "确定要注销";
        public const string strSignOutSub2 = "吗？";
        public const string strLoginSuccess = "登录成功";
        public const string strLoginFailed = "请输入正确的用户名或密码！";
        public const string strSigninSuccess = "用户名，注册成功。已帮您自动登录。";
        public const string strSigninFailed = "注册失败";
        public const string strSignResign = "抱歉，用户名/邮箱已被注册！";

        //userCenter Detail列表
        public const string strIMessager = "EIMessanger";
        /// <summary>
        /// These values are identifiers rather than displayed text, and all four differ from one
        /// another.
        /// </summary>
        public const string strFavoriteCall = "EFavoriteCall";
        public const string strFavoritePhone = "EFavoritePhone";
        public const string strBrowser = "EBrowser";
        public const string strDeleteAll = "确定要删除全部";

        //PostPage列表
        public const string strLoadNext20 = "加载下20条";
        public const string strLoading = "正在加载中...";
        public const string strFilterNull = "抱歉，没有找到相关信息！";

        //PostPage搜索列表
        public const string strSearchNullHeader = "抱歉，没有找到";
        /// <summary>
        /// Together with strSearchNullHeader this forms one sentence once text is placed between
        /// the two.
        /// </summary>
        public const string strSearchNullSuffix = "相关信息，请搜索其他关键词试试！";

        //列表页
        public const string iconDefault = "/Images/default_listicon.png";
        public const string iconDefaultLogo = "/Images/default.png";

        //PostDetail
        public const string strMapIcon = "/Images/map.png";
        public const string strNoteTitle = "58同城温馨提示";
        /// <summary>
        /// The numbered points are separated by \r\n, so the text breaks into two lines wherever
        /// line breaks are honoured.
        /// </summary>
        public const string strNoteContent = "①凡收取服装费、伙食费、押金、报名费等各种费用，告知”无需任何条件、直接面试”，要求职者“加qq联系”或内容中带电话的信息均为骗子。\r\n②谨慎对待公司信息不规范的信息，切记任何单位扣留身份证都是违法的，请直接拨打110报警！";
        public const string strNoteContentExt = "①要求预付定金、加Q详聊，邮寄交易等存在欺骗行为！\r\n②价格低廉、内容里留有电话的要谨慎！\r\n③请选择人流密集的地方进行交易！";
        public const string strMoreDetail = "展开全部";
        public const string strLessDetail = "收起";
        /// <summary>
        /// The header ends with an opening quotation mark and the rear starts with the closing one,
        /// so text placed between them appears quoted inside one message.
        /// </summary>
        public const string strSmsHeader = "您好，我对您在58同城发布的“";
        public const string strSmsRear = "”很感兴趣，是否可以探讨下具体事宜。";
        public const string strNoCoordinate = "本帖没有坐标数据";
        public const string strNoDetails = "没有详细信息";
        public const string strSaveSuccess = "收藏成功";
        public const string strDeleteSaved = "收藏已取消";
        public const string strIsExist = "本帖已存在";
        public const string strBrowseSuffix = "人浏览";

        //收藏
        public const string iconFavs = "/Images/favs.png";
        public const string iconUnfavs = "/Images/unfavs.png";

        //展开收起
        public const string iconFold = "/Images/fold.png";
        public const string iconUnfold = "/Images/unfold.png";

        //用户已读未读帖子状态
        public const string iconUnread = "/Images/unread.png";
        public const string iconRead = "/Images/read.png";

        //文案筛选
        public const string strNoFilterFile = "NoFilterFile";

        public const string strAreaExt = "全";


        //网络
        public const string strNetFailTitle = "网络连接失败";
        public const string strNetFailCont = "网络异常,请重新设置网络";
        public const string strNetTimerOut = "网络超时,请重新设置网络";
        /// <summary>
        /// Timeout length; the name gives the unit as seconds.
        /// </summary>
        public const int iTimerOutSecond = 30;

        //热门城市
        public const string strDefaultCity = "北京";
        /// <summary>
        /// This constant and strSelectedcity end in punctuation, so a city name appended to either
        /// reads as one phrase.
        /// </summary>
        public const string strCurCity = "已定位城市，";
        public const string strHotcity = "热门城市";
        public const string strSelectedcity = "已选城市：";
        public const string strLocating = "定位中...";
        public const string strLocateDisenable = "定位不可用";
        public const string strLocateFail = "定位失败，请重试";

        //搜索历史
        public const string strClearHistory = "清除历史记录";
        public const string strNoToClearHistory = "没有可删除记录";
        public const string strWantToClearHistory = "历史记录已清除";

        //举报
        public const string strReportSuccess = "举报成功，我们会尽快进行核实！";
        public const string strReportFail = "举报失败,请重新提交试试！";
        public const string strReported = "您已经举报过了！";
        /// <summary>
        /// The minimum of 15 stated here also appears in strReportPopDetail, so both strings must
        /// change together if the limit changes.
        /// </summary>
        public const string strReportDefaultText = "请输入至少15个字的描述";
        public const string strReportDefaultContact = "联系方式（手机、QQ或邮箱）";
        public const string strReportPopReason = "请填写举报理由!";
        public const string strReportPopDetail = "请填写详细情况，至少输入15个汉字！";

        //登录
        public const string strLoginUser = "请输入用户名";
        public const string strLoginPassword = "请输入密码";

        //注册
        public const string strSignUser = "请输入用户名";
        /// <summary>
        /// Same text as strLoginUser, strLoginPassword and strSignOkPassword, each held as a
        /// separate constant.
        /// </summary>
        public const string strSignPassword = "请输入密码";
        public const string strSignOkPassword = "请输入密码";
        public const string strPassw = "您还没有输入密码！";
        public const string strConfirmPass = "您还没有输入确认密码！";
        public const string strEqual = "用户名与密码不可以相同";

        //图片浏览
        public const string iconArrowLeft = "/Images/left.png";
        public const string iconArrowRight = "/Images/right.png";
        public const string iconArrowLeftPress = "/Images/left_pressed.png";
        public const string iconArrowRightPress = "/Images/right_pressed.png";

        #endregion

        #region 静态uri部分
        //uri base
        private const string uriBase = "http://api.mobile.example/api/";
        //信息列表二级类别预拉取uri
        public const string uriPostLoadFromSub = "http://api.mobile.example/api/info/infolisttemplate/";
        //文案筛选信息列表预拉取uri
        public const string uriPostLoadFromFilter = "http://api.mobile.example/api/info/infolisttemplate/";
        //搜索预拉取uri
        public const string uriPostLoadFromSearch = "http://api.mobile.example/api/info/infocount2/";
        //searchresult二级类别预拉取uri
        public const string uriSearchResultSecondCategory = "http://api.mobile.example/api/info/infocount2/";
        //帖子详情（查看帖子）uri
        public const string uriPostDetailLoad = "http://api.mobile.example/api/info/infoview/";
        //帖子详情（获取地区）uri
        public const string uriLocation = "http://api.mobile.example/api/map/zb/";
        //筛选参数接口
        public const string uriFilterDataHandle = "http://api.mobile.example/api/info/screening2/1/";
        //切换城市接口
        public const string uriSelectCity = "http://api.mobile.example/api/info/city/1/0.9.9.9/";
        //举报接口
        public const string uriReport = "http://api.mobile.example/api/info/vote/";
        //检查类别与城市版本更新 uriCatVersionCheck1+类别版本号+;city,+城市版本号  uriCatVersionCheck3
        public const string uriCatVersionCheck1 = "http://api.mobile.example/api/info/load/cate,";
        /// <summary>
        /// Worked example: with category version 12 and city version 5, uriCatVersionCheck1 + "12"
        /// + uriCatVersionCheck2 + "5" + uriCatVersionCheck3 ends in cate,12;city,5/1.
        /// </summary>
        public const string uriCatVersionCheck2 = ";city,";
        public const string uriCatVersionCheck3 = "/1";
        //类别下载
        public const string uriCatDownLoad = "http://api.mobile.example/api/info/cate/1/7/bj";
        //城市下载
        public const string uriCityIndex = "http://api.mobile.example/api/info/city/1";
        //检查主页热门搜索情况
        public const string uriHotKey = "http://api.mobile.example/api/info/keyword2/7/1";
        //留言
        public const string uriFeedBack = "http://api.mobile.example/api/user/leaveword/";
        //登录
        public const string uriLogin = "https://api.mobile.example/api/user/login/";
        //注册
        public const string uriSignin = "https://api.mobile.example/api/user/reg/";
        #endregion
    }
}
