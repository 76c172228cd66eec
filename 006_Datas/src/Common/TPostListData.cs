/*
 * List page data: a wrapper whose result holds a page value p, an accesstime and an array l of
 * entries.
 */
namespace Datas.Common
{
    public class TPostListDataSubItem
    {
        public string d { get; set; }
        public string t { get; set; }
        public string z1 { get; set; }
        public string p { get; set; }
        public string sortid { get; set; }
        public string z2 { get; set; }
        public string z3 { get; set; }
        public string i { get; set; }
    }

    public class TPostListDataItem
    {
        public string p { get; set; }
        public string accesstime { get; set; }
        /// <summary>
        /// Arrays have a fixed length and l has no initializer, so it is null until assigned;
        /// result in the wrapper also starts null.
        /// </summary>
        public TPostListDataSubItem[] l;
    }

    public class TPostListData
    {
        public string infocode { get; set; }
        public TPostListDataItem result;
    }
}
