/*
 * Holders for filter templates: each item pairs a cateid and dirname with content and a
 * versionnumber, and the wrapper's tresult owns the item list.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    public class TFilterTemplateItem
    {
        public string cateid { get; set; }
        public string dirname { get; set; }
        public string content { get; set; }
        public string versionnumber { get; set; }
    }

    public class TFilterTemplateResult
    {
        /// <summary>
        /// Created empty, so a wrapper with no items yields an empty list rather than null.
        /// </summary>
        public List<TFilterTemplateItem> itemlist = new List<TFilterTemplateItem>();
    }

    public class TFilterTemplate
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        public TFilterTemplateResult tresult = new TFilterTemplateResult();
    }
}
