/*
 * Pivots the first table of a report, whose first column holds timestamps and second a value, into
 * one row per time of day and one column per calendar day. Each source row is parsed, grouped
 * under its time text and placed in its day column, with repeats summed. Columns and rows are then
 * sorted and gaps filled with empty strings. The new table keeps the old one's metadata and
 * replaces it at index 0.
 */
namespace PELTEFEN.Report.Bll.DataLogic
{
    using PELTEFEN.Report.Model;
    using System;
    using System.Collections.Generic;

    // 将项转换为列
    public class DataToDayColumnHourRow : BaseLogic
    {
        public override ReportData Run(ReportDataParam.LogicConfig logic, ReportData data)
        {
            var table = data.Tables[0];
            var dateColumn = table.Columns[0];
            var dataColumn = table.Columns[1];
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
            // The time-of-day text becomes the row key; with the default format, readings at 08:00
            // on two different days land in one "08:00" row under two day columns.
            string format = logic.XFormat ?? "HH:mm";
            foreach (var row in table.Rows)
            {
                DataItem dateItem = this.GetItem(row, dateColumn.Name);
                if (dateItem == null) continue;

                DateTime datetime = DateTime.Parse(dateItem.Value);
                string day = datetime.ToString("yyyy-MM-dd");
                string hour = datetime.ToString(format);
                // Day columns are keyed by the yyyy-MM-dd text, so each day gets one column
                // whatever the order of the source rows; a new column takes the value column's
                // type and description.
                var column = columns.Find(c => c.Name == day);
                var cell = this.GetItem(row, dataColumn.Name);
                if (column == null)
                {
                    columns.Add(new DataColumn() { Name = day, OldName = dataColumn.Name, DataType = dataColumn.DataType, Description = dataColumn.Description });
                }

                // Time rows are found by matching the first column's name against the time text,
                // so each distinct time text yields one row.
                var hourRow = GetRow(rows, new Dictionary<string, string>() { { dateColumn.Name, hour } });
                if (hourRow != null)
                {
                    var dayCell = GetItem(hourRow, day);
                    if (dayCell != null)
                    {
                        // Repeated day and hour pairs are summed as doubles, so cell values
                        // must be numeric or empty.
                        dayCell.Value = Sum(dayCell.Value, cell.Value);
                    }
                    else
                    {
                        hourRow.ItemArray.Add(new DataItem() { ColumnName = day, Value = cell.Value });
                    }
                }
                else
                {
                    rows.Add(new DataRow()
                    {
                        ItemArray = new List<DataItem>() {
                            new DataItem() { ColumnName = dateColumn.Name, Value = hour },
                            new DataItem() { ColumnName = day, Value = cell.Value }
                        }
                    });
                }
            }

            // Both sorts compare text: yyyy-MM-dd day names and zero-padded HH:mm times order
            // chronologically, while a custom XFormat may not.
            columns.Sort((c1, c2) => c1.Name.CompareTo(c2.Name));
            rows.Sort((r1, r2) =>
            {
                DataItem d1 = this.GetItem(r1, dateColumn.Name);
                DataItem d2 = this.GetItem(r2, dateColumn.Name);
                if (d1.Value == null)
                    return -1;
                else
                    return d1.Value.CompareTo(d2.Value);
            });

            // The original date column is reused as the first column, typed as the time text it
            // now holds.
            dateColumn.DataType = "System.String";
            columns.Insert(0, dateColumn);

            // Gives every row a cell for every column, using an empty string where a day had no
            // reading at that time.
            foreach (var row in rows)
            {
                foreach (var col in columns)
                {
                    var cell = this.GetItem(row, col.Name);
                    if (cell == null)
                    {
                        row.ItemArray.Add(new DataItem() { ColumnName = col.Name, Value = "" });
                    }
                }
            }

            ntable.Columns = columns.ToArray();
            ntable.Rows = rows.ToArray();
            // The pivoted table takes the first table's place; any other tables are left
            // untouched.
            data.Tables.RemoveAt(0);
            data.Tables.Insert(0, ntable);
            return data;
        }
    }
}
