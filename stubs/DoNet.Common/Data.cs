// Stand-in for the DoNet.Common library (DoNet.Common.Data): table mapping attributes, paged results and date helpers,
// written from this program's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DoNet.Common.Data
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class TableFieldAttribute : Attribute
    {
        public string Name { get; set; }

        public bool IsPrimary { get; set; }
    }

    public class PageData<T>
    {
        public List<T> Data { get; set; }

        public int DataCount { get; set; }

        public int PageCount { get; set; }

        public int Index { get; set; }
    }

    /// <summary>
    /// A class with [Table] maps its [TableField] properties; any other class maps every property by its lower-case name.
    /// Mapping is the same map as text: "column=Property,...".
    /// </summary>
    public class DBMappingInfo
    {
        public string TableName { get; set; }

        public string Mapping { get; set; }

        internal List<Tuple<string, PropertyInfo, bool>> Fields { get; set; }

        public static DBMappingInfo Get<T>()
        {
            var type = typeof(T);
            var table = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute));
            var fields = new List<Tuple<string, PropertyInfo, bool>>();
            foreach (var p in type.GetProperties())
            {
                var field = (TableFieldAttribute)Attribute.GetCustomAttribute(p, typeof(TableFieldAttribute));
                if (!p.CanWrite || p.GetIndexParameters().Length > 0 || (table != null && field == null))
                {
                    continue;
                }
                fields.Add(Tuple.Create(field != null ? field.Name : p.Name.ToLower(), p, field != null && field.IsPrimary));
            }
            return new DBMappingInfo
            {
                TableName = table != null ? table.Name : type.Name.ToLower(),
                Fields = fields,
                Mapping = string.Join(",", fields.Select(f => f.Item1 + "=" + f.Item2.Name))
            };
        }
    }

    public static class DateHelper
    {
        /// <summary>
        /// Week of the year, weeks starting on Monday.
        /// </summary>
        public static int WeekOfYear(DateTime date)
        {
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        /// <summary>
        /// Day of the week as 1 (Monday) to 7 (Sunday).
        /// </summary>
        public static int GetWeekIntDay(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
        }
    }
}
