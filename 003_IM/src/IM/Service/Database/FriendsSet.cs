/*
 * Maps one friend row, owned by a host account, to a LINQ to SQL table, and raises change events
 * so the DataContext and any bound view see edits. Every setter follows the same order: it does
 * nothing when the new value equals the old one; otherwise it raises PropertyChanging with the
 * property name, stores the value and raises PropertyChanged. Image takes part in these events but
 * carries no Column attribute, so it is never written to or read from the database.
 */
using System;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace IM.Service.Database
{
    /// <summary>
    /// With no Name given, the Table attribute maps the class to a table named after the class.
    /// </summary>
    [Table]
    public class FriendsSet: INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Both events stay null until a handler subscribes, which is why the Notify helpers check
        /// for null before raising them.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 数据库字段
        //seq_id int identity(1,1) not null, --自增序列
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int SeqId
        {
            // The database assigns this value on insert (IsDbGenerated), and AutoSync.OnInsert
            // copies it back into the object after SubmitChanges, so a new object holds 0 until
            // then.
            get { return _seqId; }
            set
            {
                if (value != _seqId)
                {
                    // PropertyChanging fires before the field changes so that a DataContext
                    // tracking this object can record the original value first.
                    NotifyPropertyChanging("SeqId");
                    _seqId = value;
                    NotifyPropertyChanged("SeqId");
                }
            }
        }
        //host_account_id bigint not null,  --host用户uid
        [Column]
        public UInt64 ImHostAccountId
        {
            // Together with Id, this records which host account a friend row belongs to.
            get { return hostAccountId; }
            set
            {
                if (value != hostAccountId)
                {
                    NotifyPropertyChanging("ImHostAccountId");
                    hostAccountId = value;
                    NotifyPropertyChanged("ImHostAccountId");
                }
            }
        }

        //id bigint not null, --好友uid
        [Column]
        public UInt64 Id
        {
            // Holds the friend's own uid; a new object holds 0 until it is set.
            get { return id; }
            set
            {
                if (value != id)
                {
                    NotifyPropertyChanging("Id");
                    id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }
        //status int not null,  --好友在线状态
        [Column]
        public string Status
        {
            // Stored and compared as a string; == on strings compares their characters, not
            // references.
            get { return status; }
            set
            {
                if (value != status)
                {
                    NotifyPropertyChanging("Status");
                    status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }
        [Column]
        public string MobileStatus
        {
            get { return mobile_status; }
            set
            {
                if (value != mobile_status)
                {
                    NotifyPropertyChanging("MobileStatus");
                    mobile_status = value;
                    NotifyPropertyChanged("MobileStatus");
                }
            }
        }
        //is_friend int not null, --是否已经授权host用户添加为好友
        [Column]
        public bool IsFriend
        {
            // A bool, so a new object holds false until it is set.
            get { return isFriend; }
            set
            {
                if (value != isFriend)
                {
                    NotifyPropertyChanging("IsFriend");
                    isFriend = value;
                    NotifyPropertyChanged("IsFriend");
                }
            }
        }
        //name varchar(50) not null, --备注名
        private string name { get; set; }
        /// <summary>
        /// Unlike the other columns, Name keeps its value in a private auto-property rather than a
        /// plain field, and the setter writes through it in the same way.
        /// </summary>
        [Column]
        public string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    NotifyPropertyChanging("Name");
                    name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        //nickname varchar(50) not null, --昵称
        [Column]
        public string NickName
        {
            get { return nickName; }
            set
            {
                if (value != nickName)
                {
                    NotifyPropertyChanging("NickName");
                    nickName = value;
                    NotifyPropertyChanged("NickName");
                }
            }
        }
        //content varchar(50) not null, --个性说明
        [Column]
        public string Content
        {
            get { return content; }
            set
            {
                if (value != content)
                {
                    NotifyPropertyChanging("Content");
                    content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }
        //sex varchar(10) not null, --性别
        [Column]
        public string Sex
        {
            get { return sex; }
            set
            {
                if (value != sex)
                {
                    NotifyPropertyChanging("Sex");
                    sex = value;
                    NotifyPropertyChanged("Sex");
                }
            }
        }
        //birthday varchar(20) not null,    --生日
        [Column]
        public string Birthday
        {
            get { return birthday; }
            set
            {
                if (value != birthday)
                {
                    NotifyPropertyChanging("Birthday");
                    birthday = value;
                    NotifyPropertyChanged("Birthday");
                }
            }
        }

        private System.Windows.Media.Imaging.BitmapImage image { get; set; }
        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get { return image; }
            set
            {
                // BitmapImage does not override equality, so this compares references: a different
                // object holding the same picture still raises both events.
                if (value != image)
                {
                    NotifyPropertyChanging("Image");
                    image = value;
                    NotifyPropertyChanged("Image");
                }
            }
        }
        private int _seqId;
        /// <summary>
        /// Backing fields for the mapped properties; the string fields start as null, not empty,
        /// until they are set or loaded.
        /// </summary>
        private UInt64 hostAccountId;
        private UInt64 id;
        private string status;
        private string mobile_status;
        private bool isFriend;
        private string nickName;
        private string content;
        private string sex;
        private string birthday;
        #endregion
    }
}
