/*
 * Exercises the production handler over HTTP through Site, which posts form fields and reads each
 * JSON answer. Each test adds frameworks and productions, then checks that search pages and
 * filters them, that update and setStatus take effect, and that an empty or duplicate code is
 * refused. AddFramework and AddProduction are also called by ScreenTests to create records. Names
 * and codes go through Site.Unique, so rows left in the shared database by earlier tests do not
 * change the counts asserted here.
 */
using System.Linq;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class ProductionTests
    {
        /// <summary>
        /// The add call's Data is not used as the id. Instead the whole list is fetched and the row
        /// with this DisplayName is picked, so the name must be unique or Single throws.
        /// </summary>
        internal static int AddFramework(Site site, string name)
        {
            site.Data("admin/server/framework.aspx?cmd=add", "Id", "0", "DisplayName", name);
            var all = Site.Items(site.Data("server/framework.aspx?cmd=getall"));
            return (int)Site.At(all.Single(f => (string)Site.At(f, "DisplayName") == name), "Id");
        }

        internal static int AddProduction(Site site, string code, string name, int framework)
        {
            // The add handler's Data is cast straight to int and used as the new production's id.
            // The framework id is sent as text, like every other form field.
            return (int)site.Data("server/production.aspx?cmd=add", "code", code, "name", name, "framework", framework.ToString());
        }

        [Fact]
        public void ProductionsAreAddedSearchedUpdatedAndClosed()
        {
            var site = Site.SignedIn();
            var framework = AddFramework(site, Site.Unique("框架"));
            var name = Site.Unique("产品");
            var first = AddProduction(site, Site.Unique("a"), name + "一", framework);
            var code = Site.Unique("b");
            var second = AddProduction(site, code, name + "二", framework);

            // Both names start with name, so DataCount is 2, but count=1 limits Data to a single
            // row.
            var found = site.Data("server/production.aspx?cmd=search&page=1&count=1&name=" + name);
            Assert.Equal(2, Site.At(found, "DataCount"));
            Assert.Single(Site.Items(found, "Data"));
            // status=1 lists open productions; the newly added one must be among them.
            var open = site.Data("server/production.aspx?cmd=search&page=1&count=1000&status=1");
            Assert.Contains(Site.Items(open, "Data"), p => (int)Site.At(p, "Id") == second);

            // The unchanged code is sent again with the new name, and update answers 1.
            Assert.Equal(1, site.Data("server/production.aspx?cmd=update", "id", second.ToString(), "code", code, "name", name + "三", "framework", framework.ToString()));
            // Setting status 0 closes the first production, so the status=0 search below must list
            // it.
            Assert.Equal(1, site.Data("server/production.aspx?cmd=setStatus", "id", first.ToString(), "status", "0"));
            var closed = site.Data("server/production.aspx?cmd=search&page=1&count=1000&status=0");
            Assert.Contains(Site.Items(closed, "Data"), p => (int)Site.At(p, "Id") == first);
            // Only the renamed second production has a name ending in 三, so it is the first row.
            var renamed = site.Data("server/production.aspx?cmd=search&page=1&count=10&name=" + name + "三");
            Assert.Equal(second, Site.At(renamed, "Data", 0, "Id"));
        }

        [Fact]
        public void EmptyOrDuplicateCodeIsRefused()
        {
            var site = Site.SignedIn();
            var code = Site.Unique("c");
            AddProduction(site, code, "产品", 1);
            // Json is used rather than Data because Data asserts Code 0, and a refusal answers
            // Code 1000.
            var empty = site.Json("server/production.aspx?cmd=add", "code", "", "name", "产品", "framework", "1");
            Assert.Equal(1000, empty["Code"]);
            Assert.Equal("业务编号不可为空", empty["Message"]);
            // The code was accepted once just above, so this second add with it is the duplicate.
            var duplicate = site.Json("server/production.aspx?cmd=add", "code", code, "name", "产品", "framework", "1");
            Assert.Equal(1000, duplicate["Code"]);
            Assert.Equal("当前业务编号:" + code + " 已存在。", duplicate["Message"]);
        }

        [Fact]
        public void SearchByNameWithStatusAndTheLastPartialPage()
        {
            var site = Site.SignedIn();
            var name = Site.Unique("搜");
            var open = AddProduction(site, Site.Unique("o"), name, 1);
            // This production has a different unique name, so it must not be counted in the name
            // searches.
            AddProduction(site, Site.Unique("c"), Site.Unique("别"), 1);
            for (var i = 0; i < 2; i++)
            {
                AddProduction(site, Site.Unique("p"), name, 1);
            }

            // The three productions added with name are all still open, so status=1 with name
            // gives 3.
            var found = site.Data("server/production.aspx?cmd=search&page=1&count=100&status=1&name=" + name);
            Assert.Equal(3, Site.At(found, "DataCount"));
            // Three matches at two per page give a PageCount of 2.
            Assert.Equal(2, Site.At(site.Data("server/production.aspx?cmd=search&page=1&count=2&name=" + name), "PageCount"));
            var last = site.Data("server/production.aspx?cmd=search&page=2&count=2&name=" + name);
            // Page 2 holds the one row left after the first two.
            Assert.Single(Site.Items(last, "Data"));
        }
    }
}
