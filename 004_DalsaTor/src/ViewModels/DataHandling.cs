/*
 * Plain data holders for view models: a keyed observable list of combo box items, plus the row
 * types and a shared list for search results.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyteNia;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Phone.Info;

namespace DalsaTor.ViewModels
{
    /// <summary>
    /// Notifies bound controls when items change, as any ObservableCollection does; longKey names
    /// the list and is set by the constructor.
    /// </summary>
    public class FilterPickLonglistInMain : ObservableCollection<ComboBoxFieldItem>
    {
        public FilterPickLonglistInMain(string MainName)
        {
            this.longKey = MainName;
        }
        public string longKey { get; set; }

    }
    #region 搜索结果区
    public class SearchResult
    {
        /// <summary>
        /// Static and shared; null until assigned elsewhere.
        /// </summary>
        public static List<SubCategoryData> listSR;//生成的搜索子类

        //listBox-搜索表单
        public class ItemSRF
        {
            public string TitleSRF { get; set; }//为了listBox
            public string CatrgorySRF { get; set; }//为了listBox
            /// <summary>
            /// With these properties each row sets its own alignment, visibility and colours from
            /// data.
            /// </summary>
            public System.Windows.HorizontalAlignment HoriAlignSEF { get; set; }//对齐方式
            public System.Windows.Visibility TitleVisibleSRF { get; set; }
            public System.Windows.Visibility BorderVisibleSRF { get; set; }
            public System.Windows.Visibility ImageVisibleSRF { get; set; }
            public System.Windows.Media.Brush ForegroundSRF { get; set; }
            public System.Windows.Media.Brush BackgroundSRF { get; set; }
        }
        //listBox-搜索分类
        public class ItemSRS
        {
            public string CatrgorySRS { get; set; }//为了listBox
            public string CountSRS { get; set; }//为了listBox
        }
    }
    #endregion
}
