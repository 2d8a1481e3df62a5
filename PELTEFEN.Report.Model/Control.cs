/*
 * UI control record mapped to the tbcontrols table, with each property bound to a column through
 * TableField and exposed to data contract serialization; Id is marked as the primary key.
 */
using System;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [Table(Name="tbcontrols")]
    [DataContract]
    public class Control
    {
        /// <summary>
        /// Members use default numbering, Toolbar 0 and Report 1, so reordering them changes their
        /// numeric values.
        /// </summary>
        public enum EnumControlType
        {
            Toolbar,
            Report
        }

        /// <summary>
        /// 编号
        /// </summary>
        [TableField(Name = "id", IsPrimary = true)]
        [DataMember]
        public int Id
        { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [TableField(Name = "name")]
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        [DataMember]
        [TableField(Name="displayname")]
        public string DisplayName
        { get; set; }

        /// <summary>
        /// 控件种类
        /// </summary>
        [DataMember]
        [TableField(Name = "controltype")]
        public EnumControlType ControlType { get; set; }
    }
}
