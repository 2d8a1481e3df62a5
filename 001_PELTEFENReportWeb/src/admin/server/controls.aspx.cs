using System;

namespace PELTEFEN.Report.Web.admin.server
{
    public class controls : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
