/*
 * Serves the production list from an in-process cache, loading it through the data layer when it
 * is absent and dropping it after each successful write so the next read reloads it. GetAll is the
 * only method here that fills the cache; Search, GetById and GetByCode all filter or scan its
 * result in memory. Insert and Update share one static lock around their duplicate-code check and
 * database write, while SetStatus writes without it. Read failures are logged and surface as null;
 * write failures are logged and rethrown.
 */
using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using DoNet.Common.Cache;
using PELTEFEN.Report.Common;

namespace PELTEFEN.Report.Bll
{
    public class ProductionApp
    {
        /// <summary>
        /// Prefix for this class's cache keys; the list key below is built from it.
        /// </summary>
        private const string ProductionCacheKey = "PELTEFEN.Report.Bll.ProductionApp";
        private const string AllProductionCacheKey = ProductionCacheKey + ".productions";
        /// <summary>
        /// Guards the reload in GetAll so that concurrent cache misses load from the database once.
        /// </summary>
        private static readonly object synObject = new object();
        /// <summary>
        /// Returns the cached list instance itself, so callers must not modify it; returns null,
        /// after logging, if loading throws.
        /// </summary>
        public List<Production> GetAll()
        {

            try
            {
                var list = Cache.Get(AllProductionCacheKey) as List<Production>;
                if (list == null)
                {
                    lock (synObject)
                    {
                        // Read again under the lock so that threads queued behind a loader reuse
                        // its result instead of loading a second time.
                        list = Cache.Get(AllProductionCacheKey) as List<Production>;
                        if (list == null)
                        {
                            list = Dal.Factory.CreateProductionDal().GetAll();
                            // A null result is not cached, so the next call tries the database
                            // again.
                            if (list != null)
                            {
                                // Entries expire after Config.ConfigCacheTimeout minutes, so
                                // changes made outside this class show up at the latest after
                                // that.
                                Cache.Insert(AllProductionCacheKey, list, TimeSpan.FromMinutes(Config.ConfigCacheTimeout));
                            }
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

        /// <summary>
        /// Filters and pages the cached list in memory; a page below 1 is treated as 1, and count
        /// must be above zero because PageCount divides by it.
        /// </summary>
        public PageData<Production> Search(int page, int count, Dictionary<string, string> condition)
        {
            var rtn = new PageData<Production>();
            var list = this.GetAll();
            if (list == null)
            {
                // Unlike the lookups, Search turns a failed load into an exception.
                throw new Exception("获取业务列表失败");
            }
            if (condition != null && condition.Count > 0)
            {
                // FindAll returns a new list, so filtering leaves the cached list intact. A name
                // key keeps entries whose DisplayName contains the text, and a status key keeps
                // entries with that numeric status; when both keys are given, both must match. A
                // condition with neither key keeps nothing, entries with a null DisplayName never
                // pass, and a non-numeric status makes int.Parse throw.
                list = list.FindAll(p =>
                {
                    bool isok = false;
                    if (condition.ContainsKey("name") && p.DisplayName != null)
                    {
                        isok = p.DisplayName.Contains(condition["name"]);
                    }

                    if (condition.ContainsKey("status") && p.DisplayName != null)
                    {
                        isok = (isok || !condition.ContainsKey("name")) && (int)p.Status == int.Parse(condition["status"]);
                    }

                    return isok;
                });
            }
            if (page < 1)
            {
                page = 1;
            }
            // Example: 25 matches, count 10 and page 3 give start 20 and end 30; the loop stops at
            // index 25, so the page holds 5 items and PageCount is (25 + 9) / 10 = 3.
            var start = (page - 1) * count;
            var end = start + count;
            rtn.Data = new List<Model.Production>();
            if (list.Count > start)
            {
                for (var i = start; i < end; i++)
                {
                    if (list.Count <= i)
                    {
                        break;
                    }
                    rtn.Data.Add(list[i]);
                }
            }
            rtn.DataCount = list.Count;
            rtn.PageCount = (list.Count + count - 1) / count;
            rtn.Index = page;
            return rtn;
        }
        /// <summary>
        /// Linear scan of the cached list; returns the cached instance, or null when no Id matches
        /// or the list could not be loaded.
        /// </summary>
        public Production GetById(int id)
        {
            var list = this.GetAll();
            if (list != null)
            {
                foreach (var l in list)
                {
                    if (l.Id == id)
                    {
                        return l;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan by Code, using ordinal string equality; if codes repeat, the first match wins.
        /// </summary>
        public Production GetByCode(string code)
        {
            var list = this.GetAll();
            if (list != null)
            {
                foreach (var l in list)
                {
                    if (l.Code == code)
                    {
                        return l;
                    }
                }
            }
            return null;
        }

        public int Insert(Production production)
        {
            try
            {
                // Validation errors are thrown inside the try, so they are logged before they
                // reach the caller.
                if (string.IsNullOrWhiteSpace(production.Code))
                {
                    throw new Exception("业务编号不可为空");
                }
                if (string.IsNullOrWhiteSpace(production.DisplayName))
                {
                    throw new Exception("业务名称不可为空");
                }
                int rtn = 0;
                // Holding the lock across the code check and the insert stops two Insert or Update
                // calls in this process from both passing the check with the same code.
                lock (upsynObject)
                {
                    var oldProduction = this.GetByCode(production.Code);
                    if (oldProduction != null)
                    {
                        throw new Exception("当前业务编号:" + production.Code + " 已存在。");
                    }
                    rtn = Dal.Factory.CreateProductionDal().Insert(production);

                }
                if (rtn > 0)
                {
                    // Dropping the key makes the next GetAll reload, so later lookups see the new
                    // row.
                    Cache.Remove(AllProductionCacheKey);
                }
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Update(Production production)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(production.Code))
                {
                    throw new Exception("业务编号不可为空");
                }
                if (string.IsNullOrWhiteSpace(production.DisplayName))
                {
                    throw new Exception("业务名称不可为空");
                }
                int rtn = 0;
                lock (upsynObject)
                {
                    var oldProduction = this.GetByCode(production.Code);
                    // Finding the code on the same Id is allowed, so a row can keep its own code.
                    if (oldProduction != null && oldProduction.Id != production.Id)
                    {
                        throw new Exception("当前业务编号:" + production.Code + " 已存在。");
                    }
                    rtn = Dal.Factory.CreateProductionDal().Update(production);
                }
                if (rtn > 0)
                {
                    Cache.Remove(AllProductionCacheKey);
                }
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shared by Insert and Update. SetStatus does not take it; it changes only the status.
        /// </summary>
        private static readonly object upsynObject = new object();
        /// <summary>
        /// Writes straight through the data layer with no validation, and clears the cache only
        /// when a row changed.
        /// </summary>
        public int SetStatus(int id, Production.ProductionStatus status)
        {
            try
            {
                var rtn = Dal.Factory.CreateProductionDal().SetStatus(id, status);
                if (rtn > 0)
                {
                    Cache.Remove(AllProductionCacheKey);
                }
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
