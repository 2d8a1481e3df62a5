using DoNet.Common.Data;
using DoNet.Common.IO;
using DoNet.Common.Security;
using DoNet.Common.Text;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;



namespace PELTEFEN.Report.Bll
{
    public class UserApp
    {
        public PageData<User> Search(int page, int count, Dictionary<string, string> condition)
        {
            try
            {
                var list = Dal.Factory.CreateUserDal().Search(page, count, condition);
                return list;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public User GetById(int id)
        {
            try
            {
                var user = Dal.Factory.CreateUserDal().GetById(id);
                return user;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public User GetByAccount(string account)
        {
            try
            {
                var user = Dal.Factory.CreateUserDal().GetByAccount(account);
                return user;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public bool CheckPassword(string account, string password)
        {
            try
            {
                password = CreatePassword(account, password);
                var rtn = Dal.Factory.CreateUserDal().CheckPassword(account, password);
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return false;
            }
        }

        private string CreatePassword(string account, string password)
        {
            password = Security.MD5Encrypt(password);
            return password;
        }
    }
}
