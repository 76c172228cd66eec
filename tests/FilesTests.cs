/*
 * Checks the app's persistence helpers against isolated storage: the application config kept in
 * the settings dictionary, the update and search-history files, the key/value store, the
 * current-city file and the cached filter template. Each test first removes the files or settings
 * keys it uses, so its result does not depend on earlier runs or on test order. Each check writes
 * a value through a helper and then reads it back through the same helper.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Datas.Common;
using Files;
using Microsoft.Phone.Shell;
using Xunit;

public class FilesTests
{
    /// <summary>
    /// Removes each named file from the application's isolated store if it exists and skips absent
    /// names, so tests can call it on an already clean store.
    /// </summary>
    static void Delete(params string[] files)
    {
        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            foreach (var f in files)
                if (store.FileExists(f)) store.DeleteFile(f);
    }

    [Fact]
    public void AppConfigSaveThenLoadStartsAtMainPage()
    {
        // Removing the stored config key makes the first save start from nothing rather than from
        // a config left by another run.
        IsolatedStorageSettings.ApplicationSettings.Remove("AppConfigKey");
        AppConfig.StartPage = "/UI/UserGuide.xaml";
        AppConfig.UserName = "zhang";
        AppConfig.SaveAppConfig();
        AppConfig.UserName = "";
        // After the save and load, the start page must come back as the main page rather than the
        // guide page set before saving, and the first-run flag must be off. The user name must
        // also be restored, even though it was blanked in memory.
        AppConfig.LoadAppConfig();
        Assert.Equal("/MainPage.xaml", AppConfig.StartPage);
        Assert.Equal("zhang", AppConfig.UserName);
        Assert.False(AppConfig.IsFirstInApp);

        // SaveAppConfigExt keeps the stored start page and first-run flags.
        AppConfig.StartPage = "/UI/UserGuide.xaml";
        AppConfig.IsFirstInApp = true;
        AppConfig.UserName = "li";
        AppConfig.SaveAppConfigExt();
        AppConfig.LoadAppConfig();
        Assert.Equal("/MainPage.xaml", AppConfig.StartPage);
        Assert.False(AppConfig.IsFirstInApp);
        Assert.Equal("li", AppConfig.UserName);
    }

    [Fact]
    public void UpdateFileIsReadBackAndTmpUsedUp()
    {
        Delete("UpdateCategory.txt", "UpdateCategoryTmp.txt");
        // With both the update file and its temporary twin deleted, reading category 1 yields the
        // text NoCategoryFile.
        Assert.Equal("NoCategoryFile", ULFileService.readUpdateFile(1).ToString());

        ULFileService.writeUpdateFile("{\"v\":1}", 1);
        Assert.Equal("{\"v\":1}", ULFileService.readUpdateFile(1).ToString());
        // After one write and one read, the temporary file must no longer exist, yet a second read
        // must still return the same content.
        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            Assert.False(store.FileExists("UpdateCategoryTmp.txt"));
        Assert.Equal("{\"v\":1}", ULFileService.readUpdateFile(1).ToString());
    }

    [Fact]
    public void KeyValueStoreGivesNoTextForMissingKey()
    {
        IsolatedStorageSettings.ApplicationSettings.Remove("CurCityName");
        // A key absent from the settings reads as the text No Text. Setting the same key twice
        // keeps only the later value.
        Assert.Equal("No Text", ULFileService.GetValueFromKey("CurCityName"));
        ULFileService.SetKeyValue("CurCityName", "上海");
        ULFileService.SetKeyValue("CurCityName", "北京");
        Assert.Equal("北京", ULFileService.GetValueFromKey("CurCityName"));
    }

    [Fact]
    public void SearchHistoryNewestFirstThenCleared()
    {
        Delete("SearchHistory.txt");
        ULFileService.writeSearchHistoryFile("租房");
        ULFileService.writeSearchHistoryFile("二手车");
        // Entries come back newest first: written as 租房 then 二手车, they are read as 二手车, 租房.
        Assert.Equal(new List<string> { "二手车", "租房" }, ULFileService.readSearchHistoryFile());

        ULFileService.ClearSearchHistoryFile();
        // After clearing, the list read back is not empty but holds the single entry 清除历史记录.
        Assert.Equal(new List<string> { "清除历史记录" }, ULFileService.readSearchHistoryFile());
    }

    [Fact]
    public void CurrentCityFileDefaultsToBeijingAndKeepsWrittenCity()
    {
        Delete("Config58.txt");
        ULFileService.ReadConfigFile();
        // With no config file, reading falls back to a city with dirname bj and name 全北京.
        Assert.Equal("bj", TCityIndexData.currentCityData.dirname);
        Assert.Equal("全北京", TCityIndexData.currentCityData.name);

        var city = new TCityIndexData { id = "2", proid = "2", hot = "1", sort = "2", dirname = "sh", name = "上海", tuan = "1" };
        ULFileService.WriteConfigFile(city);
        ULFileService.ReadConfigFile();
        Assert.Equal("sh", TCityIndexData.currentCityData.dirname);
        // The name read back is the written name with 全 in front, so 上海 becomes 全上海.
        Assert.Equal("全上海", TCityIndexData.currentCityData.name);
        Delete("Config58.txt");
    }

    [Fact]
    public void FilterTemplateWithNoItemsIsCachedWithNoVersion()
    {
        // FilterDataHandle.OnHandleReceive caches any template that parses, items or none.
        Delete("FT_ershou", "FTTmp_ershou");
        // The template is also dropped from the app's transient State, so no earlier copy under
        // FT_ershou remains in memory.
        PhoneApplicationService.Current.State.Remove("FT_ershou");
        string body = "{\"infocode\":\"000000\",\"infotext\":\"\",\"result\":[]}";
        // Writing a template whose result array is empty returns empty text and records no version
        // number. Reading it back returns the body unchanged.
        Assert.Equal("", ULFileService.writeFilterTemplateFile(body, "ershou").ToString());
        Assert.Null(ULFileService.GetFilterTemplateVersionNumber("ershou"));
        Assert.Equal(body, ULFileService.readFilterTemplateFile("ershou").ToString());
        Delete("FT_ershou");
    }
}
