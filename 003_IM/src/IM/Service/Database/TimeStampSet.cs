/*
 * Maps one row of a LINQ to SQL table holding an account id, a type number and an unsigned value
 * for each entry, keyed by a database-generated integer. Each mapped property stores into a
 * private backing field and, only when the value actually changes, raises PropertyChanging before
 * the store and PropertyChanged after it. Change tracking in a DataContext can subscribe to these
 * events to learn which entities were modified.
 */
namespace IM.Service.Database
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;

    [Table]
    public class TimeStampSet : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Primary key filled by the database identity column; AutoSync.OnInsert reads the
        /// generated value back into this property after an insert, so new objects hold zero until
        /// submitted.
        /// </summary>
        [Column(DbType = "INT NOT NULL Identity", CanBeNull = false, IsDbGenerated = true, IsPrimaryKey = true, AutoSync = AutoSync.OnInsert)]
        public int TimeStampId
        {
            get {
                return this.seqId;
            }
            set {
                // Assigning an equal value returns early, so no events fire and the entity is not
                // reported as modified.
                if ((value != this.seqId)) {
                    // PropertyChanging must fire before the field is overwritten so a listener can
                    // still see the old state.
                    this.SendPropertyChanging("seqId");
                    this.seqId = value;
                    this.SendPropertyChanged("seqId");
                }
            }
        }

        [Column]
        public ulong ImHostAccountId {
            get {
                return this.hostAccountId;
            }
            set {
                if ((value != this.hostAccountId)) {
                    this.SendPropertyChanging("hostAccountId");
                    this.hostAccountId = value;
                    this.SendPropertyChanged("hostAccountId");
                }
            }
        }

        [Column]
        public int TsType {
            get {
                return this.tType;
            }
            set {
                if ((value != this.tType)) {
                    this.SendPropertyChanging("tType");
                    this.tType = value;
                    this.SendPropertyChanged("tType");
                }
            }
        }

        [Column]
        public uint TsValue {
            get {
                return this.tValue;
            }
            set {
                if ((value != this.tValue)) {
                    this.SendPropertyChanging("tValue");
                    this.tValue = value;
                    this.SendPropertyChanged("tValue");
                }
            }
        }
        
        #region Notify interface
        public event PropertyChangingEventHandler PropertyChanging;
        #endregion

        #region Notify interface
        public event PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanging(String propertyName) {
            // The event is null when nothing has subscribed, so the check prevents a
            // NullReferenceException.
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        private void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Backing fields start at zero until set or loaded from a row.
        /// </summary>
        private int seqId;
        private ulong hostAccountId;
        private int tType;
        private uint tValue;
    }
}
