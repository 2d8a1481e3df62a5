using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

// The tests share one program and its caches, as one browser after another would.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PELTEFEN.Report.Tests
{
    /// <summary>
    /// A browser's view of the program that test.sh starts at REPORT_URL, on a throwaway database.
    /// </summary>
    internal class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("REPORT_URL") ?? "http://127.0.0.1:8091/";
        public static readonly string DbPort = Environment.GetEnvironmentVariable("REPORT_DB_PORT") ?? "3391";
        public static readonly string PgPort = Environment.GetEnvironmentVariable("REPORT_PG_PORT") ?? "5491";
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };
        }

        public static Site SignedIn()
        {
            var site = new Site();
            site.Send("login.aspx", "txtuser", "admin", "txtpwd", "admin123");
            return site;
        }

        public static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("n").Substring(0, 8);
        }

        public string Cookie(string name)
        {
            var cookie = Cookies.GetCookies(new Uri(Url))[name];
            return cookie == null ? null : cookie.Value;
        }

        /// <summary>
        /// GET without form fields, else POST of the name, value pairs.
        /// </summary>
        public HttpResponseMessage Send(string path, params string[] form)
        {
            if (form.Length == 0)
            {
                return client.GetAsync(path).Result;
            }
            var fields = Enumerable.Range(0, form.Length / 2).Select(i => new KeyValuePair<string, string>(form[2 * i], form[2 * i + 1]));
            return client.PostAsync(path, new FormUrlEncodedContent(fields)).Result;
        }

        public string Text(string path, params string[] form)
        {
            return Send(path, form).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// A handler's ServerContent as dictionaries and arrays; a date is read as its milliseconds.
        /// </summary>
        public Dictionary<string, object> Json(string path, params string[] form)
        {
            return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(Regex.Replace(Text(path, form), @"\\/Date\((\d+)[^)]*\)\\/", "$1"));
        }

        /// <summary>
        /// Data of a handler that must answer Code 0.
        /// </summary>
        public object Data(string path, params string[] form)
        {
            var content = Json(path, form);
            Xunit.Assert.True(0 == (int)content["Code"], path + ": " + content["Message"]);
            return content["Data"];
        }

        public static object At(object value, params object[] path)
        {
            foreach (var step in path)
            {
                value = step is int ? ((object[])value)[(int)step] : ((Dictionary<string, object>)value)[(string)step];
            }
            return value;
        }

        public static object[] Items(object value, params object[] path)
        {
            return (object[])At(value, path);
        }
    }
}
