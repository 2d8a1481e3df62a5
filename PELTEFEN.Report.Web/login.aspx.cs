/*
 * Sign-in page. A logout command calls Logout and returns to this page. A post that has both a
 * user name and a password tries to sign in, and on failure redirects back here with a message and
 * the user name. On success the browser goes to the url query value if it is on the same host, and
 * otherwise to default.aspx.
 */
using System;
using System.Web.UI;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using System.Web;

namespace PELTEFEN.Report.Web
{
    public class login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            LoginApp app = Factory.CreateLoginApp();
            string cmd = Request.QueryString["cmd"];
            if (cmd == "logout")
            {
                Factory.CreateLoginApp().Logout("");
                // Redirect writes a script instead of sending an HTTP redirect, so the page markup
                // still renders after it.
                Redirect("login.aspx");
                return;
            }

            string user = Request.Form["txtuser"];
            string pwd = Request.Form["txtpwd"];
            LoginUserInfo userInfo = null;
            // Only a post with both fields non-blank tries to sign in; a plain GET falls through
            // and renders the form.
            if (!string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(pwd))
            {
                try
                {
                    userInfo = app.Login(user, pwd);
                    //登陆失败
                    if (userInfo == null)
                    {
                        // Passing endResponse false stops Response.Redirect from raising a thread
                        // abort, which the catch below would otherwise treat as a login error.
                        Response.Redirect("~/login.aspx?msg=" + HttpUtility.UrlEncode("登录失败") + "&txtuser=" + HttpUtility.UrlEncode(user), false);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    //登录失败也要回到登录页面，并提示错误信息
                    Response.Redirect("~/login.aspx?msg=" + HttpUtility.UrlEncode(ex.Message) + "&txtuser=" + HttpUtility.UrlEncode(user), false);
                    return;
                }

            }

            //登陆成功
            if (userInfo != null)
            {
                string url = Request.QueryString["url"];
                if (!string.IsNullOrWhiteSpace(url))
                {
                    url = HttpUtility.UrlDecode(url);
                    var uri = new Uri(Request.Url, url);
                    if (uri.Host != Request.Url.Host)
                    {
                        Redirect("default.aspx");
                        return;
                    }
                    Redirect(url);
                    return;
                }
                Redirect("default.aspx");
                return;
            }
        }

        void Redirect(string url)
        {
            // JavaScriptStringEncode escapes quotes and other special characters so the url can
            // sit inside the single-quoted script string.
            Response.Write("<script>window.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
        }
    }
}
