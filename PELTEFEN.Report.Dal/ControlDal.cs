/*
 * Loads every Control record from the report configuration database through DBHelper.
 */
using System.Collections.Generic;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class ControlDal
    {
        public List<Control> GetAll()
        {
            return DBHelper.GetReportConfigDB().GetDataCollection<Control>();
        }
    }
}
