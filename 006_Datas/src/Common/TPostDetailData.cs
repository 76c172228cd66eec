/*
 * Holders for a post's detail and for a report reply. Creating a TPostDetailData also creates its
 * result, and that result creates its user, so the whole chain exists before TJsonData fills it.
 */
namespace Datas.Common
{
    public class Result
    {
        public string stat { get; set; }
    }

    public class ReportResult
    {
        public string infocode { get; set; }
        public string infotext { get; set; }
        /// <summary>
        /// Created up front, so result.stat can be reached on a new ReportResult.
        /// </summary>
        public Result result = new Result();
    }

    public class TPostDetailUser
    {
        public string username { get; set; }
        public string isonline { get; set; }
        public string usernickname { get; set; }
        public string userid { get; set; }
    }

    public class TPostDetailResult
    {
        public string cb { get; set; }
        public string cate { get; set; }
        public string c { get; set; }
        public string a { get; set; }
        public string m { get; set; }
        public string im { get; set; }
        public string url { get; set; }
        public string v { get; set; }
        public string t { get; set; }
        public string r { get; set; }
        public string ci { get; set; }
        public string z { get; set; }
        public string catename { get; set; }
        public string sinacode { get; set; }
        public string waring { get; set; }
        /// <summary>
        /// These are the single-string forms of z2, z3, p and x and are written by
        /// TJsonData.AddResultProperty; AddResultArray writes the arrays below, so both forms can
        /// be set on the same result.
        /// </summary>
        public string pz2;
        public string pz3;
        public string pp;
        public string px;
        /// <summary>
        /// No initializer, so each array is null until it is assigned.
        /// </summary>
        public string[] z2;
        public string[] z3;
        public string[] p;
        public string[] x;
        public TPostDetailUser user { get; set; }

        public TPostDetailResult()
        {
            user = new TPostDetailUser();
        }
    }

    public class TPostDetailData
    {
        public string infocode { get; set; }
        public TPostDetailResult result { get; set; }

        public TPostDetailData()
        {
            infocode = null;
            result = new TPostDetailResult();
        }
    }
}
