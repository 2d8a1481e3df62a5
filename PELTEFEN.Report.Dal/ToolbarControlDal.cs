/*
 * Manages toolbar control settings per page in the configuration database: it loads all of a
 * page's settings, inserts one and returns the identity result, updates, and deletes either one by
 * id or all of a page at once.
 */
using DoNet.Common.Data;
using System.Collections.Generic;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public class ToolbarControlDal
    {
        private const string ToolbarControlTableName = "tbtoolbarcontrolconfig";

        public List<ToolbarControlConfig> GetByPageId(int pageid)
        {
            return DBHelper.GetReportConfigDB().GetDataCollection<ToolbarControlConfig>(p => p.PageId == pageid);
        }

        public int Insert(ToolbarControlConfig config)
        {
            return DBHelper.GetReportConfigDB().InsertWithIdentity(config);
        }

        public int Update(ToolbarControlConfig config)
        {
            return DBHelper.GetReportConfigDB().Update(config);
        }

        public int Delete(int id)
        {
            return DBHelper.GetReportConfigDB().Delete<ToolbarControlConfig>(p=>p.Id==id);
        }
        public int DeleteByPage(int pageId)
        {
            // Removes every toolbar control of the page and returns what Delete reports.
            return DBHelper.GetReportConfigDB().Delete<ToolbarControlConfig>(p => p.PageId == pageId);
        }
    }
}
