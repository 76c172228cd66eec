/*
 * Maps one row of a LINQ to SQL table that holds a last-conversation entry: an identity key, the
 * host account and contact ids, name, time text, last record text, unread flag and count, and two
 * source fields. Each column setter compares the new value with its field. Only when the value
 * differs does it raise PropertyChanging, store the value, then raise PropertyChanged, so a
 * DataContext can track the edit and bound views can refresh. LastTalkLastSet copies the column
 * values of an existing entry into a new object, which also carries an empty observable list of
 * related entries.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace IM.Service.Database
{
    /// <summary>
    /// With no Name given, the attribute maps the class to a table named after the class,
    /// LastTalkSet.
    /// </summary>
    [Table]
    public class LastTalkSet : INotifyPropertyChanging, INotifyPropertyChanged
    {
        // Define ID: private field, public property and database column.
        private int seqId;
        private ulong hostAccountId;
        private ulong uId;
        private string name;
        private string dataTime;
        private string record;
        private bool unRead;
        private string unreadCount;
        private string source;
        private bool _imChatSource;

		
        /// <summary>
        /// The database generates this identity value, and AutoSync.OnInsert makes LINQ to SQL
        /// write it back into the property after SubmitChanges inserts the row, so callers never
        /// need to set it.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int imSeqId
        {
            get
            {
                return this.seqId;
            }
            set
            {
                // Assigning the current value returns without raising either event, so change
                // tracking records no edit.
                if (value != this.seqId)
                {
                    // The events carry the property name, so bound lists refresh the field shown.
                    this.NotifyPropertyChanging("imSeqId");
                    this.seqId = value;
                    this.NotifyPropertyChanged("imSeqId");
                }
            }
        }
		
		[Column]
		public ulong ImHostAccountId
		{
			get
			{
                return this.hostAccountId;
			}
			set
			{
                if (value != this.hostAccountId)
				{
					this.NotifyPropertyChanging("ImHostAccountId");
                    this.hostAccountId = value;
					this.NotifyPropertyChanged("ImHostAccountId");
				}
			}
		}

        // Define uid: private field, public property and database column.
        [Column]
        public ulong imUid
        {
            get
            {
                return this.uId;
            }
            set
            {
                if (value != this.uId)
                {
                    this.NotifyPropertyChanging("imUid");
                    this.uId = value;
                    this.NotifyPropertyChanged("imUid");
                }
            }
        }

        // Define name: private field, public property and database column.
        [Column]
        public string imName
        {
            get
            {
                return this.name;
            }
            set
            {
                // For strings, != compares contents rather than references, so assigning an equal
                // but separate string raises no events, while going from null to any string counts
                // as a change.
                if (value != this.name)
                {
                    this.NotifyPropertyChanging("imName");
                    this.name = value;
                    this.NotifyPropertyChanged("imName");
                }
            }
        }

        [Column]
        public string imDataTime
        {
            get
            {
                return this.dataTime;
            }
            set
            {
                if (value != this.dataTime)
                {
                    this.NotifyPropertyChanging("imDataTime");
                    this.dataTime = value;
                    this.NotifyPropertyChanged("imDataTime");
                }
            }
        }

        [Column]
        public string imRecord
        {
            get
            {
                return this.record;
            }
            set
            {
                if (value != this.record)
                {
                    this.NotifyPropertyChanging("imRecord");
                    this.record = value;
                    this.NotifyPropertyChanged("imRecord");
                }
            }
        }
        [Column]
        public bool imUnread
        {
            get
            {
                return this.unRead;
            }
            set
            {
                if (value != this.unRead)
                {
                    this.NotifyPropertyChanging("imUnread");
                    this.unRead = value;
                    this.NotifyPropertyChanged("imUnread");
                }
            }
        }

        /// <summary>
        /// The unread count is stored as text, not as a number, so a caller must parse it before
        /// doing any arithmetic.
        /// </summary>
        [Column]
        public string imUnreadCount
        {
            get
            {
                return this.unreadCount;
            }
            set
            {
                if (value != this.unreadCount)
                {
                    this.NotifyPropertyChanging("imUnreadCount");
                    this.unreadCount = value;
                    this.NotifyPropertyChanged("imUnreadCount");
                }
            }
        }

        [Column]
        public string imSource
        {
            get
            {
                return this.source;
            }
            set
            {
                if (value != this.source)
                {
                    this.NotifyPropertyChanging("imSource");
                    this.source = value;
                    this.NotifyPropertyChanged("imSource");
                }
            }
        }

        [Column]
        public bool ImChatSource
        {
            get
            {
                return this._imChatSource;
            }
            set
            {
                if (value != this._imChatSource)
                {
                    this.NotifyPropertyChanging("ImChatSource");
                    this._imChatSource = value;
                    this.NotifyPropertyChanged("ImChatSource");
                }
            }
        }


        /// <summary>
        /// LINQ to SQL subscribes to PropertyChanging so it can copy the original values before the
        /// first edit; its change tracking needs that copy to build updates.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify that a property changed
        private void NotifyPropertyChanged(string property)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        // Used to notify that a property is about to change
        private void NotifyPropertyChanging(string property)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(property));
            }
        }
    }
}

namespace IM.Service.Database
{
    public class LastTalkLastSet : LastTalkSet
    {
        /// <summary>
        /// Starts empty; the constructor does not fill it.
        /// </summary>
        public ObservableCollection<LastTalkSet> Linklist = new ObservableCollection<LastTalkSet>();

        /// <summary>
        /// Copies every column except imSeqId, so the copy keeps key 0; no handler can be attached
        /// during construction, so these setters raise nothing.
        /// </summary>
        public LastTalkLastSet(LastTalkSet talk)
        {
            this.ImHostAccountId = talk.ImHostAccountId;
            this.imUid = talk.imUid;
            this.imName = talk.imName;
            this.imDataTime = talk.imDataTime;
            this.imRecord = talk.imRecord;
            this.imUnread = talk.imUnread;
            this.imUnreadCount = talk.imUnreadCount;
            this.imSource = talk.imSource;
            this.ImChatSource = talk.ImChatSource;
        }
    }
}
