/*
 * Caches the full framework list under one key, loading it with a double-checked lock on a miss.
 * The key is cleared after each insert, update or delete that reports changed rows, so the next
 * read reloads. Reads log failures and return null; writes log and rethrow.
 */
using DoNet.Common.Cache;
using DoNet.Common.IO;
using PELTEFEN.Report.Common;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;

namespace PELTEFEN.Report.Bll
{
    public class ReportFrameworkApp
    {
        private const string FrameworkCacheKey = "PELTEFEN.Report.Bll.ReportFrameworkApp.frameworks";
        private static readonly object synObject = new object();
        public List<ReportFramework> GetAll()
        {
            try
            {
                var list = Cache.Get(FrameworkCacheKey) as List<ReportFramework>;

                if (list == null)
                {
                    lock (synObject)
                    {
                        // Read again under the lock so that threads waiting on a loader reuse its
                        // result.
                        list = Cache.Get(FrameworkCacheKey) as List<ReportFramework>;
                        if (list == null)
                        {
                            list = Dal.Factory.CreateFrameworkDal().GetAll();
                            // Entries expire after Config.ConfigCacheTimeout minutes, which bounds
                            // how long changes made elsewhere stay unseen.
                            Cache.Insert(FrameworkCacheKey, list, TimeSpan.FromMinutes(Config.ConfigCacheTimeout));
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public int Insert(ReportFramework framework)
        {
            try
            {
                var rtn = Dal.Factory.CreateFrameworkDal().Insert(framework);
                // A zero count leaves the cache as it is, since no row changed.
                if (rtn > 0)
                {
                    Cache.Remove(FrameworkCacheKey);
                }
                return rtn;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Update(ReportFramework framework)
        {
            try
            {
                var rtn = Dal.Factory.CreateFrameworkDal().Update(framework);
                if (rtn > 0)
                {
                    Cache.Remove(FrameworkCacheKey);
                }
                return rtn;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses the same invalidation rule as Insert and Update.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                var rtn = Dal.Factory.CreateFrameworkDal().Delete(id);
                if (rtn > 0)
                {
                    Cache.Remove(FrameworkCacheKey);
                }
                return rtn;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
