/*
 * Location lookup result: a wrapper with infocode and infotext whose _ResultItems groups one city,
 * one area and one buss entry, each an id, dirName and name triple.
 */
namespace Datas.Common
{
    public class CityItem
    {
        public string id { get; set; }
        public string dirName { get; set; }
        public string name { get; set; }
    }

    public class AreaItem
    {
        public string id { get; set; }
        public string dirName { get; set; }
        public string name { get; set; }
    }

    public class BussItem
    {
        public string id { get; set; }
        public string dirName { get; set; }
        public string name { get; set; }
    }

    public class ResultItem
    {
        public CityItem city;
        public AreaItem area;
        public BussItem buss;
    }
    
    public class TLocationData
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        /// <summary>
        /// Neither this field nor city, area and buss has an initializer, so each stays null until
        /// assigned.
        /// </summary>
        public ResultItem _ResultItems;
    }
}
