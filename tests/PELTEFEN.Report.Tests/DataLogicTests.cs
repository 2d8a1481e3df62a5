/*
 * Tests the report data logic steps on tables built in memory. Each test wraps a DataSet in
 * ReportData, runs RowToColumn, DataToDayColumnHourRow or a Factory chain, and compares the
 * result's column names and cell values as strings. A cell absent from a result row reads as null,
 * which keeps it apart from a cell filled with "".
 */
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
            // The table is named "Table", and each row's values must follow the order of names and
            // types.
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
            // Gives each row's cell values in column order; a row with no cell under a column
            // yields null there.
            return table.Rows.Select(r => table.Columns.Select(c => r[c.Name] == null ? null : r[c.Name].Value).ToArray()).ToArray();
        }

        private static ReportDataParam.LogicConfig Pivot(string toColumn, params string[] subColumns)
        {
            // Every pivot here keys on the area column, so each distinct area becomes one result
            // row.
            return new ReportDataParam.LogicConfig { Name = "RowToColumn", Keys = new List<string> { "area" }, ToColumn = toColumn, SubColumns = subColumns.ToList() };
        }

        [Fact]
        public void RowToColumnPivotsAReportsRows()
        {
            var data = Data(new[] { "area", "year", "sales" }, new[] { typeof(string), typeof(int), typeof(int) },
                new object[] { "N", 2020, 5 }, new object[] { "S", 2020, 7 }, new object[] { "N", 2021, 9 });

            var result = new RowToColumn().Run(Pivot("year", "sales"), data);

            Assert.Equal(new[] { "area", "2020", "2021" }, result.Tables[0].Columns.Select(c => c.Name));
            // The year values become columns in the order met, 2020 then 2021. S has no 2021 row,
            // so that cell is absent and reads as null.
            Assert.Equal(new[] { new[] { "N", "5", "9" }, new[] { "S", "7", null } }, Cells(result));
        }

        [Fact]
        public void RowToColumnNamesEachOfSeveralValueColumns()
        {
            var data = Data(new[] { "area", "year", "sales", "cost" }, new[] { typeof(string), typeof(int), typeof(int), typeof(int) },
                new object[] { "N", 2020, 5, 1 }, new object[] { "N", 2021, 9, 2 });

            var result = new RowToColumn().Run(Pivot("year", "sales", "cost"), data);

            // With more than one value column, each new column is named year/column, for example
            // "2020/sales".
            Assert.Equal(new[] { "area", "2020/sales", "2020/cost", "2021/sales", "2021/cost" }, result.Tables[0].Columns.Select(c => c.Name));
            Assert.Equal(new[] { new[] { "N", "5", "1", "9", "2" } }, Cells(result));
        }

        [Fact]
        public void RowToColumnSumsNumericCellsAndKeepsTheLastOfOthers()
        {
            var data = Data(new[] { "area", "year", "sales", "note" }, new[] { typeof(string), typeof(int), typeof(decimal), typeof(string) },
                new object[] { "N", 2020, 5.5m, "a" }, new object[] { "N", 2020, null, "b" }, new object[] { "N", 2020, 2m, "b" });

            var sales = new RowToColumn().Run(Pivot("year", "sales"), data);
            // The three N/2020 rows collapse into one. sales sums to 7.5 (5.5 + 2, the null adding
            // nothing), and the row carries "a", the note from the first of those rows.
            Assert.Equal(new[] { new[] { "N", "a", "7.5" } }, Cells(sales));

            var notes = new RowToColumn().Run(Pivot("year", "note"), Data(new[] { "area", "year", "note" }, new[] { typeof(string), typeof(int), typeof(string) },
                new object[] { "N", 2020, "a" }, new object[] { "N", 2020, "b" }));
            // note is text, so the two N/2020 values aren't summed and the later "b" is kept.
            Assert.Equal(new[] { new[] { "N", "b" } }, Cells(notes));
        }

        [Fact]
        public void RowToColumnReturnsTheDataUnchangedOnABadConfig()
        {
            var data = Data(new[] { "area", "year" }, new[] { typeof(string), typeof(int) }, new object[] { "N", 2020 });
            var table = data.Tables[0];

            // Keys is empty, so the step must hand back the very same table object rather than a
            // copy.
            var result = new RowToColumn().Run(new ReportDataParam.LogicConfig { Name = "RowToColumn", Keys = new List<string>(), ToColumn = "year", SubColumns = new List<string> { "area" } }, data);

            Assert.Same(table, result.Tables[0]);
        }

        private static ReportData Readings(params object[][] rows)
        {
            return Data(new[] { "at", "value" }, new[] { typeof(System.DateTime), typeof(int) }, rows);
        }

        [Fact]
        public void DayColumnsShareTheHourRow()
        {
            var data = Readings(new object[] { new System.DateTime(2020, 1, 1, 8, 0, 0), 1 }, new object[] { new System.DateTime(2020, 1, 2, 8, 0, 0), 2 });

            // An empty LogicConfig is enough. Each date becomes a yyyy-MM-dd column and each time
            // an HH:mm row, while the first column keeps the name "at".
            var result = new DataToDayColumnHourRow().Run(new ReportDataParam.LogicConfig(), data);

            Assert.Equal(new[] { "at", "2020-01-01", "2020-01-02" }, result.Tables[0].Columns.Select(c => c.Name));
            Assert.Equal(new[] { new[] { "08:00", "1", "2" } }, Cells(result));
        }

        [Fact]
        public void DayColumnHourRowSumsSortsByHourAndFillsMissingCells()
        {
            var data = Readings(new object[] { new System.DateTime(2020, 1, 2, 9, 0, 0), 4 }, new object[] { new System.DateTime(2020, 1, 1, 8, 0, 0), 1 },
                new object[] { new System.DateTime(2020, 1, 1, 8, 0, 0), 2 }, new object[] { new System.DateTime(2020, 1, 1, 8, 0, 0), null });

            var result = new DataToDayColumnHourRow().Run(new ReportDataParam.LogicConfig(), data);

            Assert.Equal(new[] { "at", "2020-01-01", "2020-01-02" }, result.Tables[0].Columns.Select(c => c.Name));
            // 08:00 on the 1st sums 1 + 2 with the null adding nothing, giving 3. Rows are sorted
            // by hour even though the 09:00 reading came first, and cells with no reading hold ""
            // rather than being absent.
            Assert.Equal(new[] { new[] { "08:00", "3", "" }, new[] { "09:00", "", "4" } }, Cells(result));
        }

        [Fact]
        public void FactoryRunsTheChainInOrderAndSkipsAnEmptyName()
        {
            var data = Data(new[] { "area", "year", "sales" }, new[] { typeof(string), typeof(int), typeof(int) },
                new object[] { "N", 2020, 5 }, new object[] { "S", 2020, 7 }, new object[] { "N", 2021, 9 });
            // Pivots the first step's output: rows keyed by its "2020" column, areas turned into
            // columns, and its "2021" column as the values.
            var second = new ReportDataParam.LogicConfig { Name = "RowToColumn", Keys = new List<string> { "2020" }, ToColumn = "area", SubColumns = new List<string> { "2021" } };

            // The blank-named middle step is skipped. The rows N [5, 9] and S [7, null] then pivot
            // to key 5 with N=9, and key 7 with no 2021 value under S.
            var result = Factory.Run(new[] { Pivot("year", "sales"), new ReportDataParam.LogicConfig { Name = " " }, second }, data);

            Assert.Equal(new[] { "2020", "N", "S" }, result.Tables[0].Columns.Select(c => c.Name));
            Assert.Equal(new[] { new[] { "5", "9", null }, new[] { "7", null, null } }, Cells(result));
        }
    }
}
