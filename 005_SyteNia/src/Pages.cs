/*
 * Declares generic callback delegate types and a helper that returns the current Unix time in
 * whole seconds as text.
 */
using System;

namespace SyteNia {
    /// <summary>
    /// 分页类
    /// </summary>
    public class Pages<D, T> {

        public delegate void Callback(D data, T ret);

    }




    /// <summary>
    /// T为返回的类型
    /// </summary>
    public class Pages<T> {

        /// <summary>
        /// 获得时间戳 UnixTimestamp
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp() {
            DateTime time = new DateTime(1970, 1, 1);
            // A tick is 100 ns, so dividing by 10,000,000 truncates to seconds: 90.5 s past the
            // epoch gives "90".
            return ((DateTime.UtcNow.Ticks - time.Ticks) / 10000000).ToString();
        }
        public delegate void Callback(T ret);
    }

}
