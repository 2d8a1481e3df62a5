/*
 * Code-behind for an admin page; its load handler runs no code.
 */
using System;
namespace PELTEFEN.Report.Web.admin.pages
{
    public class template : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}
