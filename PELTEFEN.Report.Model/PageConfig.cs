/*
 * Page configuration mapped to tbpageconfig, with its id and display name as table fields, while
 * the Reports and ToolbarControls lists carry no TableField and hold the report and toolbar
 * control settings attached to the page.
 */
using System;
using System.Collections.Generic;
using DoNet.Common.Data;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    [Table(Name="tbpageconfig")]
    public class PageConfig:BaseModel
    {
        [TableField(Name = "id", IsPrimary = true)]
        [DataMember]
        public int Id
        { get; set; }

        [DataMember]
        [TableField(Name="displayname")]
        public string DisplayName
        { get; set; }
        
        [DataMember]
        public List<ReportConfig> Reports
        { get; set; }

        [DataMember]
        public List<ToolbarControlConfig> ToolbarControls{ get; set; }
    }
}
