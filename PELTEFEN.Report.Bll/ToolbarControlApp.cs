/*
 * Forwards toolbar control reads and writes, keyed by page or by control Id, to the data layer.
 * GetByPageId returns null after logging a failure, while the writes log and rethrow.
 */
using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;

namespace PELTEFEN.Report.Bll
{
    public class ToolbarControlApp
    {
        public List<ToolbarControlConfig> GetByPageId(int pageid)
        {
            try
            {
                return Dal.Factory.CreateToolbarControlDal().GetByPageId(pageid);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public int Insert(ToolbarControlConfig config)
        {
            try
            {
                return Dal.Factory.CreateToolbarControlDal().Insert(config);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Update(ToolbarControlConfig config)
        {
            try
            {
                return Dal.Factory.CreateToolbarControlDal().Update(config);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Delete(int id)
        {
            try
            {
                return Dal.Factory.CreateToolbarControlDal().Delete(id);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Removes every control of one page in one data-layer call, whereas Delete takes a single
        /// control Id.
        /// </summary>
        public int DeleteByPage(int pageId)
        {
            try
            {
                return Dal.Factory.CreateToolbarControlDal().DeleteByPage(pageId);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
