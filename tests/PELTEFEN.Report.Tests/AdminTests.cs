/*
 * Tests the admin server pages for frameworks, data servers, templates and menus against a
 * signed-in site. Each test creates its own records under names from Site.Unique, then reads them
 * back through the page's search or getmenu command before checking updates, deletes and refused
 * input. Form fields are passed to site.Data and site.Json as alternating name and value
 * arguments. site.Data's result is cast to an int (a new id or a changed-row count), while
 * site.Json gives a dictionary whose Code and Message carry the refusal.
 */
using System.Linq;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// Adds a data server with id 0 and returns its new id. The port defaults to Site.DbPort,
        /// and the password is the user name.
        /// </summary>
        internal static int AddDataServer(Site site, string label, string type = "0", string port = null, string database = "reportdata", string user = "report")
        {
            return (int)site.Data("admin/server/dataserver.aspx?cmd=add", "id", "0", "name", "数据" + label, "label", label, "servertype", type,
                "host", "127.0.0.1", "port", port ?? Site.DbPort, "user", user, "password", user, "database", database, "otherattr", "");
        }

        [Fact]
        public void FrameworksAreAddedSearchedUpdatedAndDeleted()
        {
            var site = Site.SignedIn();
            var name = Site.Unique("框架");
            var id = ProductionTests.AddFramework(site, name);
            // Update and delete are each expected to answer 1, the count of rows they changed.
            Assert.Equal(1, site.Data("admin/server/framework.aspx?cmd=update", "Id", id.ToString(), "DisplayName", name + "改"));
            var all = Site.Items(site.Data("admin/server/framework.aspx?cmd=search"));
            Assert.Equal(name + "改", Site.At(all.Single(f => (int)Site.At(f, "Id") == id), "DisplayName"));
            Assert.Equal(1, site.Data("admin/server/framework.aspx?cmd=delete", "Id", id.ToString()));
            // After the delete, the unpaged search must no longer list the id.
            Assert.DoesNotContain(Site.Items(site.Data("admin/server/framework.aspx?cmd=search")), f => (int)Site.At(f, "Id") == id);
        }

        [Fact]
        public void DataServersAreAddedSearchedUpdatedAndDeleted()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("ds");
            // Type "3" gives the server a type that the search at 721 can filter on.
            var id = AddDataServer(site, label, "3");
            var byLabel = site.Data("admin/server/dataserver.aspx?cmd=search&page=1&count=10&label=" + label);
            Assert.Equal(id, Site.At(byLabel, "Data", 0, "Id"));
            // count=1000 makes the page wide enough to hold the new server among any other type-3
            // servers already stored.
            var byType = site.Data("admin/server/dataserver.aspx?cmd=search&page=1&count=1000&servertype=3");
            Assert.Contains(Site.Items(byType, "Data"), s => (int)Site.At(s, "Id") == id);
            // Every returned row must have ServerType 3, which shows the servertype filter is
            // applied and not just matched by chance.
            Assert.DoesNotContain(Site.Items(byType, "Data"), s => (int)Site.At(s, "ServerType") != 3);

            Assert.Equal(1, site.Data("admin/server/dataserver.aspx?cmd=update", "id", id.ToString(), "name", "新名", "label", label, "servertype", "3",
                "host", "localhost", "port", "5432", "user", "u", "password", "p", "database", "d", "otherattr", ""));
            Assert.Equal("localhost", Site.At(site.Data("admin/server/dataserver.aspx?cmd=search&page=1&count=10&label=" + label), "Data", 0, "Host"));
            Assert.Equal(1, site.Data("admin/server/dataserver.aspx?cmd=delete", "id", id.ToString()));
            // After the delete, a search by the still-unique label finds nothing, so DataCount is
            // 0.
            Assert.Equal(0, Site.At(site.Data("admin/server/dataserver.aspx?cmd=search&page=1&count=10&label=" + label), "DataCount"));
        }

        [Fact]
        public void BlankOrDuplicateLabelIsRefused()
        {
            var site = Site.SignedIn();
            var label = Site.Unique("ds");
            AddDataServer(site, label);
            // A second add with the same label is refused with Code 1000 and a message naming the
            // label.
            var duplicate = site.Json("admin/server/dataserver.aspx?cmd=add", "id", "0", "name", "n", "label", label, "servertype", "0", "port", "1");
            Assert.Equal(1000, duplicate["Code"]);
            Assert.Equal("label:" + label + " 已存在", duplicate["Message"]);
            // A label of only a space is refused as blank.
            var blank = site.Json("admin/server/dataserver.aspx?cmd=add", "id", "0", "name", "n", "label", " ", "servertype", "0", "port", "1");
            Assert.Equal("Label不能为空", blank["Message"]);
        }

        [Fact]
        public void TemplatesAreSavedSearchedUpdatedAndDeleted()
        {
            var site = Site.SignedIn();
            var name = Site.Unique("模板");
            // A save without an id adds the template and returns its id. The save at 752, given
            // that id, updates it and answers 1.
            var id = (int)site.Data("admin/server/template.aspx?cmd=save", "name", name, "content", "<h3>销售</h3>");
            Assert.Equal("<h3>销售</h3>", Site.At(site.Data("admin/server/template.aspx?cmd=search&page=1&count=10&name=" + name), "Data", 0, "Content"));
            Assert.Equal(1, site.Data("admin/server/template.aspx?cmd=save", "id", id.ToString(), "name", name, "content", "<p>新</p>"));
            Assert.Equal("<p>新</p>", Site.At(site.Data("admin/server/template.aspx?cmd=search&page=1&count=10&name=" + name), "Data", 0, "Content"));
            Assert.Equal(1, site.Data("admin/server/template.aspx?cmd=delete", "id", id.ToString()));
            Assert.Equal(0, Site.At(site.Data("admin/server/template.aspx?cmd=search&page=1&count=10&name=" + name), "DataCount"));
        }

        /// <summary>
        /// relegation 1 lists a framework's menus and 0 a production's, as the calls at 776 and 778
        /// pair them.
        /// </summary>
        internal static object[] Menus(Site site, int relegation, int id)
        {
            return Site.Items(site.Data("admin/server/menu.aspx?cmd=getmenu&t=" + relegation + "&id=" + id));
        }

        /// <summary>
        /// id 0 makes the save add a new menu. parent 0 and pageId 0 leave it top-level and not
        /// tied to a page.
        /// </summary>
        internal static void AddMenu(Site site, string name, int relegation, int relegationId, int pageId = 0, int parent = 0)
        {
            site.Data("admin/server/menu.aspx?cmd=save", "id", "0", "name", name, "parent", parent.ToString(), "pageid", pageId.ToString(),
                "Relegation", relegation.ToString(), "RelegationId", relegationId.ToString());
        }

        [Fact]
        public void MenusAreSavedReadAndMoved()
        {
            var site = Site.SignedIn();
            var framework = ProductionTests.AddFramework(site, Site.Unique("框架"));
            var production = ProductionTests.AddProduction(site, Site.Unique("m"), "产品", framework);
            var page = (int)site.Data("admin/server/page.aspx?cmd=save", "page", "{\"DisplayName\":\"页面名\"}");
            AddMenu(site, "框架菜单", 1, framework);
            AddMenu(site, "第二", 1, framework, page);
            AddMenu(site, "业务菜单", 0, production);

            var menus = Menus(site, 1, framework);
            // The second menu is listed as "页面名" rather than "第二", so a menu tied to a page shows
            // the page's DisplayName.
            Assert.Equal(new[] { "框架菜单", "页面名" }, menus.Select(m => Site.At(m, "DisplayName")));
            Assert.Equal("业务菜单", Site.At(Menus(site, 0, production).Single(), "DisplayName"));

            var first = (int)Site.At(menus[0], "Id");
            var second = (int)Site.At(menus[1], "Id");
            // Gives second Seq 1 under first, and first Seq 2 at the top. The list that follows is
            // expected to be ordered by Seq rather than nested, so second comes before its own
            // parent.
            site.Data("admin/server/menu.aspx?cmd=move", "menus", "[{\"Id\":" + first + ",\"Seq\":2,\"ParentId\":0},{\"Id\":" + second + ",\"Seq\":1,\"ParentId\":" + first + "}]");
            menus = Menus(site, 1, framework);
            Assert.Equal(second, Site.At(menus[0], "Id"));
            Assert.Equal(first, Site.At(menus[0], "ParentId"));

            // Renames first without sending Relegation fields. It stays in the framework's list,
            // at index 1 behind second.
            site.Data("admin/server/menu.aspx?cmd=save", "id", first.ToString(), "name", "改名", "parent", "0", "pageid", "0");
            Assert.Equal("改名", Site.At(Menus(site, 1, framework)[1], "DisplayName"));
            var blank = site.Json("admin/server/menu.aspx?cmd=save", "id", "0", "name", "", "parent", "0", "pageid", "0", "Relegation", "1", "RelegationId", "1");
            Assert.Equal("菜单名不可为空", blank["Message"]);
        }
    }
}
