/*
 * Defines a data source stored in tbdatasource and its column mappings stored in
 * tbdatasourcemapping. A DataSource keeps a RequestParam and a MethodName, and its Mappings list
 * holds DataSourceMapping entries, which ReportData's DataColumn uses to turn raw column names
 * into display names and descriptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DoNet.Common.Data;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    [Table(Name = "tbdatasourcemapping")]
    public class DataSourceMapping
    {
        /// <summary>
        /// DataSourceId and Name are both marked primary, forming a composite key for each mapping
        /// row.
        /// </summary>
        [DataMember]
        [TableField(Name = "datasourceid", IsPrimary = true)]
        public int DataSourceId
        { get; set; }

        /// <summary>
        /// DataColumn compares this Name with column names ignoring case and surrounding
        /// whitespace, and skips mappings whose Name is blank.
        /// </summary>
        [DataMember]
        [TableField(Name = "name", IsPrimary = true)]
        public string Name
        { get; set; }

        [DataMember]
        [TableField(Name = "datatype")]
        public string DataType
        { get; set; }

        [DataMember]
        [TableField(Name = "displayname")]
        public string DisplayName
        { get; set; }

        [DataMember]
        [TableField(Name = "description")]
        public string Description
        { get; set; }
    }


    [Serializable]
    [DataContract]
    [Table(Name = "tbdatasource")]
    public class DataSource
    {
        [DataMember]
        [TableField(Name = "id", IsPrimary = true)]
        public int Id
        { get; set; }


        [DataMember]
        [TableField(Name = "requestparam")]
        public string RequestParam
        { get; set; }

        [DataMember]
        [TableField(Name = "methodname")]
        public string MethodName
        { get; set; }


        /// <summary>
        /// Unlike the other properties here it carries no TableField, so it is not bound to a
        /// column.
        /// </summary>
        [DataMember]
        public List<DataSourceMapping> Mappings
        { get; set; }
    }
}
