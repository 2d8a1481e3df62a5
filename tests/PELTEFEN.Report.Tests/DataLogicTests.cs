using System.Collections.Generic;
using System.Linq;
using PELTEFEN.Report.Bll.DataLogic;
using PELTEFEN.Report.Model;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class DataLogicTests
    {
        /// <summary>
        /// A report's rows as the data server gives them, read through ReportData.
        /// </summary>
        internal static ReportData Data(string[] names, System.Type[] types, params object[][] rows)
        {
            var dt = new System.Data.DataTable("Table");
            for (var i = 0; i < names.Length; i++)
            {
                dt.Columns.Add(names[i], types[i]);
            }
            foreach (var row in rows)
            {
                dt.Rows.Add(row);
            }
            var ds = new System.Data.DataSet();
            ds.Tables.Add(dt);
            return new ReportData(ds);
        }

        internal static string[][] Cells(ReportData data)
        {
            var table = data.Tables[0];
            return table.Rows.Select(r => table.Columns.Select(c => r[c.Name] == null ? null : r[c.Name].Value).ToArray()).ToArray();
        }

        private static ReportDataParam.LogicConfig Pivot(string toColumn, params string[] subColumns)
        {
            return new ReportDataParam.LogicConfig { Name = "RowToColumn", Keys = new List<string> { "area" }, ToColumn = toColumn, SubColumns = subColumns.ToList() };
        }

        [Fact]
        public void RowToColumnPivotsAReportsRows()
        {
            var data = Data(new[] { "area", "year", "sales" }, new[] { typeof(string), typeof(int), typeof(int) },
                new object[] { "N", 2020, 5 }, new object[] { "S", 2020, 7 }, new object[] { "N", 2021, 9 });

            var result = new RowToColumn().Run(Pivot("year", "sales"), data);

            Assert.Equal(new[] { "area", "2020", "2021" }, result.Tables[0].Columns.Select(c => c.Name));
            Assert.Equal(new[] { new[] { "N", "5", "9" }, new[] { "S", "7", null } }, Cells(result));
        }
    }
}
