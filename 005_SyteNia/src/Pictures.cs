/*
 * Rewrites a picture address from one size variant to another by plain text substitution.
 * ConvertPicUri maps both Types values to lowercase words and, when both map and the address is
 * non-empty, puts the destination word in place of the source word; otherwise it returns null.
 */
using System;
using System.Text;

namespace SyteNia
{
    //
    //图片地址的转换
    //
    public class Pictures
    {
        //表示图片的类型
        public enum Types
        {
            Tiny,    //微图
            Small,    //小图
            Big        //大图
        };

        ///<summary>
        ///图片地址的转换(例如从微图地址转换到小图地址)
        ///</summary>
        ///<param name="dstType">待转换的图片类型</param>
        ///<param name="srcType">原类型图片类型</param>
        ///<param name="source">原图片地址</param>
        ///<returns>dstType类型的图片地址。如果没有吻合的类型或者匹配,则返回null</returns>
        public static string ConvertPicUri(Types dstType, Types srcType, string source)
        {
            string resultstr = null;
            string dest = null;
            string src = null;

            // Each defined Types value maps to its lowercase name; a value cast from an integer
            // outside the enum leaves dest null, and then the method returns null.
            switch (dstType)
            {
                case Types.Tiny:
                    dest = "tiny";
                    break;
                case Types.Small:
                    dest = "small";
                    break;
                case Types.Big:
                    dest = "big";
                    break;
                default:
                    break;
            }

            switch (srcType)
            {
                case Types.Tiny:
                    src = "tiny";
                    break;
                case Types.Small:
                    src = "small";
                    break;
                case Types.Big:
                    src = "big";
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(source) && src != null && dest != null)
            {
                //StringBuilder类使得执行大量的字符串操作更加简单
                //开销比较小，主要是用在字符串操作 替换、追加等。
                StringBuilder s = new StringBuilder(source);
                // StringBuilder.Replace swaps every occurrence, not just the first: Tiny to Big
                // turns "pic/tiny/a_tiny.jpg" into "pic/big/a_big.jpg", and an address without
                // "tiny" comes back unchanged.
                s.Replace(src, dest);  //替换成另外一种图片地址
                resultstr = s.ToString();
            }

            return resultstr;
        }
    }
}
