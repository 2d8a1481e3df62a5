/*
 * Base of the table transforms that DataLogic.Factory looks up by name. The default Run hands the
 * data back unchanged, and subclasses use these shared helpers to find rows and cells by column
 * name.
 */
namespace PELTEFEN.Report.Bll.DataLogic
{
    using System.Collections.Generic;
    using PELTEFEN.Report.Model;
    public class BaseLogic
    {
        public virtual ReportData Run(ReportDataParam.LogicConfig logic, ReportData data)
        {
            return data;
        }

        /// <summary>
        /// Returns the first row in which every listed column holds exactly the given value. An
        /// empty dictionary matches the first row, and an empty list or no match gives null.
        /// </summary>
        protected DataRow GetRow(List<DataRow> rows, Dictionary<string, string> keys)
        {
            foreach (var row in rows)
            {
                bool isRight = true;
                foreach (var key in keys)
                {
                    var item = GetItem(row, key.Key);
                    if (item == null || item.Value != key.Value)
                    {
                        isRight = false;
                        break;
                    }
                }

                if (isRight) return row;
            }

            return null;
        }

        /// <summary>
        /// Searches the row's items in order by exact, case-sensitive column name; the first match
        /// wins, and a missing column gives null.
        /// </summary>
        protected DataItem GetItem(DataRow row, string name)
        {
            foreach (var item in row.ItemArray)
            {
                if (item.ColumnName == name)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// The sum of two numeric cell values; an empty or null value adds nothing.
        /// </summary>
        protected string Sum(string value1, string value2)
        {
            // For example, "1.5" and "2" give "3.5", while "" and "4" give "4" without parsing.
            if (string.IsNullOrEmpty(value1))
                return value2;
            if (string.IsNullOrEmpty(value2))
                return value1;
            return (double.Parse(value1) + double.Parse(value2)).ToString();
        }
    }

}
