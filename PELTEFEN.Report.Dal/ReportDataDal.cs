/*
 * Runs report queries against a data server chosen per call, not against the configuration
 * database.
 */
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace PELTEFEN.Report.Dal
{
    /// <summary>
    /// 报表数据DAL
    /// </summary>
    public class ReportDataDal
    {
        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <param name="dbinfo">数据源</param>
        /// <param name="sql">sql语句</param>
        /// <param name="parameters">sql参数</param>
        public DataSet GetData(DataServer dbinfo,string sql, Dictionary<string, object> parameters)
        {
            // A new ORM handle is built from the DataServer's type, host, port, credentials and
            // database on every call, so nothing is reused between queries.
            var db = DBHelper.GetReportDataDB(dbinfo);
            return db.GetDataSet(sql, parameters);
        }
    }
}
