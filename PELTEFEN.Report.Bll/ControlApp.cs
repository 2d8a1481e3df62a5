/*
 * Loads the list of controls and keeps it in the shared cache, together with the last-write time
 * of an XML config file. While the file's write time matches the cached time, a call reuses the
 * cached list. When the file has changed, the call rereads it. When neither the file nor the cache
 * gives a list, the call reads the data layer and writes that result back to the file.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using System.Collections.Generic;
    using DoNet.Common.Cache;
    using DoNet.Common.IO;
    using DoNet.Common.Serialization;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;

    public class ControlApp
    {
        private const string ControlCacheKey = "PELTEFEN.Report.Bll.ControlApp.ControlCacheKey";
        private const string ControlCacheModiTimeKey = "PELTEFEN.Report.Bll.ControlApp.ControlCacheModiTimeKey";

        /// <summary>
        /// 获取所有控件
        /// </summary>
        /// <returns>控件列表</returns>
        public List<Control> GetAll()
        {
            var configPath = PathMg.CheckWebPath("~/data/controls.config");
            var controls = Cache.Get(ControlCacheKey) as List<Control>;
            if (System.IO.File.Exists(configPath))
            {
                var configModiTime = System.IO.File.GetLastWriteTime(configPath);
                object cacheModiTime = Cache.Get(ControlCacheModiTimeKey);
                // Any of three conditions forces a reread: no cached list, no cached time, or a
                // file time that differs from the cached one.
                if (controls == null || cacheModiTime == null || configModiTime != (DateTime)cacheModiTime)
                {
                    controls = FormatterHelper.XMLDerObject(typeof(List<Control>), configPath) as List<Control>;
                    if (controls != null)
                    {
                        Cache.Remove(ControlCacheKey);
                        Cache.Insert(ControlCacheKey, controls);
                        Cache.Remove(ControlCacheModiTimeKey);
                        Cache.Insert(ControlCacheModiTimeKey, configModiTime);
                    }
                }
            }

            // Reached when the file is absent and nothing is cached, or when deserializing gave
            // null. The list is saved to the file and cached without its time, so a later call
            // finds the time key missing and rereads that file.
            if (controls == null)
            {
                controls = Dal.Factory.CreateControlDal().GetAll();
                if (controls != null)
                {
                    FormatterHelper.XMLSerObject(controls, configPath);
                    Cache.Insert(ControlCacheKey, controls);
                }
            }

            return controls;
        }
    }
}
