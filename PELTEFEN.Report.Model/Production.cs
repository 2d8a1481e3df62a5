/*
 * Describes a product with a code, display name and open or closed status, linked to a report
 * framework both by ReportFrameworkId and by the ReportFramework object. Unlike most models here
 * it carries no Table or TableField attributes.
 */
using System;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    public class Production : BaseModel
    {
        /// <summary>
        /// Default numbering applies, Close 0 and Open 1.
        /// </summary>
        public enum ProductionStatus
        {
            Close,
            Open
        }

        /// <summary>
        /// 编号
        /// </summary>
        [DataMember]
        public int Id
        { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        [DataMember]
        public string Code
        { get; set; }



        /// <summary>
        /// 产品显示名称
        /// </summary>
        [DataMember]
        public string DisplayName
        { get; set; }

        [DataMember]
        public ProductionStatus Status
        { get; set; }


        [DataMember]
        public int ReportFrameworkId
        { get; set; }

        [DataMember]
        public ReportFramework ReportFramework
        { get; set; }
    }

    
}
