/*
 * Holds the client's shared state in static fields: login and running status, the page being
 * returned from, send results by sequence id, the bound friend and message lists, and the current
 * users. SaveIMConfig and LoadIMConfig keep one flag, IsBackgroundOrOff, in
 * IsolatedStorageSettings under Consts.strIMConfigKey, written as the string "true" or "false".
 */
using System.Collections.Generic;
using IM.Service.Database;
using System.Collections.ObjectModel;
using System.IO.IsolatedStorage;

namespace IM.Service
{
    /// <summary>
    /// 存放数据
    /// </summary>
    public class Data
    {
        /// <summary>
        /// 区分是否是在好友列表点的返回
        /// </summary>
        public static Consts.E_CALLBACK_TYPE imStatusPage = Consts.E_CALLBACK_TYPE.OTHER;

        /// <summary>
        /// 标识断起运行状态，用于判断topBar上点击某操作应该向终端发什么数据
        /// </summary>
        public static Consts.E_RUNNING_STATUS runningStatus = Consts.E_RUNNING_STATUS.COMMON_TALK;
        /// <summary>
        /// 标识断起运行状态，给round类调用
        /// </summary>
        public static Consts.E_RUNNING_STATUS runningOldStatus = Consts.E_RUNNING_STATUS.COMMON_TALK;
        /// <summary>
        /// 标识当前登录状态
        /// </summary>
        public static Consts.E_LOGIN_STATUS imStatusLogin = Consts.E_LOGIN_STATUS.E_LOGOUT;

        /// <summary>
        /// 消息序号与发送结果
        /// </summary>
        public static Dictionary<uint, bool> seqIdAndSendResult = new Dictionary<uint, bool>();

        /// <summary>
        /// An ObservableCollection raises change events on add, remove and clear, so a list bound
        /// to it updates itself.
        /// </summary>
        public static ObservableCollection<FriendsSet> friends = new ObservableCollection<FriendsSet>();
        public class User
        {
            public string name;
            public string password;
            public ulong id;
            /// <summary>
            /// The default and two-argument constructors leave id at 0.
            /// </summary>
            public User() { name = ""; password = ""; }
            public User(string uName, string uPwd) { name = uName; password = uPwd; }
            public User(string uName, string uPwd, ulong uId) { name = uName; password = uPwd; id = uId; }
            public void SetName(string uName) { name = uName; }
            public void SetPassword(string uPwd) { password = uPwd; }
            public void SetID(ulong uId) { id = uId; }
        }
        public class UserInfo
        {
            public string name;
            public string nickName;
            public string content;
            public string font;
            public string color;
            public string time;
            public ulong uid;
            /// <summary>
            /// Every string starts empty rather than null, and uid is left at 0.
            /// </summary>
            public UserInfo()
            {
                name = "";
                nickName = "";
                content = "";
                font = "";
                color = "";
                time = "";
            }
        }

        public static ObservableCollection<LastTalkSet> msgTempList = new ObservableCollection<LastTalkSet>();
        public static bool IsBackgroundOrOff = false;
        /// <summary>
        /// Builds a new map on each call and assigns it to the key, replacing whatever map was
        /// stored there before.
        /// </summary>
        public static void SaveIMConfig()
        {
            string strKeyName = Consts.strIMConfigKey;
            IDictionary<string, object> configMap = new Dictionary<string, object>();
            if (Data.IsBackgroundOrOff)
            {
                configMap.Add("IsBackgroundOrOff", "true");
            }
            else
            {
                configMap.Add("IsBackgroundOrOff", "false");
            }

            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            appSettings[strKeyName] = configMap;
        }
        public static void LoadIMConfig()
        {
            string strKeyName = Consts.strIMConfigKey;
            IDictionary<string, object> configMap = null;

            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

            // When no map is stored yet, an empty one is used, so the key check below fails and
            // IsBackgroundOrOff keeps its current value.
            if (appSettings.Contains(strKeyName))
            {
                // This cast throws InvalidCastException if the value stored under the key is not
                // an IDictionary<string, object>.
                configMap = (IDictionary<string, object>)appSettings[strKeyName];
            }
            else
            {
                configMap = new Dictionary<string,object>();
            }

            if (configMap != null && configMap.ContainsKey("IsBackgroundOrOff"))
            {
                string strIsBackgroundOrOff = (string)configMap["IsBackgroundOrOff"];
                // Only the exact string "true" sets the flag; any other stored string, such as
                // "True", sets it to false.
                if (strIsBackgroundOrOff == "true")
                {
                    Data.IsBackgroundOrOff = true;
                }
                else
                {
                    Data.IsBackgroundOrOff = false;
                }
            }
        }

        public static UserInfo userInformation = new UserInfo();
        /// <summary>
        /// Built with the two-argument constructor, so its id stays 0 until SetID is called.
        /// </summary>
        public static User hostUser = new User("demo_user2", "PASSWORD_PLACEHOLDER");
        public static User user = new User("demo_user1", "PASSWORD_PLACEHOLDER", 6668059979783ul);
    }
}
