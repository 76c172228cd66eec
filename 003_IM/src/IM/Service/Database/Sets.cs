/*
 * A LINQ to SQL DataContext on an isolated-storage database file, shared as the static ImSet, with
 * last-talk, friend and timestamp tables.
 */
using System.Data.Linq;
using IM.Service.Database;

namespace IM.Service.Database
{
    public class Sets : DataContext
    {
        public const string ImFileName = "Data Source=isostore:/ImDataBase.sdf";

        public static Sets ImSet = new Sets();
        public Table<LastTalkSet> lastTalk;
        public Table<FriendsSet> Friendtl;
        public Table<TimeStampSet> TimeStamptl;

        public Sets()
            : base(ImFileName)
        {

        }
    }
}
