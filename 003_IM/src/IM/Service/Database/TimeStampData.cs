/*
 * Caches the host account's rows from the TimeStamptl table, keyed by timestamp type, and writes
 * changes back through the same data context. LoadTimeStamp must run after hostAccountUid is set
 * and before GetTimeStamp or SetTimeStamp, because both search only the cached list.
 */
using System.Collections.Generic;
using System.Linq;

namespace IM.Service.Database
{
    /// <summary>
    /// The sync timestamps of the signed-in account in the TimeStamptl table, one per
    /// EConstTimeStampType.
    /// </summary>
    public class TimeStampData
    {
        /// <summary>
        /// Stays empty until LoadTimeStamp runs, so GetTimeStamp returns 0 for every type until
        /// then.
        /// </summary>
        private List<TimeStampSet> timeStamps = new List<TimeStampSet>();

        public void LoadTimeStamp()
        {
            ulong host = SettleIMData.ImSettle.hostAccountUid;
            timeStamps = Sets.ImSet.TimeStamptl.Where(t => t.ImHostAccountId == host).ToList();
        }

        /// <summary>
        /// 0 when none is stored.
        /// </summary>
        public uint GetTimeStamp(EConstTimeStampType type)
        {
            TimeStampSet stamp = timeStamps.FirstOrDefault(t => t.TsType == (int)type);
            return stamp == null ? 0 : stamp.TsValue;
        }

        public void SetTimeStamp(EConstTimeStampType type, uint value)
        {
            TimeStampSet stamp = timeStamps.FirstOrDefault(t => t.TsType == (int)type);
            if (stamp == null)
            {
                stamp = new TimeStampSet();
                stamp.ImHostAccountId = SettleIMData.ImSettle.hostAccountUid;
                stamp.TsType = (int)type;
                timeStamps.Add(stamp);
                // The new row is queued for insert and also kept in the cache, so the next set of
                // the same type updates this row rather than adding a duplicate.
                Sets.ImSet.TimeStamptl.InsertOnSubmit(stamp);
            }
            stamp.TsValue = value;
            // Every call submits at once, so each set is its own database write.
            Sets.ImSet.SubmitChanges();
        }
    }
}
