/*
 * One flat category record; TJsonData keeps a list of these and splits them into top-level and
 * child sets by pid and state.
 */
namespace Datas.Common
{
    public class TData
    {
        public string id { get; set; }
        public string pid { get; set; }
        public string dirname { get; set; }
        public string name { get; set; }
        public string sort { get; set; }
        public string state { get; set; }
        public string ishot { get; set; }
   }
}
