/*
 * Builds ReportData on in-memory DataSets and checks how column display names come from mappings
 * and how the data renders as CSV and HTML. DataLogicTests.Data builds the typed tables.
 */
using System;
using System.Linq;
using PELTEFEN.Report.Model;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class ReportDataTests
    {
        /// <summary>
        /// Each mapping string is split at '=' into Name and DisplayName. The DataSet gets one
        /// table with the given column.
        /// </summary>
        private static ReportData WithMappings(string column, params string[] mappings)
        {
            var ds = new System.Data.DataSet();
            ds.Tables.Add().Columns.Add(column);
            return new ReportData(ds, mappings.Select(m => new DataSourceMapping { Name = m.Split('=')[0], DisplayName = m.Split('=')[1] }));
        }

        [Fact]
        public void ColumnMappingsMatchTheWholeNameOrEachPart()
        {
            // The first case expects the userid mapping to win over the mapping for the part user.
            // The second expects mapped parts to be joined with '_'. The third expects an unmapped
            // part to be kept as it is.
            Assert.Equal("用户编号", WithMappings("user_id", "user=用户", "userid=用户编号").Tables[0].Columns[0].DisplayName);
            Assert.Equal("用户_编号", WithMappings("user_id", "user=用户", "id=编号").Tables[0].Columns[0].DisplayName);
            Assert.Equal("用户_name", WithMappings("user_name", "user=用户").Tables[0].Columns[0].DisplayName);
        }

        [Fact]
        public void CsvQuotesFieldsWithCommasOrNewlinesAndBlanksEmptyCells()
        {
            var data = DataLogicTests.Data(new[] { "name", "note", "at" }, new[] { typeof(string), typeof(string), typeof(DateTime) },
                new object[] { "a,\"b\"", null, new DateTime(2024, 1, 31, 8, 5, 9) }, new object[] { "x\ny", "", DBNull.Value });

            // The field with a comma is quoted and its quotes doubled. Null, empty and DBNull
            // cells become one space. The date reads as yyyy-MM-dd HH:mm:ss, and the text ends
            // with two extra line breaks.
            Assert.Equal("name,note,at\r\n\"a,\"\"b\"\"\", ,2024-01-31 08:05:09\r\n\"x\ny\", , \r\n\r\n\r\n", data.ToCSV());
        }

        [Fact]
        public void HtmlEncodesNamesAndValues()
        {
            var data = DataLogicTests.Data(new[] { "<b>" }, new[] { typeof(string) }, new object[] { "<i>&" });
            data.Message = "near '<'";

            // The column name, the cell value and Message are HTML-encoded, the apostrophe as
            // &#39;.
            Assert.EndsWith("<table><tr><td class=\"th\">&lt;b&gt;</td></tr><tbody><tr><td>&lt;i&gt;&amp;</td></tr></tbody></table>near &#39;&lt;&#39;", data.ToHtml());
        }
    }
}
