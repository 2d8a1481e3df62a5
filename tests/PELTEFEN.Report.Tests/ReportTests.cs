/*
 * Saves report pages through the admin handler and reads report data through the report handler
 * against the MySQL and Npgsql servers that AdminTests.AddDataServer registers. SavePage builds
 * the page JSON. SourceOf reads back the id of the data source that was created, and GetData asks
 * for that source's rows with a condition and optional logic. The tests check page read-back,
 * placeholder substitution, column mappings, export as an Excel download, pivoting, and the
 * messages for unknown or unsupported servers.
 */
using System.Linq;
using System.Net;
using System.Web;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// A page with a toolbar textbox and one report whose table control reads sql from the data server label.
        /// </summary>
        internal static int SavePage(Site site, string label, string sql, string controlConfig = "")
        {
            var template = (int)site.Data("admin/server/template.aspx?cmd=save", "name", Site.Unique("模板"), "content", "<h3>销售</h3>");
            var page = "{\"DisplayName\":\"销售页\",\"ToolbarControls\":[{\"ControlName\":\"textbox\",\"DisplayName\":\"area\",\"DefaultValue\":\"N\",\"Seq\":1,"
                + "\"DataServerLabel\":\"" + label + "\",\"DataSource\":{\"RequestParam\":\"select distinct area from sales\"}}],"
                + "\"Reports\":[{\"DisplayName\":\"销售\",\"TemplateId\":" + template + ",\"Controls\":[{\"ControlName\":\"table\",\"ControlIndex\":0,"
                + "\"ControlConfig\":\"" + HttpUtility.JavaScriptStringEncode(controlConfig) + "\",\"DataServerLabel\":\"" + label + "\",\"DataSource\":{\"RequestParam\":\""
                + HttpUtility.JavaScriptStringEncode(sql) + "\",\"Mappings\":[{\"Name\":\"amount\",\"DisplayName\":\"金额\"}]}}]}]}";
            return (int)site.Data("admin/server/page.aspx?cmd=save", "page", page);
        }

        /// <summary>
        /// getdata as the report page sends it: the param JSON encoded once more than the form does.
        /// </summary>
        internal static object GetData(Site site, string label, int source, string condition, string logic = "null", string cmd = "getdata")
        {
            var param = "{\"DataServerLabel\":\"" + label + "\",\"DataSourceId\":" + source + ",\"Condition\":" + condition + ",\"Logic\":" + logic + "}";
            return site.Data("server/report.aspx?cmd=" + cmd, "param", HttpUtility.UrlEncode(param));
        }

        internal static int SourceOf(Site site, int page)
        {
            // SavePage does not return the data source id, so it is read from the first control of
            // the first report.
            return (int)Site.At(site.Data("server/report.aspx?cmd=getpage&id=" + page), "Reports", 0, "Controls", 0, "DataSourceId");
        }

        [Fact]
        public void PageIsSavedAndReadWithItsServersAndSources()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("ds");
            AdminTests.AddDataServer(site, label);
            var id = SavePage(site, label, "select * from sales");

            var page = site.Data("admin/server/page.aspx?cmd=get&id=" + id);
            Assert.Equal("销售页", Site.At(page, "DisplayName"));
            Assert.Equal(label, Site.At(page, "ToolbarControls", 0, "DataServer", "Label"));
            Assert.Equal("select distinct area from sales", Site.At(page, "ToolbarControls", 0, "DataSource", "RequestParam"));
            Assert.Equal("<h3>销售</h3>", Site.At(page, "Reports", 0, "Template", "Content"));
            Assert.Equal(label, Site.At(page, "Reports", 0, "Controls", 0, "DataServer", "Label"));
            Assert.Equal("金额", Site.At(page, "Reports", 0, "Controls", 0, "DataSource", "Mappings", 0, "DisplayName"));
        }

        [Fact]
        public void ReportDataComesFromAMysqlDataServerAndExports()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("ds");
            AdminTests.AddDataServer(site, label);
            // #area# is filled from the Condition key area. The toolbar textbox defaults to N.
            var page = SavePage(site, label, "select area, year, amount from sales where area='#area#' order by year");
            Assert.Equal("table", Site.At(site.Data("server/report.aspx?cmd=getpage&id=" + page), "Reports", 0, "Controls", 0, "ControlName"));
            var source = SourceOf(site, page);

            var data = GetData(site, label, source, "{\"area\":\"N\"}");
            // Only amount has a mapping, so it alone shows its display name.
            Assert.Equal(new object[] { "area", "year", "金额" }, Site.Items(data, "Tables", 0, "Columns").Select(c => Site.At(c, "DisplayName")));
            // The year sits at index 1 of each row's ItemArray, and order by year puts 2020 first.
            Assert.Equal(new object[] { "2020", "2021" }, Site.Items(data, "Tables", 0, "Rows").Select(r => Site.At(r, "ItemArray", 1, "Value")));
            // An apostrophe in the condition value must give no error Message and simply match no
            // rows.
            var apostrophe = GetData(site, label, source, "{\"area\":\"O'Hara\"}");
            Assert.Null(Site.At(apostrophe, "Message"));
            Assert.Empty(Site.Items(apostrophe, "Tables", 0, "Rows"));

            // Export takes the same param as dataPar, here without Logic, plus a title.
            var param = "{\"DataServerLabel\":\"" + label + "\",\"DataSourceId\":" + source + ",\"Condition\":{\"area\":\"S\"}}";
            var export = site.Send("server/report.aspx?cmd=export", "dataPar", HttpUtility.UrlEncode(param), "title", "销售");
            // The download is an HTML table served with the Excel media type and an .xls file
            // name.
            Assert.Equal("application/vnd.ms-excel", export.Content.Headers.ContentType.MediaType);
            Assert.Contains(".xls", export.Content.Headers.GetValues("Content-Disposition").Single());
            var html = export.Content.ReadAsStringAsync().Result;
            Assert.Contains("<td class=\"th\">金额</td>", html);
            Assert.Contains("<td>S</td><td>2020</td><td>7</td>", html);
        }

        [Fact]
        public void UnknownDataServerLabelGivesItsMessage()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("ds");
            AdminTests.AddDataServer(site, label);
            var source = SourceOf(site, SavePage(site, label, "select 1"));
            // The source exists, so the only fault is the label, which the message names.
            Assert.Equal("获取数据服务器配置失败:nosuch", Site.At(GetData(site, "nosuch", source, "{}"), "Message"));
        }

        [Fact]
        public void NpgsqlDataServerGivesPivotedData()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("pg");
            // Type 3 is the Npgsql server type, as the data server screen test shows. It connects
            // on PgPort with the postgres user and password.
            AdminTests.AddDataServer(site, label, "3", Site.PgPort, "postgres", "postgres");
            var source = SourceOf(site, SavePage(site, label, "select area, year, amount from sales where year >= #year# order by area, year"));

            // RowToColumn keeps area as the key and turns each year into a column holding amount,
            // so the columns become area, 2020 and 2021.
            var data = GetData(site, label, source, "{\"year\":\"2020\"}", "[{\"name\":\"RowToColumn\",\"keys\":[\"area\"],\"toColumn\":\"year\",\"subColumns\":[\"amount\"]}]");

            Assert.Null(Site.At(data, "Message"));
            Assert.Equal(new object[] { "area", "2020", "2021" }, Site.Items(data, "Tables", 0, "Columns").Select(c => Site.At(c, "Name")));
            var rows = Site.Items(data, "Tables", 0, "Rows").Select(r => string.Join(",", Site.Items(r, "ItemArray").Select(i => Site.At(i, "Value"))));
            // N has amounts for both years, while S's row shows only its 2020 amount.
            Assert.Equal(new[] { "N,5,9", "S,7" }, rows);
        }

        [Fact]
        public void WebServiceAndCgiServersAreRefused()
        {
            var site = Site.SignedIn();
            foreach (var type in new[] { "WebService", "Cgi" })
            {
                var label = Site.Unique("ws");
                // Cgi is type 5 and WebService is type 4. Each gets its own page, and the message
                // names the type.
                AdminTests.AddDataServer(site, label, type == "Cgi" ? "5" : "4");
                var source = SourceOf(site, SavePage(site, label, "select 1"));
                Assert.Equal("暂不支持的服务方式:" + type, Site.At(GetData(site, label, source, "{}"), "Message"));
            }
        }
    }
}
