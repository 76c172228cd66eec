/*
 * Gets the filter template for the category the post page came from, then turns it into a list of
 * control descriptions passed to a callback. A cached template is used at once when the filter
 * page is the target. Otherwise the template is requested over HTTP, checked, cached and, if
 * wanted, loaded on the UI thread. The rest is static state shared by the filter screens. It holds
 * parallel lists of display texts and URI fragments, a backup copy of them, and factory methods
 * that build styled filter controls. GetDispContent and GetUriContent turn the current lists into
 * a summary label and a query-string suffix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows;
using System.Net;
using System.Device.Location;

using SyteNia;
using Https;
using Datas.Common;
using DalsaTor.UI.Controls;
using Files;

namespace DalsaTor.ViewModels
{
    public class FilterDataHandle : BasePage
    {
        /// <summary>
        /// Static and replaced by LoadFilter, so every instance and caller shares the most recent
        /// control list, which may be null after a failed XML parse.
        /// </summary>
        public static List<Object> dataList = new List<Object>();

        /// <summary>
        /// Filled in parallel with uriContent through SetDispText and SetURI; the two getters below
        /// depend on the order in which entries were added.
        /// </summary>
        private static List<string> dispContent = new List<string>();
        private static List<string> uriContent = new List<string>();

        /// <summary>
        /// Snapshot lists used by BackupData and ResumeData; they stay null until InitData,
        /// ResetTmpData or BackupData runs.
        /// </summary>
        private static List<string> tmpDataDispName = null;
        private static List<string> tmpDataUriValue = null;

        private ULHttpModleGet FilterTemplateNetMgr = new ULHttpModleGet();

        /// <summary>
        /// When false, the handler only downloads and caches the template; the control list is not
        /// loaded.
        /// </summary>
        private bool isGotoFilter;

        // The directory DownloadFilter chose; the downloaded template is cached under it.
        private string dirName;

        public static int fieldIndex = 0;

        /// <summary>
        /// Left null by the single-argument constructor, so that path never reports results.
        /// </summary>
        private Pages<List<Object>>.Callback CallBack;

        /// <summary>
        /// When set, GetUriContent sends the last URI entry as a plain parameter instead of adding
        /// location and range parameters.
        /// </summary>
        public static bool IsHideDistance = false;

        public FilterDataHandle(Pages<List<Object>>.Callback callback, bool isGotoFilterPage)
        {
            CallBack = callback;
            isGotoFilter = isGotoFilterPage;
            // The download starts from the constructor, so the callback must be assigned before
            // this call.
            DownloadFilter();
        }

        public FilterDataHandle(bool isGotoFilterPage)
        {
            isGotoFilter = isGotoFilterPage;
            DownloadFilter();
        }

        private void DownloadFilter()
        {
            Debugs.Print("Begin:DownloadFilter");

            string reqId = string.Empty;
            dirName = string.Empty;

            // The category id and directory are read from whichever page type the post page came
            // from. Any other origin leaves both empty, which leads to the callback branch below.
            switch (PostPage.ComeFrom)
            {
                case ComeFrom.SubCategory:
                    reqId = PostLoadFromSub.subCategoryData.id;
                    dirName = PostLoadFromSub.subCategoryData.dirName;
                    break;
                case ComeFrom.Search:
                case ComeFrom.SearchBySelectCategory:
                case ComeFrom.SearchBySecondaryTile:
                    reqId = PostLoadFromSearch.subCategoryData.id;
                    dirName = PostLoadFromSearch.subCategoryData.dirName;
                    break;
                case ComeFrom.SubCategoryByFilter:
                case ComeFrom.SearchByFilter:
                    reqId = PostLoadFromFilter.subCategoryData.id;
                    dirName = PostLoadFromFilter.subCategoryData.dirName;
                    break;
                default:
                    break;
            }
            StringBuilder sb = ULFileService.readFilterTemplateFile(dirName);
            // A cached template is loaded right away only when the filter page is the target.
            // Otherwise a fresh copy is requested even if a cached one exists, to refresh the
            // cache.
            if (sb.ToString() != "NoFilterFile" && isGotoFilter)
            {
                LoadFilter(sb.ToString());
                return;
            }
            else
            {
                if (!string.IsNullOrEmpty(reqId))
                {
                    string url = "http://api.listings.example/api/info/screening2/1/";
                    // The stored template version for this directory becomes a URL segment;
                    // without one, a fixed default version segment is used.
                    if (ULFileService.GetFilterTemplateVersionNumber(dirName) != null)
                    {
                        url = url + ULFileService.GetFilterTemplateVersionNumber(dirName) + "/";
                    }
                    else
                    {
                        url = url + "0.9.9.9/";
                    }
                    url = url + reqId;
                    url = url + "?tsp=";
                    // The timestamp query parameter makes each request URL unique.
                    url = url + Pages<string>.GetTimeStamp();
                    FilterTemplateNetMgr.Construct(RequestId.EFilterTemplate, url);
                    // The result arrives asynchronously in OnHandleReceive.
                    FilterTemplateNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
                }
                else
                {//返回未进筛选列表获取筛选数据
                    if (CallBack != null)
                    {
                        // Without a category id, nothing is requested and the callback gets the
                        // current shared dataList unchanged.
                        CallBack(dataList);
                    }
                }
            }
            Debugs.Print("End:DownloadFilter");
        }

        /// <summary>
        /// On success with a valid template, the new data is loaded on the UI thread if wanted and
        /// always written to the cache. An invalid template falls back to the cached copy, and if
        /// there is none the callback is not called. A failed request reports the current dataList
        /// to the callback. Responses for other request ids are ignored.
        /// </summary>
        void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:FilterDataHandle_OnHandleReceive");
            if (e.ErrorCode == WebExceptionStatus.Success)
            {
                if (e.RequestIndex == RequestId.EFilterTemplate)
                {
                    if (CheckFilterTemplateIsOk(e.StrReceivedData))
                    {
                        if (isGotoFilter)
                        {
                            // LoadFilter is dispatched because it invokes the callback, which may
                            // touch UI elements; this handler may run off the UI thread.
                            Dispatcher.BeginInvoke(() =>
                                {
                                    LoadFilter(e.StrReceivedData);
                                });
                        }
                        // The cache is written only after the template parses, so a bad response
                        // never replaces a good cached copy.
                        ULFileService.writeFilterTemplateFile(e.StrReceivedData, dirName);
                    }
                    else     //请求数据有问题，使用本地的数据。
                    {
                        if (isGotoFilter)
                        {
                            StringBuilder sb = ULFileService.readFilterTemplateFile(dirName);
                            if (sb.ToString() != "NoFilterFile")
                            {
                                Dispatcher.BeginInvoke(() =>
                                    {
                                        LoadFilter(sb.ToString());
                                    });
                            }
                        }
                    }
                }
            }
            else
            {
                if (CallBack != null)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        CallBack(dataList);
                    });
                }
            }
            Debugs.Print("End:FilterDataHandle_OnHandleReceive");
        }

        /// <summary>
        /// A template counts as valid when it parses into a non-null filter template object; its
        /// contents are not checked further.
        /// </summary>
        private bool CheckFilterTemplateIsOk(string data)
        {
            Debugs.Print("Begin:CheckFilterTemplateIsOk");
            bool bRet = false;
            ULJsonParser jParser = new ULJsonParser();

            TJsonData jsonData = jParser.Parse(data, ParseType.FilterTemplateType);
            TFilterTemplate filter = jsonData.GetFilterTemplateData();
            if (filter != null)
            {
                bRet = true;
            }

            Debugs.Print("End:CheckFilterTemplateIsOk");
            return bRet;
        }

        /// <summary>
        /// Parses the template a second time and invokes the callback with dataList whether or not
        /// it changed.
        /// </summary>
        void LoadFilter(string data)
        {
            Debugs.Print("Begin:LoadFilter");

            ULJsonParser jParser = new ULJsonParser();

            TJsonData jsonData = jParser.Parse(data, ParseType.FilterTemplateType);
            TFilterTemplate filter = jsonData.GetFilterTemplateData();


            // Only the first item's content is parsed as control XML. If the template or its lists
            // are null, or the item list is empty, dataList keeps its previous value. If the XML
            // parse returns null, the callback receives null.
            if ((filter != null) && (filter.tresult != null) && (filter.tresult.itemlist != null) && (filter.tresult.itemlist.Count > 0))
            {
                ULXmlParser xmlParser = new ULXmlParser();
                TXmlData xmlData = xmlParser.ParseControlExt(filter.tresult.itemlist[0].content);

                if (xmlData != null)
                {
                    dataList = xmlData.GetControlData();
                }
                else
                {
                    dataList = null;
                }
            }
            if (CallBack != null)
            {
                CallBack(dataList);
            }
            Debugs.Print("End:LoadFilter");
        }

        /// <summary>
        /// Gives fresh empty working and backup lists; needed before ResumeData if BackupData has
        /// not run yet.
        /// </summary>
        public static void InitData()
        {
            ResetTmpData();
            ResetData();
        }

        public static void ResetTmpData()
        {
            tmpDataDispName = new List<string>();
            tmpDataUriValue = new List<string>();
        }

        public static void ResetData()
        {
            uriContent = new List<string>();
            dispContent = new List<string>();
        }

        /// <summary>
        /// Replaces the working lists with copies of the backup, discarding entries added since
        /// BackupData. It throws if the backup lists were never created.
        /// </summary>
        public static void ResumeData()
        {
            Debugs.Print("Begin:ResumeData");
            ResetData();

            foreach (string value in tmpDataDispName)
            {
                dispContent.Add(value);
            }
            foreach (string value in tmpDataUriValue)
            {
                uriContent.Add(value);
            }
            Debugs.Print("End:ResumeData");
        }

        /// <summary>
        /// Copies the current selections into new backup lists, so later changes to the working
        /// lists do not alter the snapshot.
        /// </summary>
        public static void BackupData()
        {
            Debugs.Print("Begin:BackupData");
            ResetTmpData();

            foreach (string value in dispContent)
            {
                tmpDataDispName.Add(value);
            }
            foreach (string value in uriContent)
            {
                tmpDataUriValue.Add(value);
            }
            Debugs.Print("End:BackupData");
        }

        public static Border SetBorder()
        {
            Border border = new Border();
            // The factory methods below give each filter control fixed sizes and colors. The
            // border is opaque white with a grey 2-pixel edge, 420 pixels wide.
            border.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            border.BorderThickness = new Thickness(2);
            border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 182, 192, 201));
            border.Width = 420;
            border.Margin = new Thickness(18, 0, 0, 32);
            return border;
        }

        public static TextBox SetTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.Margin = new Thickness(-10, -10, 0, -5);
            // Limits filter text input to 25 characters.
            textBox.MaxLength = 25;
            textBox.Foreground = new SolidColorBrush(Color.FromArgb(255, 46, 46, 46));
            textBox.FontSize = 20;
            return textBox;
        }

        public static TextBlock SetTextBlock(string text)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Height = 30;
            textBlock.Width = 420;
            textBlock.Margin = new Thickness(18, 0, 0, 12);
            textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 55, 55, 55));
            textBlock.FontSize = 22;
            textBlock.Text = text;
            return textBlock;
        }

        public static ListPicker SetListPicker(string text)
        {
            ListPicker listPicker = new ListPicker();
            listPicker.Width = 410;
            listPicker.Margin = new Thickness(0, -6, 0, 0);
            listPicker.FontSize = 20;
            listPicker.Foreground = new SolidColorBrush(Color.FromArgb(255, 46, 46, 46));
            listPicker.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            // With more than 3 items the picker opens in its full-screen mode instead of expanding
            // in place.
            listPicker.ItemCountThreshold = 3;
            listPicker.VerticalAlignment = VerticalAlignment.Top;
            // The label text is kept in Tag so the control can later be matched to its filter
            // field.
            listPicker.Tag = text;
            return listPicker;
        }

        public static DatePicker SetDataPicker(string text)
        {
            DatePicker datePicker = new DatePicker();
            datePicker.Height = 75;
            datePicker.Width = 440;
            datePicker.Margin = new Thickness(-4, -12, 0, 0);
            datePicker.Foreground = new SolidColorBrush(Color.FromArgb(255, 10, 10, 10));
            datePicker.FontSize = 20;
            datePicker.Tag = text;
            return datePicker;
        }

        public static void SetDispText(string value)
        {
            dispContent.Add(value);
        }

        public static List<string> GetDispText()
        {
            // Returns the live list rather than a copy, so changes the caller makes alter the
            // shared selection state.
            return dispContent;
        }

        public static void SetURI(string value)
        {
            uriContent.Add(value);
        }

        public static List<string> GetURI()
        {
            return uriContent;
        }

        public static int GetItemsCount()
        {
            return dispContent.Count;
        }

        /// <summary>
        /// The first entry is moved to the end of the label and kept unless it is empty. Later
        /// entries are dropped when empty or equal to 不限 or 全部. For A, 不限, B, C it builds B/C/A.
        /// The result is then passed through Strings.PerfectExt with fixed arguments.
        /// </summary>
        public static string GetDispContent()
        {
            Debugs.Print("Begin:GetDispContent");
            string dispContent_bk = string.Empty;
            string disp_content = string.Empty;
            bool haveFirstOne = false;
            foreach (string content in dispContent)
            {
                if (!haveFirstOne)
                {
                    haveFirstOne = true;
                    disp_content = content;
                    continue;
                }
                if (!string.IsNullOrEmpty(content) &&
                    string.Compare(content, "不限") != 0 &&
                    string.Compare(content, "全部") != 0)
                {
                    dispContent_bk += content;
                    dispContent_bk += "/";
                }
            }
            if (!string.IsNullOrEmpty(disp_content))
            {
                dispContent_bk += disp_content;
                dispContent_bk += "/";
            }
            if (dispContent_bk.Length > 0)
            {
                // Removes the trailing slash added after the last kept entry.
                dispContent_bk = dispContent_bk.Substring(0, dispContent_bk.Length - 1);
            }
            dispContent_bk = Strings.PerfectExt(dispContent_bk, 28, 410, 1);
            Debugs.Print("End:GetDispContent");
            return dispContent_bk;
        }

        /// <summary>
        /// Builds an ampersand-prefixed query suffix. Index 1 is always skipped, and empty middle
        /// entries are dropped. The last entry is sent as the range value after longitude and
        /// latitude parameters, or as a plain parameter when IsHideDistance is set.
        /// </summary>
        public static string GetUriContent()
        {
            Debugs.Print("Begin:GetUriContent");
            string uriContent_bk = string.Empty;
            if (uriContent.Count > 0)
            {
                int index = 0;
                foreach (string content in uriContent)
                {
                    // With entries a, b, c, 5 and distance shown, the result is
                    // &a&c&lotid=<longitude>&latid=<latitude>&range=5.
                    if (!string.IsNullOrEmpty(content) && index != 1 && index < uriContent.Count - 1)
                    {
                        uriContent_bk += "&";
                        uriContent_bk += content;
                    }
                    else if (index == uriContent.Count - 1 && index != 1)
                    {
                        if (!IsHideDistance)
                        {
                            uriContent_bk += "&lotid=";
                            uriContent_bk += ULLocationService.GetLongitude();
                            uriContent_bk += "&latid=";
                            uriContent_bk += ULLocationService.GetLatitude();
                            uriContent_bk += "&range=";
                            uriContent_bk += content;
                        }
                        else
                        {
                            uriContent_bk += "&";
                            uriContent_bk += content;
                        }
                    }
                    index++;
                }
            }
            Debugs.Print("End:GetUriContent");
            return uriContent_bk;
        }
    }
}
