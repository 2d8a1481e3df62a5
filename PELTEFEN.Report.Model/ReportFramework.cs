/*
 * Describes a report as a row of the tbreportframework table. TableField maps each property to a
 * column, with id as the primary key. DataMember exposes the same properties to data-contract
 * serialization.
 */
using System;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// 报表模型
    /// </summary>
    [Serializable]
    [DataContract]
    [Table(Name = "tbreportframework")]
    public class ReportFramework : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        [DataMember]
        [TableField(Name="id",IsPrimary=true)]
        public int Id{ get; set;}

        /// <summary>
        /// 报表名称
        /// </summary>
        [TableField(Name="displayname")]
        [DataMember]
        public string DisplayName{ get;set;}


        /// <summary>
        /// Overriding the two BaseModel members lets this type put its own column mapping and
        /// DataMember mark on them.
        /// </summary>
        [DataMember]
        [TableField(Name="creater")]
        public override string Creater { get; set; }

        [DataMember]
        [TableField(Name="createon")]
        public override DateTime CreateOn { get; set; }
    }
}
