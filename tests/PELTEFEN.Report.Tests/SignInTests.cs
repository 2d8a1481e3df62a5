/*
 * Signs in and out through login.aspx and checks the session cookie, the redirects, and that
 * handlers answer Code -1 without a session.
 */
using System.Net;
using Xunit;

namespace PELTEFEN.Report.Tests
{
    public class SignInTests
    {
        [Fact]
        public void RightPasswordSignsInAndSignOutEndsTheSession()
        {
            var site = new Site();
            // A right password answers with a script redirect to default.aspx and sets
            // jmsessionid. Handlers then answer Code 0.
            var page = site.Text("login.aspx", "txtuser", "admin", "txtpwd", "admin123");
            Assert.Contains("window.location.href='default.aspx'", page);
            Assert.NotNull(site.Cookie("jmsessionid"));
            Assert.Equal(0, site.Json("server/framework.aspx?cmd=getall")["Code"]);

            // After logout the same handler answers -1.
            site.Text("login.aspx?cmd=logout");
            Assert.Equal(-1, site.Json("server/framework.aspx?cmd=getall")["Code"]);
        }

        [Fact]
        public void WrongPasswordRedirectsWithMessage()
        {
            var site = new Site();
            var response = site.Send("login.aspx", "txtuser", "admin", "txtpwd", "wrong");
            // A wrong password answers 302, carrying msg and the user name back to the form, and
            // sets no session cookie.
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Contains("msg=", response.Headers.Location.ToString());
            Assert.Contains("txtuser=admin", response.Headers.Location.ToString());
            Assert.Null(site.Cookie("jmsessionid"));
        }

        [Fact]
        public void BlankFieldSignsNobodyInAndHandlersRefuse()
        {
            var site = new Site();
            // A blank password returns the login form again. Each listed handler then refuses with
            // Code -1.
            Assert.Contains("txtpwd", site.Text("login.aspx", "txtuser", "admin", "txtpwd", ""));
            Assert.Null(site.Cookie("jmsessionid"));
            foreach (var handler in new[] { "server/production.aspx?cmd=search", "server/report.aspx?cmd=getpage", "admin/server/dataserver.aspx?cmd=search", "admin/server/menu.aspx?cmd=getmenu" })
            {
                Assert.Equal(-1, site.Json(handler)["Code"]);
            }
        }

        [Fact]
        public void DefaultSendsToTheProductionList()
        {
            var response = Site.SignedIn().Send("default.aspx");
            // A signed-in request to default.aspx redirects to the production list.
            Assert.Equal("/production/list.aspx", response.Headers.Location.OriginalString);
        }
    }
}
