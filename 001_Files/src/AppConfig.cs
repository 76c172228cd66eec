/*
 * Keeps app-wide settings in static fields and moves them to and from one dictionary stored under
 * a single key in the isolated storage application settings. LoadAppConfig fills the fields from
 * that dictionary and keeps a field's current value for any key that is absent. SaveAppConfig and
 * SaveAppConfigExt replace the whole dictionary with a new one built from the fields, except that
 * the start page and first-run flags come from fixed or previously stored values. Flags are stored
 * as the strings "true" and "false", not as bools, while the hot-icon flag is kept apart under its
 * own settings key through ULFileService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;

namespace Files
{
    public class AppConfig
    {
        /// <summary>
        /// Starts at the guide page and changes only when LoadAppConfig finds a stored StartPage.
        /// </summary>
        public static string StartPage = "/UI/UserGuide.xaml";
        public static string UserName = "";
        public static string UserId = "";
        public static bool IsFirstInApp = true;
        public static bool IsFirstInScene = true;
        public static bool IsLocationOn = true;
        public static string IMUserName = "";
        public static string IMPassword = "";
        public static string IMUserId = "";
        public static bool IMIsHot = true;
        public static bool IsFromTombston = false;
        public static bool IsFromGuild = false;

        /// <summary>
        /// Marks the guide as done: the start page and both first-run flags are written as fixed
        /// values, not taken from the fields, so the next LoadAppConfig sets StartPage to the main
        /// page and both flags to false even though the current fields stay as they are.
        /// </summary>
        public static void SaveAppConfig()
        {
            string ConfigKey = "AppConfigKey";

            IDictionary<string, object> configData = new Dictionary<string, object>();
            configData.Add("StartPage","/MainPage.xaml");
            configData.Add("UserName",UserName);
            configData.Add("UserId",UserId);
            configData.Add("IsFirstInApp", "false");
            configData.Add("IsFirstInScene", "false");
            configData.Add("IMUserName", IMUserName);
            configData.Add("IMPassword", IMPassword);
            configData.Add("IMUserId", IMUserId);

            if (IsLocationOn)
            {
                configData.Add("IsLocationOn", "true");
            }
            else {
                configData.Add("IsLocationOn", "false");
            }

            // The indexer replaces the whole dictionary stored under the key; the write goes to
            // the in-memory ApplicationSettings and no Save call is made here.
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            settings[ConfigKey] = configData;
        }

        /// <summary>
        /// Saves the user and IM fields like SaveAppConfig but keeps the start page and first-run
        /// flags already stored, falling back to the guide page and "true" when no dictionary or
        /// key exists, so this method does not end the first-run state by itself.
        /// </summary>
        public static void SaveAppConfigExt()
        {
            string isFirstInApp = "true";
            string isFirstInScene = "true";

            string ConfigKey = "AppConfigKey";
            string startPage = "/UI/UserGuide.xaml";
            IDictionary<string, object> configData = new Dictionary<string, object>();
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (settings.Contains(ConfigKey))
            {
                // The cast expects a dictionary with string values, the form both Save methods
                // write.
                IDictionary<string, object> cf = (IDictionary<string, object>)settings[ConfigKey];
                if (cf.ContainsKey("StartPage"))
                {
                    startPage = (string)cf["StartPage"];
                }
                if (cf.ContainsKey("IsFirstInApp"))
                {
                    isFirstInApp = (string)cf["IsFirstInApp"];
                }
                if (cf.ContainsKey("IsFirstInScene"))
                {
                    isFirstInScene = (string)cf["IsFirstInScene"];
                }
            }
            configData.Add("StartPage", startPage);
            configData.Add("UserName", UserName);
            configData.Add("UserId", UserId);
            configData.Add("IsFirstInApp", isFirstInApp);
            configData.Add("IsFirstInScene", isFirstInScene);
            configData.Add("IMUserName", IMUserName);
            configData.Add("IMPassword", IMPassword);
            configData.Add("IMUserId", IMUserId);

            if (IsLocationOn)
            {
                configData.Add("IsLocationOn", "true");
            }
            else
            {
                configData.Add("IsLocationOn", "false");
            }

            settings[ConfigKey] = configData;
        }

        /// <summary>
        /// With nothing stored under the key every field is left unchanged, so a first launch keeps
        /// the defaults declared above, such as the guide page as StartPage.
        /// </summary>
        public static void LoadAppConfig()
        {
            string ConfigKey = "AppConfigKey";
            IDictionary<string, object> configData = null;
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

            if (settings.Contains(ConfigKey))
            {
                configData = (IDictionary<string, object>)settings[ConfigKey];
                if (configData.ContainsKey("StartPage"))
                {
                    StartPage = (string)configData["StartPage"];
                }
                if (configData.ContainsKey("UserName"))
                {
                    UserName = (string)configData["UserName"];
                }
                if (configData.ContainsKey("UserId"))
                {
                    UserId = (string)configData["UserId"];
                }
                if (configData.ContainsKey("IsFirstInApp"))
                {
                    string isFirstInApp = (string)configData["IsFirstInApp"];
                    // Only the exact lowercase "true" counts as set; any other string, including
                    // "True", reads as false.
                    if (isFirstInApp == "true")
                    {
                        IsFirstInApp = true;
                    }
                    else {
                        IsFirstInApp = false;
                    }
                }

                if (configData.ContainsKey("IsFirstInScene"))
                {
                    string isFirstInScene = (string)configData["IsFirstInScene"];
                    if (isFirstInScene == "true")
                    {
                        IsFirstInScene = true;
                    }
                    else
                    {
                        IsFirstInScene = false;
                    }
                }
                if (configData.ContainsKey("IsLocationOn"))
                {
                    string isLocationOn = (string)configData["IsLocationOn"];
                    if (isLocationOn == "true")
                    {
                        IsLocationOn = true;
                    }
                    else
                    {
                        IsLocationOn = false;
                    }
                }
                if (configData.ContainsKey("IMUserName"))
                {
                    IMUserName = (string)configData["IMUserName"];
                }
                if (configData.ContainsKey("IMPassword"))
                {
                    IMPassword = (string)configData["IMPassword"];
                }
                if (configData.ContainsKey("IMUserId"))
                {
                    IMUserId = (string)configData["IMUserId"];
                }
            }
        }

        /// <summary>
        /// Save IM Module Hot or Normal Icon to Isolated storage file
        /// </summary>
        public static void SaveIMModuleConfig(bool IsHotIcon)
        {
            if (IsHotIcon)
            {
                IMIsHot = true;
            }
            else
            {
                IMIsHot = false;
            }

            // bool.ToString gives "True" or "False" with a capital letter, the form
            // LoadIMModuleConfig compares against, unlike the lowercase strings in the dictionary
            // above.
            string isHot = IMIsHot.ToString();

            // SetKeyValue skips null input and swallows storage errors, so a failed write changes
            // only the in-memory field.
            ULFileService.SetKeyValue("IMIsHot", isHot);
        }

        /// <summary>
        /// Read IM Module Hot or Normal Icon from Isolated storage file 
        /// </summary>
        public static void LoadIMModuleConfig()
        {
            // GetValueFromKey returns the ValueisNone marker for a missing key or a failed read,
            // which is treated as hot; any string other than "True", "False" or that marker leaves
            // IMIsHot as it was.
            object isHot =  ULFileService.GetValueFromKey("IMIsHot");

            string isHotStr = (string)isHot;

            if (isHotStr == "True")
            {
                IMIsHot = true;
            }
            else if (isHotStr == "False")
            {
                IMIsHot = false;
            }
            else if (isHotStr == ULFileService.ValueisNone)
            {
                IMIsHot = true;
            }
        }
    }
}
