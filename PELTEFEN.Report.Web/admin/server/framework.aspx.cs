/*
 * Plain-text JSON endpoint for report frameworks. It checks for a signed-in user, then cmd selects
 * Search, Save or Delete. The result, or the exception text with code 1000, goes out in a
 * ServerContent envelope.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.admin.server
{
    public class framework : System.Web.UI.Page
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
                    content.Code = -1;
                    content.Message = "登陆已失效";
                }
                else
                {
                    string cmd = Request["cmd"];
                    switch (cmd)
                    {

                        case "search":
                            content.Data = Search();
                            break;
                        case "add":
                        case "update":
                            content.Data = Save();
                            break;
                        case "delete":
                            content.Data = Delete();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                content.Code = 1000;
                content.Message = ex.Message;
            }

            Response.Write(content.ToJson());
        }

        object Search()
        {
            // Search reads no paging or filter values and returns every framework.
            return Factory.CreateFrameworkApp().GetAll();
        }

        int Save()
        {
            int result = 0;
            ReportFramework model = new ReportFramework();
            // This endpoint reads capitalized keys (Id, DisplayName). Convert.ToInt32 turns a
            // missing Id into 0, so a post without Id takes the insert branch. A non-numeric Id
            // still throws.
            model.Id = Convert.ToInt32(Request["Id"]);
            model.DisplayName = Request["DisplayName"];

            if (model.Id > 0)
            {
                result = Factory.CreateFrameworkApp().Update(model);
            }
            else
            {
                result = Factory.CreateFrameworkApp().Insert(model);
            }

            return result;
        }

        int Delete()
        {
            // A missing Id becomes 0 and is passed to Delete as it stands.
            int id = Convert.ToInt32(Request["Id"]);
            return Factory.CreateFrameworkApp().Delete(id);
        }
    }

}
