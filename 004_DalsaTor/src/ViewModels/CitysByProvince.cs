/*
 * Builds a grouped province-to-city list for binding, plus a static flat list of all cities that
 * GetCity searches by directory name. Province entries come from the pro elements of built-in XML.
 * Each one gets its cities from JSON city data, read from an update file or from built-in data
 * depending on a stored setting. The constructor copies and sorts the provinces by their numeric
 * sort field. Four named provinces put their cities only in the flat list; every other province
 * becomes a group holding its cities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Runtime.Serialization.Json;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Windows.Controls;

using DalsaTor.UI.Controls;
using Datas.Common;
using Datas.Static;
using Files;
using SyteNia;

namespace DalsaTor.ViewModels
{
    public class CitysByProvince : ObservableCollection<CitysInProvince>
    {
        /// <summary>
        /// Static and cleared by each constructor call, so GetCity sees the cities of the most
        /// recently constructed instance.
        /// </summary>
        static ObservableCollection<TCityIndexData> cityList = new ObservableCollection<TCityIndexData>();
        /// <summary>
        /// Field initializer, so the XML and JSON parsing runs again for every new instance, before
        /// the constructor body.
        /// </summary>
        List<object> dataList = ParseProvince(AppInternalData._provinceData);

        public CitysByProvince()
        {
            City();
        }

        private void City()
        {
            if (dataList != null)
            {
                //复制出一个备份来
                List<Province> dataListTemp = new List<Province>();
                // The copies carry only name, id and sort; their city lists stay unset, which is
                // why CreateCitys looks cities up in the original dataList by name.
                foreach (Province province in dataList)
                {
                    Province provinceTemp = new Province();
                    provinceTemp.name = province.name;
                    provinceTemp.id = province.id;
                    provinceTemp.sort = province.sort;
                    dataListTemp.Add(provinceTemp);
                }
                //对备份数据进行排序
                dataListTemp.Sort(CompareProvince);
                cityList.Clear();
                foreach (Province provinceTemp in dataListTemp)
                {
                    //省
                    switch (provinceTemp.name)
                    {
                        // These four names get no group of their own; their cities go straight
                        // into the flat list and the loop moves to the next province.
                        case "北京":
                        case "天津":
                        case "上海":
                        case "重庆":
                            List<TCityIndexData> municipalityCitys = CreateCitys(provinceTemp.name);
                            if (municipalityCitys == null) continue;
                            foreach (TCityIndexData t in municipalityCitys)
                            {
                                cityList.Add(t);
                            }
                            continue;
                    }

                    CitysInProvince province_Zero = new CitysInProvince(provinceTemp.name);
                    this.Add(province_Zero);
                    // If no province with this name has a city list, the group is still added but
                    // stays empty.
                    List<TCityIndexData> temp = CreateCitys(provinceTemp.name);
                    if (temp != null)
                        foreach (TCityIndexData t in temp)
                        {
                            province_Zero.Add(t);
                            cityList.Add(t);
                        }
                }
            }
        }

        /// <summary>
        /// Returns the city list of the first province whose name matches, or null if none does.
        /// With duplicate names, the later entries are never reached.
        /// </summary>
        private List<TCityIndexData> CreateCitys(string provinceName)
        {
            foreach (object province in dataList)
            {
                Province pro = province as Province;
                if (pro.name == provinceName)
                {
                    return pro.cityInProvince;
                }
            }
            return null;
        }

        private int CompareProvince(Province province1, Province province2)
        {
            return int.Parse(province1.sort).CompareTo(int.Parse(province2.sort));
        }

        private static List<object> ParseProvince(string sXml)
        {
            List<object> l = new List<object>();
            ULJsonParser jParser = new ULJsonParser();
            TJsonData data = null;
            // 判断是否使用城市频道的索引文件
            if (((string)ULFileService.GetValueFromKey("IsInternalCityIndexData")) == "false")
            {
                string sTempData = ULFileService.readUpdateFile(2).ToString();
                data = jParser.Parse(sTempData, ParseType.CityType);
            }
            else
            {
                data = jParser.Parse(AppInternalData._jCityData, ParseType.CityType);
            }
            try
            {
                using (XmlReader readerObj = XmlReader.Create(new StringReader(sXml)))
                {
                    while (readerObj.Read())
                    {
                        switch (readerObj.NodeType)
                        {
                            case XmlNodeType.Element://元素
                                HandleElement(readerObj, ref l, data);
                                break;
                        }
                    }
                }
            }
            catch (IsolatedStorageException xmlEx)
            {
                string message = xmlEx.Message;
            }
            return l;
        }

        /// <summary>
        /// 解析XML到列表
        /// </summary>
        /// <param name="readerObj">读取Xml的xmlReader对象</param>
        /// <param name="l">读取到的列表</param>
        /// <param name="data">城市数据列表</param>
        private static void HandleElement(XmlReader readerObj, ref List<object> l, TJsonData data)
        {
            Province province = new Province();
            if (readerObj != null)//判断是否为空
            {
                switch (readerObj.Name)
                {
                    case "pro":
                        if (readerObj.HasAttributes)//判断是否含有属性节点
                        {
                            // Attributes are read by position, not by name: the first is taken as
                            // id, the second as sort and the third as name. The XML must keep that
                            // attribute order.
                            province.id = readerObj[0];
                            province.sort = readerObj[1];
                            province.name = readerObj[2];
                            // Cities are matched to the province through its id in the parsed JSON
                            // data.
                            province.cityInProvince = data.GetCommonCity(province.id);
                            l.Add(province);
                            readerObj.MoveToElement();//重置
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public static TCityIndexData GetCity(string cityDir)
        {
            TCityIndexData city = new TCityIndexData();

            // The text No Text is treated as no selection. A null cityDir would throw here.
            if (cityDir.CompareTo("No Text") != 0)
            {
                foreach (TCityIndexData cityData in cityList)
                {
                    if (cityData.dirname == cityDir)
                    {
                        city = cityData;
                        break;
                    }
                }
            }
            // When nothing matches, the caller gets a new, empty TCityIndexData rather than null.
            return city;
        }
    }
}
