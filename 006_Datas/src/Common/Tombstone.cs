/*
 * Data holders that save page state, one class for each page, so a page can rebuild itself after
 * the process is stopped and started again. Most fields start with an explicit default, and
 * reference fields without one stay null until the page writes them.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    //信息列表页墓碑数据
    public class PostListTombstone
    {
        //帖子列表的类型 二级类别 文案筛选 关键词搜索 热门搜索类型
        public string _Type = "0";
        public string _cateDirName;
        public string _cateName;

        //当前是否是从关键词或搜索列表返回进入二级列表 记录处理过特殊操作 用于崩溃后程序返回
        //当崩溃后，状态为ing，则根据再一级进入的类型处理关键词和search的请求
        public string IsConnectingState ;
        public string IsFilterConnectingState;
        //是否是文案筛选过来
        public bool IsFromFilterPick;
        //用来处理关键词pick或文案筛选二级列表弹出崩溃返回一级的情形
        public int _SelectIndex;
        public int _resetIndex; //第一次请求二级列表的下标标志位 用来处置文案筛选生成的二级列表弹出 再返回前一级列表
        public int _nearResetIndex;
        //次分类信息可用于崩溃
        public string DTSSCateDirName { get; set; }
        public string DTSSCateName { get; set; }
        public string DTSSKey { get; set; } //三级筛选时，当一级选择后，缓存返回的key 用于崩溃返回
        public string DTSSCid { get; set; }
        /// <summary>
        /// Each plain field has a _Near twin: this list and _NearInfoIdExt, _resetIndex and
        /// _nearResetIndex, and the page counters below. Both lists start empty and are kept apart.
        /// </summary>
        public List<string> _infoIdExt = new List<string>();
        public List<string> _NearInfoIdExt = new List<string>();
        /// <summary>
        /// Starts as "NG" rather than null, so a fresh record compares cleanly without a null
        /// check.
        /// </summary>
        public string _popUpState = "NG";
        /// <summary>
        /// Every page counter and its Back copy start at 1, so a restored page with no saved paging
        /// begins on page one.
        /// </summary>
        public int _curPageIndex = 1, _curPageIndexBack = 1;
        public int _nearCurPageIndex = 1, _nearCurPageIndexBack = 1;
        public bool IsFirstTimeInNext = true; //是否是第一次的下一步
        /// <summary>
        /// Starts at -1, which is neither of the two values named beside it, so a fresh record
        /// holds no step direction.
        /// </summary>
        public int IsNextOrBackState = -1; //表示点击下一步或后退进入 当在列表中的任何一处进入详情页退出时，归位 1为下一步 0为后退
        
        public string _curInfoID;

    
        //文案筛选数据 +类型+关键词+前一级查看过的key
        public string _Key = "";
        public string _CateId = "";
        /// <summary>
        /// Differs from _cateDirName only in letter case; C# treats them as two distinct fields, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public string _CateDirName = "";

        public List<string> _PopupTextList = new List<string>(); //下三级菜单
        public List<string> _SubPopupTextList = new List<string>(); //文案筛选
    }

    //次分类tombstone数据
    public class SubCatTombstone
    {
        public string _subCategoryIndex;
        public string _parentName;
        /// <summary>
        /// Starts at -1, which is no valid list position, so no item counts as selected until one
        /// is set.
        /// </summary>
        public int _SelectIndex = -1;
    }

    //信息详情墓碑数据
    public class PostDetailTombstone
    {
        public string _browseCount { get; set; }
        public string _browseDate { get; set; }
        public string _title { get; set; }
        public string _PostId;
        public string _telNumber;

        public string _strCoordinate;

        //为详情页崩溃被系统杀掉后列表回退加载做标识用
        public string _PostListType;
        public string _PostListTitleExt;
        public string _PostListZ1;
        public string _PostListZ2;
        public string _PostListZ3;
    }

    //详情页图片墓碑数据
    public class PostDetailViewPicTombstone
    {
        public int _focusIndex;
    }

    //个人中心墓碑数据
    public class UserCenterDetailTombstone
    {
        public string selectIndex;
        public string favsType;
    }

    //反向留言墓碑数据
    public class FeedbackTombstone
    {
        public bool txtOrContact;
        public int iCount;
        public int iInit;
        public string strContent;
        public string strContact;


    }

    //文案筛选墓碑数据
    public class FilterTombstone
    {
        public string _Type;
        public string _Key = "";
        public List<string> _uriContent = new List<string>(); //筛选列表uri
        public string _title; //当前类别名

        public string _SubInMainContent;
        public string _SubInMainDispContent;
        public string _FilterSubBusinessAeraContent;
        public string _FilterSubBusinessAeraDispContent;

        //用于响应000 选择
        public bool bClickFlag;
        /// <summary>
        /// Both lists have no initializer and stay null until assigned.
        /// </summary>
        public List<string> TmpDataDispName; //存储某一项的001-009
        public List<string> TmpDataReqValue; //存储某一项的1-9
        public string _FilterTmpContent;//撑住最上层的选项"0-123-:1"
        private Dictionary<string, string> _filterField = new Dictionary<string, string>();//按下标依次记录所有"0-123-:1"

        public string _dirName = "";
        /// <summary>
        /// Starts at -1, which is no valid index, until a value is set.
        /// </summary>
        public int curBorderIndex=-1;
    }
}
