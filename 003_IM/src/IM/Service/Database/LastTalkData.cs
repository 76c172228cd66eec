using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IM.Service.Database
{
    /// <summary>
    /// The conversations of the signed-in account (SettleIMData.hostAccountUid): one lastTalk row
    /// per message, grouped by peer (imUid) in LastSets.
    /// </summary>
    public class LastTalkData
    {
        /// <summary>
        /// One entry per peer, the latest conversation first. Each entry copies the peer's newest
        /// row, holds the peer's rows newest first in Linklist, and counts the unread ones in
        /// imUnreadCount.
        /// </summary>
        public ObservableCollection<LastTalkLastSet> LastSets = new ObservableCollection<LastTalkLastSet>();

        private IEnumerable<LastTalkSet> HostTalks()
        {
            ulong host = SettleIMData.ImSettle.hostAccountUid;
            return Sets.ImSet.lastTalk.Where(t => t.ImHostAccountId == host);
        }

        public void LoadLastTalk()
        {
            LastSets.Clear();
            foreach (IGrouping<ulong, LastTalkSet> talks in HostTalks().ToList().OrderByDescending(t => t.imSeqId).GroupBy(t => t.imUid))
            {
                LastTalkLastSet last = new LastTalkLastSet(talks.First());
                int unread = 0;
                foreach (LastTalkSet talk in talks)
                {
                    last.Linklist.Add(talk);
                    if (talk.imUnread) unread++;
                }
                last.imUnread = unread > 0;
                last.imUnreadCount = unread.ToString();
                LastSets.Add(last);
            }
        }

        public void SaveLastTalk(LastTalkSet talk)
        {
            talk.ImHostAccountId = SettleIMData.ImSettle.hostAccountUid;
            Sets.ImSet.lastTalk.InsertOnSubmit(talk);
            Sets.ImSet.SubmitChanges();
        }

        /// <summary>
        /// Saves the edits of the stored row with talk's imSeqId, or stores talk when there is none.
        /// </summary>
        public void UpdateLastTalk(LastTalkSet talk)
        {
            if (HostTalks().Any(t => t.imSeqId == talk.imSeqId))
            {
                Sets.ImSet.SubmitChanges();
            }
            else
            {
                SaveLastTalk(talk);
            }
        }

        public void DeteleLastTalk(LastTalkSet talk)
        {
            Sets.ImSet.lastTalk.DeleteAllOnSubmit(HostTalks().Where(t => t.imSeqId == talk.imSeqId));
            Sets.ImSet.SubmitChanges();
        }

        /// <summary>
        /// Deletes every message of talk's peer and loads LastSets again.
        /// </summary>
        public void DeleteLastTalkGroup(LastTalkSet talk)
        {
            Sets.ImSet.lastTalk.DeleteAllOnSubmit(HostTalks().Where(t => t.imUid == talk.imUid));
            Sets.ImSet.SubmitChanges();
            LoadLastTalk();
        }

        public void DeleteAllLastTalk()
        {
            Sets.ImSet.lastTalk.DeleteAllOnSubmit(HostTalks());
            Sets.ImSet.SubmitChanges();
            LastSets.Clear();
        }

        /// <summary>
        /// The stored messages of one peer, newest first.
        /// </summary>
        public ObservableCollection<LastTalkSet> GetLastTalkByUid(ulong uid)
        {
            ObservableCollection<LastTalkSet> talks = new ObservableCollection<LastTalkSet>();
            foreach (LastTalkSet talk in HostTalks().Where(t => t.imUid == uid).OrderByDescending(t => t.imSeqId))
            {
                talks.Add(talk);
            }
            return talks;
        }

        /// <summary>
        /// The number of stored messages.
        /// </summary>
        public int GetLastTalkTotal()
        {
            return HostTalks().Count();
        }

        /// <summary>
        /// Marks the conversation at index in LastSets read, leaving LastSets in its order. An index
        /// outside LastSets, such as -1 for a peer with nothing stored, changes nothing.
        /// </summary>
        public void SetUnreadLastTalk(int index)
        {
            if (index < 0 || index >= LastSets.Count) return;
            foreach (LastTalkSet talk in LastSets[index].Linklist)
            {
                talk.imUnread = false;
            }
            LastSets[index].imUnread = false;
            LastSets[index].imUnreadCount = "0";
            Sets.ImSet.SubmitChanges();
        }
    }
}
