/*
 * Requests the rendered pages as a browser would and checks their markup. The checks cover the
 * production list, the menus on a report page and its refusal for a closed production, the
 * redirect and session-expired message for a signed-out user, the option lists, the admin screen
 * headings and the list of controls. Records are made through ProductionTests and AdminTests, with
 * unique names.
 */
using System.Linq;
using System.Net;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void ProductionListShowsTheProductions()
        {
            var site = Site.SignedIn();
            var name = Site.Unique("列表");
            var id = ProductionTests.AddProduction(site, Site.Unique("l"), name, 1);
            var html = site.Text("production/list.aspx");
            // The list page embeds the productions as JSON, with DisplayName directly before Id.
            Assert.Contains("\"DisplayName\":\"" + name + "\",\"Id\":" + id, html);
            Assert.Contains("login.aspx?cmd=logout", html);
        }

        [Fact]
        public void ReportPageShowsTheMenusAndRefusesAClosedProduction()
        {
            var site = Site.SignedIn();
            var framework = ProductionTests.AddFramework(site, Site.Unique("框架"));
            var production = ProductionTests.AddProduction(site, Site.Unique("r"), "产品", framework);
            // A page saved with only a DisplayName is enough to appear as a menu entry.
            var page = (int)site.Data("admin/server/page.aspx?cmd=save", "page", "{\"DisplayName\":\"日报\"}");
            AdminTests.AddMenu(site, "框架目录", 1, framework);
            // One menu hangs under the framework and one under the production, pointing at the
            // page.
            AdminTests.AddMenu(site, "业务页", 0, production, page);

            var html = site.Text("report/page.aspx?app=" + production);
            Assert.Contains(">框架目录&nbsp;", html);
            // The page menu carries its id in data-page and its DisplayName in title.
            Assert.Contains("data-page=\"" + page + "\" class=\"page\" title=\"日报\"", html);

            // After the production is closed, the same URL must answer in utf-8 with the closed
            // message and no menu.
            site.Data("server/production.aspx?cmd=setStatus", "id", production.ToString(), "status", "0");
            var closed = site.Send("report/page.aspx?app=" + production);
            Assert.Equal("utf-8", closed.Content.Headers.ContentType.CharSet);
            html = closed.Content.ReadAsStringAsync().Result;
            Assert.Contains("当前业务已关闭", html);
            Assert.DoesNotContain("menu", html);
        }

        [Fact]
        public void AdminIndexSendsSignedOutUsersToSignIn()
        {
            // A new Site has no session, and it does not follow redirects, so Location shows the
            // sign-in redirect.
            Assert.Contains("/login.aspx?url=", new Site().Send("admin/index.aspx").Headers.Location.OriginalString);
            var html = Site.SignedIn().Text("admin/index.aspx");
            // The links are checked under their names as they stand, including manger.
            foreach (var screen in new[] { "production/manger", "pages/framework", "pages/frameworkmenu", "pages/featuremenu", "pages/dataserver", "pages/template", "pages/editpage" })
            {
                Assert.Contains("href=\"" + screen + ".aspx\"", html);
            }
            Assert.Contains("href=\"../login.aspx?cmd=logout\"", html);
        }

        [Fact]
        public void MasterTellsASignedOutUserTheSessionExpired()
        {
            // This signed-out request answers with a page body, not a redirect. The body holds the
            // expiry message and a link to sign in, but not the screen's own heading.
            var response = new Site().Send("admin/pages/framework.aspx");
            Assert.Equal("utf-8", response.Content.Headers.ContentType.CharSet);
            var html = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("登陆已失效，请重新登陆。", html);
            Assert.Contains("login.aspx?url=", html);
            Assert.DoesNotContain("<h2>框架</h2>", html);
        }

        [Fact]
        public void FeatureMenuOffersTheOpenProductions()
        {
            var site = Site.SignedIn();
            var open = Site.Unique("开");
            var closed = Site.Unique("关");
            ProductionTests.AddProduction(site, Site.Unique("f"), open, 1);
            var id = ProductionTests.AddProduction(site, Site.Unique("f"), closed, 1);
            // The second production is closed, so its name must appear nowhere on the screen,
            // while the open one is an option.
            site.Data("server/production.aspx?cmd=setStatus", "id", id.ToString(), "status", "0");
            var html = site.Text("admin/pages/featuremenu.aspx");
            Assert.Contains(">" + open + "</option>", html);
            Assert.DoesNotContain(closed, html);
        }

        [Fact]
        public void DataServerScreenOffersTheServerTypes()
        {
            var html = Site.SignedIn().Text("admin/pages/dataserver.aspx");
            // The option values are the type codes that the report tests send to
            // AdminTests.AddDataServer.
            Assert.Contains("<option value=\"3\">Npgsql</option>", html);
            Assert.Contains("<option value=\"5\">Cgi</option>", html);
        }

        [Theory]
        [InlineData("admin/pages/framework.aspx", "<h2>框架</h2>")]
        [InlineData("admin/pages/frameworkmenu.aspx", "<h2>框架菜单</h2>")]
        [InlineData("admin/pages/template.aspx", "<h2>模板</h2>")]
        [InlineData("admin/pages/editpage.aspx", "<h2>页面</h2>")]
        [InlineData("admin/production/manger.aspx", "<h2>业务</h2>")]
        public void AdminScreenOpens(string path, string heading)
        {
            // Each case opens one admin screen signed in and expects 200 with that screen's
            // heading.
            var response = Site.SignedIn().Send(path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains(heading, response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ControlsListsWhatTheReportPageDraws()
        {
            var controls = Site.Items(Site.SignedIn().Data("admin/server/controls.aspx"));
            Assert.Equal(new object[] { "textbox", "select", "table" }, controls.Select(c => Site.At(c, "Name")));
            // Without a session the handler answers Code -1 instead of the list.
            Assert.Equal(-1, new Site().Json("admin/server/controls.aspx")["Code"]);
        }
    }
}
