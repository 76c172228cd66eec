/*
 * Builds the grouped area list for the filter picker from area JSON for the current city. The area
 * file is used when one exists, and built-in default data otherwise. The first group is the whole
 * city, with the city as its only entry. Each area whose pid equals the city id opens a new group
 * headed by that district, with a "全"+name entry first. Every other area is appended to the most
 * recently opened group, so the order of the parsed list decides the grouping. Each group becomes
 * a FilterPickAreaInMain named after its head and filled with that head's subList.
 */
using System.Collections.Generic;
using Datas.Common;
using Datas.Static;
using System.Collections.ObjectModel;
using SyteNia;
using Files;
using System.Text;
namespace DalsaTor.ViewModels
{
    public class FilterPickAreaByMian : ObservableCollection<FilterPickAreaInMain>
    {
        public FilterPickAreaByMian()
        {
            Debugs.Print("Begin:FilterPickAreaByMian");
            List<TBusinessAreaItem> lHasDataItem;
            TArea ta;

            lHasDataItem = new List<TBusinessAreaItem>();

            // If parsing yields null, the collection stays empty.
            ta = ParseAreaForFilter();
            if (ta != null)
            {
                TBusinessAreaItem tbai;
                TCityIndexData _cityIndex = TCityIndexData.GetCurrentCityData();
                //先设置本市，全城信息
                #region "全市数据"
                tbai = new TBusinessAreaItem();
                tbai.id = _cityIndex.id;
                tbai.dirName = _cityIndex.dirname;
                // The city entry gets pid "0" and a null parent, so the picker displays just the
                // city name.
                tbai.pid = "0";
                tbai.name = _cityIndex.name;
                tbai.proid = _cityIndex.proid;
                tbai.hot = _cityIndex.hot;
                tbai.parent = null;
                lHasDataItem.Add(tbai);
                // The city is the sole member of its own group. Areas parsed before the first
                // district are also appended here, because tbai still points at the city item.
                tbai.subList.Add(tbai);
                #endregion
                #region "省市全市数据"
                foreach (TAreaItem taia in ta.tresult.lArea)
                {
                    // A direct child of the city starts a new group. The district itself is kept
                    // only as the group head.
                    if (taia.pid == _cityIndex.id)
                    {
                        tbai = new TBusinessAreaItem();
                        tbai.id = taia.id;
                        tbai.dirName = taia.dirName;
                        tbai.pid = taia.pid;
                        tbai.name = taia.name;
                        tbai.proid = taia.proid;
                        tbai.hot = taia.hot;
                        tbai.parent = null;
                        tbai.subList = new List<TBusinessAreaItem>();
                        lHasDataItem.Add(tbai);
                        TBusinessAreaItem tbaiTemp = new TBusinessAreaItem();
                        tbaiTemp.id = taia.id;
                        tbaiTemp.dirName = taia.dirName;
                        tbaiTemp.pid = taia.pid;
                        // The first entry picks the whole district. For district "X" it is named
                        // "全X" with parent "X" and the district's own dirName, so the picker
                        // displays "X-全X".
                        tbaiTemp.name = "全" + taia.name;
                        tbaiTemp.proid = taia.proid;
                        tbaiTemp.hot = taia.hot;
                        tbaiTemp.subList = null;
                        tbaiTemp.parent = tbai.name;
                        tbai.subList.Add(tbaiTemp);
                    }
                    else
                    {
                        TBusinessAreaItem tbaiTemp = new TBusinessAreaItem();
                        tbaiTemp.id = taia.id;
                        tbaiTemp.dirName = taia.dirName;
                        tbaiTemp.pid = taia.pid;
                        tbaiTemp.name = taia.name;
                        tbaiTemp.proid = taia.proid;
                        tbaiTemp.hot = taia.hot;
                        tbaiTemp.subList = null;
                        // Later areas join the current group, with the head's name as parent.
                        // Child "Y" under head "X" therefore displays as "X-Y".
                        tbaiTemp.parent = tbai.name;
                        tbai.subList.Add(tbaiTemp);
                    }

                }
                #endregion
                #region "所有数据"
                // Groups are added in the order their heads were found, starting with the whole
                // city.
                foreach (TBusinessAreaItem tbi in lHasDataItem)
                {
                    FilterPickAreaInMain pai = new FilterPickAreaInMain(tbi.name);
                    List<TBusinessAreaItem> lsub = tbi.subList;
                    if (lsub != null)
                    {
                        foreach (TBusinessAreaItem subitem in lsub)
                        {
                            pai.Add(subitem);
                        }
                    }
                    this.Add(pai);
                }
                #endregion
            }
            Debugs.Print("End:FilterPickAreaByMian");
        }

        /// <summary>
        /// 地区处理
        /// </summary>
        /// <returns></returns>
        public TArea ParseAreaForFilter()
        {
            Debugs.Print("Begin:ParseAreaForFilter");
            TArea ta = null;
            SyteNia.ULJsonParser ulp;
            StringBuilder sbHomeData;

            string firstcd = TCityIndexData.currentCityData.dirname;
            sbHomeData = ULFileService.readAreaFile(firstcd);
            // When the file service returns the text NoAreaFile, no area file is available and the
            // built-in AppInternalData.defaultArea is parsed instead.
            if (sbHomeData.ToString() != "NoAreaFile")
            {
                ulp = new ULJsonParser();
                TJsonData JsonData =ulp.Parse(sbHomeData.ToString(), SyteNia.ParseType.AreaType);
                ta = JsonData.GetAreaData();
            }
            else
            {
                ulp = new ULJsonParser();
                TJsonData JsonData = ulp.Parse(AppInternalData.defaultArea, SyteNia.ParseType.AreaType);
                ta = JsonData.GetAreaData();
            }
            Debugs.Print("End:ParseAreaForFilter");
            return ta;
        }
    }
}
