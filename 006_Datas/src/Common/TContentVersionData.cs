/*
 * A wrapper of infocode, infotext and time strings; its result item, holding cate and city
 * strings, stays null until assigned.
 */
namespace Datas.Common
{
    public class TContentVersionDataItem
    {
        public string cate { get; set; }
        public string city { get; set; }
    }

    public class TContentVersionData
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        public string time { get; set; }
        public TContentVersionDataItem result;
    }
}
