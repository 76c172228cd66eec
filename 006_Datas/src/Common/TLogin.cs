/*
 * Login response holder whose tresult is created up front, so result and userid can be used
 * without a null check on tresult.
 */
namespace Datas.Common
{
    public class TLoginResult
    {
        public string result { get; set; }
        public string userid { get; set; }
    }

    public class TLogin
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        public TLoginResult tresult = new TLoginResult();
    }
}
