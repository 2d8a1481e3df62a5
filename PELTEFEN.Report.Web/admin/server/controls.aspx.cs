/*
 * JSON endpoint that returns every control to a signed-in caller, wrapped in a ServerContent
 * envelope and sent as plain text.
 */
using System;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.admin.server
{
    public class controls : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";
            ServerContent content = new ServerContent();
            try
            {
                LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
                if (user == null)
                {
                    // Code -1 means there is no signed-in user; no message goes with it.
                    content.Code = -1;
                }
                else
                {
                    content.Data = Factory.CreateControlApp().GetAll();
                }
            }
            catch (Exception ex)
            {
                content.Message = ex.Message;
                // Any exception, including one from GetAll, comes back as code 1000 with its
                // message.
                content.Code = 1000;
            }
            Response.Write(content.ToJson());
        }
    }
}
