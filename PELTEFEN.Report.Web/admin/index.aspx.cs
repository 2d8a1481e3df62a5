/*
 * Admin entry page that only checks for a signed-in user. With none, it sends the browser to the
 * site-root sign-in page and passes this page's absolute address, so sign-in can return here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.admin
{
    public class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            LoginUserInfo user = PELTEFEN.Report.Bll.Factory.CreateLoginApp().GetLoginUser("");
            if (user == null)
            {
                //这里方向访问的是父目录下的login.aspx而不是管理系统目录下的login.aspx
                Response.Redirect("~/login.aspx?url=" + HttpUtility.UrlEncode(Request.Url.Scheme + "://" + Request.Url.Authority + "/admin/index.aspx"));
            }
            

        }
    }
}
