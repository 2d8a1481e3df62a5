/*
 * Reads, adds and removes the control settings that belong to a report, keyed by ReportId in the
 * configuration database.
 */
using System.Collections.Generic;
using DoNet.Common.Data;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public class ReportControlDal
    {
        private const string ReportControlConfigTableName = "tbreportcontrolconfig";

        public List<ReportControlConfig> GetByReportId(int reportId)
        {
            return DBHelper.GetReportConfigDB().GetDataCollection<ReportControlConfig>(p => p.ReportId == reportId);
        }

        public int Insert(ReportControlConfig config)
        {
            return DBHelper.GetReportConfigDB().InsertWithIdentity(config);
        }

        public int DeleteByReport(int reportId)
        {
            // Removes every control setting of the report in one call and returns what Delete
            // reports.
            return DBHelper.GetReportConfigDB().Delete<ReportControlConfig>(p => p.ReportId == reportId);
        }
    }
}
