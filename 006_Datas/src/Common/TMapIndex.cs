/*
 * Pairs a list position with a map string; TJsonData.SetMapIndex builds these.
 */
namespace Datas.Common
{
    public class TMapIndex
    {
        public int listIndex { get; set; }
        public string mapIndex { get; set; }
    }
}
