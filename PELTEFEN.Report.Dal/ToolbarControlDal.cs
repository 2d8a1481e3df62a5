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
            var result = DBHelper.GetReportConfigDB().GetDataCollection<ToolbarControlConfig>(p => p.PageId == pageid);
            return result;
        }

        public int Insert(ToolbarControlConfig config)
        {
            var result = DBHelper.GetReportConfigDB().InsertWithIdentity(config);
            return result;
        }

        public int Update(ToolbarControlConfig config)
        {
            var result = DBHelper.GetReportConfigDB().Update(config);
            return result;
        }

        public int Delete(int id)
        {
            var result = DBHelper.GetReportConfigDB().Delete<ToolbarControlConfig>(p=>p.Id==id);
            return result;
        }
        public int DeleteByPage(int pageId)
        {
            var result = DBHelper.GetReportConfigDB().Delete<ToolbarControlConfig>(p => p.PageId == pageId);
            return result;
        }
    }
}
