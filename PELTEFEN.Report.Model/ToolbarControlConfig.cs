/*
 * Describes one control on a report page's toolbar as a row of tbtoolbarcontrolconfig. The row
 * gives the page the control belongs to, its display and control names, label and default value,
 * the data source configuration it reads from, the label to read there, and its display order. The
 * last two properties hold whole objects rather than column values.
 */
using System.Runtime.Serialization;
using DoNet.Common.Data;
using System;

namespace PELTEFEN.Report.Model
{
    /// <summary>
    /// 报表工具栏模型
    /// </summary>
    [Serializable]
    [DataContract]
    [Table(Name = "tbtoolbarcontrolconfig")]
    public class ToolbarControlConfig
    {
        /// <summary>
        /// 配置ID
        /// </summary>
        [TableField(Name = "id", IsPrimary = true)]
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// 所属页的Id
        /// </summary>
        [DataMember]
        [TableField(Name = "pageid")]
        public int PageId { get; set; }

        /// <summary>
        /// 控件本身的名称
        /// </summary>
        [TableField(Name = "displayname")]
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// 控件的名称
        /// </summary>
        [DataMember]
        [TableField(Name = "controlname")]
        public string ControlName { get; set; }

        /// <summary>
        /// 控件的标签
        /// </summary>
        [DataMember]
        [TableField(Name = "label")]
        public string Label { get; set; }

        /// <summary>
        /// 控件默认的值
        /// </summary>
        [DataMember]
        [TableField(Name = "defaultvalue")]
        public string DefaultValue { get; set; }

        /// <summary>
        /// 控件从数据源取数据时，要读取的label
        /// </summary>
        [TableField(Name = "dataserverlabel")]
        [DataMember]
        public string DataServerLabel { get; set; }

        /// <summary>
        /// 数据源的配置ID
        /// </summary>
        [TableField(Name = "datasourceid")]
        [DataMember]
        public int DataSourceId { get; set; }

        /// <summary>
        /// 控件的显示顺序
        /// </summary>
        [DataMember]
        [TableField(Name = "seq")]
        public int Seq { get; set; }

        /// <summary>
        /// Unlike the properties above, this property and the next carry no TableField mapping, yet
        /// DataMember still includes them in serialization. DataSourceId above holds a number,
        /// while this pair hold objects.
        /// </summary>
        [DataMember]
        public DataServer DataServer { get; set; }

        [DataMember]
        public DataSource DataSource { get; set; }
    }
}
