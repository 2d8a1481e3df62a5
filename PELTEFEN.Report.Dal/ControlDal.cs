using System.Collections.Generic;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class ControlDal
    {
        public List<Control> GetAll()
        {
            var db = DBHelper.GetReportConfigDB();
            var lst = db.GetDataCollection<Control>();
            return lst;
        }
    }
}
