/*
 * Maps a local LINQ to SQL database of records, each with text columns, a Visibility value, a
 * completion flag and a database-generated integer key, and supplies a converter that turns bound
 * text into Visibility. AppDataContext opens the database from a connection string and exposes its
 * one table as AppDataItems; queries and inserts go through that table, and edits persist when the
 * DataContext submits them. Every AppDataItem setter ignores an equal value; otherwise it raises
 * PropertyChanging, stores the value, then raises PropertyChanged. That sequence lets the
 * context's change tracker record edits and lets XAML bindings refresh.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.ComponentModel;

namespace SyteNia {
    /// <summary>
    /// Change tracking belongs to one instance: entities loaded through a context are tracked only
    /// by that context, so edits must be submitted through the same instance that read them.
    /// </summary>
    public class AppDataContext : DataContext {
        /// <summary>
        /// The isostore: prefix places AppData.sdf in the app's isolated storage. The field is
        /// static and writable, so a context built from it after a reassignment opens whatever path
        /// it then holds.
        /// </summary>
        public static string DBConnectionString = "Data Source=isostore:/AppData.sdf";

        public AppDataContext(string connectionString)
            : base(connectionString) {
        }

        /// <summary>
        /// DataContext fills public Table&lt;T&gt; fields of a derived class when it is
        /// constructed, so this field needs no assignment here.
        /// </summary>
        public Table<AppDataItem> AppDataItems;
    }

    /// <summary>
    /// With no Name given, the table takes the class name AppDataItem, and each [Column] member
    /// becomes a column named after its property, not its backing field.
    /// </summary>
    [Table]
    public class AppDataItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int _appDataItemId;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int ToDoItemId
        {
            get
            {
                return _appDataItemId;
            }
            set
            {
                // An equal value returns here, so neither event fires and the change tracker
                // records no edit.
                if (_appDataItemId != value)
                {
                    // PropertyChanging must fire before the field changes, because the change
                    // tracker uses it to note the entity as modified while the old value is still
                    // in place. The string must match the property name exactly, or bindings and
                    // tracking react to a different member.
                    NotifyPropertyChanging("ToDoItemId");
                    _appDataItemId = value;
                    NotifyPropertyChanged("ToDoItemId");
                }
            }
        }

        /// <summary>
        /// As with every string column here, null and "" are distinct: string != compares by value,
        /// so replacing null with "" counts as a change and raises both events.
        /// </summary>
        private string _postId;
        [Column()]
        public string PostId {
            get {
                return _postId;
            }
            set {
                if (_postId != value) {
                    NotifyPropertyChanging("PostId");
                    _postId = value;
                    NotifyPropertyChanged("PostId");
                }
            }
        }

        private string _historyType;
        [Column()]
        public string HistoryType {
            get {
                return _historyType;
            }
            set {
                if (_historyType != value) {
                    NotifyPropertyChanging("HistoryType");
                    _historyType = value;
                    NotifyPropertyChanged("HistoryType");
                }
            }
        }

        /// <summary>
        /// This backing field lacks the underscore the others use, but the mapping goes through the
        /// property, so the column is still named MaxCategoryName.
        /// </summary>
        private string maxCategoryName;
        [Column()]
        public string MaxCategoryName {
            get {
                return maxCategoryName;
            }
            set {
                if (maxCategoryName != value) {
                    NotifyPropertyChanging("MaxCategoryName");
                    maxCategoryName = value;
                    NotifyPropertyChanged("MaxCategoryName");
                }
            }
        }

        private string _categoryName;
        [Column()]
        public string CategoryName {
            get {
                return _categoryName;
            }
            set {
                if (_categoryName != value) {
                    NotifyPropertyChanging("CategoryName");
                    _categoryName = value;
                    NotifyPropertyChanged("CategoryName");
                }
            }
        }

        private string _categoryId;
        [Column()]
        public string CategoryId {
            get {
                return _categoryId;
            }
            set {
                if (_categoryId != value) {
                    NotifyPropertyChanging("CategoryId");
                    _categoryId = value;
                    NotifyPropertyChanged("CategoryId");
                }
            }
        }

        private string _title;
        [Column()]
        public string Title {
            get {
                return _title;
            }
            set {
                if (_title != value) {
                    NotifyPropertyChanging("Title");
                    _title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Counts are kept as text, so ordering by this column in a query compares characters: "9"
        /// sorts after "10" and "100". Convert the value before doing arithmetic or a numeric sort.
        /// </summary>
        private string _browseCount;
        [Column()]
        public string BrowseCount {
            get {
                return _browseCount;
            }
            set {
                if (_browseCount != value) {
                    NotifyPropertyChanging("BrowseCount");
                    _browseCount = value;
                    NotifyPropertyChanged("BrowseCount");
                }
            }
        }

        /// <summary>
        /// Also text, so ordering by it follows the characters and matches time order only if every
        /// value uses one fixed-width, year-first format.
        /// </summary>
        private string _publishDate;
        [Column()]
        public string PublishDate {
            get {
                return _publishDate;
            }
            set {
                if (_publishDate != value) {
                    NotifyPropertyChanging("PublishDate");
                    _publishDate = value;
                    NotifyPropertyChanged("PublishDate");
                }
            }
        }

        private string _z2;
        [Column()]
        public string Z2 {
            get {
                return _z2;
            }
            set {
                if (_z2 != value) {
                    NotifyPropertyChanging("Z2");
                    _z2 = value;
                    NotifyPropertyChanged("Z2");
                }
            }
        }

        private string _xInfo;
        [Column()]
        public string XInfo {
            get {
                return _xInfo;
            }
            set {
                if (_xInfo != value) {
                    NotifyPropertyChanging("XInfo");
                    _xInfo = value;
                    NotifyPropertyChanged("XInfo");
                }
            }
        }

        private string _phoneNumber;
        [Column()]
        public string PhoneNumber {
            get {
                return _phoneNumber;
            }
            set {
                if (_phoneNumber != value) {
                    NotifyPropertyChanging("PhoneNumber");
                    _phoneNumber = value;
                    NotifyPropertyChanged("PhoneNumber");
                }
            }
        }

        private string _phoneIm;
        [Column()]
        public string PhoneIm {
            get {
                return _phoneIm;
            }
            set {
                if (_phoneIm != value) {
                    NotifyPropertyChanging("PhoneIm");
                    _phoneIm = value;
                    NotifyPropertyChanged("PhoneIm");
                }
            }
        }

        private string _people;
        [Column()]
        public string People {
            get {
                return _people;
            }
            set {
                if (_people != value) {
                    NotifyPropertyChanging("People");
                    _people = value;
                    NotifyPropertyChanged("People");
                }
            }
        }

        private string _z3;
        [Column()]
        public string Z3 {
            get {
                return _z3;
            }
            set {
                if (_z3 != value) {
                    NotifyPropertyChanging("Z3");
                    _z3 = value;
                    NotifyPropertyChanged("Z3");
                }
            }
        }

        private string _lpic;
        [Column()]
        public string Lpic {
            get {
                return _lpic;
            }
            set {
                if (_lpic != value) {
                    NotifyPropertyChanging("Lpic");
                    _lpic = value;
                    NotifyPropertyChanged("Lpic");
                }
            }
        }

        private string _content;
        [Column()]
        public string Content {
            get {
                return _content;
            }
            set {
                if (_content != value) {
                    NotifyPropertyChanging("Content");
                    _content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }

        private string _contentExt;
        [Column()]
        public string ContentExt {
            get {
                return _contentExt;
            }
            set {
                if (_contentExt != value) {
                    NotifyPropertyChanging("ContentExt");
                    _contentExt = value;
                    NotifyPropertyChanged("ContentExt");
                }
            }
        }

        private string _company;
        [Column()]
        public string Company {
            get {
                return _company;
            }
            set {
                if (_company != value) {
                    NotifyPropertyChanging("Company");
                    _company = value;
                    NotifyPropertyChanged("Company");
                }
            }
        }

        private string _companyDetails;
        [Column()]
        public string CompanyDetails {
            get {
                return _companyDetails;
            }
            set {
                if (_companyDetails != value) {
                    NotifyPropertyChanging("CompanyDetails");
                    _companyDetails = value;
                    NotifyPropertyChanged("CompanyDetails");
                }
            }
        }

        private string _notes;
        [Column()]
        public string Notes {
            get {
                return _notes;
            }
            set {
                if (_notes != value) {
                    NotifyPropertyChanging("Notes");
                    _notes = value;
                    NotifyPropertyChanged("Notes");
                }
            }
        }

        private string _postListTitleExt;
        [Column()]
        public string PostListTitleExt {
            get {
                return _postListTitleExt;
            }
            set {
                if (_postListTitleExt != value) {
                    NotifyPropertyChanging("PostListTitleExt");
                    _postListTitleExt = value;
                    NotifyPropertyChanged("PostListTitleExt");
                }
            }
        }

        private string _postListZ1;
        [Column()]
        public string PostListZ1 {
            get {
                return _postListZ1;
            }
            set {
                if (_postListZ1 != value) {
                    NotifyPropertyChanging("PostListZ1");
                    _postListZ1 = value;
                    NotifyPropertyChanged("PostListZ1");
                }
            }
        }

        private string _postListZ2;
        [Column()]
        public string PostListZ2 {
            get {
                return _postListZ2;
            }
            set {
                if (_postListZ2 != value) {
                    NotifyPropertyChanging("PostListZ2");
                    _postListZ2 = value;
                    NotifyPropertyChanged("PostListZ2");
                }
            }
        }

        private string _postListZ3;
        [Column()]
        public string PostListZ3 {
            get {
                return _postListZ3;
            }
            set {
                if (_postListZ3 != value) {
                    NotifyPropertyChanging("PostListZ3");
                    _postListZ3 = value;
                    NotifyPropertyChanged("PostListZ3");
                }
            }
        }

        /// <summary>
        /// LINQ to SQL stores an enum column as its integer value. A new item starts as Visible,
        /// because that is the zero value of Visibility.
        /// </summary>
        private System.Windows.Visibility _blankSpace;
        [Column()]
        public System.Windows.Visibility BlankSpaceVisble {
            get {
                return _blankSpace;
            }
            set {
                if (_blankSpace != value) {
                    NotifyPropertyChanging("BlankSpaceVisble");
                    _blankSpace = value;
                    NotifyPropertyChanged("BlankSpaceVisble");
                }
            }
        }

        /// <summary>
        /// A bool maps to a bit column; a new item starts false.
        /// </summary>
        private bool _isComplete;

        [Column()]
        public bool IsComplete
        {
            get
            {
                return _isComplete;
            }
            set
            {
                if (_isComplete != value)
                {
                    NotifyPropertyChanging("IsComplete");
                    _isComplete = value;
                    NotifyPropertyChanged("IsComplete");
                }
            }
        }

        /// <summary>
        /// The coordinate is kept as one string; this class neither parses nor checks its format.
        /// </summary>
        private string coordinate;

        [Column()]
        public string MapCoordinate {
            get {
                return coordinate;
            }
            set {
                if (coordinate != value) {
                    NotifyPropertyChanging("MapCoordinate");
                    coordinate = value;
                    NotifyPropertyChanged("MapCoordinate");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no handler attached, a setter only stores the value, so items outside any context
        /// or binding still work.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(string propertyName) {
            if (PropertyChanging != null) {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}


namespace SyteNia {
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Used in XAML bindings to hide an element whose bound text is absent. Null, "" or a
    /// non-string value give Collapsed, and any other string gives Visible; " " counts as visible,
    /// because IsNullOrEmpty does not trim.
    /// </summary>
    public class ULPostDetailConverter : System.Windows.Data.IValueConverter {

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // targetType must be exactly Visibility. When the converter is bound to any other
            // property type, it returns Collapsed even for non-empty text, and a null value fails
            // the is-string test and also gives Collapsed.
            if (value is string && targetType == typeof(System.Windows.Visibility)) {
                return string.IsNullOrEmpty((string)value) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            } else {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns null whatever it receives, so the converter fits only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        }

    }

}
