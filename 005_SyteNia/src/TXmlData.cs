/*
 * Holds parsed control definitions in four lists: one each for combo boxes, text boxes and radio
 * groups, plus a mixed object list. Each list starts empty. The SetControlData overloads, chosen
 * by the list's element type, replace the stored reference, and the getters return that same list
 * object, so a change made on either side is seen by both.
 */
using System;
using System.Collections.Generic;

namespace SyteNia
{
    public class TXmlData
    {
        private List<TComboBox> comboxlist = new List<TComboBox>();
        private List<TTextBox> textboxlist = new List<TTextBox>();
        private List<TRadioBox> radioboxlist = new List<TRadioBox>();
        private List<Object> controllist = new List<object>();

        public void SetControlData(List<TComboBox> datalist)
        {
            comboxlist = datalist;
        }

        public void SetControlData(List<TTextBox> datalist)
        {
            textboxlist = datalist;
        }

        public void SetControlData(List<TRadioBox> datalist)
        {
            radioboxlist = datalist;
        }

        public void SetControlData(List<object> datalist)
        {
            controllist = datalist;
        }

        public List<TComboBox> GetComboBoxData()
        {
            return comboxlist;
        }

        public List<TTextBox> GetTextBoxData()
        {
            return textboxlist;
        }

        public List<TRadioBox> GetRadioBoxData()
        {
            return radioboxlist;
        }

        public List<Object> GetControlData()
        {
            return controllist;
        }
    }
}
