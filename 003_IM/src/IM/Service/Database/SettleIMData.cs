/*
 * Holds the in-memory friends, last-talk and time-stamp data sets along with the host account id.
 * The constructor creates the local database if it is missing, and LoadImData fills the three sets
 * from it.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows.Controls;
using System.Security.Cryptography;

namespace IM.Service.Database
{
    public class SettleIMData
    {
        public static SettleIMData ImSettle;

        public FriendsData friendIm = new FriendsData();
        public LastTalkData lastTalkIm = new LastTalkData();
        public TimeStampData timeStampIm = new TimeStampData();

        public ulong hostAccountUid;

        public SettleIMData()
        {
            // A short-lived context only checks for and creates the database, then is disposed;
            // loading goes through Sets.ImSet instead.
            using (Sets iSet = new Sets())
            { 
                if (!iSet.DatabaseExists())
                {
                    iSet.CreateDatabase();
                }
            }
        }

        public void LoadImData()
        {
            try
            {
                if (Sets.ImSet.DatabaseExists())
                {
                    // The loads run in this order; an exception in one skips the remaining loads,
                    // and the method still returns normally.
                    this.friendIm.LoadFriends();
                    this.lastTalkIm.LoadLastTalk();
                    this.timeStampIm.LoadTimeStamp();
                }
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
        }

        public void SetHostAcount(ulong host)
        { 
           this.hostAccountUid = host;
        }

    }

}
