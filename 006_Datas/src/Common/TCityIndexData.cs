/*
 * Province and city records, plus one static current-city slot shared by the whole process and
 * read and written through the two static methods.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    public class Province
    {
        public string id { get; set; }
        public string sort { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until a list is assigned.
        /// </summary>
        public List<TCityIndexData> cityInProvince;
    }

    public class TCityIndexData
    {
        public string id { get; set; }
        public string proid { get; set; }
        public string hot { get; set; }
        public string sort { get; set; }
        public string dirname { get; set; }
        public string name { get; set; }
        public string tuan { get; set; }
        //当前城市，用于内存缓存之用
        public static TCityIndexData currentCityData = new TCityIndexData();
        //设置当前城市信息
        public static void SetCurrentCityData(TCityIndexData data)
        {
            // Replaces the shared value for every reader; passing null makes GetCurrentCityData
            // return null instead of the initial empty record.
            currentCityData = data;
        }

        public static TCityIndexData GetCurrentCityData()
        {
            return currentCityData;
        }
    }
}
