/*
 * Wraps a server reply as a numeric code, a message and an untyped payload. ToJson turns the whole
 * object into JSON text through the JSon helper.
 */
using System;
using DoNet.Common.Serialization;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// 服务器返回的数据体
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerContent
    {
        /// <summary>
        /// 访问代码
        /// </summary>
        [DataMember]
        public int Code{ get; set;}
        /// <summary>
        /// 附加消息
        /// </summary>
        [DataMember]
        public string Message { get; set; }
        /// <summary>
        /// 附加数据
        /// </summary>
        [DataMember]
        public object Data{ get; set;}
        /// <summary>
        /// 获取返回的Json信息
        /// </summary>
        /// <returns>Json信息</returns>
        public string ToJson()
        {
            // Data is declared as object, so when it is set its runtime type is passed to the
            // helper with the object. A null Data has no type to read, so it takes the
            // single-argument call.
            if(Data!=null)
            {
                return JSon.ModelToJson(this,Data.GetType());
            }else{
                return JSon.ModelToJson(this);
            }
        }
        
    }
}
