/*
 * Plain data holders for area records: a flat item, a business-area item that nests children of
 * its own type into a tree, and a wrapper whose tresult carries a version string and the flat
 * list.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    public class TAreaItem
    {
        public string id { get; set; }
        public string dirName { get; set; }
        public string pid { get; set; }
        public string name { get; set; }
        public string proid { get; set; }
        public string hot { get; set; }
    }

    public class TBusinessAreaItem
    {
        public string id { get; set; }
        public string dirName { get; set; }
        public string pid { get; set; }
        public string name { get; set; }
        public string proid { get; set; }
        public string hot { get; set; }
        public string parent { get; set; }
        /// <summary>
        /// Each child can hold its own subList, so the tree has no fixed depth; the list starts
        /// empty rather than null.
        /// </summary>
        public List<TBusinessAreaItem> subList = new List<TBusinessAreaItem>();
    }

    public class TAreaResult
    {
        public string ver { get; set; }
        public List<TAreaItem> lArea = new List<TAreaItem>();
    }

    public class TArea
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        public TAreaResult tresult = new TAreaResult();
    }
}
