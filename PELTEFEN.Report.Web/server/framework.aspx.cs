/*
 * Plain-text JSON endpoint that returns every report framework to a signed-in caller when cmd is
 * getall. Any other cmd returns the envelope with no Data set.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.server
{
    public class framework : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ServerContent content = new ServerContent();
            try
            {
                Response.ContentType = "text/plain";
                LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
                if (user == null)
                {
                    // Code -1 means there is no signed-in user; no message goes with it.
                    content.Code = -1;
                }
                else
                {
                    string cmd = Request["cmd"];
                    switch (cmd)
                    {
                        case "getall":
                            content.Data = GetAllFrameworks();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                content.Message = ex.Message;
                content.Code = 1000;

            }
            Response.Write(content.ToJson());
        }

        object GetAllFrameworks()
        {
            return Factory.CreateFrameworkApp().GetAll();
        }
    }
}
