/*
 * Gathers the client's protocol and app-wide constants: command and subcommand strings, header and
 * handshake values, buffer sizes, ports, and the state enums that Data keeps in static fields. The
 * socket code reads REMOTE_HOST and ECHO_PORT when it connects. It sizes its first reads from
 * HEADER_RECIEVE_BUFFER_SIZE and passes SHAKE_HAND_FIRST to Talk.HandShake once the connect
 * succeeds.
 */
using Google.ProtocolBuffers;
using IM.Service.Database;

namespace IM.Service
{
    public class Consts
    {
        /// <summary>
        /// These subcommand strings are static fields, not const, so any code can reassign them at
        /// runtime, and every later reader then sees the new value.
        /// </summary>
        public static class BUSINESS_SUBCMD
        {
            public static string USER_QUERY = "query";
            public static string USER_LOGIN = "login";
            public static string GET_TIMESTAMP = "get_timestamp";
            public static string MSG_GET_OFFLINE = "get_offline_msg";
            public static string MSG_SEND = "send";
            public static string MSG_SEND_TMP = "send_tmp";
            public static string MSG_NOTIFY = "notify";
            public static string MSG_TMP_NOTIFY = "tmp_notify";
            public static string MSG_ACK = "ack";
            public static string MSG_ACK_TMP = "ack_tmp";
            public static string MSG_ACK_NOTIFY = "ack_notify";
            public static string MSG_ACK_TMP_NOTIFY = "ack_tmp_notify";
            public static string MSG_PUSH_NOTIFY = "push_notify";
            public static string MSG_CHANGE_NOTIFY = "change_notify";
            public static string MSG_KICKOUT_NOTIFY = "kickout";
            public static string MSG_QUICK_CONNECT = "quick_connect";
            public static string FRIEND_GET_LIST = "get_list";
        }

        /// <summary>
        /// Unlike the subcommands, these are const, so their values are copied into every caller
        /// when it is compiled.
        /// </summary>
        public static class BUSINESS_CMD
        {
            public const string USER = "user";
            public const string MSG = "msg";
            public const string FRIEND = "friend";
        }
        /// <summary>
        /// This is static rather than const so it can be changed before Sockets.Connect() reads it
        /// to build the endpoint; a change made after the socket is connected does not affect that
        /// connection.
        /// </summary>
        public static string REMOTE_HOST = "203.0.113.10"; //服务器IP (a setting: runs and tests set it to 127.0.0.1)
        public const string VERSION = "1.0.0"; //1.0.02格式不能在点句号

        /********************以下LoginStatus用途详见data.cs*************************/
        public enum E_LOGIN_STATUS
        {
            /// <summary>
            /// 登出
            /// </summary>
            E_LOGOUT,
            /// <summary>
            /// 登陆中
            /// </summary>
            E_LOGPROCESS,
            /// <summary>
            /// 已经登陆
            /// </summary>
            E_LOGIN
        };

        public enum E_MESSAGE_TYPE
        {
            MSG_TYPE_ALL = 0,
            MSG_TYPE_NORMAL = 1,
        };

        //编解码方式
        public enum E_COMPACT_METHOD
        {
            /// <summary>
            /// Numbering starts at 1, so default(E_COMPACT_METHOD), which is 0, matches no named
            /// member; the same holds for E_SYM_METHOD and E_UNSYM_METHOD.
            /// </summary>
            COMPACT_METHOD_NONE = 1,
            COMPACT_METHOD_ZIP = 2
        };

        //加密方式
        public enum E_SYM_METHOD
        {
            SYM_METHOD_NONE = 1,
            SYM_METHOD_AES = 2
        };

        public enum E_UNSYM_METHOD
        {
            UNSYM_METHOD_NONE = 1,
            UNSYM_METHOD_RSA = 2
        };

        public enum E_SOURCE_TYPE
        {
            /// <summary>
            /// Only these two values are named; casting any other number gives an unnamed enum
            /// value rather than an error.
            /// </summary>
            SOURCE_TYPE_AIR = 2,
            SOURCE_TYPE_MOBILE_WEB = 6
        };

        public enum E_BODY_LENGTH_TYPE
        {
            ORIGINAL_LENGTH,
            ENCRYPT_LENGTH,
            ZIP_LENGTH
        };

        public enum E_HEADER_LENGTH
        {
            /// <summary>
            /// A handshake header is 8 bytes longer than a common one: 56 against 48.
            /// </summary>
            HANDSHAKE_HEADER_LENGTH = 56,
            COMMON_HEADER_LENGTH = 48
        };
        public const int ALIVE_MILLISECONDS = 30000; //设置30秒超时, 否则将认为链接已经断开
        /// <summary>
        /// Sockets.Connect() sets Receives.recvBufferSize to this before connecting, and each
        /// Receive() allocates a fresh buffer of recvBufferSize bytes for one read.
        /// </summary>
        public const int HEADER_RECIEVE_BUFFER_SIZE = 512;
        /// <summary>
        /// This is sixteen times the header buffer: 512 × 16 = 8192.
        /// </summary>
        public const int MAX_RECIEVE_BUFFER_SIZE = 8192;

        /// <summary>
        /// Read from first to fourth, these bytes equal CS_HEADER_MAGIC from its most significant
        /// byte to its least: 0x20, 0x11, 0x07, 0x08.
        /// </summary>
        public enum HEADER_MAGIC
        {
            FIRST = 0x20,
            SECOND = 0x11,
            THIRD = 0x07,
            FORTH = 0x08
        }
        public const int CONNECT_STATUS_ORDER_INDEX = 16;
        /// <summary>
        /// The steps are numbered 1 to 5, with SHAKE_HAND_OK last; the socket's connect handler
        /// passes SHAKE_HAND_FIRST to Talk.HandShake as soon as the TCP connect reports success.
        /// </summary>
        public enum E_CONNECT_STATUS
        {
            SHAKE_HAND_FIRST = 0x01,
            SHAKE_HAND_SECOND = 0x02,
            SHAKE_HAND_THIRD = 0x03,
            SHAKE_HAND_FORTH = 0x04,
            SHAKE_HAND_OK = 0x05
        };

        //端口号
        public static int ECHO_PORT = 443;   //echo端口(正确的端口) (a setting: runs and tests set the local server's port)
        public const int QOTD_PORT = 80; //qotd端口(localHost)

        //消息头常量
        public const int CS_HEADER_MAGIC = 0x20110708;
        public const int CS_HEADER_VERSION = 0x1;
        /// <summary>
        /// Values run from 1 to 9, so 0 names no command here.
        /// </summary>
        public enum E_HEADER_CMD
        {
            HEADER_CMD_HANDSHAKE = 0x1, //握手阶段
            HEADER_CMD_COMMON = 0x2, //普通发包
            HEADER_CMD_KEEPALIVE = 0x3, //保活包
            HEADER_CMD_LOGIN = 0x4, //登录
            HEADER_CMD_LOGOUT = 0x5, //同门登出
            HEADER_CMD_KICKOUT = 0x6, //推送踢出
            HEADER_CMD_ANONYM_LOGIN = 0x7, //匿名登录
            HEADER_CMD_QUICK_CONNECT = 0x8, //快速连接
            HEADER_CMD_SET_BACKGROUND = 0x9 //手机端设置后台状态
        }

        /// <summary>
        /// 目前状态类型
        /// </summary>
        public enum E_CALLBACK_TYPE
        {
            /// <summary>
            /// Data.imStatusPage holds one of these values and starts as OTHER.
            /// </summary>
            UPDATE_UNREAD = 0,        //更新未读消息数
            LOADING = 1,              //第一次登陆后，更新版本并隐藏LoadingPage
            UPDATE_LAST_LIST = 2,           //断起运行到main页面
            FRIEND_LIST = 3,          //断起运行到好友列表页面
            CHAT = 4,              //断起运行到聊天界面
            LOGIN_SUCCESS = 5,          //终端登陆成功
            BACKLOGIN_SUCCESS = 6,      //终端重连成功
            RE_LOGIN = 7,            //终端要求重新登陆
            KICKOUT = 8,            //一般用来标示已经被其他终端登出
            SENDMSGFAILED = 9,          //发送消息失败
            OTHER = 10,                      //断起状态无所谓的操作
            CALLBACK_HELP_LOGIN_OK = 11,     //协助登陆成功
            SOCKET_RECEIVE_BIG_MESSAGE = 12  //收到的包超过本次读取，需继续读取
        }

        /// <summary>
        /// 当前断起的运行状态,为判断后退按键的页面跳转用
        /// </summary>
        public enum E_RUNNING_STATUS
        {
            /// <summary>
            /// Data.runningStatus and Data.runningOldStatus both start at COMMON_TALK; the first
            /// time a read completes while runningOldStatus is LOGIN, the socket code starts a
            /// Round.
            /// </summary>
            HANDSHAKE_FIRST = 0,
            HANDSHAKE_THIRD = 1,
            LOGIN = 2,
            OFFLINE = 3,
            OFFLINE_ACK = 4,
            FRIENDS = 5,
            QUERY = 6,
            LOGOUT = 7,
            COMMON_TALK = 8,
            BUSY = 9
        }
        /// <summary>
        /// 重连时，默认：同时做登录、拉取会话列表和拉取好友列表，用于刚刚登录成功时的情况.
        /// 重连的情况： 
        /// 待升级版实现:再次登录（终端记录了token,且终端存储了消息id）
        /// ①用户直接退出后，重新登陆。（只需登录）
        /// ②聊天网络断开后，需要重连，只需拉取缓存的消息。
        /// ③聊天网络正常，但未显示拉取数据或未收到拉取数据的完成通知时，点击拉取按钮,只需拉取，并回调主控模块。
        /// ④无法取得数据时播放图片：需要上述三种情况，调用主控模块。
        /// </summary>
        public enum E_RECONNECT_MODE
        {
            /// <summary>
            /// Numbering is implicit, so DEFAULT is 0 and NONE is 6; a new or zeroed field of this
            /// type therefore means DEFAULT.
            /// </summary>
            DEFAULT,//①开始登陆后或强制退出后,重新登录去请求服务端拉取会话列表和拉取好友列表.(第一次登录也使用此中情况)
            ONLY_LOGIN,//②聊天网络断开后，聊天列表页手动重连,只需要去用户登录即可.
            WITH_FRIEND,//在好友列表页,需要去用户登录和拉取好友列表.
            WITH_LAST_TALK,//在消息会话页面,需要去用户登录和拉取会话列表.
            WITH_ALL,//③聊天网络正常，但没有显示拉取数据或未收到拉取数据的完成通知时，点击拉取按钮,但需要去用户登录，登录成功后，去拉取会话和好友列表.
            ONLY_THIS, //只重连的同时拉取当前页面需要的数据,不重新登录.
            NONE//④如果存在错误提示的情况，则判断当前不需要重连.
        };

        //数据库中时间标签格式
        public const string strDataTimeFormat = "MM-dd HH:mm:ss";
        //断起配置保存在IsolatedStorage中的关键字
        public const string strIMConfigKey = "ImConfigKey";
    }
}
