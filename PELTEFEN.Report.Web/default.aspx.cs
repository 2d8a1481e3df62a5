/*
 * Site root that only redirects the browser to the product list page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PELTEFEN.Report.Web
{
    public class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("~/production/list.aspx");

        }
    }
}
