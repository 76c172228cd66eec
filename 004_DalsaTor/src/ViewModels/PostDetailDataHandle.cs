/*
 * Builds the rows of the post detail page. Each SetKeyandValue overload, SetContent, SetNote,
 * SetKeyCompany and SetValueCompany creates one PostDetailData and appends it to the shared
 * PostDetailLoad.dataList, so rows appear in call order. The variants differ in which fields are
 * filled and which of the line, link, note and map parts are visible. The file also holds parsers
 * for key/value strings separated by '|' and '#', and a wrapper that UTF-8 encodes text for
 * ULEncrypt. SetFavoriteInfo copies the loaded post in PostDetailLoad.infoDetail into an
 * AppDataItem, tagged as browse, call or favorite, and passes it to
 * App.DatabaseViewModel.AddToDoItem.
 */
using SyteNia;
using System;
using System.Windows;

namespace DalsaTor.ViewModels
{
    /// <summary>
    /// Holds no state of its own; every row method writes into PostDetailLoad.dataList, and
    /// SetFavoriteInfo reads PostDetailLoad.infoDetail.
    /// </summary>
    public static class PostDetailDataHandle
    {
        /// <summary>
        ///根据条件设置每行信息重载函数
        /// </summary>
        /// <param name="visible">线是否可见</param>
        public static void SetKeyandValue(Visibility visible)
        {
            // Separator row: only LinePD comes from the argument; key and value are left unset.
            Debugs.Print("Begin:SetKeyandValue_forLine");

            PostDetailData dt = new PostDetailData();
            //线是否可见
            dt.LinePD = visible;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyandValue_forLine");
        }
        /// <summary>
        /// 根据条件设置每行信息重载函数
        /// </summary>
        public static void SetKeyandValue(string key, string value)
        {

            Debugs.Print("Begin:SetKeyandValue_forCommon");

            // A row is added only when both key and value are non-empty; otherwise nothing is
            // appended.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }
            PostDetailData dt = new PostDetailData();
            dt.KeyPD = key;
            // A colon is always appended to the key, so "价格" is shown as "价格:".
            dt.KeyPD = dt.KeyPD + ":";
            dt.ValuePD = value;
            // Every row built in this file uses a value width of 410.
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;

            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyandValue_forCommon");
        }
        /// <summary>
        /// 根据条件设置每行信息重载函数
        /// </summary>
        public static void SetKeyandValue(string key, string value, bool valueForeground)
        {

            Debugs.Print("Begin:SetKeyandValue_forCommon");

            // Same empty check as the two-argument overload; a skipped row leaves dataList
            // unchanged.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }
            PostDetailData dt = new PostDetailData();
            dt.KeyPD = key;
            dt.KeyPD = dt.KeyPD + ":";
            dt.ValuePD = value;
            dt.ValueWidthPD = 410;
            // valueForeground goes straight to ValueForegroundPD; the two-argument overload always
            // passes false.
            dt.ValueForegroundPD = valueForeground;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyandValue_forCommon");
        }


        /// <summary>
        /// 根据条件设置每行信息重载函数
        /// </summary>
        public static void SetKeyandValue(bool link, string key, string value)
        {

            Debugs.Print("Begin:SetKeyandValue_forWithLink" + link);
            // Same empty check as the other key/value overloads.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }
            PostDetailData dt = new PostDetailData();
            dt.KeyPD = key;
            dt.KeyPD = dt.KeyPD + ":";
            // The value goes into ValueWithLinkPD rather than ValuePD, and ValuePD is left unset.
            dt.ValueWithLinkPD = value;
            dt.ValueWidthPD = 410;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyandValue_forWithLink" + link);
        }

        /// <summary>
        /// 根据条件设置每行信息重载函数
        /// </summary>
        /// <param name="visible">地图是否可见</param>
        public static void SetKeyandValue(string key, string value, Visibility visible)
        {

            Debugs.Print("Begin:SetKeyandValue_forCommonandMap");

            // This overload has no empty check, so a null key still gives a row whose key is just
            // ":".
            PostDetailData dt = new PostDetailData();
            dt.KeyPD = key;
            dt.KeyPD = dt.KeyPD + ":";
            dt.ValuePD = value;
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = visible;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyandValue_forCommonandMap");
        }
        /// <summary>
        /// 根据条件设置标签
        /// </summary>
        /// <param name="value">标签文字</param>
        public static void SetContent(string value, Visibility visible)
        {
            Debugs.Print("Begin:SetKeyandValue_forContent");

            PostDetailData dt = new PostDetailData();
            // Strings.PerfectExt gets the text with 20, 430 and 2, and its result is shown; the
            // unmodified text is kept in ValueWholePD.
            string valueString = Strings.PerfectExt(value, 20, 430, 2);
            dt.ValuePD = valueString;
            dt.ValueWholePD = value;
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;

            dt.LinkContentPD = "展开全部";
            // IsExceedLimit is called with no arguments straight after PerfectExt. Only when it
            // returns true does the "展开全部" link take the caller's visibility; otherwise the link
            // stays collapsed.
            if (Strings.IsExceedLimit())
            {
                dt.LinkisVisiblePD = visible;
            }
            else
            {
                dt.LinkisVisiblePD = Visibility.Collapsed;
            }

            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);
            Debugs.Print("End:SetKeyandValue_forContent");
        }
        /// <summary>
        /// 在界面上设置Notes
        /// </summary>
        /// <param name="value">Notes内容</param>
        public static void SetNote(string value)
        {
            Debugs.Print("Begin:SetNote");

            // No empty check: a null or empty note still adds a row, with the note part shown.
            PostDetailData dt = new PostDetailData();
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;

            //hint是否显示
            dt.NotePD = Visibility.Visible;

            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;

            dt.NotesPD = value;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);
            Debugs.Print("End:SetNote");
        }


        /// <summary>
        /// 根据条件设置AppCompany的key
        /// </summary>
        public static void SetKeyCompany(string key)
        {
            Debugs.Print("Begin:SetKeyCompany");

            PostDetailData dt = new PostDetailData();
            // Unlike SetKeyandValue, the key gets no colon and there is no empty check.
            dt.KeyPD = key;
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetKeyCompany");
        }

        /// <summary>
        /// 根据条件设置AppCompany的Value
        /// </summary>
        public static void SetValueCompany(string value)
        {
            Debugs.Print("Begin:SetValueCompany");

            PostDetailData dt = new PostDetailData();
            // Value-only row with no key; no empty check.
            dt.ValuePD = value;
            dt.ValueWidthPD = 410;
            dt.ValueForegroundPD = false;
            //线是否可见
            dt.LinePD = Visibility.Collapsed;
            //电话图片是否显示
            dt.LinkisVisiblePD = Visibility.Collapsed;
            //hint是否显示
            dt.NotePD = Visibility.Collapsed;
            //地图是否显示
            dt.MapImage = Visibility.Collapsed;
            PostDetailLoad.dataList.Add(dt);

            Debugs.Print("End:SetValueCompany");
        }

        /// <summary>
        /// 获取Z3
        /// </summary>
        public static void GetZ3(string z3, ref System.Collections.Generic.List<string> key, ref System.Collections.Generic.List<string> value)
        {
            Debugs.Print("Begin:GetZ3");

            // Entries are separated by '|', and each entry holds a key and value separated by '#'.
            // For example, "a#1|b#2|c" adds keys a, b and values 1, 2. "c" has a single piece and
            // is skipped.
            string[] z3Array = z3.Split(new Char[] { '|' });
            foreach (string s in z3Array)
            {
                // Empty pieces are dropped, so "a##1" also gives a and 1. Pieces after the second
                // are ignored. The lists are appended to, never cleared.
                string[] z3KeyValue = s.Split(new Char[] { '#', '#' }, StringSplitOptions.RemoveEmptyEntries);
                if (z3KeyValue.Length >= 2)
                {
                    key.Add(z3KeyValue[0]);
                    value.Add(z3KeyValue[1]);
                }
            }

            Debugs.Print("End:GetZ3");
        }

        /// <summary>
        /// 获取sArray信息
        /// </summary>
        public static void GetXInfoA(string[] sArray, ref string[] xKey, ref string[] xValue)
        {
            Debugs.Print("Begin:GetXInfoA");

            // xKey and xValue must be at least as long as sArray, or indexing throws. An entry
            // that cannot be parsed leaves that slot's existing value as it was.
            for (int i = 0; i < sArray.Length; i++)
            {
                GetXInfoS(sArray[i], ref xKey[i], ref xValue[i]);
            }

            Debugs.Print("End:GetXInfoA");
        }


        /// <summary>
        /// 获取s信息
        /// </summary>
        public static void GetXInfoS(string s, ref string xKey, ref string xValue)
        {
            Debugs.Print("Begin:GetXInfoS");

            // Same '#' parsing as GetZ3. With fewer than two pieces, xKey and xValue are not
            // assigned, so the caller's values remain.
            string[] _xKeyValue = s.Split(new Char[] { '#', '#' }, StringSplitOptions.RemoveEmptyEntries);
            if (_xKeyValue.Length >= 2)
            {
                xKey = _xKeyValue[0];
                xValue = _xKeyValue[1];
            }

            Debugs.Print("End:GetXInfoS");
        }
        /// <summary>
        /// 返回解密后的字符串
        /// </summary>
        /// <param name="src">要解密的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string GetDecryptString(string src)
        {
            Debugs.Print("Begin:GetDecryptString");

            // The input is turned into UTF-8 bytes and decoded in place by a new ULEncrypt; the
            // result is then read from that same instance, so decode must run first.
            byte[] src_array = System.Text.Encoding.UTF8.GetBytes(src);

            ULEncrypt dt = new ULEncrypt();
            dt.decode(src_array);

            Debugs.Print("End:GetDecryptString");

            return dt.GetDecodeString();
        }

        /// <summary>
        /// 获取收藏当前时间
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>时间</returns>
        public static string GetFavriteDateTime(string postListDispTime, string type)
        {
            Debugs.Print("Begin:GetFavriteDateTime");

            DateTime dt = System.DateTime.Now;
            // Current local time with two spaces between date and time. The type then adds a
            // suffix: EFavoritePhone adds 收藏, EFavoriteCall adds 拨打, EBrowser adds 浏览, and any
            // other type leaves the time alone. For example, an EFavoriteCall at 14:05 ends in "
            // 14:05拨打".
            string nowTimeStr = dt.ToString("yyyy/MM/dd  HH:mm");
            postListDispTime.Split(new char[] { ' ' });
            string postListOtherRight = nowTimeStr;

            switch (type)
            {
                case "EFavoritePhone":
                    postListOtherRight += "收藏";
                    break;
                case "EFavoriteCall":
                    postListOtherRight += "拨打";
                    break;
                case "EBrowser":
                    postListOtherRight += "浏览";
                    break;
            }

            Debugs.Print("End:GetFavriteDateTime");
            return postListOtherRight;
        }

        /// <summary>
        /// 在数据库中添加浏览信息
        /// </summary>
        public static void SetBrowseContent()
        {

            // Records a browse entry and discards the database result.
            SetFavoriteInfo("EBrowser");
        }

        /// <summary>
        /// 在数据库中添加拨打信息
        /// </summary>
        public static void SetCallContent()
        {

            // Records a call entry and discards the database result.
            SetFavoriteInfo("EFavoriteCall");
        }

        /// <summary>
        /// 在数据库中添加收藏信息
        /// </summary>
        public static Boolean SetFavoriteContent()
        {
            // The only wrapper that passes back AddToDoItem's result.
            return SetFavoriteInfo("EFavoritePhone");
        }

        /// <summary>
        /// 在数据库中添加信息
        /// </summary>
        public static Boolean SetFavoriteInfo(string type)
        {
            // PostDetailLoad.infoDetail and its app, list and subcategory parts must already be
            // loaded; the item is built entirely from them. The same type string is used as
            // HistoryType, as the time-suffix selector in PostListZ3, and as the second argument
            // to AddToDoItem. MapCoordinate is stored as longitude then latitude joined by '#'.
            Debugs.Print("Begin:SetFavoriteInfo");

            //信息的电话和图片地址
            string phoneMobile = PostDetailLoad.infoDetail.app.phone;
            //将所有信息组成AppDataItem类型
            AppDataItem dataItem = new AppDataItem
            {
                PostId = PostDetailLoad.infoDetail.list.UniqueId,
                HistoryType = type,
                MaxCategoryName = PostDetailLoad.infoDetail.subcategory.parentName,
                CategoryName = PostDetailLoad.infoDetail.subcategory.name,
                CategoryId = PostDetailLoad.infoDetail.subcategory.id,
                Title = PostDetailLoad.infoDetail.app.title,
                BrowseCount = PostDetailLoad.infoDetail.app.browseCount,
                PublishDate = PostDetailLoad.infoDetail.app.publishDate,
                Z2 = PostDetailLoad.infoDetail.app.price,
                XInfo = PostDetailLoad.infoDetail.app.house,
                PhoneNumber = phoneMobile,
                PhoneIm = PostDetailLoad.infoDetail.app.qq,
                People = PostDetailLoad.infoDetail.app.people,
                Z3 = PostDetailLoad.infoDetail.app.address,
                Lpic = PostDetailLoad.infoDetail.app.picture,
                Content = PostDetailLoad.infoDetail.app.content,
                ContentExt = PostDetailLoad.infoDetail.app.contentExt,
                Company = PostDetailLoad.infoDetail.app.company,
                CompanyDetails = PostDetailLoad.infoDetail.app.companyDetails,
                Notes = PostDetailLoad.infoDetail.app.notes,
                IsComplete = false,
                MapCoordinate = PostDetailLoad.infoDetail.app.longtude + "#" + PostDetailLoad.infoDetail.app.latitude,
                PostListTitleExt = PostDetailLoad.infoDetail.list.WholeTitlePL,
                PostListZ1 = PostDetailLoad.infoDetail.list.TimeAreaPL,
                PostListZ2 = PostDetailLoad.infoDetail.list.PricePL,
                PostListZ3 = GetFavriteDateTime(PostDetailLoad.infoDetail.list.OtherPL, type),
                BlankSpaceVisble = Visibility.Collapsed
            };
            //在数据，则在数据库中添加一项

            Debugs.Print("End:SetFavoriteInfo");
            // The boolean result comes straight from AddToDoItem with the same type.
            return App.DatabaseViewModel.AddToDoItem(dataItem, type);
        }

    }

}
