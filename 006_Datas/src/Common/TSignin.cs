/*
 * Sign-up response holder; tresult and its nested message are both created up front, so
 * message.result can be set on a new TSigninData straight away.
 */
namespace Datas.Common
{
    public class TSigninMessage
    {
        public string result { get; set; }
    }

    public class TSigninResult
    {
        public string userid { get; set; }

        public TSigninMessage message = new TSigninMessage();
    }

    public class TSigninData
    {
        public string infocode { get; set; }
        public string infotext { get; set; }

        public TSigninResult tresult = new TSigninResult();
    }
}
