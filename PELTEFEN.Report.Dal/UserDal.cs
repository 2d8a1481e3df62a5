/*
 * Stores user accounts in tbuser of the configuration database. Search pages through users with
 * optional filters, lookups go by id or account, CheckPassword and UpdatePassword match on account
 * and password, and Add creates a user. In every method here the password travels as a separate
 * argument, not inside the User object.
 */
using System;
using System.Collections.Generic;
using DoNet.Common.Data;
using System.Linq;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class UserDal
    {
        private const string UserTableName = "tbuser";

        public PageData<User> Search(int page,int count,Dictionary<string,string> condition)
        {
            // Starts from 1=1 so filters can be appended, and a present key adds its filter even
            // with an empty value. name is a substring match on nickname and account is exact.
            // start and end bound createon inclusively and are passed as the given strings.
            string strcondition = "1=1";
            var parammap = new Dictionary<string, object>();
            if (condition != null)
            {
                if (condition.ContainsKey("name"))
                {
                    strcondition += " and nickname like ?name";
                    parammap.Add("?name","%"+condition["name"]+"%");
                }
                if (condition.ContainsKey("account"))
                {
                    strcondition += " and account = ?account";
                    parammap.Add("?account", condition["account"]);
                }
                if (condition.ContainsKey("start"))
                {
                    strcondition += " and createon >= ?start";
                    parammap.Add("?start", condition["start"]);
                }
                if (condition.ContainsKey("end"))
                {
                    strcondition += " and createon <= ?end";
                    parammap.Add("?end", condition["end"]);
                }
            }
            return DBHelper.GetReportConfigDB().SearchDataPage<User>(UserTableName, "*", strcondition, page, count, "createon desc", "", parammap);
        }

        public User GetById(int id)
        {
            // The id is concatenated into the text, so 3 gives where id=3.
            string sql = "select * from tbuser where id="+id;
            return DBHelper.GetReportConfigDB().GetDataBySql<User>(sql);
        }

        public User GetByAccount(string account)
        {
            var sql = "select * from tbuser where account=?account";
            var para = new Dictionary<string, object>();
            para.Add("?account", account);
            return DBHelper.GetReportConfigDB().GetDataBySql<User>(sql,null,para);
        }

        public bool CheckPassword(string account,string password)
        {
            // Counts the rows with this account and this exact password value, so callers must
            // pass the password in the same form that Add and UpdatePassword stored it.
            var sql = "select count(0) from tbuser where account=?account and `password`=?pwd";
            var count = DBHelper.GetReportConfigDB().ExecuteScalar(sql, new Dictionary<string, object>
            {
                {"?account",account },
                {"?pwd",password }
            });
            // A null or DBNull count gives false; otherwise the result is true only when at least
            // one row matched.
            return count != null && count != DBNull.Value && int.Parse(count.ToString()) > 0;
        }

        public bool UpdatePassword(string account,string password)
        {
            var sql = "update tbuser set `password`=?pwd where account=?account";
            var result = DBHelper.GetReportConfigDB().ExecuteNonQuery(sql, new Dictionary<string, object>
            {
                {"?account",account },
                {"?pwd",password }
            });
            // True when at least one row changed; an unknown account gives false.
            return result > 0;
        }

        public int Add(User user,string password)
        {
            // createon is written as local time text in yyyy-MM-dd HH:mm:ss form rather than as a
            // DateTime value. The call returns the affected row count, not the new id, since there
            // is no identity select.
            var sql = "insert into tbuser(account, nickname, createon, `password`) values(?account,?nickname,?createon,?pwd)";
            return DBHelper.GetReportConfigDB().ExecuteNonQuery(sql, new Dictionary<string, object>
            {
                {"?account",user.Account },
                {"?nickname",user.NickName },
                {"?createon",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                {"?pwd",password}
            });
        }
    }
}
