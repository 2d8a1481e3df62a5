/*
 * Models a report on a page and the controls inside it. ReportConfig points to its page through
 * PageId and to a template through TemplateId, with the Template object and Controls list carried
 * alongside without column bindings. Each ReportControlConfig records which control is shown, its
 * integer position, a raw configuration string, and where its data comes from: a data server
 * chosen by label and a data source chosen by numeric id, each with the matching object.
 */
using System;
using System.Collections.Generic;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    [Table(Name="tbreportconfig")]
    public class ReportConfig
    {
        [DataMember]
        [TableField(Name = "id", IsPrimary = true)]
        public int Id
        { get; set; }

        [DataMember]
        [TableField(Name="displayname")]
        public string DisplayName
        { get; set; }

        [DataMember]
        [TableField(Name="pageid")]
        public int PageId
        { get; set; }

        [DataMember]
        [TableField(Name = "templateid")]
        public int TemplateId { get; set; }

        [DataMember]
        public List<ReportControlConfig> Controls
        { get; set; }

        /// <summary>
        /// 报表模板
        /// </summary>
        [DataMember]
        public ReportTemplate Template
        {
            get;
            set;
        }
    }

    [Serializable]
    [DataContract]
    [Table(Name = "tbreportcontrolconfig")]
    public class ReportControlConfig
    {
        [DataMember]
        [TableField(Name="id")]
        public int Id
        { get; set; }

        [DataMember]
        [TableField(Name="reportid")]
        public int ReportId
        { get; set; }

        [DataMember]
        [TableField(Name = "displayname")]
        public string DisplayName
        { get; set; }

        [DataMember]
        [TableField(Name = "controlname")]
        public string ControlName
        { get; set; }

        /// <summary>
        /// ControlIndex is the control's position, and ControlConfig keeps all of its settings as a
        /// single string.
        /// </summary>
        [DataMember]
        [TableField(Name = "controlindex")]
        public int ControlIndex
        { get; set; }

        [DataMember]
        [TableField(Name = "controlconfig")]
        public string ControlConfig
        { get; set; }

        /// <summary>
        /// The data server is referred to by a string label, while the data source below is
        /// referred to by numeric id; the DataServer and DataSource objects have no TableField and
        /// are not bound to columns.
        /// </summary>
        [DataMember]
        [TableField(Name="dataserverlabel")]
        public string DataServerLabel
        { get; set; }

        /// <summary>
        /// 数据服务器
        /// </summary>
        [DataMember]
        public DataServer DataServer
        { get; set; }

        [DataMember]
        [TableField(Name="datasourceid")]
        public int DataSourceId
        { get; set; }

        /// <summary>
        /// 数据来源
        /// </summary>
        [DataMember]
        public DataSource DataSource
        { get; set; }
    }
}
