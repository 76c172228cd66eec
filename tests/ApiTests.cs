/*
 * Sends each request the app makes through ULHttpModleGet and ULHttpModlePost to a local listing
 * API and reads every reply with ULJsonParser, sometimes after a round trip through ULFileService
 * storage. The fixture starts the server once for the class, and each test's constructor points
 * WebRequest.DefaultWebProxy at it, so every host named in a URL is answered locally. Get and Post
 * turn the helpers' completion events into a wait of at most 10 seconds and check that the reply
 * carries the request id that was sent. The last tests point the proxy at a closed port or at a
 * raw TcpListener instead, to check how failures reach the event: refused connections, cut
 * replies, a 500 status, cancelling and the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Datas.Common;
using Files;
using Https;
using Microsoft.AspNetCore.Builder;
using Microsoft.Phone.Shell;
using SyteNia;
using Xunit;

/// <summary>Starts the listing API stand-in once for ApiTests; each test makes it the HTTP proxy.</summary>
public sealed class ApiServerFixture : IDisposable
{
    /// <summary>
    /// Built once per test class through IClassFixture; its first URL becomes the proxy address in
    /// every ApiTests constructor.
    /// </summary>
    public readonly WebApplication App = ApiServer.Server.Start();

    // The https requests (login, registration) reach the stub's TLS endpoint: its certificate alone is trusted.
    public ApiServerFixture() => ServicePointManager.ServerCertificateValidationCallback =
        (sender, cert, chain, errors) => cert != null && cert.GetCertHashString() == ApiServer.Server.Certificate.GetCertHashString();

    // Stops at once: HttpWebRequest.Abort here leaves the connection of a cancelled request open.
    public void Dispose() => App.StopAsync(new CancellationToken(true)).Wait();
}

/// <summary>
/// Each request the app sends, built as its caller (named in each test) builds it, sent through
/// 002_Https to the local server and read with the caller's parser.
/// </summary>
public class ApiTests : IClassFixture<ApiServerFixture>
{
    /// <summary>
    /// xUnit creates a new ApiTests for every test, so this runs before each one and undoes the
    /// proxy that the unreachable-server and error-status tests replace with their own port.
    /// </summary>
    public ApiTests(ApiServerFixture server) => WebRequest.DefaultWebProxy = new WebProxy(server.App.Urls.First());

    /// <summary>
    /// A fresh value for the "tsp" or "timstamp" query parameter; the assertions never depend on
    /// it.
    /// </summary>
    static string Tsp => Pages<string>.GetTimeStamp();

    /// <summary>
    /// Turns the callback-style GET helper into a blocking call. The handler is attached before
    /// Construct, because Construct sends the request and the event can fire on another thread.
    /// TrySetResult keeps only the first event. afterConstruct runs while the request is in flight,
    /// which lets the cancel tests act on it, and the 10-second wait starts only after it returns.
    /// </summary>
    static ULHttpCompleteEventArgs Get(RequestId id, string url, Action<ULHttpModleGet> afterConstruct = null)
    {
        var done = new TaskCompletionSource<ULHttpCompleteEventArgs>();
        var get = new ULHttpModleGet();
        get._httpDataReceiveEvent += (s, e) => done.TrySetResult(e);
        get.Construct(id, url);
        afterConstruct?.Invoke(get);
        Assert.True(done.Task.Wait(10000), url);
        // The event must echo the id given to Construct; this is what the callers check to tell
        // their requests apart.
        Assert.Equal(id, done.Task.Result.RequestIndex);
        return done.Task.Result;
    }

    /// <summary>
    /// Accepts only a reply that completed with Success and returns its body text.
    /// </summary>
    static string GetOk(RequestId id, string url)
    {
        var e = Get(id, url);
        Assert.Equal(WebExceptionStatus.Success, e.ErrorCode);
        return e.StrReceivedData;
    }

    /// <summary>
    /// Same pattern as Get. Construct returns false when it does not start the request, so that is
    /// asserted before waiting on the event.
    /// </summary>
    static ULHttpPostCompleteEventArgs Post(HttpPostRequestId id, string url, Dictionary<string, object> fields, Action<ULHttpModlePost> afterConstruct = null)
    {
        var done = new TaskCompletionSource<ULHttpPostCompleteEventArgs>();
        var post = new ULHttpModlePost();
        post.ReceiveEvent += (s, e) => done.TrySetResult(e);
        Assert.True(post.Construct(id, url, fields, null));
        afterConstruct?.Invoke(post);
        Assert.True(done.Task.Wait(10000), url);
        Assert.Equal(id, done.Task.Result.RequestIndex);
        return done.Task.Result;
    }

    static string PostOk(HttpPostRequestId id, string url, Dictionary<string, object> fields)
    {
        var e = Post(id, url, fields);
        Assert.Equal(WebExceptionStatus.Success, e.ErrorCode);
        return e.StrReceivedData;
    }

    /// <summary>
    /// A new parser for every call, so no parser state carries over between replies.
    /// </summary>
    static TJsonData Parse(string json, ParseType type) => new ULJsonParser().Parse(json, type);

    [Fact]
    public void VersionCheckAsksForUpdatesOnlyPastTheStoredVersions()
    {
        // MainPage.ContentVersionCheck / CheckContentVersion
        string Ver(string key)
        {
            string v = (string)ULFileService.GetValueFromKey(key);
            return !string.IsNullOrEmpty(v) && v != "No Text" ? v : "0.9.9.9";
        }
        string Url() => "http://api.classifieds.example/api/info/load/cate," + Ver("SubCatVersion") + ";city," + Ver("CityIndexVersion") + "/1?tsp=" + Tsp;
        // Clears versions stored by earlier runs, so the first request always starts from 0.9.9.9.
        IsolatedStorageSettings.ApplicationSettings.Remove("SubCatVersion");
        IsolatedStorageSettings.ApplicationSettings.Remove("CityIndexVersion");

        var fresh = Parse(GetOk(RequestId.EVersionCheck, Url()), ParseType.ContentVersionCheckType).GetContentVerCheckData();
        Assert.True(fresh.result.cate.CompareTo("0.9.9.9") > 0);
        Assert.True(fresh.result.city.CompareTo("0.9.9.9") > 0);

        // Once the versions just received are stored, the second URL carries them, and the server
        // then answers "1" for both fields.
        ULFileService.SetKeyValue("SubCatVersion", fresh.result.cate);
        ULFileService.SetKeyValue("CityIndexVersion", fresh.result.city);
        var current = Parse(GetOk(RequestId.EVersionCheck, Url()), ParseType.ContentVersionCheckType).GetContentVerCheckData();
        Assert.Equal("1", current.result.cate);
        Assert.Equal("1", current.result.city);
    }

    [Fact]
    public void CategoryDownloadIsStoredAndReadAsCategories()
    {
        // MainPage.DownLoadCategory, then OnHandleReceive stores it; MainViewModel parses the stored file
        string body = GetOk(RequestId.ECategory, "http://api.classifieds.example/api/info/cate/1/7/bj?tsp=" + Tsp);
        // Slot 1 holds the category file and slot 2 the city file. The test reads back the same
        // slot it wrote, so what gets parsed is the stored copy.
        ULFileService.writeUpdateFile(body, 1);
        var data = Parse(ULFileService.readUpdateFile(1).ToString(), ParseType.CategoryType);
        Assert.Equal(new[] { "house", "car", "job" }, data.GetMainCategory().Select(c => c.dirname));
        // GetSubCategory does not return TData items directly, hence the Cast before dirname is
        // read.
        Assert.Equal(new[] { "ershouche", "zuche", "motuoche" }, data.GetSubCategory("4").Cast<TData>().Select(c => c.dirname));
    }

    [Fact]
    public void CityDownloadIsStoredAndReadAsCities()
    {
        // MainPage.DownLoadCityIndex, then OnHandleReceive stores it; CitysDataHandle parses the stored file
        string body = GetOk(RequestId.ECityIndex, "http://api.classifieds.example/api/info/city/1?tsp=" + Tsp);
        ULFileService.writeUpdateFile(body, 2);
        var data = Parse(ULFileService.readUpdateFile(2).ToString(), ParseType.CityType);
        // GetHotCity also needs a Cast, while GetCommonCity("3") already yields items with
        // dirname.
        Assert.Equal(new[] { "bj", "sh", "gz" }, data.GetHotCity().Cast<TCityIndexData>().Select(c => c.dirname));
        Assert.Equal(new[] { "gz", "sz", "fs" }, data.GetCommonCity("3").Select(c => c.dirname));
    }

    [Fact]
    public void HotKeywordsArrive()
    {
        // MainPage.DownLoadHotKey / ShowHotKey
        string body = GetOk(RequestId.ESearchHotKey, "http://api.classifieds.example/api/info/keyword2/7/1");
        string infotext = null;
        // The reply has to count as data for this check; the assertions below rely on that.
        Assert.False(new ULJsonParser().IsNullParseData(body, ref infotext));
        var keys = Parse(body, ParseType.HotKeyType).GetHotKeyData();
        Assert.Equal("000000", keys.infocode);
        Assert.Equal(new[] { "租房", "二手车", "程序员", "朝阳" }, keys._HotKeyItems.Select(k => k.content));
    }

    /// <summary>
    /// Page number in the path and 20 rows per page. This URL names the timestamp "timstamp", where
    /// others use "tsp".
    /// </summary>
    static string SubListUrl(int page) =>
        // PostLoadFromSub.DownloadPostList, city bj, sub-category zufang
        "http://api.wap.listings.example/api/info/infolisttemplate/" + "bj" + "/" + "zufang" + "/" + page + "/20/?pic=1" + "&timstamp=" + Tsp;

    [Fact]
    public void PostListPagesThroughASubCategory()
    {
        var first = Parse(GetOk(RequestId.EPostList, SubListUrl(1)), ParseType.PostListType).GetPostData();
        Assert.Equal("000000", first.infocode);
        Assert.Equal("1", first.result.p);
        // A full first page of 20 rows, each with a non-empty z2.
        Assert.Equal(20, first.result.l.Length);
        Assert.Equal("国贸 一居 整租 2000元", first.result.l[0].t);
        Assert.All(first.result.l, row => Assert.False(string.IsNullOrEmpty(row.z2)));

        var second = Parse(GetOk(RequestId.EPostList, SubListUrl(2)), ParseType.PostListType).GetPostData();
        // The second page holds the remaining 4 rows, and no id appears on both pages, so zufang
        // in bj has 24 posts in all.
        Assert.Equal(4, second.result.l.Length);
        Assert.Empty(second.result.l.Select(r => r.i).Intersect(first.result.l.Select(r => r.i)));
    }

    [Fact]
    public void FilteredPostListKeepsAreaFieldsAndDistance()
    {
        // PostLoadFromFilter.DownloadPostList with FilterDataHandle.GetUriContent() of
        // ["key=", "chaoyang", "huxing=2", "price=2000_4000", "agent=", "5000"] (distance shown)
        string url = "http://api.classifieds.example/api/info/infolisttemplate/" + "chaoyang" + "/" + "zufang" + "/" + 1
            + "/20/" + "?pic=1" + "&key=&huxing=2&price=2000_4000&agent=" + "&lotid=116.461&latid=39.909&range=5000" + "&timstamp=" + Tsp;
        // The area "chaoyang" takes the city's place in the path, and the filter pairs and
        // position follow the list in the comment above. Exactly one post matches.
        var list = Parse(GetOk(RequestId.EPostList, url), ParseType.PostListType).GetPostData();
        var row = Assert.Single(list.result.l);
        Assert.Equal("国贸 两居 整租 3200元", row.t);
        // With lotid, latid and range sent, each row's d holds a distance ending in "米".
        Assert.EndsWith("米", row.d);
    }

    [Fact]
    public void PostDetailCarriesContactPicturesOwnerAndLongContentWhole()
    {
        // PostDetailLoad.DownloadDetail: by sub-category (list entries) and "isall" (search entries).
        // The content passes 1200 characters (ShowContent splits it) and its reply is read in many chunks.
        foreach (string dir in new[] { "ershoufang", "isall" })
        {
            // The same post id is fetched under a sub-category and under "isall", and both must
            // give the same post.
            string url = "http://api.classifieds.example/api/info/infoview/" + "bj" + "/" + dir + "/" + "20000001" + "/?pic=1" + "&tsp=" + Tsp;
            var detail = Parse(GetOk(RequestId.EPostDetail, url), ParseType.PostDetailType).GetPostDetailData();
            Assert.Equal("000000", detail.infocode);
            Assert.Equal("五道口 两居 满五唯一 急售", detail.result.t);
            // Over 1200 characters, and free of U+FFFD. The multi-byte UTF-8 text read in many
            // chunks must therefore be decoded whole, with no character broken at a chunk edge.
            Assert.True(detail.result.c.Length > 1200);
            Assert.DoesNotContain('\uFFFD', detail.result.c);
            // The last line must be present, so nothing at the end of the long reply was lost.
            Assert.Equal("第50条：南北通透，近地铁，学区房，满五唯一，随时看房。", detail.result.c.Split('\n').Last());
            Assert.Equal(new[] { "售价", "420", "万元" }, detail.result.z2);
            Assert.Equal(2, detail.result.p.Length);
            Assert.Equal("lisi", detail.result.user.username);
            Assert.StartsWith("公司#", detail.result.cb);
            Assert.Equal(2, detail.result.a.Split('#').Length);
            // m does not hold the phone number as plain text; ULEncrypt decodes its UTF-8 bytes
            // into the digits.
            var phone = new ULEncrypt();
            phone.decode(Encoding.UTF8.GetBytes(detail.result.m));
            Assert.Equal("13900001111", phone.GetDecodeString());
        }
        // An unknown id still gives a reply that parses, but its infocode is not "000000".
        var missing = Parse(GetOk(RequestId.EPostDetail, "http://api.classifieds.example/api/info/infoview/bj/zufang/99/?pic=1&tsp=" + Tsp), ParseType.PostDetailType);
        Assert.NotEqual("000000", missing.GetPostDetailData().infocode);
    }

    /// <summary>
    /// The keyword is URL-encoded, and cid is added only when a category id is given.
    /// </summary>
    static TSearchResult Search(RequestId id, string key, int page, string cid) =>
        // PostLoadFromSearch.DownloadPostList and SearchResultSecondCategory.DownLoad
        Parse(GetOk(id, "http://api.listings.example/api/info/infocount2/" + "bj" + "/" + "?pic=1&key=" + HttpUtility.UrlEncode(key)
            + "&page=" + page + "&showsize=20" + (string.IsNullOrEmpty(cid) ? "" : "&cid=" + cid) + "&timstamp=" + Tsp),
            ParseType.SearchResultType).GetSearchResultData();

    [Fact]
    public void SearchListsEveryHitOverItsPagesAndEachOpens()
    {
        // Page 1, then page 2 with the category SetSearchResult takes from page 1 (a first row of state "1").
        var first = Search(RequestId.ESearch, "看房", 1, null);
        // A category counts as current only when the first lcate row has state "1"; otherwise page
        // 2 is requested without cid.
        CateItem current = first.tresult.lcate[0].state == "1" ? first.tresult.lcate[0] : null;
        var second = Search(RequestId.ESearch, "看房", 2, current?.id);
        var ids = first.tresult.llist.sResult.l.Concat(second.tresult.llist.sResult.l).Select(row => row.i).ToList();
        // 25 distinct ids across both pages. With showsize 20, at least five of them come from
        // page 2, and the pages do not repeat each other's hits.
        Assert.Equal(25, ids.Distinct().Count());
        Assert.Contains("10000020", ids);

        // PostDetailLoad.DownloadDetail of a hit from another category: "isall" unless a category is current.
        string url = "http://api.classifieds.example/api/info/infoview/" + "bj" + "/" + (current?.dirName ?? "isall") + "/" + "20000001" + "/?pic=1" + "&tsp=" + Tsp;
        Assert.Equal("000000", Parse(GetOk(RequestId.EPostDetail, url), ParseType.PostDetailType).GetPostDetailData().infocode);

        // The second level for the chosen category (SearchResultFirstCategory) holds that category's part alone.
        CateItem chosen = first.tresult.lcate.Single(c => c.dirName == "ershoufang");
        var part = Search(RequestId.ESearchResult, "看房", 1, chosen.id);
        // Asking with the chosen category's id narrows lcate to that one category, with 1 post and
        // state "1".
        Assert.Equal(new[] { "ershoufang:1:1" }, part.tresult.lcate.Select(c => c.dirName + ":" + c.postCount + ":" + c.state));
    }

    [Fact]
    public void SearchCategoriesCountTheKeywordsPosts()
    {
        // SearchResultSecondCategory.DownLoad (no category chosen)
        string url = "http://api.classifieds.example/api/info/infocount2/" + "bj" + "/" + "?pic=1&key=" + HttpUtility.UrlEncode("五道口")
            + "&page=1&showsize=20" + "&timstamp=" + Tsp;
        var search = Parse(GetOk(RequestId.ESearchResult, url), ParseType.SearchResultType).GetSearchResultData();
        Assert.Equal("五道口", search.tresult.keyword);
        // The per-category counts 6 and 1 add up to the 7 rows in the list.
        Assert.Equal(new[] { "zufang:6", "ershoufang:1" }, search.tresult.lcate.Select(c => c.dirName + ":" + c.postCount));
        Assert.Equal(7, search.tresult.llist.sResult.l.Count);
    }

    [Fact]
    public void LocationFindsTheNearestCityAreaAndBusinessArea()
    {
        // Location.GetLocationInfo / SetLocationInfo
        string url = "http://api.wap.classifieds.example/api/map/zb/" + "113.95" + "/" + "22.54" + "/" + "?timstamp=" + Tsp;
        var place = Parse(GetOk(RequestId.ELocation, url), ParseType.LocationType).GetLocationData()._ResultItems;
        Assert.Equal("sz", place.city.dirName);
        // The coordinates 113.95 and 22.54 are answered with city sz, area 南山 and business area
        // 科技园.
        Assert.Equal("南山-科技园", place.area.name + "-" + place.buss.name);
    }

    [Fact]
    public void AreaDataOfACityListsEachDistrictThenItsBusinessAreas()
    {
        // SelectCity.DownloadArea / HandleAreaContent
        string url = "http://api.citylife.example/api/info/city/1/0.9.9.9/" + "sh" + "/" + "?timstamp=" + Tsp;
        var area = Parse(GetOk(RequestId.EAreaVersionCheck, url), ParseType.AreaType).GetAreaData();
        Assert.True(area.tresult.ver.CompareTo("0.9.9.9") > 0);
        // Flat order: each district comes first, then its business area. The business areas carry
        // pids 201 and 202, and the districts carry pid 2.
        Assert.Equal(new[] { "pudong:2", "lujiazui:201", "xuhui:2", "xujiahui:202" }, area.tresult.lArea.Select(a => a.dirName + ":" + a.pid));
    }

    [Fact]
    public void FilterTemplateIsCachedWithItsVersionAndReadAsControls()
    {
        // FilterDataHandle.DownloadFilter / OnHandleReceive / LoadFilter, sub-category 8 (zufang)
        PhoneApplicationService.Current.State.Remove("FT_zufang");
        string url = "http://api.listings.example/api/info/screening2/1/" + (ULFileService.GetFilterTemplateVersionNumber("zufang") ?? "0.9.9.9") + "/" + "8" + "?tsp=" + Tsp;
        string body = GetOk(RequestId.EFilterTemplate, url);
        Assert.NotNull(Parse(body, ParseType.FilterTemplateType).GetFilterTemplateData());
        ULFileService.writeFilterTemplateFile(body, "zufang");
        Assert.Equal("1.0.0.1", ULFileService.GetFilterTemplateVersionNumber("zufang"));

        string cached = ULFileService.readFilterTemplateFile("zufang").ToString();
        // The cache must give back the reply byte for byte, because the controls below are parsed
        // from this copy.
        Assert.Equal(body, cached);
        var template = Parse(cached, ParseType.FilterTemplateType).GetFilterTemplateData();
        // The first item's content is XML; ULXmlParser turns it into control objects in document
        // order. Here that is a combo box for huxing, then a second control, then a radio box for
        // agent.
        var controls = new ULXmlParser().ParseControlExt(template.tresult.itemlist[0].content).GetControlData();
        Assert.Equal(3, controls.Count);
        var rooms = Assert.IsType<TComboBox>(controls[0]);
        Assert.Equal("huxing", rooms.field);
        Assert.Equal(new[] { "不限", "一居", "两居", "三居" }, rooms.fieldlist.Select(f => f.name));
        Assert.Equal("agent", Assert.IsType<TRadioBox>(controls[2]).field);
    }

    /// <summary>
    /// https, so the request reaches the server's TLS endpoint, whose certificate the fixture
    /// accepts.
    /// </summary>
    const string LoginUrl = "https://api.classifieds.example/api/user/login/";

    static TLogin LogIn(string name, string pwd) =>
        // Login.LogInUser / AutoLogInUser, then resolveLoginData
        Parse(PostOk(HttpPostRequestId.ELogin, LoginUrl, new Dictionary<string, object> { { "name", name }, { "pwd", pwd } }), ParseType.LoginType).GetLoginData();

    [Fact]
    public void LoginChecksNameAndPassword()
    {
        // The right password gives result "1" and user id 10001. A wrong password gives any other
        // result.
        var right = LogIn("zhangsan", "zs8866ab");
        Assert.Equal("1", right.tresult.result);
        Assert.Equal("10001", right.tresult.userid);
        Assert.NotEqual("1", LogIn("zhangsan", "ls9527cd").tresult.result);
    }

    [Fact]
    public void RegisterAddsANewNameAndRefusesATakenOne()
    {
        // Login.SignInUser / resolveSigninData; a new user then logs in (AutoLogInUser)
        TSigninData Register(string name) => Parse(PostOk(HttpPostRequestId.ESignin, "https://api.classifieds.example/api/user/reg/",
            new Dictionary<string, object> { { "name", name }, { "pwd", "secret1" }, { "pwd2", "secret1" } }), ParseType.SigninType).GetSigninData();
        // Eight random hex digits, so each run registers a name that is not yet taken.
        string name = "wp" + Guid.NewGuid().ToString("N").Substring(0, 8);

        var added = Register(name);
        Assert.Equal("000000", added.infocode);
        // Logging in with the new name and password must give the id that registration returned.
        Assert.Equal(added.tresult.userid, LogIn(name, "secret1").tresult.userid);

        var taken = Register("zhangsan");
        // A taken name is refused with infocode 200106, and the reply is still parsed.
        Assert.Equal("200106", taken.infocode);
        Assert.Equal("用户名已被注册", taken.infotext);
    }

    [Fact]
    public void FeedbackIsAccepted()
    {
        // FeedBack: content and mobile (" " while the placeholder shows)
        string reply = PostOk(HttpPostRequestId.EFeedBackReq, "http://api.classifieds.example/api/user/leaveword/",
            new Dictionary<string, object> { { "content", "列表加载很快，希望增加收藏同步。" }, { "mobile", " " } });
        // Only a non-empty reply is required; its content is not checked.
        Assert.False(string.IsNullOrEmpty(reply));
    }

    [Fact]
    public void ReportIsTakenOncePerUserAndPost()
    {
        // Report.Submit_Click / OnHandleReceive
        var fields = new Dictionary<string, object>
        {
            { "infoCateID", "zufang" }, { "content", "这条信息是虚假房源，电话打不通，请核实处理。" }, { "infoCityID", "bj" },
            { "infoID", "10000006" }, { "userID", Guid.NewGuid().ToString("N") }, { "voteTypeId", "1" }, { "phone", "" },
        };
        const string url = "http://api.classifieds.example/api/info/vote/";
        // ParseReport gives 0 for the accepted report and 1 when the same user reports the same
        // post again.
        Assert.Equal(0, ULJsonParser.ParseReport(PostOk(HttpPostRequestId.EReport, url, fields)));
        Assert.Equal(1, ULJsonParser.ParseReport(PostOk(HttpPostRequestId.EReport, url, fields)));
    }

    [Fact]
    public void StatisticsAreAcknowledged()
    {
        // MainPage.SendStaticsReq / OnHandleReceiveExt
        var fields = new Dictionary<string, object>
        {
            { "v", "1.2" }, { "ua", "HTC mozart OS version:7720" }, { "imei", "000000000000000000000" }, { "m", "" },
            { "channel", Product.CHANNEL_ID }, { "os", "windows phone7" }, { "osv", "7720" }, { "productid", "7" },
        };
        // The reply is the bare text "1", compared without parsing.
        Assert.Equal("1", PostOk(HttpPostRequestId.EStatistics, "http://api.classifieds.example/api/app/addanalysis/", fields));
    }

    [Fact]
    public void CancellingASlowRequestReportsRequestCanceled()
    {
        // what the loaders' 30-second timers do (PostLoadFromSub.TimerProc cancels the list request)
        var e = Get(RequestId.EPostList, SubListUrl(1) + "&delay=10000", get => { Thread.Sleep(300); get.CancelHttpRequest(); });
        Assert.Equal(WebExceptionStatus.RequestCanceled, e.ErrorCode);
    }

    [Fact]
    public void CancellingAPostBeforeItsBodyIsSentReportsRequestCanceled()
    {
        // the callers' error branches (FeedBack.OnHandleReceive) when the request is dropped at once;
        // repeated, since the request stream is obtained on another thread and may come first.
        // .NET's HttpWebRequest.Abort throws NullReferenceException after running the callback of a
        // request whose stream is not yet obtained; that is its own fault, not the helper's.
        for (int i = 0; i < 20; i++)
        {
            // The cancel comes right after Construct, so on some of the 20 rounds the body is not
            // yet sent. Every round must still end in RequestCanceled.
            var e = Post(HttpPostRequestId.EFeedBackReq, "http://api.classifieds.example/api/user/leaveword/",
                new Dictionary<string, object> { { "content", "取消" } }, post => { try { post.CancelHttpRequest(); } catch (NullReferenceException) { } });
            Assert.Equal(WebExceptionStatus.RequestCanceled, e.ErrorCode);
        }
    }

    [Fact]
    public void TheTimerReportsAStalledRequestAfterAFinishedOne()
    {
        // StartTimer on a helper whose first request has finished still reports the stalled second one
        var gets = new BlockingCollection<ULHttpCompleteEventArgs>();
        var get = new ULHttpModleGet();
        get._httpDataReceiveEvent += (s, e) => gets.Add(e);
        get.Construct(RequestId.ESearchHotKey, "http://api.classifieds.example/api/info/keyword2/7/1");
        Assert.True(gets.TryTake(out var first, 10000) && first.ErrorCode == WebExceptionStatus.Success);
        // The same helper object is reused for a second request, which is kept back for 10
        // seconds.
        get.Construct(RequestId.EPostList, SubListUrl(1) + "&delay=10000");
        get.StartTimer(1);
        // The report must arrive within 5 seconds, well before the delayed reply, so it comes from
        // the timer and not from the server.
        Assert.True(gets.TryTake(out var stalled, 5000));
        Assert.NotEqual(WebExceptionStatus.Success, stalled.ErrorCode);

        var posts = new BlockingCollection<ULHttpPostCompleteEventArgs>();
        var post = new ULHttpModlePost();
        post.ReceiveEvent += (s, e) => posts.Add(e);
        const string url = "http://api.classifieds.example/api/user/leaveword/";
        var fields = new Dictionary<string, object> { { "content", "超时" } };
        post.Construct(HttpPostRequestId.EFeedBackReq, url, fields, null);
        Assert.True(posts.TryTake(out var sent, 10000) && sent.ErrorCode == WebExceptionStatus.Success);
        // The same check for POST; the delay goes into the query of the leaveword URL.
        post.Construct(HttpPostRequestId.EFeedBackReq, url + "?delay=10000", fields, null);
        post.StartTimer(1);
        Assert.True(posts.TryTake(out var stalledPost, 5000));
        Assert.NotEqual(WebExceptionStatus.Success, stalledPost.ErrorCode);
    }

    [Fact]
    public void AnUnreachableServerIsReportedThroughTheEvent()
    {
        // the error branches of the callers' handlers (MainPage.OnHandleReceive, Login.OnHandleReceiveExt)
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

        // A refused connection arrives through the event as UnknownError, for GET and for the
        // https login POST alike.
        Assert.Equal(WebExceptionStatus.UnknownError, Get(RequestId.ESearchHotKey, "http://api.classifieds.example/api/info/keyword2/7/1").ErrorCode);
        var post = Post(HttpPostRequestId.ELogin, LoginUrl, new Dictionary<string, object> { { "name", "zhangsan" }, { "pwd", "zs8866ab" } });
        Assert.Equal(WebExceptionStatus.UnknownError, post.ErrorCode);
    }

    [Fact]
    public void AReplyCutShortIsReportedThroughTheEvent()
    {
        // the callers' error branches (PostLoadFromSub.OnHandleReceive, FeedBack.OnHandleReceive)
        Assert.Equal(WebExceptionStatus.UnknownError, Get(RequestId.EPostList, SubListUrl(1) + "&cut=1").ErrorCode);
        var post = Post(HttpPostRequestId.EFeedBackReq, "http://api.classifieds.example/api/user/leaveword/?cut=1",
            new Dictionary<string, object> { { "content", "断开" } });
        Assert.Equal(WebExceptionStatus.UnknownError, post.ErrorCode);
    }

    [Fact]
    public void AnErrorStatusIsReportedAndItsConnectionLetGo()
    {
        // a server answering 500 (Connection: close): the callers' error branches run and the reply is closed
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        // Accepts one connection, reads up to the blank line that ends the request headers, and
        // answers 500 with Connection: close. It then waits for the client to close: a read of 0
        // gives true, and hitting the 3-second read timeout gives false.
        Task<bool> ClosedAfterReply() => Task.Run(() =>
        {
            using var client = server.AcceptTcpClient();
            var stream = client.GetStream();
            stream.ReadTimeout = 3000;
            var buf = new byte[8192];
            var request = "";
            for (int n; !request.Contains("\r\n\r\n") && (n = stream.Read(buf)) > 0;) request += Encoding.ASCII.GetString(buf, 0, n);
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 500 Internal Server Error\r\nContent-Length: 5\r\nConnection: close\r\n\r\nerror"));
            try { while (stream.Read(buf) > 0) { } return true; } catch (IOException) { return false; }
        });

        // Started before the request so the listener is already accepting. Result then waits for
        // the check on the connection.
        var getClosed = ClosedAfterReply();
        Assert.Equal(WebExceptionStatus.UnknownError, Get(RequestId.ESearchHotKey, "http://api.classifieds.example/api/info/keyword2/7/1").ErrorCode);
        Assert.True(getClosed.Result);
        var postClosed = ClosedAfterReply();
        var post = Post(HttpPostRequestId.EFeedBackReq, "http://api.classifieds.example/api/user/leaveword/", new Dictionary<string, object> { { "content", "错误" } });
        Assert.Equal(WebExceptionStatus.UnknownError, post.ErrorCode);
        Assert.True(postClosed.Result);
        // Nothing listens on this port after the test, and the next test's constructor brings back
        // the usual proxy.
        server.Stop();
    }
}
