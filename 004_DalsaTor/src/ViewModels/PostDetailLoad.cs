/*
 * Fetches one classified post's detail JSON over HTTP, parses it, and copies its parts into the
 * shared static infoDetail.app and infoDetail.users, the static picList and the
 * PostDetailDataHandle display rows. Construction resets that shared state and starts the download
 * at once. A 30-second DispatcherTimer cancels the request if no reply arrives first. Replies are
 * queued onto the dispatcher, where LoadDetail runs each Show and Set helper in a fixed order and
 * finally reports back through the callback: true after parsing, false when the request fails or
 * the required ids are missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows;
using SyteNia;
using System.Windows.Threading;
using Datas.Common;
using Https;
using DalsaTor.UI.Controls;
using Datas;
using DalsaTor;
using Microsoft.Phone.Controls;

namespace DalsaTor.ViewModels
{
    public class PostDetailLoad : BasePage
    {
        /// <summary>
        /// The HTTP request for the current load, created only once the URL can be built; TimerProc
        /// uses it to cancel on timeout.
        /// </summary>
        ULHttpModleGet PostDetailNetMgr;
        /// <summary>
        /// Receives dataList and a success flag once loading finishes or fails.
        /// </summary>
        Pages<ObservableCollection<PostDetailData>, bool>.Callback CallBack;

        /// <summary>
        /// Shared across instances and reset by each constructor; this is the collection handed to
        /// the callback.
        /// </summary>
        public static ObservableCollection<PostDetailData> dataList = new ObservableCollection<PostDetailData>();
        public static List<string> picList = new List<string>();
        /// <summary>
        /// Shared detail record: callers set subcategory and list before constructing, since
        /// DownloadDetail reads them; the constructor replaces only app and users.
        /// </summary>
        public static DetailData infoDetail = new DetailData();

        public DispatcherTimer timer;
        /// <summary>
        /// Set to true only when the timer fires while a request exists, just before that request
        /// is cancelled.
        /// </summary>
        public bool IsTimerOut;

        #region

        /// <summary>
        /// Resets the static results and starts the download, so creating an instance is what
        /// triggers the network request.
        /// </summary>
        public PostDetailLoad(Pages<ObservableCollection<PostDetailData>, bool>.Callback callback)
        {
            Debugs.Print("Begin:PostDetailLoad");
            CallBack = callback;

            infoDetail.app = new Apps();
            infoDetail.users = new ImUserInfo();
            dataList = new ObservableCollection<PostDetailData>();
            picList = new List<string>();

            DownloadDetail();

            Debugs.Print("End:PostDetailLoad");
        }

        #endregion

        #region

        //下载帖子详细信息
        private void DownloadDetail()
        {
            Debugs.Print("Begin:DownloadDetail");
            // Logs a statistics point whose key is built from the subcategory's parent and own
            // directory names, so subcategory must be non-null here.
            Statistic.SetActivePoint("fc_" + infoDetail.subcategory.parentDirName + "_sc_" + infoDetail.subcategory.dirName + "_allcity_detail");

            // Search entry points may open a post without a subcategory id and use the "isall"
            // path; every other entry point needs the subcategory directory name.
            switch (PostPage.ComeFrom)
            {
                case ComeFrom.Search:
                case ComeFrom.SearchBySelectCategory:
                case ComeFrom.SearchBySecondaryTile:
                    if (infoDetail.list.UniqueId != null)
                    {
                        PostDetailNetMgr = new ULHttpModleGet();

                        string url = ("http://api.classifieds.example/api/info/infoview/");
                        url += (TCityIndexData.currentCityData.dirname);
                        // With a subcategory id the URL is
                        // base/city/dirName/UniqueId/?pic=1&tsp=..., for example
                        // base/city/d/42/?pic=1&tsp=...; without one it is
                        // base/city/isall/42/?pic=1&tsp=....
                        if (infoDetail.subcategory.id != null && infoDetail.subcategory.id != "")
                        {
                            url += ("/");

                            if (infoDetail.subcategory.dirName != null && infoDetail.subcategory.dirName != "")
                            {
                                url += (infoDetail.subcategory.dirName);
                            }
                            else
                            {
                                // A subcategory id without a directory name ends the load here: no
                                // request is made, no timer starts and the callback is not called.
                                return;
                            }

                            url += ("/");
                        }
                        else
                        {
                            url += ("/isall/");
                        }
                        url += (infoDetail.list.UniqueId);
                        url += ("/?pic=1");
                        url += ("&tsp=" + Pages<string>.GetTimeStamp());

                        // The handler is attached to this new request object, so each load routes
                        // its reply to its own OnHandleReceive.
                        PostDetailNetMgr.Construct(RequestId.EPostDetail, url);
                        PostDetailNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
                        // Starts the 30-second watchdog that cancels the request if no reply
                        // arrives first.
                        StartNetTimer(30);
                    }
                    else
                    {
                        if (CallBack != null)
                        {
                            CallBack(dataList, false);
                        }
                    }
                    break;
                default:
                    // The non-search path builds base/city/dirName/UniqueId/?pic=1&tsp=... and
                    // fails at once through the callback if either id is missing.
                    if (infoDetail.list.UniqueId != null && infoDetail.subcategory.dirName != null)
                    {
                        PostDetailNetMgr = new ULHttpModleGet();

                        string url = ("http://api.classifieds.example/api/info/infoview/");
                        url += (TCityIndexData.currentCityData.dirname);
                        url += ("/");
                        url += (infoDetail.subcategory.dirName);
                        url += ("/");
                        url += (infoDetail.list.UniqueId);
                        url += ("/?pic=1");
                        url += ("&tsp=" + Pages<string>.GetTimeStamp());

                        PostDetailNetMgr.Construct(RequestId.EPostDetail, url);
                        PostDetailNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
                        StartNetTimer(30);
                    }
                    else
                    {
                        if (CallBack != null)
                        {
                            CallBack(dataList, false);
                        }
                    }
                    break;
            }

            Debugs.Print("End:DownloadDetail");
        }

        private void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:PostDetailLoad_OnHandleReceive");
            // The timer is a DispatcherTimer, so stopping it is queued onto the dispatcher rather
            // than done directly in this handler.
            Dispatcher.BeginInvoke(() =>
                {
                    CloseNetTimer();
                });
            // Only a Success status with data for the detail request leads to parsing; success
            // without data calls nothing back, while any other status reports false.
            switch (e.ErrorCode)
            {
                case WebExceptionStatus.Success:
                    if (e.RequestIndex == RequestId.EPostDetail && e.StrReceivedData != null)
                    {
                        // Parsing is queued onto the dispatcher, so LoadDetail and the callback it
                        // invokes run there.
                        Dispatcher.BeginInvoke(() =>
                        {
                            LoadDetail(e.StrReceivedData);
                        });
                    }
                    break;
                default:
                    if (CallBack != null)
                    {
                        Dispatcher.BeginInvoke(() =>
                            {
                                CallBack(dataList, false);
                            });
                    }
                    break;
            }
            Debugs.Print("End:PostDetailLoad_OnHandleReceive");
        }

        private void LoadDetail(string s)
        {
            Debugs.Print("Begin:LoadDetail");
            ULJsonParser jsonPar = new ULJsonParser();
            // The parser is told to expect the post-detail shape; a null result means the text
            // could not be parsed and leads to the message box below.
            TJsonData jsonData = jsonPar.Parse(s, ParseType.PostDetailType);

            if (jsonData != null)
            {
                TPostDetailData postDetailData = jsonData.GetPostDetailData();

                // A parsed reply without a result object skips all display steps but still reports
                // true below.
                if (postDetailData != null && postDetailData.result != null)
                {
                    infoDetail.app.title = postDetailData.result.t;

                    // A price array of at least two entries shows price, extra house details and
                    // company; otherwise a non-empty x array is shown as ticket rows with the
                    // company. Both branches make that section visible.
                    if (postDetailData.result.z2 != null && postDetailData.result.z2.Length >= 2)
                    {
                        ShowPrice(postDetailData.result.z2, postDetailData.result.px, postDetailData.result.x);
                        ShowCompany(postDetailData.result.cb);
                        PostDetailDataHandle.SetKeyandValue(Visibility.Visible);
                    }
                    else if (postDetailData.result.x != null && postDetailData.result.x.Length > 0)
                    {
                        ShowTicket(postDetailData.result.x);
                        ShowCompany(postDetailData.result.cb);
                        PostDetailDataHandle.SetKeyandValue(Visibility.Visible);
                    }
                    // Contact is resolved before coordinates, and coordinates before the address,
                    // because ShowAddress needs to know whether a map position was found.
                    ShowContact(postDetailData.result.m, postDetailData.result.im, postDetailData.result.r);
                    bool haveMap = SetCoordinate(postDetailData.result.a);
                    ShowAddress(postDetailData.result.pz3, haveMap);
                    ShowContent(postDetailData.result.c);
                    ShowCompanyDetails(postDetailData.result.ci);
                    ShowNote(postDetailData.result.waring);
                    ShowPicture(postDetailData.result.p, postDetailData.result.pp);
                    SetBrowseandPublish(postDetailData.result.v, postDetailData.result.z);
                    SetImUsersInfo(postDetailData.result.user.username, postDetailData.result.user.isonline,
                        postDetailData.result.user.usernickname, postDetailData.result.user.userid);
                    // Runs after all rows have been added, once per reply.
                    PostDetailDataHandle.SetBrowseContent();
                    if (!string.IsNullOrEmpty(postDetailData.result.cate))
                    {
                        infoDetail.app.realcate = postDetailData.result.cate;
                    }
                }
            }
            else
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show("没有详细信息");
                    });
            }

            // Reported as success even when parsing failed or the result was empty; only request
            // failures and missing ids report false.
            if (CallBack != null)
            {
                CallBack(dataList, true);
            }

            Debugs.Print("End:LoadDetail");
        }

        //价格
        private void ShowPrice(string[] z2, string px, string[] x)
        {
            Debugs.Print("Begin:ShowPrice");
            // The caller guarantees at least two entries. For z2 = {"a","b","c"} the value is
            // "bc"; with two entries, or an empty third, it is just "b".
            string priceValue = z2[1];
            if (z2.Length == 3 && !string.IsNullOrEmpty(z2[2]))
            {
                priceValue += z2[2];
            }
            PostDetailDataHandle.SetKeyandValue(z2[0], priceValue, true); // z2[0] -> z2[1] + z2[2]
            // A non-empty px string takes precedence, shown as a single row and stored whole; the
            // x array is used only when px is empty.
            if (!string.IsNullOrEmpty(px))
            {
                string outKey = null, outValue = null;
                PostDetailDataHandle.GetXInfoS(px, ref outKey, ref outValue);
                PostDetailDataHandle.SetKeyandValue(outKey, outValue);
                infoDetail.app.house = px;
            }
            else if (x != null && x.Length > 0)
            {
                string[] key = new string[x.Length];
                string[] value = new string[x.Length];
                PostDetailDataHandle.GetXInfoA(x, ref key, ref value);
                // Each x entry yields one row, and the raw entries are joined with "|" into house,
                // so {"p","q"} gives "p|q".
                for (int i = 0; i < key.Length; i++)
                {
                    infoDetail.app.house += x[i];
                    if (i != key.Length - 1)
                    {
                        infoDetail.app.house += "|";
                    }
                    PostDetailDataHandle.SetKeyandValue(key[i], value[i]);
                }

            }
            // The raw price parts are appended with "|" between them, so {"a","b","c"} yields
            // "a|b|c" in price.
            for (int i = 0; i < z2.Length; i++)
            {
                infoDetail.app.price += z2[i];
                if (i != z2.Length - 1)
                {
                    infoDetail.app.price += "|";
                }
            }
            Debugs.Print("End:ShowPrice");
        }

        //详细信息
        private void ShowTicket(string[] ticket)
        {
            Debugs.Print("Begin:ShowTicket");
            // An empty array adds no rows; a null array is not accepted here, but the caller
            // checks that first.
            if (ticket.Length > 0)
            {
                string[] key = new string[ticket.Length];
                string[] value = new string[ticket.Length];
                PostDetailDataHandle.GetXInfoA(ticket, ref key, ref value);
                for (int i = 0; i < key.Length; i++)
                {
                    PostDetailDataHandle.SetKeyandValue(key[i], value[i]);
                }
            }
            Debugs.Print("End:ShowTicket");
        }

        //联系方式
        private void ShowContact(string phone, string qq, string people)
        {
            Debugs.Print("Begin:ShowContact");
            bool haveContact = false; //是否有联系人
            // The phone number arrives encoded and is decoded before it is shown or stored; the
            // true flag marks this row differently from the QQ and contact rows.
            if (phone != null && phone.Length > 0)
            {
                string decryString = PostDetailDataHandle.GetDecryptString(phone);
                haveContact = true;
                PostDetailDataHandle.SetKeyandValue(true, "电话", decryString);
                infoDetail.app.phone = decryString;
            }
            if (qq != null && qq.Length > 0)
            {
                haveContact = true;
                PostDetailDataHandle.SetKeyandValue("QQ", qq);
                infoDetail.app.qq = qq;
            }
            if (!string.IsNullOrEmpty(people))
            {
                haveContact = true;
                PostDetailDataHandle.SetKeyandValue("联系人", people);
                infoDetail.app.people = people;
            }
            // The contact section is made visible only if at least one of phone, QQ or contact
            // name was present.
            if (haveContact)
            {
                PostDetailDataHandle.SetKeyandValue(Visibility.Visible);
            }
            Debugs.Print("End:ShowContact");
        }

        //浏览次数及发布时间
        private void SetBrowseandPublish(string browse, string publish)
        {
            Debugs.Print("Begin:SetBrowseandPublish");

            // Empty values leave any previously stored browse count or publish date unchanged.
            if (!string.IsNullOrEmpty(browse))
            {
                infoDetail.app.browseCount = browse;
            }
            if (!string.IsNullOrEmpty(publish))
            {
                infoDetail.app.publishDate = publish;
            }
            Debugs.Print("End:SetBrowseandPublish");
        }

        //im信息
        private void SetImUsersInfo(string username, string isonline, string usernickname, string userid)
        {
            // Each user field is copied only when present, so missing fields keep whatever the
            // fresh ImUserInfo holds.
            if (!string.IsNullOrEmpty(username))
            {
                infoDetail.users.username =  username;
            }
            if (!string.IsNullOrEmpty(isonline))
            {
                infoDetail.users.isonline = isonline;
            }
            if (!string.IsNullOrEmpty(usernickname))
            {
                infoDetail.users.usernickname = usernickname;
            }
            if (!string.IsNullOrEmpty(userid))
            {
                infoDetail.users.userid = userid;
            }
        }

        //地址
        private void ShowAddress(string address, bool haveMap)
        {
            Debugs.Print("Begin:ShowAddress");
            if (!string.IsNullOrEmpty(address))
            {
                List<string> address_key = new List<string>();
                List<string> address_value = new List<string>();
                // Parses the address string into parallel key and value lists, so address_key[i]
                // pairs with address_value[i].
                PostDetailDataHandle.GetZ3(address, ref address_key, ref address_value);
                int i = 0;
                for (; i < address_key.Count; i++)
                {
                    // Only the first address row gets the map marker, and only when SetCoordinate
                    // found coordinates.
                    if(i == 0 && haveMap == true)
                    {
                        PostDetailDataHandle.SetKeyandValue(address_key[i], address_value[i], Visibility.Visible);
                    }
                    else
                    {
                        PostDetailDataHandle.SetKeyandValue(address_key[i], address_value[i]);
                    }                   
                }
                // After the loop i equals the number of parsed pairs, so the section is shown only
                // if at least one pair was produced.
                if (i > 0)
                {
                    PostDetailDataHandle.SetKeyandValue(Visibility.Visible);
                }
                infoDetail.app.address = address;
            }
            Debugs.Print("End:ShowAddress");
        }

        /*
         * 控制显示内容,文字过多另外加个显示框
         * */
        private void ShowContent(string text)
        {
            Debugs.Print("Begin:ShowContent");
            if (!string.IsNullOrEmpty(text))
            {
                if (text.Length > 1200)
                {
                    string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Each content line ends with "\r\n", while contentExt lines are joined
                        // with no trailing break after the last one.
                        if (i < lines.Length / 2)
                        {
                            infoDetail.app.content += lines[i] + "\r\n";
                        }
                        else
                        {
                            infoDetail.app.contentExt += lines[i];
                            if (i < lines.Length - 1)
                            {
                                infoDetail.app.contentExt += "\r\n";
                            }
                        }
                    }
                }
                else
                {
                    infoDetail.app.content = text;
                }
                // Only the first part is displayed; contentExt is stored in infoDetail and not
                // passed here.
                PostDetailDataHandle.SetContent(infoDetail.app.content, Visibility.Visible);
            }
            Debugs.Print("End:ShowContent");
        }

        //地图
        private bool SetCoordinate(string coordinate)
        {
            Debugs.Print("Begin:SetCoordinate");
            if (!string.IsNullOrEmpty(coordinate))
            {
                // The coordinate is read as "first#second": the first part is stored as longitude
                // and the second as latitude.
                string[] valueCoordinate = coordinate.Split(new char[] { '#' });
                infoDetail.app.longtude = valueCoordinate[0];
                infoDetail.app.latitude = valueCoordinate[1];
                return true;
            }
            return false;
        }

        //图片
        private void ShowPicture(string[] picture, string pictures)
        {
            Debugs.Print("Begin:ShowPicture");
            // A null array adds nothing to picList; an empty array does the same and leaves
            // picture unchanged.
            if (picture != null)
            {
                int picLength = picture.Length;
                for (int i = 0; i < picLength; i++)
                {
                    // Each path is converted from the Small to the Big form for the viewer list.
                    // picture keeps the raw paths joined with "|".
                    string imageUri = Pictures.ConvertPicUri(Pictures.Types.Big, Pictures.Types.Small, picture[i]);
                    picList.Add(imageUri);
                    infoDetail.app.picture += picture[i];
                    if (i != picLength - 1)
                    {
                        infoDetail.app.picture += "|";
                    }
                }
            }
            // A non-empty combined string replaces the picture value built from the array, though
            // picList still holds the converted paths.
            if (!String.IsNullOrEmpty(pictures))
            {
                infoDetail.app.picture = pictures;
            }
            Debugs.Print("End:ShowPicture");
        }

        //公司介绍
        private void ShowCompanyDetails(string details)
        {
            Debugs.Print("Begin:ShowCompanyDetails");
            // Both the section visibility and its heading are set only when there is text to show.
            if (!string.IsNullOrEmpty(details))
            {
                PostDetailDataHandle.SetKeyandValue(Visibility.Visible);
                PostDetailDataHandle.SetKeyCompany("公司介绍:");
                // "&nbsp;" becomes a space, "<br/>" becomes a line break, and empty segments are
                // dropped. companyDetails keeps the raw text.
                string[] lines = details.Replace("&nbsp;", " ").Split(new string[] { "<br/>" }, StringSplitOptions.RemoveEmptyEntries);
                string text = string.Empty;
                for (int j = 0; j < lines.Length; j++)
                {
                    text += lines[j];
                    if (j < lines.Length - 1)
                    {
                        text += "\r\n";
                    }
                }

                PostDetailDataHandle.SetValueCompany(text);
                infoDetail.app.companyDetails = details;
            }
            Debugs.Print("Begin:ShowCompanyDetails");
        }

        //公司
        private void ShowCompany(string company)
        {
            Debugs.Print("Begin:ShowCompany");
            if (!string.IsNullOrEmpty(company))
            {
                List<string> key = new List<string>();
                List<string> value = new List<string>();
                PostDetailDataHandle.GetZ3(company, ref key, ref value);
                for (int j = 0; j < key.Count; j++)
                {
                    // Every pair except the one keyed "state" is shown as a row; the raw string is
                    // stored whole in company.
                    if (key[j] != "state")
                    {
                        PostDetailDataHandle.SetKeyandValue(key[j], value[j]);
                    }
                }
                infoDetail.app.company = company;
            }
            Debugs.Print("End:ShowCompany");
        }

        //注意事项
        private void ShowNote(string notes)
        {
            Debugs.Print("Begin:ShowTicket");
            if (!string.IsNullOrEmpty(notes))
            {
                string text = string.Empty;
                // The array lists '#' twice, so this splits on '#' alone and drops empty pieces.
                // For "a# b##c" the pieces are "a", " b" and "c", which become "a\r\nb\r\nc" after
                // leading spaces are trimmed.
                string[] lines = notes.Split(new char[] { '#', '#' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < lines.Length; j++)
                {
                    text += lines[j].TrimStart(new char[] { ' ' });
                    if (j < lines.Length - 1)
                    {
                        text += "\r\n";
                    }
                }
                PostDetailDataHandle.SetNote(text);
                infoDetail.app.notes = text;
            }
            Debugs.Print("End:ShowTicket");
        }

        #endregion

        #region

        public void StartNetTimer(int dueTime)
        {
            // Each call creates a new timer and replaces the field, so the timer used by
            // CloseNetTimer is the one from the most recent start.
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(TimerProc);
            // The interval is dueTime whole seconds expressed in ticks; 30 gives 300,000,000
            // ticks.
            timer.Interval = new TimeSpan(TimeSpan.TicksPerSecond * dueTime);
            timer.Start();
        }

        public void CloseNetTimer()
        {
            // A timer that already fired or was stopped is left alone.
            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler(TimerProc);
                timer.Stop();
            }
        }

        void TimerProc(object sender, EventArgs e)
        {
            DispatcherTimer t = sender as DispatcherTimer;
            // On the first tick the pending request is cancelled and flagged as timed out.
            if (PostDetailNetMgr != null)
            {
                IsTimerOut = true;
                PostDetailNetMgr.CancelHttpRequest();
            }
            // The timer detaches and stops itself, so each started timer acts at most once.
            if (t.IsEnabled)
            {
                t.Tick -= new EventHandler(TimerProc);
                t.Stop();
            }
        }

        #endregion

    }
}
