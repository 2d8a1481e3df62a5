/*
 * Reads timeout values from the application's appSettings and uses 20 when a key is missing, blank
 * or not an integer. Each property reads the configuration again on every access.
 */
using System;
using System.Configuration;
using System.Net.Sockets;

namespace PELTEFEN.Report.Common
{
    public static class Config
    {
        #region "静态属性"

        public static int SessionCacheTimeout
        {
            get
            {

                int cachetime = 20;
                string cache = ReadConfig("SessionTimeout");
                if (!String.IsNullOrWhiteSpace(cache))
                {
                    // On failure TryParse sets cachetime to 0, so it has to be reset here; for
                    // example, "abc" would otherwise give 0 instead of 20.
                    if (!Int32.TryParse(cache, out cachetime))
                    {
                        cachetime = 20;
                    }

                }
                return cachetime;
            }
        }

        public static int ConfigCacheTimeout
        {
            get
            {
                int cachetime = 20;
                string cache = ReadConfig("ConfigCacheTimeout");
                if (!String.IsNullOrWhiteSpace(cache))
                {
                    if (!Int32.TryParse(cache, out cachetime))
                    {
                        cachetime = 20;
                    }

                }
                return cachetime;
            }
        }

        public static TimeSpan ConfigCacheTimeSpan
        {
            // ConfigCacheTimeout is read as minutes, so a setting of 30 gives a span of 00:30:00.
            get { return TimeSpan.FromMinutes(ConfigCacheTimeout); }
        }
        #endregion

        public static string ReadConfig(string key)
        {
            // AppSettings returns null for an absent key, and the callers treat that as missing.
            return ConfigurationManager.AppSettings[key];
        }
    }
}
