/*
 * Builds clickable hot-city tiles into a shared WrapPanel and reports the tapped city through a
 * callback. The constructor runs Update, which loads city data, refills the static hotCityList and
 * adds one Border tile per hot city. Each tile's TextBlock carries the city's dirname in Tag; a
 * tap looks that dirname up in hotCityList, makes the match the current city and passes
 * TCityIndexData.currentCityData to the callback. wrapPanel must be assigned before an instance is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Datas.Common;
using Datas.Static;
using Files;
using SyteNia;
using DalsaTor.UI.Controls;
using Microsoft.Phone.Controls;

namespace DalsaTor.ViewModels
{
    //设置城市数据对象
    public class CitysDataHandle
    {
        /// <summary>
        /// May be null; taps then only change the current city.
        /// </summary>
        private Pages<TCityIndexData>.Callback CallBack;
        public static WrapPanel wrapPanel;
        /// <summary>
        /// Static, so it is shared by every instance and holds the cities from the most recent
        /// Update.
        /// </summary>
        private static List<TCityIndexData> hotCityList = new List<TCityIndexData>();

        public CitysDataHandle(Pages<TCityIndexData>.Callback callBack)
        {
            this.CallBack = callBack;
            Update();
        }

        private void Update()
        {
            Debugs.Print("Begin:CitysDataHandle_Update");
            List<Object> jHotCity = GetAllHotcity();
            hotCityList.Clear();
            if (jHotCity != null)
            {
                for (int i = 0; i < jHotCity.Count; i++)
                {
                    // Each hot-city entry is cast directly, so every element must be a
                    // TCityIndexData or the cast throws.
                    TCityIndexData oneCity = (TCityIndexData)jHotCity[i];
                    hotCityList.Add(oneCity);
                    AddItem(oneCity.name, oneCity.dirname);
                }
            }
            Debugs.Print("End:CitysDataHandle_Update");
        }

        //添加热门城市项
        private void AddItem(string itemName, string dirName)
        {
            Debugs.Print("Begin:CitysDataHandle_AddItem");
            Border border = new Border()
            {
                Width = 100,
                Height = 100,
                Background = new SolidColorBrush(Color.FromArgb(255, 225, 236, 247)),
                BorderThickness = new Thickness(2),
                Margin = new Thickness(2, 12, 10, 0)
            };
            TextBlock text = new TextBlock()
            {
                 Text = itemName,
                Tag = dirName,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                 FontSize = 32,
                 Foreground = new SolidColorBrush(Color.FromArgb(255,55,55,55))
            };
            border.Child = text;
            
            // The listener is attached to the Border, so the tap sender is the Border and its
            // Child is the TextBlock holding the dirname.
            GestureListener gl = GestureService.GetGestureListener(border);
            gl.Tap += new EventHandler<GestureEventArgs>(TapHotCity);
            wrapPanel.Children.Add(border);
            Debugs.Print("End:CitysDataHandle_AddItem");
        }

        //点击城市选项事件处理
        private void TapHotCity(object sender, GestureEventArgs e)
        {
            Debugs.Print("Begin:TapHotCity");
            Border border = (Border)sender;
            TextBlock text = (TextBlock)border.Child;
            string dirName = (string)text.Tag;
            // The first city with a matching dirname wins; with no match the current city stays
            // unchanged.
            foreach (TCityIndexData cityData in hotCityList)
            {
                if (cityData.dirname == dirName)
                {
                    TCityIndexData.SetCurrentCityData(cityData);
                    Clicks.Effect(border);
                    break;
                }
            }

            // The callback runs even without a match and then receives whatever city was already
            // current.
            if (CallBack != null)
            {
                CallBack(TCityIndexData.currentCityData);
            }
            Debugs.Print("End:TapHotCity");
        }

        private List<Object> GetAllHotcity()
        {
            Debugs.Print("Begin:GetAllHotcity");
            ULJsonParser parser = new ULJsonParser();
            TJsonData jcityData = null;
            // Only the exact string "false" selects the downloaded update file; any other value,
            // or a missing key, uses the built-in city data.
            if (ULFileService.GetValueFromKey("IsInternalCityIndexData") as string == "false")
            {
                string content = ULFileService.readUpdateFile(2).ToString();
                jcityData = parser.Parse(content, ParseType.CityType);
            }
            else
            {
                jcityData = parser.Parse(AppInternalData._jCityData, ParseType.CityType);
            }

            List<Object> hotCitys = jcityData.GetHotCity();
            Debugs.Print("End:GetAllHotcity");

            // An empty list becomes null, which Update treats as nothing to add.
            if (hotCitys.Count == 0)
            {
                return null;
            }
            else
            {
                return hotCitys;
            }
        }
    }
}
