/*
 * Product list page. It sends anyone not signed in to login; otherwise it serializes all products
 * into appsJson for the markup, using an empty JSON array when the service returns null.
 */
using System;
using System.Web;
using System.Web.UI;
using DoNet.Common.Serialization;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.production
{
    public class list : System.Web.UI.Page
    {

        protected LoginUserInfo currentUser;
        protected string appsJson = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            currentUser = Factory.CreateLoginApp().GetLoginUser("");
            if (currentUser == null)
            {
                Response.Redirect("~/login.aspx");
                return;
            }
            var list = Factory.CreateProductionApp().GetAll();
            appsJson = list != null ? JSon.ModelToJson(list) : "[]";
        }
    }
}
