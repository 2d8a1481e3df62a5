// Stand-in for the DoNet.Common library (DoNet.Common.Cache, .IO, .Security, .Text, .Web): the helpers this program calls.
using System;
using System.IO;
using System.Runtime.Caching;
using System.Text;
using System.Web;

namespace DoNet.Common.Cache
{
    public static class Cache
    {
        private static readonly MemoryCache store = MemoryCache.Default;

        public static object Get(string key)
        {
            return store.Get(key);
        }

        /// <summary>
        /// A null value stores nothing.
        /// </summary>
        public static void Insert(string key, object value)
        {
            Insert(key, value, TimeSpan.Zero);
        }

        public static void Insert(string key, object value, TimeSpan timeout)
        {
            if (value != null)
            {
                store.Set(key, value, timeout > TimeSpan.Zero ? DateTimeOffset.Now.Add(timeout) : ObjectCache.InfiniteAbsoluteExpiration);
            }
        }

        public static void Remove(string key)
        {
            store.Remove(key);
        }
    }
}

namespace DoNet.Common.IO
{
    public static class Logger
    {
        private static readonly object synLock = new object();

        /// <summary>
        /// Appends a time-stamped line to App_Data/log.txt under the application's folder.
        /// </summary>
        public static void Write(string text)
        {
            var path = PathMg.CheckWebPath("~/App_Data/log.txt");
            lock (synLock)
            {
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
            }
        }
    }

    public static class PathMg
    {
        /// <summary>
        /// The file path of "~/..." under the application's folder (the web root), its folder made.
        /// </summary>
        public static string CheckWebPath(string virtualPath)
        {
            var relative = virtualPath.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar);
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}

namespace DoNet.Common.Security
{
    public static class Security
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        public static string MD5Encrypt(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }
    }
}

namespace DoNet.Common.Text
{
    public static class StringHelper
    {
        /// <summary>
        /// Reads text that was decoded as latin1 again in the named encoding.
        /// </summary>
        public static string TurnEncodingFromLatin1(string text, string encodingName)
        {
            var bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(text);
            return Encoding.GetEncoding(encodingName).GetString(bytes);
        }
    }
}

namespace DoNet.Common.Web
{
    public static class WebHelper
    {
        /// <summary>
        /// Sends content as a downloaded file and ends the response.
        /// </summary>
        public static void DownContent(string fileName, string content)
        {
            var response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.Charset = "utf-8";
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName));
            response.Write("<meta charset=\"utf-8\">" + content);
            response.End();
        }
    }
}
