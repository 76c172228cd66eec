/*
 * Collects debug messages into one shared static string, numbering and time-stamping each entry
 * and calling WriteInfo on every tenth one; DeleteInfo empties debug_file in the application's
 * isolated store. The buffer logInfo and counter logIndex are static and shared by every caller.
 */
using System;
using System.Text;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace SyteNia
{
    public class Debugs
    {

        private const string logFlag = "Contoso正在debugging==>";
        private const string logBegin = "测试机重新启动啦\r\n";
        private const int logMaxCount = 10;//最大10条就写入一次


        private static IsolatedStorageFile debug = IsolatedStorageFile.GetUserStoreForApplication();
        private static string logInfo = string.Empty;
        private static int logIndex = 0;

        private static IsolatedStorageFileStream debugInfo;






        public static void Print(string logInfo)
        {
        }
        //开发人员用，程序退出也会消失
        private static void PrintDeveloperInfo(string info)
        {
            // Assigns rather than appends, so anything already buffered is replaced by the prefix
            // and this message.
            logInfo = logFlag;
            logInfo += info;
        }
                
        //测试人员用
        private static void PrintTesterInfo(string info)
        {
            if (logIndex == 0)
            {
                logInfo += logBegin;
            }
            logInfo += GetCurrentTime();
            // Because the timestamp format ends in ">>{", entry 3 reads as the time, then
            // ">>{3}=>>", then the message.
            logInfo = logInfo + logIndex.ToString() + "}=>>";
            logInfo += info;
            logInfo += Environment.NewLine;
            logIndex++;


            // Checked after the increment, so the tenth entry (logIndex now 10) triggers the
            // write, then the 20th, and so on.
            if (logIndex % logMaxCount == 0)
            {
                WriteInfo();
            }
        }





        //读取
        public static void ReadInfo()
        {
        }

        //写入
        static public void WriteInfo()
        {
        }


        static public void DeleteInfo()
        {

            StringBuilder sb = new StringBuilder();

            // Does the file already exist?
            if (debug.FileExists("debug_file"))
            {
                try
                {
                    // Opening with FileMode.Truncate cuts the existing file to zero length, which
                    // is what empties it; storage errors are caught below, so they do not leave
                    // this method.
                    using (var destination
                        = debug.OpenFile("debug_file", FileMode.Truncate, FileAccess.Write))
                    {

                        using (var writer = new StreamWriter(destination))
                        {
                        }

                    }
                }
                catch (IsolatedStorageException er)
                {
                    sb.AppendLine(er.Message);
                }
            }


        }


        //返回当前时间
        private static string GetCurrentTime()
        {
            return DateTime.Now.ToString("yyyy.MM.dd-HH:mm:ss>>{");
        }
       

    }
}
