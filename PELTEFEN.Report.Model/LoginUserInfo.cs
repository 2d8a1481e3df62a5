/*
 * Holds one login session for data-contract serialization: when the login happened, the user who
 * logged in, and the key that names the session.
 */
using System;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    using DoNet.Common.Security;
    using DoNet.Common.Data;

    /// <summary>
    /// 登录用户信息
    /// </summary>
    [Serializable]
    [DataContract]
    public class LoginUserInfo
    {
        [DataMember]
        public DateTime LoginTime{ get;set;}
        

        [DataMember]
        public User User {
            get;
            set;
        }

        [DataMember]
        public string SessionKey{get;set;}
    }
}
