/*
 * Reads and writes data server records in tbdataserver of the configuration database. Search
 * builds one filtered page from optional conditions, the lookups fetch a record by id or by label,
 * and Insert, Update and the deletes change rows using named parameters. Each method gets a fresh
 * handle from DBHelper.GetReportConfigDB, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using DoNet.Common.Data;
using System.Linq;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class DataServerDal
    {
        private const string DataServerTableName = "tbdataserver";

        public PageData<DataServer> Search(int page,int count,Dictionary<string,string> condition=null)
        {
            // Starts from 1=1 so that each filter below can be appended as " and ...". For
            // example, {"name":"db","servertype":"1"} gives 1=1 and `displayname` like ?name and
            // `servertype` = ?servertype, with ?name bound to %db%. A null condition leaves 1=1
            // and pages over all rows.
            string strcondition = "1=1";
            var parammap = new Dictionary<string, object>();
            if (condition != null)
            {
                // A key only needs to be present: an empty value still adds its filter, and for
                // name or label that becomes like %%, which matches any non-null text.
                if (condition.ContainsKey("name"))
                {
                    strcondition += " and `displayname` like ?name";
                    parammap.Add("?name","%"+condition["name"]+"%");
                }
                // host and servertype match exactly, while name and label are wrapped in % for a
                // substring match.
                if (condition.ContainsKey("host"))
                {
                    strcondition += " and `host`=?host";
                    parammap.Add("?host", condition["host"]);
                }
                if (condition.ContainsKey("label"))
                {
                    strcondition += " and `label` like ?label";
                    parammap.Add("?label", "%" + condition["label"] + "%");
                }
                
                if(condition.ContainsKey("servertype"))
                {
                    strcondition += " and `servertype` = ?servertype";
                    parammap.Add("?servertype",condition["servertype"]);
                }
            }
            return DBHelper.GetReportConfigDB().SearchDataPage<DataServer>(DataServerTableName, "*", strcondition, page, count, "", "", parammap);
        }

        public DataServer GetById(int id)
        {
            // The int id is concatenated into the text, so id 7 gives ... where id=7.
            string sql = "select * from tbdataserver where id=" + id;
            return DBHelper.GetReportConfigDB().GetDataBySql<DataServer>(sql);
        }

        public DataServer GetByLabel(string label)
        {
            var sql = "select * from tbdataserver where label=?label";
            var para = new Dictionary<string, object>();
            para.Add("?label", label);
            return DBHelper.GetReportConfigDB().GetDataBySql<DataServer>(sql,null,para);
        }

        public int Insert(DataServer server)
        {
            // Inserts the row and reads the new identity in one statement batch, so ExecuteScalar
            // returns the id. Backticks quote user, password and database, which are SQL keywords.
            var sql = "insert into tbdataserver(displayname,label,servertype,host,port,`user`,`password`,`database`,otherattr) values(?name,?label,?servertype,?host,?port,?user,?pwd,?db,?attr);select @@identity;";
            var parameters = new Dictionary<string, object>();
            parameters.Add("?name", server.DisplayName);
            parameters.Add("?label", server.Label);
            parameters.Add("?servertype", server.ServerType);
            parameters.Add("?host", server.Host);
            parameters.Add("?port", server.Port);
            parameters.Add("?user", server.User);
            parameters.Add("?pwd", server.Password);
            parameters.Add("?db", server.DataBase);
            parameters.Add("?attr", server.OtherAttr);
            var val = DBHelper.GetReportConfigDB().ExecuteScalar(sql, parameters);
            // A null or DBNull result returns 0, so 0 means no id was obtained. The value is
            // parsed from its text, so a boxed long or decimal id such as 12 still becomes 12.
            if (val != DBNull.Value && val != null)
            {
                return int.Parse(val.ToString());
            }
            return 0;
        }

        public int Update(DataServer server)
        {
            // Overwrites every column except id from the passed object, so fields left unset on it
            // are written as they are. Returns the affected row count, which is 0 when no row has
            // that id.
            var sql = "update tbdataserver set displayname=?name,label=?label,servertype=?servertype,host=?host,port=?port,`user`=?user,`password`=?pwd,`database`=?db,otherattr=?attr where id=?id";
            var parameters = new Dictionary<string, object>();
            parameters.Add("?name", server.DisplayName);
            parameters.Add("?label", server.Label);
            parameters.Add("?servertype", server.ServerType);
            parameters.Add("?host", server.Host);
            parameters.Add("?port", server.Port);
            parameters.Add("?user", server.User);
            parameters.Add("?pwd", server.Password);
            parameters.Add("?db", server.DataBase);
            parameters.Add("?attr", server.OtherAttr);
            parameters.Add("?id", server.Id);
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(sql, parameters);
        }

        public int DeleteById(int id)
        {
            var sql = "delete from tbdataserver where id=" + id;
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Removes every row with that label and returns how many were deleted.
        /// </summary>
        public int DeleteByLabel(string label)
        {
            var sql = "delete from tbdataserver where label=?label";
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(sql,new Dictionary<string, object>{{"?label",label}});
        }
    }
}
