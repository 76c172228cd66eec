/*
 * Keeps three kinds of history records, told apart by the HistoryType strings "EFavoritePhone",
 * "EBrowser" and "EFavoriteCall". It holds them both in a local database context and in observable
 * collections for data binding. LoadCollectionsFromDatabase reads each kind, ordered by
 * PostListZ3, into a Fav* collection. It then copies that collection in reverse into a DFav*
 * collection, which every later lookup, add and delete works on. Each add or delete updates the
 * matching DFav* collection and calls SubmitChanges on the shared context in the same call; the
 * Fav* collections are not touched after loading. The DFav* collections are null until
 * LoadCollectionsFromDatabase runs, so it must be called first.
 */
using SyteNia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DalsaTor.ViewModels
{
    public class AppDataViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Per-type limit used by AddToDoItem: a list holding 100 or more items loses the item at
        /// index 99 before the new one goes in, so a list at exactly 100 stays at 100.
        /// </summary>
        private const int appDataMaxCount = 100;
        
        /// <summary>
        /// Created once in the constructor and shared by every method; inserts and deletes queued
        /// on it reach the database only when SubmitChanges runs.
        /// </summary>
        private AppDataContext appDataDB;

        // 数据模型类
        private ObservableCollection<AppDataItem> _favPhoneAppDataItems;
        /// <summary>
        /// Holds the loaded favorite phone records in ascending PostListZ3 order; it is assigned
        /// only in LoadCollectionsFromDatabase.
        /// </summary>
        public ObservableCollection<AppDataItem> FavPhoneAppDataItems
        {
            get { return _favPhoneAppDataItems; }
            set
            {
                // Raises PropertyChanged only when a different collection instance is assigned;
                // reassigning the same instance stays silent.
                if (_favPhoneAppDataItems != value)
                {
                    _favPhoneAppDataItems = value;
                    NotifyPropertyChanged("FavPhoneAppDataItems");
                }
            }
        }

        private ObservableCollection<AppDataItem> _favCallAppDataItems;
        public ObservableCollection<AppDataItem> FavCallAppDataItems
        {
            get { return _favCallAppDataItems; }
            set
            {
                if (_favCallAppDataItems != value)
                {
                    _favCallAppDataItems = value;
                    NotifyPropertyChanged("FavCallAppDataItems");
                }
            }
        }

        private ObservableCollection<AppDataItem> _favBrowseAppDataItems;
        public ObservableCollection<AppDataItem> FavBrowseAppDataItems
        {
            get { return _favBrowseAppDataItems; }
            set
            {
                if (_favBrowseAppDataItems != value)
                {
                    _favBrowseAppDataItems = value;
                    NotifyPropertyChanged("FavBrowseAppDataItems");
                }
            }
        }

        
        /// <summary>
        /// Display list for favorite phone records, newest first: it starts as the reverse of the
        /// loaded order, and AddToDoItem inserts at index 0.
        /// </summary>
        private ObservableCollection<AppDataItem> _dfavPhoneAppDataitems;
        public ObservableCollection<AppDataItem> DFavPhoneAppDataItems
        {
            get { return _dfavPhoneAppDataitems; }
            set
            {
                if (_dfavPhoneAppDataitems != value)
                {
                    _dfavPhoneAppDataitems = value;
                    NotifyPropertyChanged("DFavPhoneAppDataItems");
                }
            }
        }

        private ObservableCollection<AppDataItem> _dfavCallAppDataItems;
        public ObservableCollection<AppDataItem> DFavCallAppDataItems
        {
            get { return _dfavCallAppDataItems; }
            set
            {
                if (_dfavCallAppDataItems != value)
                {
                    _dfavCallAppDataItems = value;
                    NotifyPropertyChanged("DFavCallAppDataItems");
                }
            }
        }

        private ObservableCollection<AppDataItem> _dfavBrowseAppDataItems;
        public ObservableCollection<AppDataItem> DFavBrowseAppDataItems
        {
            get { return _dfavBrowseAppDataItems; }
            set
            {
                if (_dfavBrowseAppDataItems != value)
                {
                    _dfavBrowseAppDataItems = value;
                    NotifyPropertyChanged("DFavBrowseAppDataItems");
                }
            }
        }
        

        /// <summary>
        /// Only opens the data context; all six collections stay null until
        /// LoadCollectionsFromDatabase is called.
        /// </summary>
        public AppDataViewModel(string appDBConnectionString)
        {
            // 连接到应用程序的本地数据库
            appDataDB = new AppDataContext(appDBConnectionString);
        }

        // 将历史记录项的集合加载到 DFavPhoneAppDataItems、DFavBrowseAppDataItems 和 DFavCallAppDataItems
        public void LoadCollectionsFromDatabase()
        {

            // The query is deferred and runs against the database when the ObservableCollection
            // constructor enumerates it below; the HistoryType literal must match the one used in
            // the switch statements.
            var electFavPhoneAppoItemsInDB = from AppDataItem appdata in appDataDB.AppDataItems
                                             orderby appdata.PostListZ3
                                             where appdata.HistoryType == "EFavoritePhone"
                                             select appdata;

            var electFavBrowseAppoItemsInDB = from AppDataItem browsedata in appDataDB.AppDataItems
                                              orderby browsedata.PostListZ3
                                              where browsedata.HistoryType == "EBrowser"
                                              select browsedata;

            var electFavCallAppoItemsInDB = from AppDataItem calldata in appDataDB.AppDataItems
                                            orderby calldata.PostListZ3
                                            where calldata.HistoryType == "EFavoriteCall"
                                            select calldata;

            // Each of these assignments replaces the collection and notifies bindings through the
            // property setter.
            FavPhoneAppDataItems = new ObservableCollection<AppDataItem>(electFavPhoneAppoItemsInDB);
            FavBrowseAppDataItems = new ObservableCollection<AppDataItem>(electFavBrowseAppoItemsInDB);
            FavCallAppDataItems = new ObservableCollection<AppDataItem>(electFavCallAppoItemsInDB);

            // 按倒序放入显示用的集合
            DFavPhoneAppDataItems = new ObservableCollection<AppDataItem>();
            DFavBrowseAppDataItems = new ObservableCollection<AppDataItem>();
            DFavCallAppDataItems = new ObservableCollection<AppDataItem>();

            // Copies from last to first, so loaded [a, b, c] in PostListZ3 order becomes [c, b, a]
            // for display.
            for (int i = FavPhoneAppDataItems.Count - 1; i >= 0; i--)
            {
                DFavPhoneAppDataItems.Add(FavPhoneAppDataItems[i]);
            }

            for (int i = FavBrowseAppDataItems.Count - 1; i >= 0; i--)
            {
                DFavBrowseAppDataItems.Add(FavBrowseAppDataItems[i]);
            }

            for (int i = FavCallAppDataItems.Count - 1; i >= 0; i--)
            {
                DFavCallAppDataItems.Add(FavCallAppDataItems[i]);
            }

        }

        /// <summary>
        /// Returns the live display collection itself, so callers see later adds and deletes; an
        /// unknown type gives null.
        /// </summary>
        public ObservableCollection<AppDataItem> GetHistoryListItem(string type)
        {
            switch (type)
            {
                case "EFavoritePhone":
                    return DFavPhoneAppDataItems;
                case "EBrowser":
                    return DFavBrowseAppDataItems;
                case "EFavoriteCall":
                    return DFavCallAppDataItems;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Index 0 is the most recently inserted item; a negative index, an index at or past the
        /// count, or an unknown type all give null.
        /// </summary>
        public AppDataItem GetAppdataItem(int index, string type)
        {
            if (index < 0)
            {
                return null;
            }
            switch (type)
            {
                case "EFavoritePhone":
                    if (index < DFavPhoneAppDataItems.Count)
                    {
                        return DFavPhoneAppDataItems[index];
                    }
                    break;
                case "EBrowser":
                    if (index < DFavBrowseAppDataItems.Count)
                    {
                        return DFavBrowseAppDataItems[index];
                    }
                    break;
                case "EFavoriteCall":
                    if (index < DFavCallAppDataItems.Count)
                    {
                        return DFavCallAppDataItems[index];
                    }
                    break;
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// Returns -1 for an unknown type, so a caller can tell it apart from an empty list (0);
        /// AddToDoItem's limit check is then never met.
        /// </summary>
        public int GetItemsCount(string type)
        {

            switch (type)
            {
                case "EFavoritePhone":
                    return DFavPhoneAppDataItems.Count;
                case "EBrowser":
                    return DFavBrowseAppDataItems.Count;
                case "EFavoriteCall":
                    return DFavCallAppDataItems.Count;
                default:
                    break;
            }
            return -1;
        }

        // 向数据库添加记录项
        // 同时将其添加到对应的集合
        public bool AddToDoItem(AppDataItem newItem, string type)
        {
            // 在集合中查找相同的（根据PostId）：收藏已存在则删除并返回，浏览已存在则直接返回，拨打已存在则删除后重新插入
            switch (type)
            {
                // A favorite phone record toggles: if the PostId is already present, the old
                // record is deleted and the method returns false without inserting. Returning
                // right away also ends the foreach over a collection that was just modified.
                case "EFavoritePhone":
                    foreach (var item in DFavPhoneAppDataItems)
                    {
                        if (item.PostId == newItem.PostId && item.HistoryType == "EFavoritePhone")
                        {
                            DeleteToDoItem(item, type);
                            return false;
                        }
                    }
                    break;
                // A browse record is stored only once per PostId; a repeat leaves everything
                // unchanged and returns false.
                case "EBrowser":
                    foreach (var item in DFavBrowseAppDataItems)
                    {
                        if (item.PostId == newItem.PostId && item.HistoryType == "EBrowser")
                        {
                            return false;
                        }
                    }
                    break;
                // A repeated call record is removed and then reinserted at index 0, moving it to
                // the top. The break leaves the foreach at once, because continuing to enumerate
                // the modified ObservableCollection would throw.
                case "EFavoriteCall":
                    foreach (var item in DFavCallAppDataItems)
                    {
                        if (item.PostId == newItem.PostId && item.HistoryType == "EFavoriteCall")
                        {
                            DeleteToDoItem(item, type);
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
            

            // For example, with 100 items, the item at index 99 (the oldest in display order) is
            // deleted and submitted first, and the insert below brings the count back to 100.
            if (GetItemsCount(type) >= appDataMaxCount)
            {
                AppDataItem itemForDelete = GetAppdataItem(appDataMaxCount - 1, type);
                DeleteToDoItem(itemForDelete, type);
            }

            // 将该项目添加到按时间排列的集合中
            switch (type)
            {
                case "EFavoritePhone":
                    // Inserting at the front keeps each display list newest first, matching the
                    // reversed order from loading.
                    DFavPhoneAppDataItems.Insert(0, newItem);
                    break;
                case "EBrowser":
                    DFavBrowseAppDataItems.Insert(0, newItem);
                    break;
                case "EFavoriteCall":
                    DFavCallAppDataItems.Insert(0, newItem);
                    break;
                default:
                    break;
            }

            // 将该项添加到相应的数据库表格
            appDataDB.AppDataItems.InsertOnSubmit(newItem);

            // 保存对数据库的更改
            appDataDB.SubmitChanges();

            // True means the item was queued and submitted. For an unknown type it is still
            // written to the database, although no list receives it.
            return true;
        }

        // 从数据库中移除记录项
        // 同时将其从对应的集合移除
        public void DeleteToDoItem(AppDataItem dataItemForDelete, string type)
        {
            // 从集合中移除该项
            switch (type)
            {
                // Removing from the list and deleting from the table are separate steps; the
                // database delete and SubmitChanges run whatever the type, so each call commits
                // immediately.
                case "EFavoritePhone":
                    DFavPhoneAppDataItems.Remove(dataItemForDelete);
                    break;
                case "EBrowser":
                    DFavBrowseAppDataItems.Remove(dataItemForDelete);
                    break;
                case "EFavoriteCall":
                    DFavCallAppDataItems.Remove(dataItemForDelete);
                    break;
                default:
                    break;
            }

            // 从相应的数据库表格移除该项
            appDataDB.AppDataItems.DeleteOnSubmit(dataItemForDelete);

            // 保存对数据库的更改
            appDataDB.SubmitChanges();
        }

        /// <summary>
        /// Marks every item in the chosen display list for deletion and then empties the list, all
        /// committed by one SubmitChanges.
        /// </summary>
        public void DeleteAllItems(string type)
        {

            switch (type)
            {
                case "EFavoritePhone":
                    // DeleteAllOnSubmit must run before Clear, because clearing first would hand
                    // it an empty list and nothing would be deleted.
                    appDataDB.AppDataItems.DeleteAllOnSubmit(DFavPhoneAppDataItems);
                    DFavPhoneAppDataItems.Clear();
                    break;
                case "EBrowser":
                    appDataDB.AppDataItems.DeleteAllOnSubmit(DFavBrowseAppDataItems);
                    DFavBrowseAppDataItems.Clear();
                    break;
                case "EFavoriteCall":
                    appDataDB.AppDataItems.DeleteAllOnSubmit(DFavCallAppDataItems);
                    DFavCallAppDataItems.Clear();
                    break;
                default:
                    break;
            }

            // 保存对数据库的更改
            appDataDB.SubmitChanges();
        }

        /// <summary>
        /// 判断用户是否是浏览过的
        /// </summary>
        /// <param name="postId"></param>
        /// <returns></returns>
        public bool ThisInfoIsRead(string postId)
        {
            // Linear scan of the browse list, which AddToDoItem keeps to one entry per PostId.
            foreach (var item in DFavBrowseAppDataItems)
            {
                if (item.PostId == postId && item.HistoryType == "EBrowser")
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 判断用户是否是收藏过的
        /// </summary>
        /// <param name="postId"></param>
        /// <returns></returns>
        public bool ThisInfoIsExist(string postId)
        {
            // Uses the same PostId and type match that AddToDoItem uses to toggle a favorite phone
            // record, so the result tells a caller whether the next add will remove it.
            foreach (var item in DFavPhoneAppDataItems)
            {
                if (item.PostId == postId && item.HistoryType == "EFavoritePhone")
                {
                    return true;
                }
            }
            return false;
        }

        // 将已做的更改保存到数据库
        public void SaveChangesToDB()
        { 
            // Add and delete already submit their own changes; this commits anything else the
            // context is tracking, such as edits to the properties of loaded items.
            appDataDB.SubmitChanges();
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        // 用于 ViewModel 上每个属性的 PropertyChanged 事件的通知方法。
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
