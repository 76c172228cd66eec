/*
 * Holds the name of a statistics point, the detail report.
 */
namespace DalsaTor.Common
{
    /// <summary>
    /// 统计点名称
    /// </summary>
    public class PointName
    {
        public const string report = "detail_report";
    }
}
