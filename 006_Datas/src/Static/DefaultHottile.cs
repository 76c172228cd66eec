/*
 * Builds a fallback list of hot keyword items, held in one static list shared by the whole
 * process.
 */
using Datas.Common;
using System.Collections.Generic;

namespace Datas.Static
{
    //热门搜索的默认数据
    public static class DefaultHottile
    {
        public static List<HotKeyItem> DefaultHotKey = new List<HotKeyItem>();
        /// <summary>
        /// Each call appends four new items with only content set, leaving url, imagepath and rgb
        /// null. Nothing clears the list first, so a second call gives eight entries, with the same
        /// four repeated in order.
        /// </summary>
        public static void initDefaultHotKey()
        {
            //默认4个搜索
            for (int i = 0; i < 4; i++)
            {
                HotKeyItem tmpHotKeyData = new HotKeyItem();
                switch (i)
                {
                    case 0:
                        tmpHotKeyData.content = "房屋出租";
                        break;
                    case 1:
                        tmpHotKeyData.content = "二手汽车转让";
                        break;
                    case 2:
                        tmpHotKeyData.content = "二手手机";
                        break;
                    case 3:
                        tmpHotKeyData.content = "优惠券";
                        break;
                }
                DefaultHotKey.Add(tmpHotKeyData);
            }
        }
    }
}
