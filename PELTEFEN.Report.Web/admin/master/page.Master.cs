using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.admin.master
{
    public partial class page : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
            if (user == null)
            {
                Response.Charset = "utf-8";
                Response.Write("登陆已失效，请重新登陆。");
                // The screen is not drawn; the browser goes on to sign in, as admin.js sends it.
                Response.Write("<script>location.href = '" + ResolveUrl("~/login.aspx") + "?url=' + encodeURIComponent(location.href);</script>");
                Response.End();
            }
        }
    }
}
