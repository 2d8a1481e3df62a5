/*
 * Maps a report template row of tbreporttemplate to its key, display name and content text. The
 * same properties serve both the table mapping and data-contract serialization.
 */
using System;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// 报表模板
    /// </summary>
    [Serializable]
    [DataContract]
    [Table(Name="tbreporttemplate")]
    public class ReportTemplate
    {
        /// <summary>
        /// 报表主键
        /// </summary>
        [TableField(Name="id",IsPrimary=true)]
        [DataMember]
        public int Id {
            get;
            set;
        }
        
        /// <summary>
        /// The property name differs from its column, which is templatename.
        /// </summary>
        [DataMember]
        [TableField(Name="templatename")]
        public string DisplayName {
            get;
            set;
        }
        
        [DataMember]
        [TableField(Name="content")]
        public string Content{ get; set; }
    }
}
