/*
 * Holds the isolated-storage store for the app's log file. The static statistic field is set once
 * for the type, ExistStatFile checks it for logfile.txt, and Zip58File opens that same file
 * through this field to pack it.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Text;

#region About Statistic
namespace SyteNia {
    public class Statistic {
        

        private const string delimiter = "|";

        private const string comma = ",";
        private const string link = "&";
        private const int maxCount = 100;
        private static int index = 0;
        private static string wholeActive = null;
        public static IsolatedStorageFileStream statisticInfo;
        public Statistic() {
        }

        public static void SetActivePoint(string active) {
        }

        private static string GetCurrentTime() {
            // Local time as 14 digits, year first, so these strings sort in time order when
            // compared as plain text.
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static System.Text.StringBuilder ReadInfo() {
            return new System.Text.StringBuilder();
        }

        public static System.Text.StringBuilder WriteInfo() {
            return new System.Text.StringBuilder();
        }

        public static System.Text.StringBuilder ClearInfo() {
            return new System.Text.StringBuilder();
        }

        public static void DeleteStatFile() {
        }

        /// <summary>
        /// 检测文件是否存在
        /// </summary>
        /// <returns></returns>
        public static bool ExistStatFile() {
            // C# runs the static initializer for statistic before this field is read, so its
            // declaration below this method causes no problem.
            if (statistic.FileExists("logfile.txt")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取隔离存储空间
        /// </summary>
        public static IsolatedStorageFile statistic = IsolatedStorageFile.GetUserStoreForApplication();
    }
}

#endregion
