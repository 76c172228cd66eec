using System.Collections.ObjectModel;
using System.Linq;

namespace IM.Service.Database
{
    /// <summary>
    /// The friends of the signed-in account (SettleIMData.hostAccountUid) in the Friendtl table.
    /// </summary>
    public class FriendsData
    {
        /// <summary>
        /// Filled by LoadFriends; pages bind to it.
        /// </summary>
        public ObservableCollection<FriendsSet> friendSets = new ObservableCollection<FriendsSet>();

        public void LoadFriends()
        {
            ulong host = SettleIMData.ImSettle.hostAccountUid;
            friendSets.Clear();
            foreach (FriendsSet friend in Sets.ImSet.Friendtl.Where(f => f.ImHostAccountId == host))
            {
                friendSets.Add(friend);
            }
        }

        /// <summary>
        /// Replaces the stored list with the one the server sent. friendSets is left to LoadFriends,
        /// which pages call on their own thread.
        /// </summary>
        public void SaveFriends(ObservableCollection<FriendsSet> friends)
        {
            ulong host = SettleIMData.ImSettle.hostAccountUid;
            Sets.ImSet.Friendtl.DeleteAllOnSubmit(Sets.ImSet.Friendtl.Where(f => f.ImHostAccountId == host));
            foreach (FriendsSet friend in friends)
            {
                friend.ImHostAccountId = host;
                Sets.ImSet.Friendtl.InsertOnSubmit(friend);
            }
            Sets.ImSet.SubmitChanges();
        }
    }
}
