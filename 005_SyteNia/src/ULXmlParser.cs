/*
 * Reads XML text describing form controls into a TXmlData. ParseControl gathers the root's
 * ComboBox, TextBox and RadioBox children into three typed lists and passes each to
 * SetControlData, throwing on bad input; ParseControlExt walks the children once, keeps document
 * order in one mixed list and returns null on any error. Options sit as field elements under a
 * datatext element; combobox options may nest further, and parseSubCombobox turns that nesting
 * into a tree with levels and parent links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SyteNia
{
    /// <summary>
    /// 解析datacontrol控件的xml
    /// </summary>
    public class ULXmlParser
    {
     

        public TXmlData ParseControl(string sXml)
        {
            TXmlData rt = new TXmlData();

            List<TComboBox> comboboxlist = new List<TComboBox>();
            List<TTextBox> textBoxlist = new List<TTextBox>();
            List<TRadioBox> radioboxlist = new List<TRadioBox>();
            // The text is UTF-8 encoded into a memory stream for XElement.Load; malformed XML
            // throws from Load, and ParseControl does not catch it.
            System.IO.Stream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(sXml));

            XElement xe = XElement.Load(stream);



            if (xe != null)
            {
                // Only direct children of the root are read, so a ComboBox nested deeper is
                // ignored.
                foreach (XElement comboboxelement in xe.Elements("ComboBox"))
                {
                    TComboBox cbItem = new TComboBox();
                    // A missing attribute casts to null rather than throwing, so absent settings
                    // stay null on the item.
                    cbItem.title = (string)comboboxelement.Attribute("title");
                    cbItem.field = (string)comboboxelement.Attribute("field");
                    cbItem.frontOrder = (string)comboboxelement.Attribute("frontOrder");

                    // Takes the first datatext anywhere under the combobox and throws
                    // InvalidOperationException if there is none; only its direct field children
                    // become top-level options.
                    XElement datatextElement = comboboxelement.Descendants("datatext").First();
                    foreach (XElement fieldElement in datatextElement.Elements("field"))
                    {
                        ComboBoxFieldItem item = new ComboBoxFieldItem();
                        item.name = (string)fieldElement.Attribute("name");
                        item.value = (string)fieldElement.Attribute("value");
                        item.key = (string)fieldElement.Attribute("key");
                        item.defaultex = (string)fieldElement.Attribute("default");
                        item.isUserDefined = (string)fieldElement.Attribute("isUserDefined");
                        item.unit = (string)fieldElement.Attribute("unit");

                        // Top-level options are level "1" with no parent set; the item is passed
                        // both as the node to fill and as parent of its children, and is added to
                        // the list only after its whole subtree is built.
                        item.level = "1";

                        parseSubCombobox(ref item, fieldElement, item, 1, cbItem);//level是当前节点所在的级数
                        cbItem.fieldlist.Add(item);
                    }

                    comboboxlist.Add(cbItem);

                }

                // SetControlData is called three times, once per control kind, in the order
                // combobox, text box, radio box, even when a list is empty.
                rt.SetControlData(comboboxlist);




                // This parser does not read isDate for text boxes; only ParseControlExt does.
                foreach (XElement textboxelement in xe.Elements("TextBox"))
                {
                    TTextBox tbItem = new TTextBox();
                    tbItem.title = (string)textboxelement.Attribute("title");
                    tbItem.field = (string)textboxelement.Attribute("field");
                    tbItem.inputType = (string)textboxelement.Attribute("inputType");
                    tbItem.message = (string)textboxelement.Attribute("message");
                    tbItem.defaultValueType = (string)textboxelement.Attribute("defaultValueType");
                    tbItem.showFormat = (string)textboxelement.Attribute("showFormat");
                    tbItem.sendFormat = (string)textboxelement.Attribute("sendFormat");
                    tbItem.textSuggest = (string)textboxelement.Attribute("textSuggest");
                    tbItem.regex = (string)textboxelement.Attribute("regex");
                    tbItem.hint = (string)textboxelement.Attribute("hint");
                    tbItem.min = (string)textboxelement.Attribute("min");
                    tbItem.max = (string)textboxelement.Attribute("max");
                    tbItem.isHead = (string)textboxelement.Attribute("isHead");
                    tbItem.isNewLine = (string)textboxelement.Attribute("isNewLine");
                    tbItem.tip = (string)textboxelement.Attribute("tip");
                    textBoxlist.Add(tbItem);

                }
                rt.SetControlData(textBoxlist);



                foreach (XElement radioboxelement in xe.Elements("RadioBox"))
                {
                    TRadioBox rbItem = new TRadioBox();
                    rbItem.title = (string)radioboxelement.Attribute("title");
                    rbItem.field = (string)radioboxelement.Attribute("field");
                    rbItem.frontOrder = (string)radioboxelement.Attribute("frontOrder");

                    // Radio options are one level deep: nested field elements are not read and no
                    // level or parent is set.
                    XElement datatextElement = radioboxelement.Descendants("datatext").First();
                    foreach (XElement fieldElement in datatextElement.Elements("field"))
                    {
                        RadioBoxFieldItem item = new RadioBoxFieldItem();
                        item.name = (string)fieldElement.Attribute("name");
                        item.value = (string)fieldElement.Attribute("value");
                        item.key = (string)fieldElement.Attribute("key");
                        item.defaultex = (string)fieldElement.Attribute("default");
                        rbItem.fieldlist.Add(item);
                    }
                    radioboxlist.Add(rbItem);

                }
                rt.SetControlData(radioboxlist);


            }
            return rt;


            


        }
        #region 递归解析下级选项
        /// <summary>
        /// Builds one level of the option tree per call and recurses depth-first: each direct field
        /// child becomes a ComboBoxFieldItem one level below, linked to parentItem, filled with its
        /// own children, then added to item.subfieldlist. For a field A holding B holding C, A is
        /// level 1, B level 2 with parent A, and C level 3 with parent B.
        /// </summary>
        public void parseSubCombobox(ref ComboBoxFieldItem item, XElement curFieldElement, ComboBoxFieldItem parentItem, int level, TComboBox cbItem)
        {
            foreach (XElement curfieldElement in curFieldElement.Elements("field"))
            {
                ComboBoxFieldItem curItem = new ComboBoxFieldItem();
                curItem.name = (string)curfieldElement.Attribute("name");
                curItem.value = (string)curfieldElement.Attribute("value");
                curItem.key = (string)curfieldElement.Attribute("key");
                curItem.defaultex = (string)curfieldElement.Attribute("default");
                curItem.level = (level + 1).ToString();
                curItem.parent = parentItem;

                curItem.isUserDefined = (string)curfieldElement.Attribute("isUserDefined");
                curItem.unit = (string)curfieldElement.Attribute("unit");

                // With level starting at 1 from both parsers, any nested field makes this true, so
                // a single nested option marks the whole combobox "multi"; nothing here sets it
                // back.
                if (level + 1 >= 2 && cbItem.oneOrMutil != "multi")
                {
                    cbItem.oneOrMutil = "multi";
                }

                // Recursion depth follows the XML nesting with no limit.
                parseSubCombobox(ref curItem, curfieldElement, curItem, level + 1, cbItem);
                item.subfieldlist.Add(curItem);
            }


        }
        #endregion
        public TXmlData ParseControlExt(string sXml)
        {
            TXmlData rt = new TXmlData();
            List<object> itemlist = new List<object>();
            
            System.IO.Stream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(sXml));

            try
            {
                XElement xe = XElement.Load(stream);
                if (xe != null)
                {
                    // Every direct child is visited in document order; names other than the three
                    // control kinds add nothing to the list.
                    foreach (XElement element in xe.Elements())
                    {
                        if (element.Name.ToString() == "ComboBox")
                        {
                            TComboBox cbItem = new TComboBox();
                            cbItem.title = (string)element.Attribute("title");
                            cbItem.field = (string)element.Attribute("field");
                            cbItem.frontOrder = (string)element.Attribute("frontOrder");
                            // Set to "one" before the options are read, so parseSubCombobox can
                            // switch it to "multi" if any option is nested; ParseControl does not
                            // assign this field itself.
                            cbItem.oneOrMutil = "one";


                            // Same datatext rule as ParseControl, but a missing datatext here ends
                            // in the catch below and a null result.
                            XElement datatextElement = element.Descendants("datatext").First();
                            foreach (XElement fieldElement in datatextElement.Elements("field"))
                            {
                                ComboBoxFieldItem item = new ComboBoxFieldItem();
                                item.name = (string)fieldElement.Attribute("name");
                                item.value = (string)fieldElement.Attribute("value");
                                item.key = (string)fieldElement.Attribute("key");
                                item.defaultex = (string)fieldElement.Attribute("default");
                                item.isUserDefined = (string)fieldElement.Attribute("isUserDefined");
                                item.unit = (string)fieldElement.Attribute("unit");

                                item.level = "1";

                                parseSubCombobox(ref item, fieldElement, item, 1, cbItem);//level是当前节点所在的级数
                                cbItem.fieldlist.Add(item);
                            }

                            itemlist.Add(cbItem);

                        }
                        else if (element.Name.ToString() == "TextBox")
                        {
                            TTextBox tbItem = new TTextBox();
                            tbItem.title = (string)element.Attribute("title");
                            tbItem.field = (string)element.Attribute("field");
                            tbItem.inputType = (string)element.Attribute("inputType");
                            tbItem.message = (string)element.Attribute("message");
                            tbItem.defaultValueType = (string)element.Attribute("defaultValueType");
                            tbItem.showFormat = (string)element.Attribute("showFormat");
                            tbItem.sendFormat = (string)element.Attribute("sendFormat");
                            tbItem.textSuggest = (string)element.Attribute("textSuggest");
                            tbItem.regex = (string)element.Attribute("regex");
                            tbItem.hint = (string)element.Attribute("hint");
                            tbItem.min = (string)element.Attribute("min");
                            tbItem.max = (string)element.Attribute("max");
                            tbItem.isHead = (string)element.Attribute("isHead");
                            tbItem.isNewLine = (string)element.Attribute("isNewLine");
                            tbItem.tip = (string)element.Attribute("tip");
                            tbItem.isDate = (string)element.Attribute("isDate");



                            itemlist.Add(tbItem);

                        }
                        else if (element.Name.ToString() == "RadioBox")
                        {
                            TRadioBox rbItem = new TRadioBox();
                            rbItem.title = (string)element.Attribute("title");
                            rbItem.field = (string)element.Attribute("field");
                            rbItem.frontOrder = (string)element.Attribute("frontOrder");

                            XElement datatextElement = element.Descendants("datatext").First();
                            foreach (XElement fieldElement in datatextElement.Elements("field"))
                            {
                                RadioBoxFieldItem item = new RadioBoxFieldItem();
                                item.name = (string)fieldElement.Attribute("name");
                                item.value = (string)fieldElement.Attribute("value");
                                item.key = (string)fieldElement.Attribute("key");
                                item.defaultex = (string)fieldElement.Attribute("default");
                                rbItem.fieldlist.Add(item);
                            }
                            itemlist.Add(rbItem);

                        }
                        // Runs after every child, unrecognised ones included, each time with the
                        // same growing list, so the last call sees every item.
                        rt.SetControlData(itemlist);
                    }
                }
            }
            catch (Exception)
            {
                // Any error, from malformed XML to a missing datatext, makes the result null, so
                // callers must check for it.
                return null;

            }
            return rt;
        }



    }
}
