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
                var list = Dal.Factory.CreateToolbarControlDal().GetByPageId(pageid);
                return list;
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
                var rtn = Dal.Factory.CreateToolbarControlDal().Insert(config);
                return rtn;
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
                var rtn = Dal.Factory.CreateToolbarControlDal().Update(config);
                return rtn;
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
                var rtn = Dal.Factory.CreateToolbarControlDal().Delete(id);
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int DeleteByPage(int pageId)
        {
            try
            {
                var rtn = Dal.Factory.CreateToolbarControlDal().DeleteByPage(pageId);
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
