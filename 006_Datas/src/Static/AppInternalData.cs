namespace Datas.Static
{
    /// <summary>
    /// 软件内置数据: the category and city data the app starts with before any update is
    /// downloaded, in the shapes the service sends.
    /// </summary>
    public static class AppInternalData
    {
        /// <summary>
        /// 类别: one group of rows id, pid, dirname, name, sort, state, ishot; pid "0" is a
        /// top-level category.
        /// </summary>
        public static string _jCategoryData = @"{""infocode"":""000000"",""infotext"":"""",""result"":[[
[""1"",""0"",""house"",""房产"",""1"",""1"",""1""],
[""8"",""1"",""zufang"",""租房"",""1"",""1"",""1""],
[""9"",""1"",""ershoufang"",""二手房"",""2"",""1"",""0""],
[""4"",""0"",""car"",""车辆"",""2"",""1"",""1""],
[""29"",""4"",""ershouche"",""二手车"",""1"",""1"",""1""],
[""30"",""4"",""zuche"",""租车"",""2"",""1"",""0""],
[""5"",""0"",""job"",""招聘"",""3"",""1"",""0""],
[""12"",""5"",""jisuanji"",""计算机"",""1"",""1"",""0""],
[""13"",""5"",""canyin"",""餐饮服务"",""2"",""1"",""0""]]]}";

        /// <summary>
        /// 城市: one group of rows id, proid, hot, sort, dirname, name, tuan; hot "0" is not a hot
        /// city.
        /// </summary>
        public static string _jCityData = @"{""infocode"":""000000"",""infotext"":"""",""result"":[[
[""1"",""1"",""1"",""1"",""bj"",""北京"",""1""],
[""2"",""2"",""1"",""2"",""sh"",""上海"",""1""],
[""3"",""3"",""1"",""3"",""gz"",""广州"",""1""],
[""4"",""3"",""0"",""4"",""sz"",""深圳"",""1""],
[""5"",""3"",""0"",""5"",""fs"",""佛山"",""0""]]]}";

        /// <summary>
        /// 省份: attributes id, sort, name in that order; id matches the cities' proid.
        /// </summary>
        public static string _provinceData = @"<pros>
<pro id=""1"" sort=""1"" name=""北京"" />
<pro id=""2"" sort=""2"" name=""上海"" />
<pro id=""3"" sort=""3"" name=""广东"" />
</pros>";

        /// <summary>
        /// 默认城市(北京, id 1)的区域: rows id, dirName, pid, name, proid, hot; each district
        /// (pid 1) is followed by its business areas.
        /// </summary>
        public static string defaultArea = @"{""infocode"":""000000"",""infotext"":"""",""result"":{""ver"":""1.0.0.0"",""area"":[[
[""101"",""chaoyang"",""1"",""朝阳"",""1"",""1""],
[""1011"",""guomao"",""101"",""国贸"",""1"",""1""],
[""1012"",""wangjing"",""101"",""望京"",""1"",""0""],
[""102"",""haidian"",""1"",""海淀"",""1"",""1""],
[""1021"",""zhongguancun"",""102"",""中关村"",""1"",""1""],
[""1022"",""wudaokou"",""102"",""五道口"",""1"",""0""]]]}}";
    }
}
