/*
 * Data holder for a radio group: string settings plus a list of RadioBoxFieldItem options that
 * starts empty.
 */
using System.Collections.Generic;

namespace SyteNia
{
    public class TRadioBox
    {
        public string title { get; set; }

        public string field { get; set; }

        public string frontOrder { get; set; }

        public List<RadioBoxFieldItem> fieldlist = new List<RadioBoxFieldItem>();
    }
}
