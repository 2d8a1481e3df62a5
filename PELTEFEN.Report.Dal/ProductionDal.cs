/*
 * Keeps production records in tbproduction of the configuration database. GetAll lists them newest
 * first by createon, Insert adds one and returns its new id, Update edits code, name and
 * framework, and SetStatus changes the status alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public  class ProductionDal
    {
        private const string ProductionTableName = "tbproduction";

        public List<Production> GetAll()
        {
            string strsql = "select * from tbproduction order by createon desc";
            return DBHelper.GetReportConfigDB().GetDataCollectionBySql<Production>(strsql);
        }

        public int Insert(Production production)
        {
            // createon is taken from DateTime.Now on this machine at insert time, not from the
            // passed object. The trailing select @@identity makes ExecuteScalar return the new id.
            string strsql = "insert into tbproduction(code,displayname,reportframeworkid,status,creater,createon) values(?code,?name,?framework,?status,?creater,?date);select @@identity;";
            var parameter = new Dictionary<string, object> {
                {"?code",production.Code },
                {"?name",production.DisplayName },
                {"?framework",production.ReportFrameworkId },
                {"?status",production.Status },
                {"?creater",production.Creater },
                {"?date",DateTime.Now }
            };
            var val = DBHelper.GetReportConfigDB().ExecuteScalar(strsql, parameter);
            // Returns 0 when no id came back; otherwise the value is parsed from its text, so 15
            // becomes 15.
            if (val != null && val != DBNull.Value)
            {
                return int.Parse(val.ToString());
            }
            return 0;
        }

        public int Update(Production production)
        {
            // status, creater and createon are left untouched here; status can only change through
            // SetStatus.
            string strsql = "update tbproduction set code=?code,displayname=?name,reportframeworkid=?framework where id=?id";
            var parameter = new Dictionary<string, object> {
                {"?code",production.Code },
                {"?name",production.DisplayName },
                {"?framework",production.ReportFrameworkId  },
                {"?id",production.Id }
            };
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(strsql, parameter);
        }

        public int SetStatus(int id,Production.ProductionStatus status)
        {
            // Returns the affected row count, which is 0 when the id matches no row.
            string strsql = "update tbproduction set status=?status where id=?id";
            var parameter = new Dictionary<string, object> {
                {"?status",status},
                {"?id",id }
            };
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(strsql, parameter);
        }
    }
}
