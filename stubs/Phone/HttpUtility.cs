// Stand-in for the phone's System.Net.HttpUtility, handed on to System.Net.WebUtility.
namespace System.Net
{
    public static class HttpUtility
    {
        public static string UrlDecode(string url) { return WebUtility.UrlDecode(url); }

        public static string UrlEncode(string url) { return WebUtility.UrlEncode(url); }
    }
}
