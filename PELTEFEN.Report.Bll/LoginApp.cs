/*
 * Logs users in and tracks their sessions in the shared cache. A successful login stores a
 * LoginUserInfo under a fixed prefix plus a fresh random key, and writes that key to the
 * jmsessionid cookie. Later calls find the user by an explicit key or, when none is given, by the
 * key read from that cookie, and logout removes the cached entry.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using DoNet.Common.Cache;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;
    using PELTEFEN.Report.Common;

    public class LoginApp
    {
        private const string LoginUserCacheKey = "PELTEFEN.Report.Bll.LoginApp.Sessions.";
        private static readonly object synLock = new object();

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="account">帐号</param>
        /// <param name="password">密码</param>
        public LoginUserInfo Login(string account, string password)
        {
            try
            {
                // Blank input throws rather than returning null, and the catch below logs and
                // rethrows it, so only a failed password check gives null.
                if (string.IsNullOrWhiteSpace(account)) throw new ArgumentNullException("帐号");
                if (string.IsNullOrWhiteSpace(password)) throw new ArgumentNullException("密码");
                var userApp = Factory.CreateUserApp();
                bool isAccess = userApp.CheckPassword(account, password);
                if (isAccess)
                {
                    var user = new LoginUserInfo();
                    user.User = userApp.GetByAccount(account);
                    // The key is a new GUID in its 32-digit form without hyphens; it serves both
                    // as the cache key suffix and as the cookie value.
                    user.SessionKey = Guid.NewGuid().ToString("n");
                    user.LoginTime = DateTime.Now;
                    SetSession(user.SessionKey, user);
                    SetLoginCookie(user.SessionKey);
                    return user;
                }
                else return null;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 写会话
        /// </summary>
        /// <param name="key"></param>
        /// <param name="user"></param>
        public void SetSession(string key, LoginUserInfo user)
        {
            // The prefix keeps session entries apart from other cache keys. Any entry already
            // under the key is removed before the new one goes in with the configured session
            // timeout.
            key = LoginUserCacheKey + key;
            var obj = Cache.Get(key) as LoginUserInfo;
            if (obj != null)
                Cache.Remove(key);
            Cache.Insert(key, user, TimeSpan.FromMinutes(Config.SessionCacheTimeout));
        }

        /// <summary>
        /// 获取登录的用户
        /// </summary>
        /// <returns></returns>
        public LoginUserInfo GetLoginUser(string key = "")
        {
            // An empty key means the current request: the cookie supplies the key, and with no
            // cookie there is no logged-in user.
            if (string.IsNullOrWhiteSpace(key))
            {
                key = GetLoginSessionId();
                if (string.IsNullOrWhiteSpace(key))
                    return null;
            }

            key = LoginUserCacheKey + key;
            return Cache.Get(key) as LoginUserInfo;
        }

        /// <summary>
        /// 注销系统
        /// </summary>
        /// <param name="key"></param>
        public void Logout(string key = "")
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                key = GetLoginSessionId();
                if (string.IsNullOrWhiteSpace(key))
                    return;
            }

            // Only the cached entry is removed; the cookie is left as it is, and a later lookup by
            // it finds nothing.
            key = LoginUserCacheKey + key;
            Cache.Remove(key);
        }

        /// <summary>
        /// 更新会话令牌
        /// </summary>
        /// <param name="value"></param>
        public void SetLoginCookie(string value)
        {
            Model.Cookie.Write("jmsessionid", value, 1440, "");
        }

        /// <summary>
        /// 获取会话令牌
        /// </summary>
        /// <returns></returns>
        public string GetLoginSessionId()
        {
            return Model.Cookie.Read("jmsessionid");
        }
    }
}
