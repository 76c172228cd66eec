/*
 * Groups city index entries under one province heading, adding the provincial suffix to the name
 * only where needed.
 */
using System.Collections.ObjectModel;

using Datas.Common;

namespace DalsaTor.ViewModels
{
    public class CitysInProvince : ObservableCollection<TCityIndexData>
    {
        public CitysInProvince(string provinceName)
        {
            Key = provinceName;
            // Listed names, short or full, of municipalities, special regions, Taiwan and
            // autonomous regions keep the name unchanged.
            switch (provinceName)
            {
                case "北京":
                case "北京市":
                case "天津":
                case "天津市":
                case "上海":
                case "上海市":
                case "重庆":
                case "重庆市":

                case "香港":
                case "香港特别行政区":
                case "澳门":
                case "澳门特别行政区":
                case "台湾":

                case "广西":
                case "广西壮族自治区":
                case "宁夏":
                case "宁夏回族自治区":
                case "新疆":
                case "新疆维吾尔自治区":
                case "西藏":
                case "西藏自治区":
                case "内蒙古":
                case "内蒙古自治区":
                    break;

                default:
                    // Any other name gets 省 appended, so 广东 becomes 广东省.
                    Key += "省";
                    break;
            }
        }

        /// <summary>
        /// Heading text, set by the constructor but still writable.
        /// </summary>
        public string Key { get; set; }
    }
}
