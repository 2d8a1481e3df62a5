/*
 * Describes a user by numeric id, account and nickname on top of BaseModel, with each of these
 * properties marked for data-contract serialization.
 */
using System;
using DoNet.Common.Data;
using DoNet.Common.Security;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// 用户
    /// </summary>
    [Serializable]
    [DataContract]
    public class User: BaseModel
    {
        [DataMember]
        public int Id{ get; set;}
        [DataMember]
        public string Account{ get;set;}

        [DataMember]
        public string NickName{ get;set;}
    }
}
