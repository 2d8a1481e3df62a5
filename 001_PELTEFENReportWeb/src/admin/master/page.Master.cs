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
                Response.Write("登陆已失效，请重新登陆。");
            }
        }
    }
}
