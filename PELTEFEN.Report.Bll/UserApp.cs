/*
 * Looks up users and checks passwords through the data layer. CheckPassword hashes the given
 * password with Security.MD5Encrypt and lets the data layer compare it for the account. Search
 * logs and rethrows, while the single lookups and CheckPassword log and return null or false.
 */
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
                return Dal.Factory.CreateUserDal().Search(page, count, condition);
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
                return Dal.Factory.CreateUserDal().GetById(id);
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
                return Dal.Factory.CreateUserDal().GetByAccount(account);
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
                // A failure in hashing or in the lookup yields false, the same result as a wrong
                // password.
                password = CreatePassword(account, password);
                return Dal.Factory.CreateUserDal().CheckPassword(account, password);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The account argument does not affect the result; only the password is hashed.
        /// </summary>
        private string CreatePassword(string account, string password)
        {
            return Security.MD5Encrypt(password);
        }
    }
}
