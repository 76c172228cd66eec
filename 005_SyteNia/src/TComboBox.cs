/*
 * Data holders for combo box definitions. A TComboBox carries string settings and a list of
 * ComboBoxFieldItem options, and each option can hold nested options in subfieldlist, with a
 * parent field pointing back up.
 */
using System;
using System.Collections.Generic;

namespace SyteNia
{
    public class ComboBoxFieldItem
    {
        public ComboBoxFieldItem parent;
        public string name { get; set; }

        public string key { get; set; }

        public string value { get; set; }

        public string defaultex { get; set; }

        public string isUserDefined { get; set; }

        public string unit { get; set; }

        public String level { get; set; }

        /// <summary>
        /// Starts empty rather than null, so children can be added at once.
        /// </summary>
        public List<ComboBoxFieldItem> subfieldlist = new List<ComboBoxFieldItem>();
    }
    public class TComboBox
    {
        public string title { get; set; }

        public string field { get; set; }

        public string frontOrder { get; set; }

        public string oneOrMutil { get; set; }

        public List<ComboBoxFieldItem> fieldlist = new List<ComboBoxFieldItem>();
    }
}
