/*
 * Builds the grouped rows of a filter picker from the static multiCombox's combo box, which must
 * be filled before the constructor runs. Each top-level field item becomes one group named after
 * it.
 */
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Phone.Controls;
using System.Collections.Generic;
using SyteNia;

namespace DalsaTor.ViewModels
{
    public class FilterPickLonglistByMain : ObservableCollection<FilterPickLonglistInMain>
    {
        public static FilterData multiCombox = new FilterData();

        public FilterPickLonglistByMain()
        {
            Debugs.Print("Begin:FilterPickLonglistByMain");
            TComboBox comboBox = multiCombox.comboBox;

            List<ComboBoxFieldItem> fieldList = new List<ComboBoxFieldItem>();
            foreach (ComboBoxFieldItem item in comboBox.fieldlist)
            {
                // Each item takes the combo box's field as its key.
                item.key = comboBox.field;
                fieldList.Add(item);
            }

            foreach (ComboBoxFieldItem fieldItem in fieldList)
            {
                FilterPickLonglistInMain group = new FilterPickLonglistInMain(fieldItem.name);
                List<ComboBoxFieldItem> childlist = fieldItem.subfieldlist;
                // A group holds the item's children when it has any, the item itself when its
                // child list is empty, and nothing when the list is null. The group is added in
                // every case.
                if (childlist != null)
                {
                    if (childlist.Count == 0)
                    {
                        group.Add(fieldItem);
                    }
                    else
                    {
                        foreach (ComboBoxFieldItem childItem in childlist)
                        {
                            group.Add(childItem);
                        }
                    }
                }
                Add(group);
            }
            Debugs.Print("End:FilterPickLonglistByMain");
        }
    }
}
