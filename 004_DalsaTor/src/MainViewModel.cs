/*
 * Builds the data for the main screen: a list of main-category rows, a fixed list of extra menu
 * rows, and the panorama's PanorItemData, which carries the current city. LoadData reads the saved
 * city and a flag from ULFileService. The flag chooses whether category JSON comes from an update
 * file or from built-in data, and the JSON is parsed into a TJsonData. Each kept main category
 * becomes an ItemViewModel, and its list position is recorded against its id through
 * jd.SetMapIndexExt. That table is then copied into _catMapIndex, so a row index can later be
 * turned back into a category id.
 */
using SyteNia;
using Datas.Common;
using Datas.Static;
using Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalsaTor
{
    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled by LoadData with one row per kept main category, in the order GetMainCategory
        /// returns them; a row's index here is the key used in _catMapIndex.
        /// </summary>
        public ObservableCollection<ItemViewModel> MainCategoryItems { get; private set; }
        public ObservableCollection<ItemViewModel> ExtraItems { get; private set; }
        public PanorItemData PanorItemDatas { get; set; }//_panorama的DataContext
        /// <summary>
        /// Replaced as a whole near the end of LoadData by jd.GetMapIndexExt(), so before LoadData
        /// runs it is an empty dictionary.
        /// </summary>
        public Dictionary<int, string> _catMapIndex = new Dictionary<int, string>();//主、二类目匹配
        public MainViewModel()
        {
            MainCategoryItems = new ObservableCollection<ItemViewModel>();
            ExtraItems = new ObservableCollection<ItemViewModel>();
            PanorItemDatas = new PanorItemData();
        }
        public bool IsDataLoaded
        {
            get;
            private set;
        }
        /// <summary>
        /// Neither collection is cleared here, so calling LoadData a second time appends another
        /// full set of category rows and another five extra rows.
        /// </summary>
        public void LoadData()
        {      
          #region 读取本地配置文件cityname说明这个是更换城市后进入，否只是没有数据的时候进入

          // Any stored value other than the literal "No Text" is used as the city; only that exact
          // value falls back to 北京.
          if (ULFileService.GetValueFromKey("CurCityName") as string != "No Text")
                 {
                   PanorItemDatas.CurrentCity = ULFileService.GetValueFromKey("CurCityName") as string;
                }
                else
                {
                   PanorItemDatas.CurrentCity = "北京";
                }

            #endregion
      #region 分析数据
          
            ULJsonParser jp = new ULJsonParser();
            TJsonData jd = null;
          
            // Only the exact string "false" selects the update file's category data; any other
            // value, including a missing one, uses the built-in AppInternalData._jCategoryData.
            if (ULFileService.GetValueFromKey("IsInternalCateData") as string == "false")
                {
                    //dalsaTor.exe.dll用的分类信息，云产品
                    String str = ULFileService.readUpdateFile(1).ToString();
                    jd = jp.Parse(str, ParseType.CategoryType);
                }
                else
                    {
                    #region 软件初始化用的分类信息，内置本地数据
                    jd = jp.Parse(AppInternalData._jCategoryData, ParseType.CategoryType);
                    #endregion
                }
            List<TData> mainCategory = jd.GetMainCategory();//取得所有的类别的基本信息:id,name,updown
            // j counts only categories that are actually added, so it always equals the new row's
            // index. For example, if the second category is excluded, the third one is stored
            // under index 1.
            int j = 0;
            foreach (TData it in mainCategory)
            {
                // Categories with an empty name get no row and no index.
                if (it.name.Length > 0)
                {
                    #region 准备负类的Dispname
                    List<object> subCategories = jd.GetSubCategory(it.id);
                    int i = 0;
                    String subCateDispName = null;
                    // A category with no subcategories shows this fixed demo text as its second
                    // line.
                    if (subCategories.Count == 0)//该类目下没有子类目
                    {
                        subCateDispName = "Demotuangou,团购Demo！！！";
                    }
                    else if(subCategories.Count > 0)//子目录数目大于一个
                    {
                        String s = null;
                        foreach (TData t in subCategories)//子类目的基本资料:id,name...
                        {
                            // The check runs before a name is appended, so at most nine names are
                            // joined (i from 0 to 8). For example, subcategories A, B and C give
                            // "A B C".
                            if (i > 8)
                            {
                                break;
                            }
                            if (i > 0)
                            {
                                s += " ";
                            }
                            s += t.name;
                            i++;
                        }
                        // The joined names are passed to Strings.Perfect with 16 and 260, and its
                        // result becomes the row's LineTwo.
                        subCateDispName = SyteNia.Strings.Perfect(s, 16, 260);
                    }
                    #endregion

                    #region 初始化MainCategoryItems
                    // The display text above is built even for categories this test then excludes:
                    // id "88888" or state "3".
                    if (it.id != "88888" && it.state!= "3" )//电池租赁除外
                    {
                        String imageName = it.id + ".png";
                        // The icon is looked up by category id, so id "12" loads
                        // /Images/MainCategory/12.png from the app's own resources.
                        System.Windows.Media.ImageSource mainCategoryImageSource = new System.Windows.Media.Imaging.BitmapImage(
                                    new Uri("/Images/MainCategory/" + imageName, UriKind.Relative));
                        MainCategoryItems.Add(new ItemViewModel()
                        { MainCategoryImageSource = mainCategoryImageSource, LineOne = it.name, LineTwo = subCateDispName, LineThree = "" });
                        // Records that row j shows category it.id; this is read back through
                        // GetMapIndexExt once the loop ends.
                        jd.SetMapIndexExt(j, it.id);
                        j++;
                    }
                    #endregion
                }
            }

            _catMapIndex = jd.GetMapIndexExt();

            #endregion

            #region 初始化 扩展栏
            // These five menu rows are always added in this fixed order, with the text only in
            // LineOne.
            ExtraItems.Add(new ItemViewModel() { LineOne = "建议反馈", LineTwo = "", LineThree = "" });
             ExtraItems.Add(new ItemViewModel() { LineOne = "新功能介绍", LineTwo = "", LineThree = "" });
            ExtraItems.Add(new ItemViewModel() { LineOne = "好评本软件", LineTwo = "", LineThree = "" });
            ExtraItems.Add(new ItemViewModel() { LineOne = "关于", LineTwo = "", LineThree = "" });
              ExtraItems.Add(new ItemViewModel() { LineOne = "设置", LineTwo = "", LineThree = "" });
            #endregion

            // Set only after both collections have been filled.
            this.IsDataLoaded = true;
        }
        #region INotifyPropertyChanged的成员
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
