/*
 * Collects parsed results in one object and hands them back through paired setters and getters,
 * one slot for each kind of response. Post detail data is built up field by field: the constructor
 * creates an empty TPostDetailData, AddInfoCode, AddResultProperty and AddResultArray write into
 * that same instance, and GetPostDetailData returns it. Category and city records are appended one
 * at a time, then filtered on demand by parent id, state, hot flag or province id. Map entries go
 * into a list and, separately, into a dictionary keyed by index.
 */
using System.Collections.Generic;
using System.Windows;

namespace Datas.Common
{
    public class TJsonData
    {
        //登陆Json数据
        TLogin _loginData;

        //热门搜索关键词Json数据
        public THotKeyData _hotKeyData;

        //帖子详情
        TPostDetailData _postDetailData;

        //地区数据
        public TLocationData _locationData;

        //地区数据
        TArea _areaData;

        //分析infoCode
        string _infoCode = null;

        //分析infoText
        string _infoText = null;

        //信息数据结构
        List<TData> _data = new List<TData>();

        //详情页地图数据
        List<TMapIndex> _mapIndexList = new List<TMapIndex>();

        //详情页地图数据扩充
        Dictionary<int, string> _mapIndexListExt = new Dictionary<int, string>();

        //signin Json数据
        TSigninData _signinData;

        //文案筛选模板
        TFilterTemplate _filterData;

        //版本更新信息
        TContentVersionData _contentVersionCheckData;

        //搜索结果
        TSearchResult _searchResultData;

        //列表
        List<TCityIndexData> _cityIndexData = new List<TCityIndexData>();

        //信息列表
        TPostListData _postListData;

        /// <summary>
        /// Each Set/Get pair stores and returns the same reference without copying it; a getter
        /// called before its setter returns null, because these slots start unset.
        /// </summary>
        public void SetLoginData(TLogin data)
        {
            _loginData = data;
        }

        public TLogin GetLoginData()
        {
            return _loginData;
        }

        public void SetHotKeyData(THotKeyData data)
        {
            _hotKeyData = data;
        }

        public THotKeyData GetHotKeyData()
        {
            return _hotKeyData;
        }

        //添加帖子详情数据部分
        public void AddInfoCode(string infoCode)
        {
            // A null code is ignored and leaves any earlier value in place; this works only
            // because the constructor already created _postDetailData.
            if (null != infoCode)
            {
                _postDetailData.infocode = infoCode;
            }
        }

        public void AddResultProperty(string name, string value)
        {
            // Names match exactly and case-sensitively; an unknown name falls through with no
            // effect, and a repeated name overwrites the earlier value. The names z2, z3, p and x
            // land here in the single-string fields pz2, pz3, pp and px, not in the arrays that
            // AddResultArray fills.
            switch (name)
            {
                case "cb":
                    _postDetailData.result.cb = value;
                    break;

                case "cate":
                    _postDetailData.result.cate = value;
                    break;

                case "c":
                    _postDetailData.result.c = value;
                    break;

                case "a":
                    _postDetailData.result.a = value;
                    break;

                case "m":
                    _postDetailData.result.m = value;
                    break;

                case "im":
                    _postDetailData.result.im = value;
                    break;

                case "url":
                    _postDetailData.result.url = value;
                    break;

                case "v":
                    _postDetailData.result.v = value;
                    break;

                case "t":
                    _postDetailData.result.t = value;
                    break;

                case "r":
                    _postDetailData.result.r = value;
                    break;

                case "ci":
                    _postDetailData.result.ci = value;
                    break;

                case "z":
                    _postDetailData.result.z = value;
                    break;

                case "catename":
                    _postDetailData.result.catename = value;
                    break;
                    
                case "sinacode":
                    _postDetailData.result.sinacode = value;
                    break;

                case "waring":
                    _postDetailData.result.waring = value;
                    break;

                case "z2":
                    _postDetailData.result.pz2 = value;
                    break;

                case "z3":
                    _postDetailData.result.pz3 = value;
                    break;

                case "p":
                    _postDetailData.result.pp = value;
                    break;

                case "x":
                    _postDetailData.result.px = value;
                    break;

                // The user fields are written through result.user, which TPostDetailResult creates
                // in its constructor, so no null check is needed on a fresh instance.
                case "username":
                    _postDetailData.result.user.username = value;
                    break;

                case "isonline":
                    _postDetailData.result.user.isonline = value;
                    break;

                case "usernickname":
                    _postDetailData.result.user.usernickname = value;
                    break;
                    
                case "userid":
                    _postDetailData.result.user.userid = value;
                    break;
            }
        }


        public void AddResultArray(string name, int count, string[] value)
        {
            // Only these four names are stored; the array is kept by reference, so later changes
            // to the caller's array show through in the detail data.
            switch (name)
            {
                case "z2":
                    _postDetailData.result.z2 = value;
                    break;

                case "z3":
                    _postDetailData.result.z3 = value;
                    break;

                case "p":
                    _postDetailData.result.p = value;
                    break;

                case "x":
                    _postDetailData.result.x = value;
                    break;
            }
        }

        /// <summary>
        /// Returns the single instance built up since construction, so values from several Add
        /// calls accumulate in it.
        /// </summary>
        public TPostDetailData GetPostDetailData()
        {
            return _postDetailData;
        }

        public void SetLocationData(TLocationData data)
        {
            _locationData = data;
        }

        public TLocationData GetLocationData()
        {
            return _locationData;
        }

        public void SetAreaData(TArea data)
        {
            _areaData = data;
        }
        
        public TArea GetAreaData()
        {
            return _areaData;
        }

        /// <summary>
        /// Only _postDetailData is created here for the first time; login, hot key, area and the
        /// other single-object slots stay null, and _mapIndexListExt keeps its field initializer.
        /// </summary>
        public TJsonData()
        {
            _infoCode = null;
            _infoText = null;
            _data = new List<TData>();
            _mapIndexList = new List<TMapIndex>();
            _postDetailData = new TPostDetailData();
            _cityIndexData = new List<TCityIndexData>();
        }

        /// <summary>
        /// A null argument leaves the matching stored value unchanged; the method returns true in
        /// every case.
        /// </summary>
        public bool AddInfoItem(string infoCode, string infoText)
        {
            if (null != infoCode)
            {
                _infoCode = infoCode;
            }

            if (null != infoText)
            {
                _infoText = infoText;
            }

            return true;
        }

        /// <summary>
        /// Appends with no duplicate check, so the same id can appear twice; the return value is
        /// always true.
        /// </summary>
        public bool AddDataItem(TData item)
        {
            _data.Add(item);

            return true;
        }

        //获取数据元素
        public List<TData> GetMainCategory()
        {
            // Keeps items whose pid is "0", in insertion order. Example: pids "0", "3", "0" give
            // the first and third items.
            List<TData> main = new List<TData>();
            foreach (TData item in _data)
            {
                if (item.pid == "0")
                    main.Add(item);
            }
            return main;
        }

        //通过类别id获取类别名
        public bool GetMainCategoryName(string id, out string name, out string dname)
        {
            // Linear search that stops at the first matching id. A null id or no match sets both
            // outputs to "none" and returns false, since out parameters must be assigned on every
            // path.
            if (null != id)
            {
                foreach (TData item in _data)
                {
                    if (item.id == id)
                    {
                        name = item.name;
                        dname = item.dirname;
                        return true;
                    }
                }
            }

            name = "none";
            dname = "none";

            return false;
        }

        public List<object> GetSubCategory(string parentId)
        {
            // Keeps children of parentId whose state is "0" or "1". Example: three children with
            // states "0", "2", "1" give the first and third. The result is typed List<object>, so
            // callers must cast the items back to TData.
            List<object> sub = new List<object>();
            foreach (TData item in _data)
            {
                if (item.pid == parentId)
                {
                    if (item.state == "0" || item.state == "1")
                    {
                        sub.Add(item);
                    }
                }
            }
            return sub;
        }

        //地图相关
        public void SetMapIndex(int i, string sContent)
        {
            // Appends one entry per call in call order; the same index may be added more than
            // once.
            TMapIndex index = new TMapIndex();
            index.listIndex = i;
            index.mapIndex = sContent;
            _mapIndexList.Add(index);
        }

        public List<TMapIndex> GetMapIndex()
        {
            return _mapIndexList;
        }

        public void SetMapIndexExt(int i, string sContent)
        {
            // Dictionary.Add throws ArgumentException when the key already exists, and nothing
            // here removes entries, so each index can be added only once for each instance.
            _mapIndexListExt.Add(i, sContent);
        }

        public Dictionary<int, string> GetMapIndexExt()
        {
            return _mapIndexListExt;
        }

        public void SetSigninData(TSigninData data)
        {
            _signinData = data;
        }

        public TSigninData GetSigninData()
        {
            return _signinData;
        }

        public void SetFilterTemplateData(TFilterTemplate data)
        {
            _filterData = data;
        }

        public TFilterTemplate GetFilterTemplateData()
        {
            return _filterData;
        }

        public void SetContentVerCheckData(TContentVersionData data)
        {
            _contentVersionCheckData = data;
        }

        public TContentVersionData GetContentVerCheckData()
        {
            return _contentVersionCheckData;
        }

        public void SetSearchResultData(TSearchResult data)
        {
            _searchResultData = data;
        }

        public TSearchResult GetSearchResultData()
        {
            return _searchResultData;
        }

        /// <summary>
        /// Appends with no duplicate check; the return value is always true.
        /// </summary>
        public bool AddCityIndexDataItem(TCityIndexData item)
        {
            _cityIndexData.Add(item);

            return true;
        }

        //热门城市
        public List<object> GetHotCity()
        {
            // Any item whose hot is not exactly "0" is kept, including null. Example: hot values
            // "1", "0", null give the first and third items.
            List<object> hot = new List<object>();
            foreach (TCityIndexData item in _cityIndexData)
            {
                if (item.hot != "0")
                {
                    hot.Add(item);
                }
            }
            return hot;
        }

        public List<TCityIndexData> GetCommonCity(string provinceId)
        {
            // Exact, case-sensitive match on proid; a null provinceId matches items whose proid is
            // also null.
            List<TCityIndexData> common = new List<TCityIndexData>();
            foreach (TCityIndexData item in _cityIndexData)
            {
                if (item.proid == provinceId)
                {
                    common.Add(item);
                }
            }
            return common;
        }

        //信息列表
        public void SetPostListData(TPostListData data)
        {
            _postListData = data;
        }

        public TPostListData GetPostData()
        {
            return _postListData;
        }
    }
}
