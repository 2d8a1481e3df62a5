/*
 * Lists, adds, updates and deletes report frameworks in the configuration database.
 */
using System.Collections.Generic;
using DoNet.Common.Data;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public class ReportFrameworkDal
    {
        public List<ReportFramework> GetAll()
        {
            // Returns the Data list of the Search result, not the whole result object.
            var result = DBHelper.GetReportConfigDB().Search<ReportFramework>();
            return result.Data;
        }

        public int Insert(ReportFramework framework)
        {
            // Uses Insert rather than InsertWithIdentity as PageDal does, so the return is
            // whatever Insert gives.
            return DBHelper.GetReportConfigDB().Insert(framework);
        }

        public int Update(ReportFramework framework)
        {
            return DBHelper.GetReportConfigDB().Update(framework);
        }

        public int Delete(int id)
        {
            return DBHelper.GetReportConfigDB().Delete<ReportFramework>(p => p.Id == id);
        }
    }
}
