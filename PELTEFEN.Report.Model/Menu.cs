/*
 * Menu item mapped to tbmenu that inherits the creation stamp from BaseModel. Items form a tree:
 * ParentId points to the parent item, Seq orders an item among its siblings, and Children holds
 * nested Menu objects. Relegation says whether the item belongs to a production or to the
 * framework, and RelegationId gives the id within that owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DoNet.Common.Data;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    [Table(Name = "tbmenu")]
    public class Menu:BaseModel
    {
        /// <summary>
        /// Default numbering applies, Production 0 and Framework 1.
        /// </summary>
        public enum MenuRelegation
        {
            Production,
            Framework
        }

        [DataMember]
        [TableField(Name = "id", IsPrimary = true)]
        public int Id
        { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        [DataMember]
        [TableField(Name = "displayname")]
        public string DisplayName { get; set; }

        /// <summary>
        /// 在父节下顺序
        /// </summary>
        [DataMember]
        [TableField(Name = "seq")]
        public int Seq { get; set; }

        /// <summary>
        /// 所属
        /// </summary>
        [DataMember]
        [TableField(Name = "relegation")]
        public MenuRelegation Relegation { get; set; }
        
        /// <summary>
        /// 关联所属系统的编号
        /// </summary>
        [DataMember]
        [TableField(Name = "relegationid")]
        public int RelegationId { get; set; }

        /// <summary>
        /// Page reference by numeric id; Children below has no TableField, unlike the column-bound
        /// properties, and only holds nested items.
        /// </summary>
        [DataMember]
        [TableField(Name = "pageid")]
        public int PageId { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        [DataMember]
        [TableField(Name = "parentid")]
        public int ParentId { get; set; }

        /// <summary>
        /// 子菜单
        /// </summary>
        [DataMember]
        public List<Menu> Children { get; set; } 
    }
}
