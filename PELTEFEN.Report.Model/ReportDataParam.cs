/*
 * Request parameters for fetching report data: the production, data server label and data source
 * to query, filter conditions as name and value pairs, paging and row limits, a cache timeout,
 * export and framework flags, and optional LogicConfig entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    public class ReportDataParam
    {
        /// <summary>
        /// Its DataMember names override the property names, so the serialized keys are name, keys,
        /// xFormat, toColumn and subColumns.
        /// </summary>
        [Serializable]
        [DataContract]
        public class LogicConfig
        {
            [DataMember(Name="name")]
            public string Name
            { get; set; }

            /// <summary>
            /// 匹配关健字
            /// </summary>
            [DataMember(Name="keys")]
            public List<string> Keys
            { get; set; }

            [DataMember(Name="xFormat")]
            public string XFormat
            { get; set; }

            /// <summary>
            /// 展开列名
            /// </summary>
            [DataMember(Name="toColumn")]
            public string ToColumn
            { get; set; }

            /// <summary>
            /// 子集
            /// </summary>
            [DataMember(Name="subColumns")]
            public List<string> SubColumns
            { get; set; }
        }


        /// <summary>
        /// Id is a string here, unlike the int ids of the stored models.
        /// </summary>
        [DataMember]
        public string Id
        { get; set; }

        [DataMember]
        public int ProductionId
        { get; set; }

        [DataMember]
        public string DataServerLabel
        { get; set; }

        [DataMember]
        public int DataSourceId
        { get; set; }

        /// <summary>
        /// Filter values are keyed by string name, and both keys and values are strings.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Condition
        { get; set; }

        [DataMember]
        public int CacheTimeout
        { get; set; }

        [DataMember]
        public int PageIndex
        { get; set; }

        [DataMember]
        public int PageSize
        { get; set; }

        [DataMember]
        public int MaxCount
        { get; set; }

        [DataMember]
        public bool IsExport
        { get; set; }

        [DataMember]
        public bool IsFramework
        { get; set; }

        [DataMember]
        public LogicConfig[] Logic
        { get; set; }
    }
}
