/*
 * Reads and writes cookies through HttpContext.Current, using the current request's cookies as the
 * starting point and the response to send changes, so both methods need an active web request.
 */
using System;
using System.Web;

namespace PELTEFEN.Report.Model
{
    public sealed class Cookie
    {
        /// <summary>
        /// 返回名称所对应的Cookie Value
        /// </summary>
        public static string Read(string key)
        {
            // A blank key throws before any lookup, and a cookie that is not present reads as an
            // empty string rather than null.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException("key");
            var cookie = HttpContext.Current.Request.Cookies.Get(key);

            if (cookie == null)
            {
                return string.Empty;
            }
            return cookie.Value;
        }



        /// <summary>
        /// 写入名称、值对的Cookie
        /// </summary>
        /// <param name="timeout">分钟</param>
        public static void Write(string key, string value, int timeout, string domain = "")
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException("key");
            // Reuses the incoming cookie when it exists so its other settings are kept, otherwise
            // creates one; the domain is only set when given, and Expires is now plus timeout
            // minutes, so zero or a negative timeout gives an expiry at or before the current
            // time.
            var cookie = HttpContext.Current.Request.Cookies.Get(key);
            if (cookie == null)
            {
                cookie = new HttpCookie(key);
            }

            if (!string.IsNullOrWhiteSpace(domain))
            {
                cookie.Domain = domain;
            }
            cookie.Expires = DateTime.Now.AddMinutes(timeout);
            cookie.Value = value;
            HttpContext.Current.Response.SetCookie(cookie);
        }
    }
}
