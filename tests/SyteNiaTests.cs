/*
 * Exercises the app's parsing, storage and utility code. It covers the JSON parser on built-in
 * category, city, area and search data, a LINQ to SQL context on a local database file, title
 * trimming, picture URL rewriting, report-reason data, location, AES encryption and the log
 * packers. Tests rebuild their own inputs, such as deleting the database file or rewriting the
 * log, so each can run alone. The pack tests share WriteLog, which writes a known log into the
 * statistics store and returns its UTF-8 bytes as the expected result.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Tar;
using Datas.Common;
using Datas.Static;
using SyteNia;
using Xunit;

public class SyteNiaTests
{
    [Fact]
    public void BuiltInCategoriesGiveMainAndSubCategories()
    {
        // MainViewModel.LoadData and SubCategoryPage read the built-in categories so.
        TJsonData data = new ULJsonParser().Parse(AppInternalData._jCategoryData, ParseType.CategoryType);
        List<TData> main = data.GetMainCategory();
        // Main categories come out in the order of the built-in data. GetSubCategory takes a main
        // category's id.
        Assert.Equal(new[] { "房产", "车辆", "招聘" }, main.Select(c => c.name));
        Assert.Equal(new[] { "zufang", "ershoufang" }, data.GetSubCategory(main[0].id).Cast<TData>().Select(c => c.dirname));
        string name, dirName;
        // Looks up the main category with id 4 and returns true when found, passing its name and
        // dirname back through out parameters.
        Assert.True(data.GetMainCategoryName("4", out name, out dirName));
        Assert.Equal("car", dirName);
    }

    [Fact]
    public void BuiltInCitiesGiveHotCitiesAndCitiesByProvince()
    {
        // CitysDataHandle takes the hot cities; CitysByProvince reads each <pro> by attribute
        // position (id, sort, name) and takes its cities by proid.
        TJsonData data = new ULJsonParser().Parse(AppInternalData._jCityData, ParseType.CityType);
        Assert.Equal(new[] { "bj", "sh", "gz" }, data.GetHotCity().Cast<TCityIndexData>().Select(c => c.dirname));

        var byProvince = new Dictionary<string, int>();
        using (XmlReader reader = XmlReader.Create(new StringReader(AppInternalData._provinceData)))
            while (reader.Read())
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "pro")
                    byProvince[reader[2]] = data.GetCommonCity(reader[0]).Count;
        Assert.Equal(new Dictionary<string, int> { { "北京", 1 }, { "上海", 1 }, { "广东", 3 } }, byProvince);
    }

    [Fact]
    public void DefaultAreaHasTheDistrictsOfTheDefaultCity()
    {
        // FilterPickAreaByMian groups each district (pid = the city's id) with the areas after it.
        TArea area = new ULJsonParser().Parse(AppInternalData.defaultArea, ParseType.AreaType).GetAreaData();
        Assert.Equal("1.0.0.0", area.tresult.ver);
        // Of the six rows, only 朝阳 and 海淀 have pid 1, in that order.
        Assert.Equal(new[] { "朝阳", "海淀" }, area.tresult.lArea.Where(a => a.pid == "1").Select(a => a.name));
        Assert.Equal(6, area.tresult.lArea.Count);
    }

    [Fact]
    public void LocalDatabaseRowsSurviveANewContextAndCanBeDeleted()
    {
        // Deleting the database file first makes DatabaseExists false, so CreateDatabase starts
        // from an empty table.
        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            if (store.FileExists("AppData.sdf")) store.DeleteFile("AppData.sdf");
        var db = new AppDataContext(AppDataContext.DBConnectionString);
        Assert.False(db.DatabaseExists());
        db.CreateDatabase();
        var item = new AppDataItem { PostId = "p1", HistoryType = "EBrowser", BlankSpaceVisble = System.Windows.Visibility.Collapsed };
        db.AppDataItems.InsertOnSubmit(item);
        db.SubmitChanges();
        // The id is assigned on submit; the first row of the new table gets 1.
        Assert.Equal(1, item.ToDoItemId);

        // A second context reads from the file, showing that the row and its Visibility column
        // were stored rather than held only by the first context.
        var again = new AppDataContext(AppDataContext.DBConnectionString);
        AppDataItem stored = (from AppDataItem a in again.AppDataItems where a.HistoryType == "EBrowser" select a).Single();
        Assert.Equal("p1", stored.PostId);
        Assert.Equal(System.Windows.Visibility.Collapsed, stored.BlankSpaceVisble);

        again.AppDataItems.DeleteOnSubmit(stored);
        again.SubmitChanges();
        // A third context confirms that the delete reached the file.
        Assert.Empty(new AppDataContext(AppDataContext.DBConnectionString).AppDataItems);
    }

    [Fact]
    public void PerfectExtCutsALongTitle()
    {
        // At this font size and width the title is cut and ends in ..., after which IsExceedLimit
        // reports true. A short title comes back unchanged.
        Assert.Equal("朝阳区精装修两...", Strings.PerfectExt("朝阳区精装修两居室出租，家电齐全", 24, 200, 1));
        Assert.True(Strings.IsExceedLimit());
        Assert.Equal("短标题", Strings.PerfectExt("短标题", 24, 200, 1));
    }

    [Fact]
    public void ConvertPicUriSwapsTheSizeWord()
    {
        // The small size segment of the path is replaced by big, and the rest of the URI is kept.
        // An empty URI gives null.
        Assert.Equal("http://pic.example/p1/big/a.jpg", Pictures.ConvertPicUri(Pictures.Types.Big, Pictures.Types.Small, "http://pic.example/p1/small/a.jpg"));
        Assert.Null(Pictures.ConvertPicUri(Pictures.Types.Big, Pictures.Types.Small, ""));
    }

    [Fact]
    public void VoteDataHasOneRecordPerLine()
    {
        // GetData fills the static Vote.data. Exactly one record must have category 8, with its
        // three report reasons in this order.
        Vote.GetData();
        Assert.True(Vote.data.Length > 100);
        Vote.Data house = Vote.data.Single(d => d.cateId == "8");
        Assert.Equal(new[] { "中介冒充个人", "联系电话虚假", "虚假、违法信息" }, house.types.Select(t => t.content));
    }

    [Fact]
    public void SearchResultPageIsNotOverwrittenByLaterFields()
    {
        string reply = "{\"infocode\":\"000000\",\"result\":{\"keyword\":\"租房\",\"cate\":[],\"dislocal\":[],"
            + "\"list\":{\"infocode\":\"000000\",\"result\":{\"p\":\"2\",\"accesstime\":\"1700000000\",\"l\":[]}}}}";
        TSearchResult result = new ULJsonParser().Parse(reply, ParseType.SearchResultType).GetSearchResultData();
        // The page value 2 must survive the fields that follow it in the same list object.
        Assert.Equal("2", result.tresult.llist.sResult.p);
    }

    [Fact]
    public void LocationReportsOnlyTheFixOrThatItIsOff()
    {
        var codes = new List<LocationErrorCode>();
        var service = new ULLocationService();
        service.ReceiveEvent = (info, code) => codes.Add(code);

        // The watcher reports this device position. Start must report Success exactly once, and
        // the longitude is formatted with five decimals, so 116.4 becomes 116.40000.
        GeoCoordinateWatcher.DeviceLocation = new GeoCoordinate(39.9, 116.4);
        service.Start();
        Assert.Equal(new[] { LocationErrorCode.Success }, codes);
        Assert.Equal("116.40000", ULLocationService.GetLongitude());

        codes.Clear();
        GeoCoordinateWatcher.DeviceLocation = null;
        // With no position, Start reports only Nodata.
        service.Start();
        Assert.Equal(new[] { LocationErrorCode.Nodata }, codes);
    }

    [Fact]
    public void PerfectKeepsATitleThatFitsAndCutsOneThatDoesNot()
    {
        // The stand-in TextBlock gives a Latin letter half the font size and a CJK character all of
        // it: 12 letters at 20 are 120 wide, 10 CJK characters 200.
        Assert.Equal("abcdefghijkl", Strings.Perfect("abcdefghijkl", 20, 200));
        // The fifteen-character title would be 300 wide, so it keeps the first ten characters,
        // which fill the 200, and adds ....
        Assert.Equal("朝阳区精装修两居室出...", Strings.Perfect("朝阳区精装修两居室出租家电齐全", 20, 200));
    }

    [Fact]
    public void EncryptGivesTextThatDecryptsToTheInput()
    {
        // Encrypt returns Base64 text while Decrypt reads bytes from a stream, so the round trip
        // passes through Convert.FromBase64String.
        string text = ULAes.Encrypt("租房 two rooms");
        Assert.Equal("租房 two rooms", ULAes.Decrypt(new MemoryStream(Convert.FromBase64String(text))));
    }

    [Fact]
    public void DecryptOfACorruptStreamGivesNoText()
    {
        // An IV of 16 bytes, then 15 bytes of ciphertext: no whole block.
        byte[] data = new byte[4 + 16 + 15];
        data[0] = 16;
        // Fifteen bytes cannot form a whole 16-byte AES block, so Decrypt must return null rather
        // than throw.
        Assert.Null(ULAes.Decrypt(new MemoryStream(data)));
    }

    private static byte[] WriteLog()
    {
        // Two hundred identical lines make up the log. FileMode.Create truncates any log left by
        // an earlier test.
        string log = string.Concat(Enumerable.Repeat("20260101120000|list|zufang,bj&\n", 200));
        using (var writer = new StreamWriter(Statistic.statistic.OpenFile("logfile.txt", FileMode.Create)))
            writer.Write(log);
        return Encoding.UTF8.GetBytes(log);
    }

    [Fact]
    public void GzipOfTheLogUnpacksToTheLog()
    {
        byte[] log = WriteLog();
        var zip = new Zip58File();
        // GotoGZip packs the stored log; unpacking its result must give back exactly the bytes
        // WriteLog returned.
        Assert.Equal(log, zip.GotoUnGzip(zip.GotoGZip()));
    }

    [Fact]
    public void ZipOfTheLogUnpacksToTheLog()
    {
        byte[] log = WriteLog();
        var zip = new Zip58File();
        Assert.Equal(log, zip.GotoUnzip(zip.GotoZip()));
    }

    [Fact]
    public void TarOfTheLogHoldsTheLog()
    {
        byte[] log = WriteLog();
        using (var tar = new TarInputStream(new MemoryStream(new Zip58File().GotoTar()), Encoding.UTF8))
        {
            // The first tar entry must be the log, with a size equal to its byte length and the
            // same content.
            Assert.Equal(log.Length, tar.GetNextEntry().Size);
            var read = new MemoryStream();
            tar.CopyEntryContents(read);
            Assert.Equal(log, read.ToArray());
        }
    }
}
