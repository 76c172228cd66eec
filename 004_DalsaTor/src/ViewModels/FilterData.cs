/*
 * Plain holder that pairs a filter key with a TextBlock and a TComboBox; it has no logic.
 */
using System.Xml.Serialization;
using System.Windows.Controls;
using SyteNia;
using Microsoft.Phone.Controls;

namespace DalsaTor.ViewModels
{
    public class FilterData
    {
        public string key;
        public TextBlock textBlock;
        public TComboBox comboBox;
    }
}
