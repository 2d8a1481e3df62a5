/*
 * Gets, inserts, updates and deletes page configurations by id through the configuration database;
 * Insert returns what InsertWithIdentity gives back for the new row.
 */
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class PageDal
    {
        private const string PageTableName = "tbpageconfig";

        public PageConfig GetById(int id)
        {
            return DBHelper.GetReportConfigDB().GetData<PageConfig>(p => p.Id == id);
        }

        public int Insert(PageConfig page)
        {
            return DBHelper.GetReportConfigDB().InsertWithIdentity(page);
        }

        public int Update(PageConfig page)
        {
            return DBHelper.GetReportConfigDB().Update(page);
        }

        public int Delete(int id)
        {
            return DBHelper.GetReportConfigDB().Delete<PageConfig>(p => p.Id == id);
        }
    }
}
