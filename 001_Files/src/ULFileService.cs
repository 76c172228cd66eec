/*
 * Reads and writes the app's data in isolated storage: update, filter-template and area text,
 * search history, the current city record, and single string settings. Downloaded text is first
 * written to a temporary file; the matching read method then copies that temporary file over the
 * main one, deletes it and returns the main file's text, so a write takes effect at the next read.
 * Most read and write methods return a StringBuilder holding the file text, a fixed marker when no
 * file exists, or the message of an IsolatedStorageException they caught. Filter-template writes
 * also record the template's version in the phone application state.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.IO;
using System.Text;
using Datas.Common;
using System.Collections.Generic;
using SyteNia;
using Microsoft.Phone.Shell;
using System;

namespace Files
{
    public static class ULFileService
    {

        /// <summary>
        /// Marker returned by GetValueFromKey for a missing key or a failed read; a stored value
        /// equal to this text can't be told apart from a missing one.
        /// </summary>
        public const string ValueisNone = "No Text";
        /// <summary>
        /// Type 1 writes to UpdateCategoryTmp.txt and type 2 to UpdateCityIndexTmp.txt; any other
        /// type writes nothing and returns an empty builder.
        /// </summary>
        public static StringBuilder writeUpdateFile(string strUpdate, int type)
        {
            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (type == 1)
            {
                if (!fileStorage.FileExists("UpdateCategoryTmp.txt"))
                {
                    IsolatedStorageFileStream fileStream = fileStorage.CreateFile("UpdateCategoryTmp.txt");
                    fileStream.Close(); ;
                }
                try
                {
                    // FileMode.Create replaces any earlier contents of the temporary file, so only
                    // the latest text written before a read survives.
                    using (var sw = new StreamWriter(fileStorage.OpenFile("UpdateCategoryTmp.txt", FileMode.Create, FileAccess.Write)))
                    {
                        sw.Write(strUpdate);

                        sw.Close();
                    }

                }
                catch (IsolatedStorageException ex)
                {
                    // Only IsolatedStorageException is caught; the caller gets its message in the
                    // builder instead of an exception.
                    strBuilder.AppendLine(ex.Message);


                }
            }
            else if (type == 2)
            {
                if (!fileStorage.FileExists("UpdateCityIndexTmp.txt"))
                {
                    IsolatedStorageFileStream fileStream = fileStorage.CreateFile("UpdateCityIndexTmp.txt");
                    fileStream.Close(); ;
                }
                try
                {
                    using (var sw = new StreamWriter(fileStorage.OpenFile("UpdateCityIndexTmp.txt", FileMode.Create, FileAccess.Write)))
                    {
                        sw.Write(strUpdate);

                        sw.Close();
                    }

                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }


            }
            return strBuilder;
        }

        /// <summary>
        /// Promotes the temporary file written by writeUpdateFile to the main file, then returns
        /// the main file's text. With neither file present it returns only a marker, with just the
        /// main file it reads that file unchanged, and any type other than 1 or 2 returns an empty
        /// builder.
        /// </summary>
        public static StringBuilder readUpdateFile(int type)
        {

            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFileStream fileStream;
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (type == 1)
            {
                if (!fileStorage.FileExists("UpdateCategoryTmp.txt") && !fileStorage.FileExists("UpdateCategory.txt"))
                {

                    strBuilder.Append("NoCategoryFile");

                    return strBuilder;
                }

                else if (fileStorage.FileExists("UpdateCategoryTmp.txt") && !fileStorage.FileExists("UpdateCategory.txt"))
                {
                    // The empty file created here is overwritten straight after, since CopyFile is
                    // called with overwrite set.
                    fileStream = fileStorage.CreateFile("UpdateCategory.txt");
                    fileStream.Close();
                    fileStorage.CopyFile("UpdateCategoryTmp.txt", "UpdateCategory.txt", true);
                }
                else if (fileStorage.FileExists("UpdateCategoryTmp.txt") && fileStorage.FileExists("UpdateCategory.txt"))
                {

                    fileStorage.CopyFile("UpdateCategoryTmp.txt", "UpdateCategory.txt", true);
                }

                // Deleting the temporary file after the copy means a later read with no new write
                // in between returns the same main file again.
                if (fileStorage.FileExists("UpdateCategoryTmp.txt"))
                {
                    fileStorage.DeleteFile("UpdateCategoryTmp.txt");
                }

                try
                {


                    // An IsolatedStorageException while opening or reading returns its message in
                    // place of the text; other exceptions reach the caller.
                    using (var sr = new StreamReader(fileStorage.OpenFile("UpdateCategory.txt", FileMode.Open, FileAccess.Read)))
                    {
                        string s = sr.ReadToEnd();

                        strBuilder.Append(s);

                        sr.Close();
                    }

                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }
            }
            else if (type == 2)
            {
                // Same promote-then-read steps as type 1, using the city index files and the
                // NoCityIndexFile marker.
                if (!fileStorage.FileExists("UpdateCityIndexTmp.txt") && !fileStorage.FileExists("UpdateCityIndex.txt"))
                {

                    strBuilder.Append("NoCityIndexFile");

                    return strBuilder;
                }

                else if (fileStorage.FileExists("UpdateCityIndexTmp.txt") && !fileStorage.FileExists("UpdateCityIndex.txt"))
                {
                    fileStream = fileStorage.CreateFile("UpdateCityIndex.txt");
                    fileStream.Close();
                    fileStorage.CopyFile("UpdateCityIndexTmp.txt", "UpdateCityIndex.txt", true);
                }
                else if (fileStorage.FileExists("UpdateCityIndexTmp.txt") && fileStorage.FileExists("UpdateCityIndex.txt"))
                {

                    fileStorage.CopyFile("UpdateCityIndexTmp.txt", "UpdateCityIndex.txt", true);
                }

                if (fileStorage.FileExists("UpdateCityIndexTmp.txt"))
                {
                    fileStorage.DeleteFile("UpdateCityIndexTmp.txt");
                }

                try
                {


                    using (var sr = new StreamReader(fileStorage.OpenFile("UpdateCityIndex.txt", FileMode.Open, FileAccess.Read)))
                    {
                        string s = sr.ReadToEnd();

                        strBuilder.Append(s);

                        sr.Close();
                    }

                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }


            }

            return strBuilder;
        }


        /// <summary>
        /// Adds or overwrites a string under the key in ApplicationSettings; a null key or value
        /// makes it do nothing, and an IsolatedStorageException is swallowed, so callers get no
        /// sign of failure.
        /// </summary>
        public static void SetKeyValue(string key, string value)
        {
            if ((key != null) && (value != null))
            {
                try
                {
                    var settings = IsolatedStorageSettings.ApplicationSettings;
                    if (!settings.Contains(key))
                    {
                        settings.Add(key, value);

                    }
                    else
                    {
                        settings[key] = value;

                    }

                }
                catch (IsolatedStorageException ex)
                {
                    string message = ex.Message;

                }

            }

        }


        public static object GetValueFromKey(string key)
        {
            string value = string.Empty;

            try
            {
                var settings = IsolatedStorageSettings.ApplicationSettings;
                // A missing key yields ValueisNone rather than null or the empty string value was
                // set to.
                if (settings.TryGetValue<string>(key, out value))
                {
                    return value;
                }
                else
                {
                    return ValueisNone;
                }
            }
            catch (IsolatedStorageException ex)
            {
                string message = ex.Message;

                return ValueisNone;

            }
        }

        /// <summary>
        /// Writes a filter template to FTTmp_ plus the category name, replacing any earlier
        /// temporary contents, and records the template's version only when that write raised no
        /// IsolatedStorageException. For a category "x" the file is FTTmp_x, which
        /// readFilterTemplateFile later promotes to FT_x.
        /// </summary>
        public static StringBuilder writeFilterTemplateFile(string strFilter, string cateDirName)
        {

            StringBuilder strBuilder = new StringBuilder();

            string filename = "FTTmp_" + cateDirName;

            bool IsException = false;
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!fileStorage.FileExists(filename))
            {
                IsolatedStorageFileStream fileStream = fileStorage.CreateFile(filename);
                fileStream.Close(); ;
            }
            try
            {
                using (var sw = new StreamWriter(fileStorage.OpenFile(filename, FileMode.Create, FileAccess.Write)))
                {
                    sw.Write(strFilter);


                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);

                IsException = true;
            }


            if (!IsException)
            {
                // The version is parsed from the text just written, so it is recorded before
                // readFilterTemplateFile promotes the file.
                SaveFilterTemplateVersionNumber(strFilter, cateDirName);
            }
            return strBuilder;
        }

        /// <summary>
        /// Same promote-then-read pattern as readUpdateFile, for the FTTmp_ and FT_ files of one
        /// category, with NoFilterFile as the marker when neither exists.
        /// </summary>
        public static StringBuilder readFilterTemplateFile(string cateDirName)
        {

            StringBuilder strBuilder = new StringBuilder();
            string filename = "FT_" + cateDirName;

            string tmpFilename = "FTTmp_" + cateDirName;

            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!fileStorage.FileExists(tmpFilename) && !fileStorage.FileExists(filename))
            {

                strBuilder.Append("NoFilterFile");

                return strBuilder;
            }

            else if (fileStorage.FileExists(tmpFilename) && !fileStorage.FileExists(filename))
            {
                var fileStream = fileStorage.CreateFile(filename);
                fileStream.Close();
                fileStorage.CopyFile(tmpFilename, filename, true);
            }
            else if (fileStorage.FileExists(tmpFilename) && fileStorage.FileExists(filename))
            {

                fileStorage.CopyFile(tmpFilename, filename, true);
            }

            if (fileStorage.FileExists(tmpFilename))
            {
                fileStorage.DeleteFile(tmpFilename);
            }

            try
            {


                using (var sr = new StreamReader(fileStorage.OpenFile(filename, FileMode.Open, FileAccess.Read)))
                {
                    string s = sr.ReadToEnd();

                    strBuilder.Append(s);

                    sr.Close();
                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);


            }
            return strBuilder;
        }

        /// <summary>
        /// Parses the template JSON and takes the version of its first item only. The version is
        /// kept in PhoneApplicationService.Current.State under FT_ plus the category name, the same
        /// text as the main file's name but held in the application state rather than in isolated
        /// storage.
        /// </summary>
        public static void SaveFilterTemplateVersionNumber(string strFilter, string cateDirName)
        {

            string ftVerNumber = GetFilterTemplateVersionNumber(cateDirName);

            ULJsonParser jsonParser = new ULJsonParser();
            TJsonData decodedTemplate = jsonParser.Parse(strFilter, ParseType.FilterTemplateType);


            TFilterTemplate tFilterTemplate = decodedTemplate.GetFilterTemplateData();

            if (tFilterTemplate != null)
            {

                if (tFilterTemplate.tresult != null)
                {
                    if (tFilterTemplate.tresult.itemlist != null && tFilterTemplate.tresult.itemlist.Count > 0)
                    {
                        // With no version recorded yet for this category, the first parsed version
                        // is stored whatever its value.
                        if (ftVerNumber == null)
                        {
                            string keyVersion = "FT_";
                            keyVersion += cateDirName;

                            PhoneApplicationService.Current.State[keyVersion] = tFilterTemplate.tresult.itemlist[0].versionnumber;

                        }
                        else
                        {

                            // The versions are compared part by part as numbers, so the stored one
                            // is replaced only when the new one is later; for example, "10"
                            // replaces "9" and "1.0.0.10" replaces "1.0.0.9".
                            if (CompareVersion(ftVerNumber, tFilterTemplate.tresult.itemlist[0].versionnumber) < 0)
                            {
                                string keyVersion = "FT_";
                                keyVersion += cateDirName;
                                PhoneApplicationService.Current.State[keyVersion] = tFilterTemplate.tresult.itemlist[0].versionnumber;
                            }
                        }
                    }
                }
            }

            else
            {
                // Shown only when no template was parsed at all. A template with a null result or a
                // null or empty item list is skipped without a message.
                MessageBox.Show("没有筛选数据");
            }

        }

        /// <summary>
        /// Returns null when no version is recorded for the category;
        /// SaveFilterTemplateVersionNumber then stores the parsed version without comparing.
        /// </summary>
        public static string GetFilterTemplateVersionNumber(string cateDirName)
        {


            string keyVersion = "FT_";
            keyVersion += cateDirName;
            if (PhoneApplicationService.Current.State.ContainsKey(keyVersion))
            {
                return (string)PhoneApplicationService.Current.State[keyVersion];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Search History only have 8 max records.
        /// </summary>
        /// <param name="strSearch"></param>
        /// <returns></returns>
        public static StringBuilder writeSearchHistoryFile(string strSearch)
        {
            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!fileStorage.FileExists("SearchHistory.txt"))
            {
                IsolatedStorageFileStream fileStream = fileStorage.CreateFile("SearchHistory.txt");
                fileStream.Close(); ;
            }
            try
            {
                // get key of Search History
                // The existing lines are read before the file is truncated below. The new entry is
                // written first and the old lines follow in file order, so the history runs newest
                // first.
                List<string> keys = readSearchHistoryFile();
                bool sameValue = false;

                // The old lines are copied into an array so they can be written back by index
                // after the file is truncated.
                string[] values = new string[keys.Count];                
                int x = 0;
                foreach (string item in keys)
                {
                    values[x++] = item;
                }

                if (!sameValue)
                {
                    // FileMode.Truncate needs the file to exist, which the creation step at the
                    // top of the method ensures.
                    using (var sw = new StreamWriter(fileStorage.OpenFile("SearchHistory.txt", FileMode.Truncate, FileAccess.Write)))
                    {
                        
                        //check if the number of search records > 8,like this, size is 8.
                        //then we need clear the last records.                        
                        int n = keys.Count;
                        // With more than eight old lines, the new entry, the first seven old lines
                        // and the fixed last line are written, so 10 old lines become 9. With
                        // eight or fewer, every old line follows the new entry, so 8 old lines
                        // also become 9.
                        if (n > 8)
                        {
                            n = 7;

                            // add new keyword into the isolated stream fisrt
                            sw.WriteLine(strSearch);

                            for (x = 0; x < n; x++)
                            {
                                sw.WriteLine(values[x]);
                            }
                            // The same fixed line ClearSearchHistoryFile writes, placed as the
                            // last entry.
                            sw.WriteLine("清除历史记录");
                        }
                        else
                        {
                            // add new keyword into the isolated stream fisrt
                            sw.WriteLine(strSearch);

                            for (x = 0; x < n; x++)
                            {
                                sw.WriteLine(values[x]);
                            }

                        }

                    }
                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);


            }

            return strBuilder;
        }
        /// <summary>
        /// read all string from file key and return values arrary.
        /// </summary>
        /// <returns></returns>
        public static List<string> readSearchHistoryFile()
        {
            // Returns each line as one entry, including the fixed line written by
            // ClearSearchHistoryFile and writeSearchHistoryFile. With no file the list is empty,
            // and an IsolatedStorageException returns the lines read before it.
            List<string> keys = new List<string>();
            IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (!isolatedStorageFile.FileExists("SearchHistory.txt"))
            {
                return keys;
            }
            try
            {
                using (var sr = new StreamReader(isolatedStorageFile.OpenFile("SearchHistory.txt", FileMode.Open, FileAccess.Read)))
                {
                    while (!sr.EndOfStream)
                    { // read line by line
                        keys.Add(sr.ReadLine());
                    }
                }
            }
            catch (IsolatedStorageException ex)
            {
                string message = ex.Message;


            }
            return keys;
        }
        /// <summary>
        /// Truncates the history to the single fixed line rather than deleting the file, so a later
        /// read returns a one-entry list; with no file, nothing is written and an empty builder is
        /// returned.
        /// </summary>
        public static StringBuilder ClearSearchHistoryFile()
        {
            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFile isoStorageFile = IsolatedStorageFile.GetUserStoreForApplication();

            if (isoStorageFile.FileExists("SearchHistory.txt"))
            {
                try
                {
                    using (var sw = new StreamWriter(isoStorageFile.OpenFile("SearchHistory.txt", FileMode.Truncate, FileAccess.Write)))
                    {
                        sw.WriteLine("清除历史记录");
                    }

                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }
            }

            return strBuilder;
        }

        /// <summary>
        /// Fills the shared TCityIndexData.currentCityData record from Config58.txt, one field per
        /// line in the order WriteConfigFile writes them. Without the file a fixed default city
        /// record is set instead and no file is created.
        /// </summary>
        public static void ReadConfigFile()
        {
            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFile isoStorageFile = IsolatedStorageFile.GetUserStoreForApplication();


            if (!isoStorageFile.FileExists("Config58.txt"))
            {

                TCityIndexData.currentCityData.id = "1";
                TCityIndexData.currentCityData.proid = "1";
                TCityIndexData.currentCityData.hot = "1";
                TCityIndexData.currentCityData.sort = "1";
                TCityIndexData.currentCityData.dirname = "bj";
                TCityIndexData.currentCityData.name = "全北京";
                TCityIndexData.currentCityData.tuan = "1";

                return;
            }

            try
            {


                using (var sr = new StreamReader(isoStorageFile.OpenFile("Config58.txt", FileMode.Open, FileAccess.Read)))
                {
                    int lineCount = 0;
                    while (!sr.EndOfStream)//遍历文件的每一行
                    {

                        string tmp;
                        // lineCount picks the field for each line: 0 id, 1 proid, 2 hot, 3 sort, 4
                        // dirname, 5 name, 6 tuan. A file with fewer lines leaves the later fields
                        // as they were.
                        switch (lineCount)
                        {

                            case 0:

                                TCityIndexData.currentCityData.id = sr.ReadLine();
                                break;
                            case 1:
                                TCityIndexData.currentCityData.proid = sr.ReadLine();
                                break;
                            case 2:
                                TCityIndexData.currentCityData.hot = sr.ReadLine();
                                break;
                            case 3:
                                TCityIndexData.currentCityData.sort = sr.ReadLine();
                                break;
                            case 4:
                                TCityIndexData.currentCityData.dirname = sr.ReadLine();
                                break;
                            case 5:
                                tmp = sr.ReadLine();
                                // The stored name gets the same one-character prefix the default
                                // name starts with, unless it already has it, so a name saved with
                                // the prefix is not prefixed twice.
                                if (tmp.StartsWith("全"))
                                {
                                    TCityIndexData.currentCityData.name = tmp;
                                }
                                else
                                {
                                    TCityIndexData.currentCityData.name = "全" + tmp;
                                }
                                break;
                            case 6:
                                TCityIndexData.currentCityData.tuan = sr.ReadLine();
                                break;


                        }



                        lineCount++;

                    }
                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);


            }
        }

        /// <summary>
        /// Writes the seven fields of config, one per line, in the order ReadConfigFile reads them
        /// back; both branches write the same lines, the second after creating the file.
        /// </summary>
        public static StringBuilder WriteConfigFile(TCityIndexData config)
        {

            StringBuilder strBuilder = new StringBuilder();
            IsolatedStorageFile isoStorageFile = IsolatedStorageFile.GetUserStoreForApplication();

            if (isoStorageFile.FileExists("Config58.txt"))
            {

                try
                {
                    // FileMode.Create replaces the whole file, so no lines from an earlier record
                    // remain.
                    using (var sw = new StreamWriter(isoStorageFile.OpenFile("Config58.txt", FileMode.Create, FileAccess.Write)))
                    {

                        sw.WriteLine(config.id);
                        sw.WriteLine(config.proid);
                        sw.WriteLine(config.hot);
                        sw.WriteLine(config.sort);
                        sw.WriteLine(config.dirname);
                        sw.WriteLine(config.name);
                        sw.WriteLine(config.tuan);

                    }
                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }
            }
            else
            {


                IsolatedStorageFileStream fileStream = isoStorageFile.CreateFile("Config58.txt");
                fileStream.Close(); ;

                try
                {
                    using (var sw = new StreamWriter(isoStorageFile.OpenFile("Config58.txt", FileMode.Create, FileAccess.Write)))
                    {

                        sw.WriteLine(config.id);
                        sw.WriteLine(config.proid);
                        sw.WriteLine(config.hot);
                        sw.WriteLine(config.sort);
                        sw.WriteLine(config.dirname);
                        sw.WriteLine(config.name);
                        sw.WriteLine(config.tuan);

                    }
                }
                catch (IsolatedStorageException ex)
                {
                    strBuilder.AppendLine(ex.Message);


                }

            }
            return strBuilder;
        }


        /// <summary>
        /// Writes area text to the name plus Tmp.txt; for a name "x" that is xTmp.txt, which
        /// readAreaFile then promotes to x.txt.
        /// </summary>
        public static StringBuilder writeAreaFile(string strUpdate, string name)
        {

            StringBuilder strBuilder = new StringBuilder();
            string fileTmpName = name + "Tmp.txt";
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!fileStorage.FileExists(fileTmpName))
            {
                IsolatedStorageFileStream fileStream = fileStorage.CreateFile(fileTmpName);
                fileStream.Close(); ;
            }
            try
            {
                using (var sw = new StreamWriter(fileStorage.OpenFile(fileTmpName, FileMode.Create, FileAccess.Write)))
                {
                    sw.Write(strUpdate);

                    sw.Close();
                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);


            }
            return strBuilder;
        }

        /// <summary>
        /// Same promote-then-read pattern as readUpdateFile, with file names built from name and
        /// NoAreaFile as the marker when neither file exists.
        /// </summary>
        public static StringBuilder readAreaFile(string name)
        {

            StringBuilder strBuilder = new StringBuilder();
            string fileName = name + ".txt";
            string fileTmpName = name + "Tmp.txt";
            IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (!fileStorage.FileExists(fileTmpName) && !fileStorage.FileExists(fileName))
            {

                strBuilder.Append("NoAreaFile");

                return strBuilder;
            }
            else if (fileStorage.FileExists(fileTmpName) && !fileStorage.FileExists(fileName))
            {
                var fileStream = fileStorage.CreateFile(fileName);
                fileStream.Close();
                fileStorage.CopyFile(fileTmpName, fileName, true);
            }
            else if (fileStorage.FileExists(fileTmpName) && fileStorage.FileExists(fileName))
            {

                fileStorage.CopyFile(fileTmpName, fileName, true);
            }
            if (fileStorage.FileExists(fileTmpName))
            {
                fileStorage.DeleteFile(fileTmpName);
            }
            try
            {
                using (var sr = new StreamReader(fileStorage.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
                {
                    string s = sr.ReadToEnd();

                    strBuilder.Append(s);

                    sr.Close();
                }

            }
            catch (IsolatedStorageException ex)
            {
                strBuilder.AppendLine(ex.Message);


            }

            return strBuilder;
        }

        /// <summary>
        /// Compares two dotted versions part by part as numbers: below 0 when a is earlier than b.
        /// </summary>
        private static int CompareVersion(string a, string b)
        {
            // For "1.2.10" against "1.2.9" the parts 1 and 1, then 2 and 2 match, and 10 against 9
            // gives a positive result. A part that is not a whole number makes long.Parse throw,
            // and a null version throws at Split.
            string[] partsA = a.Split('.');
            string[] partsB = b.Split('.');
            for (int i = 0; i < partsA.Length && i < partsB.Length; i++)
            {
                int result = long.Parse(partsA[i]).CompareTo(long.Parse(partsB[i]));
                if (result != 0)
                {
                    return result;
                }
            }
            // When all shared parts match, the version with more parts is later: "1.0" against
            // "1.0.0" gives a negative result.
            return partsA.Length.CompareTo(partsB.Length);
        }

    }

}
