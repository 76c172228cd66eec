/*
 * Search result holders: tresult groups a keyword, category entries, location entries and a nested
 * list reply, and every collection starts out empty.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    public class CateItem
    {
        public string id { get; set; }
        public string name { get; set; }
        public string dirName { get; set; }
        public string postCount { get; set; }
        public string state { get; set; }
    }

    public class LocalItem
    {
        public string local1 { get; set; }
        public string local2 { get; set; }
        public string local3 { get; set; }
    }

    public class SubResult
    {
        public string p { get; set; }
        /// <summary>
        /// Entries reuse TPostListDataSubItem, the list page's entry type, so any change to that
        /// type affects both places. Unlike TPostListDataItem.l, this is a growable List that
        /// starts empty.
        /// </summary>
        public List<TPostListDataSubItem> l = new List<TPostListDataSubItem>();
    }

    public class ListItem
    {
        public string infocode { get; set; }
        public string infotext { get; set; }

        public SubResult sResult = new SubResult();
    }

    public class TResult
    {
        public string keyword { get; set; }
        public List<CateItem> lcate = new List<CateItem>();
        public List<LocalItem> llocal = new List<LocalItem>();
        public ListItem llist = new ListItem();
    }

    public class TSearchResult
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        public TResult tresult = new TResult();
    }
}
