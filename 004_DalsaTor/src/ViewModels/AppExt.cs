/*
 * Static hooks for app-wide data: saving does nothing, and restoring rereads the configuration
 * file through ULFileService.
 */
using System.Windows;
using Files;

namespace DalsaTor.ViewModels
{
    public class AppExt
    {
        /// <summary>
        /// 保存全局数据
        /// </summary>
        public static void PreserveGlobal()
        {
        }

        /// <summary>
        /// 恢复全局数据
        /// </summary>
        public static void ResumeGlobal()
        {
            ULFileService.ReadConfigFile();
        }
    }
}
