/*
 * Stores a search key for a secondary tile in application settings and later restores it. On
 * restore, it also prepares state for opening the post page from that tile.
 */
using DalsaTor.UI;
using System.IO.IsolatedStorage;
namespace DalsaTor.ViewModels
{
    public class SecondaryTile
    {
        private const string fileName = "SecondaryTileKey";

        public static void SetDatas(string hotKey)
        {
            IsolatedStorageSettings file = IsolatedStorageSettings.ApplicationSettings;
            // The indexer adds the key or overwrites an earlier value.
            file[fileName] = hotKey;
        }

        public static void GetDatas()
        {
            IsolatedStorageSettings file = IsolatedStorageSettings.ApplicationSettings;
            // With no stored key, PostLoadFromSearch.searchKey keeps its current value.
            if (file.Contains(fileName))
            {
                PostLoadFromSearch.searchKey = (string)(file[fileName]);
            }
            // Config, entry source and filter data are set up before a fresh SubCategoryData is
            // assigned.
            Files.ULFileService.ReadConfigFile();
            //从搜索进入发布界面
            PostPage.ComeFrom = ComeFrom.SearchBySecondaryTile;
            //初始化过滤器数据
            FilterDataHandle.InitData();
            PostLoadFromSearch.subCategoryData = new SubCategoryData();
        }
    }
}
