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
            var mapper = DBMappingInfo.Get<ReportFramework>();
            var result = DBHelper.GetReportConfigDB().Search<ReportFramework>();
            return result.Data;
        }

        public int Insert(ReportFramework framework)
        {
            var db = DBHelper.GetReportConfigDB();
            return db.Insert(framework);
        }

        public int Update(ReportFramework framework)
        {
            var db = DBHelper.GetReportConfigDB();
            return db.Update(framework);
        }

        public int Delete(int id)
        {
            var db = DBHelper.GetReportConfigDB();
            return db.Delete<ReportFramework>(p => p.Id == id);
        }
    }
}
