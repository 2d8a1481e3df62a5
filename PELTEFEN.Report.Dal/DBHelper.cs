/*
 * Builds the ORM handles the other DAL classes use: one for the configuration database behind the
 * "ConfigConnection" setting, and one for a report data server described by a DataServer record.
 * Both are routed through a proxy when the "dbproxy" app setting is not blank.
 */
using DoNet.Common.DbUtility;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    /// <summary>
    /// Has no access modifier, so it is internal and only this assembly's classes can call it.
    /// </summary>
    class DBHelper
    {
        public static DbORM GetReportConfigDB()
        {
            var db = DbFactory.CreateDbORM("ConfigConnection");
            var dbproxy = System.Configuration.ConfigurationManager.AppSettings["dbproxy"];
            if (!string.IsNullOrWhiteSpace(dbproxy))
            {
                db.DBInfo.IsProxy = true;
                db.DBInfo.ProxyUrl = dbproxy;
            }
            return db;
        }

        public static DbORM GetReportDataDB(DataServer dbinfo)
        {
            var db = DbFactory.CreateDbORM();
            var dbproxy = System.Configuration.ConfigurationManager.AppSettings["dbproxy"];
            if (!string.IsNullOrWhiteSpace(dbproxy))
            {
                db.DBInfo.IsProxy = true;
                db.DBInfo.ProxyUrl = dbproxy;
            }
            db.SetConnection(dbinfo.ServerType.ToString(), dbinfo.Host, dbinfo.Port, dbinfo.User, dbinfo.Password, dbinfo.DataBase, dbinfo.OtherAttr);
            return db;
        }
    }
}
