/*
 * Lists the report configurations of a page and inserts or updates single report configurations in
 * the configuration database; Insert returns the InsertWithIdentity result.
 */
using System.Collections.Generic;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public class ReportDal
    {
        private const string ReportTableName = "tbreportconfig";

        public List<ReportConfig> GetByPageId(int pageId)
        {
            return DBHelper.GetReportConfigDB().GetDataCollection<ReportConfig>(p => p.PageId == pageId);
        }

        public int Insert(ReportConfig report)
        {
            return DBHelper.GetReportConfigDB().InsertWithIdentity(report);
        }

        public int Update(ReportConfig report)
        {
            return DBHelper.GetReportConfigDB().Update(report);
        }
    }
}
