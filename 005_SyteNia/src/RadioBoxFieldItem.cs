/*
 * Plain data holder for one radio option, made of four string properties with no behaviour.
 */
namespace SyteNia
{
    public class RadioBoxFieldItem
    {

        public string name { get; set; }

        public string key { get; set; }

        public string value { get; set; }

        public string defaultex { get; set; }
    }
}
