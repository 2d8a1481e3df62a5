/*
 * Turns values spread over rows into columns. Rows of the first table are grouped by the
 * configured key columns, and each sub-column value moves into a column named after the row's
 * values in the to-column fields. Plain columns keep the values of each group's first row, new
 * columns are added as names appear, and the result replaces the first table.
 */
namespace PELTEFEN.Report.Bll.DataLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Model;
    public class RowToColumn : BaseLogic
    {
        public override ReportData Run(ReportDataParam.LogicConfig logic, ReportData data)
        {
            // All four settings are needed; if any one is missing, the problem is logged and the
            // data is returned as is.
            if (logic.Keys == null || logic.Keys.Count == 0 || string.IsNullOrWhiteSpace(logic.ToColumn) || logic.SubColumns == null || logic.SubColumns.Count == 0)
            {
                Logger.Write("行转列逻辑类配置错误，" + logic.Name);
                return data;
            }

            var table = data.Tables[0];
            var ntable = new DataTable();
            ntable.Mappings = table.Mappings;
            ntable.LogicTime = table.LogicTime;
            ntable.Name = table.Name;
            ntable.PageIndex = table.PageIndex;
            ntable.SearchTime = table.SearchTime;
            ntable.RequestParam = table.RequestParam;
            ntable.RequestTime = table.RequestTime;
            ntable.Status = table.Status;
            var columns = new List<DataColumn>();
            var rows = new List<DataRow>();
            var keyColumns = new List<DataColumn>();
            var valueColumns = new List<DataColumn>();
            var dataColumns = new List<DataColumn>();
            foreach (var column in table.Columns)
            {
                // ToColumn is a slash-separated list of column names, matched without case. A
                // column joins the key columns when it equals the whole setting or is its first, a
                // middle or its last segment, so "Region/Quarter" picks both Region and Quarter.
                // Columns named in SubColumns hold the values, and all others stay as plain
                // columns.
                if (column.Name.Equals(logic.ToColumn, StringComparison.OrdinalIgnoreCase) || logic.ToColumn.StartsWith(column.Name + '/', StringComparison.OrdinalIgnoreCase) || logic.ToColumn.IndexOf('/' + column.Name + '/', StringComparison.OrdinalIgnoreCase) > 0 || logic.ToColumn.EndsWith('/' + column.Name, StringComparison.OrdinalIgnoreCase))
                {
                    keyColumns.Add(column);
                }
                else if (logic.SubColumns.Contains(column.Name))
                {
                    valueColumns.Add(column);
                }
                else
                {
                    dataColumns.Add(column);
                    columns.Add(column);
                }
            }

            foreach (var row in table.Rows)
            {
                // Only keys present in the row go into the lookup, so a row lacking all of them
                // has an empty dictionary, which matches the first grouped row.
                var dictionary = new Dictionary<string, string>();
                foreach (var key in logic.Keys)
                {
                    var item = this.GetItem(row, key);
                    if (item != null)
                        dictionary.Add(key, item.Value);
                }

                var newRow = GetRow(rows, dictionary);
                if (newRow == null)
                {
                    // A new group takes the plain-column cells of its first row, adding the same
                    // item objects; later rows of the group contribute only their value columns.
                    newRow = new DataRow() { ItemArray = new List<DataItem>() };
                    foreach (var c in dataColumns)
                    {
                        var item = this.GetItem(row, c.Name);
                        if (item != null)
                            newRow.ItemArray.Add(item);
                    }
                    rows.Add(newRow);
                }

                // The new column name joins the key-column values with slashes in the table's
                // column order, not the setting's; a row with Region North and Quarter Q1 gives
                // "North/Q1".
                string columnName = "";
                foreach (var kc in keyColumns)
                {
                    var item = this.GetItem(row, kc.Name);
                    if (item != null)
                    {
                        columnName += string.IsNullOrWhiteSpace(columnName) ? item.Value : "/" + item.Value;
                    }
                }

                foreach (var vc in valueColumns)
                {
                    string valueColumnName = columnName;
                    // With more than one value column, the value column's name is appended, as in
                    // "North/Q1/Sales", so each value keeps its own column.
                    if (valueColumns.Count > 1) valueColumnName = columnName + "/" + vc.Name;
                    // A column is added once per name, compared without case, in the order names
                    // first appear. It keeps the value column's type, description and index, and
                    // records the value column as its old name.
                    if (columns.Count(p => valueColumnName.Equals(p.Name, StringComparison.OrdinalIgnoreCase)) == 0)
                    {
                        columns.Add(new DataColumn()
                        {
                            DataType = vc.DataType,
                            Name = valueColumnName,
                            OldName = vc.Name,
                            Description = vc.Description,
                            Index = vc.Index
                        });
                    }

                    var item = this.GetItem(row, vc.Name);
                    if (item != null)
                    {
                        var newItem = this.GetItem(newRow, valueColumnName);
                        if (newItem == null)
                            newRow.ItemArray.Add(new DataItem() { ColumnName = valueColumnName, Value = item.Value });
                        else
                        {
                            // Numeric types are recognised by a substring of the type name. A
                            // repeated key and column pair is summed for numeric types, an empty
                            // value adding nothing; for any other type the last value wins.
                            if (vc.DataType != null && (vc.DataType.IndexOf("int", StringComparison.OrdinalIgnoreCase) > -1 || vc.DataType.IndexOf("float", StringComparison.OrdinalIgnoreCase) > -1
                                || vc.DataType.IndexOf("double", StringComparison.OrdinalIgnoreCase) > -1 || vc.DataType.IndexOf("number", StringComparison.OrdinalIgnoreCase) > -1
                                || vc.DataType.IndexOf("decimal", StringComparison.OrdinalIgnoreCase) > -1 || vc.DataType.IndexOf("long", StringComparison.OrdinalIgnoreCase) > -1
                                 || vc.DataType.IndexOf("short", StringComparison.OrdinalIgnoreCase) > -1)
                                )
                                newItem.Value = Sum(newItem.Value, item.Value);
                            else
                                newItem.Value = item.Value;
                        }
                    }
                }
            }

            ntable.Columns = columns.ToArray();
            ntable.Rows = rows.ToArray();
            data.Tables.RemoveAt(0);
            data.Tables.Insert(0, ntable);
            // The base Run returns the data unchanged.
            return base.Run(logic, data);
        }
    }
}
