/*
 * Hot keyword items, each with content, url, imagepath and rgb strings, and a wrapper that holds
 * them beside an infocode and infotext.
 */
using System.Collections.Generic;

namespace Datas.Common
{
    public class HotKeyItem
    {
        public string content { get; set; }
        public string url { get; set; }
        public string imagepath { get; set; }
        public string rgb { get; set; }
    }

    public class THotKeyData
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        /// <summary>
        /// Has no initializer, so the list is null until assigned.
        /// </summary>
        public List<HotKeyItem> _HotKeyItems;
    }
}
