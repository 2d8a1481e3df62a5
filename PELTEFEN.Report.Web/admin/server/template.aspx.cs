/*
 * Plain-text JSON endpoint for report templates. It checks for a signed-in user, then cmd picks
 * Search, Save or Delete. Results, or the exception text with code 1000, go out in a ServerContent
 * envelope; code -1 means no user.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Serialization;
using DoNet.Common.Cache;
using DoNet.Common.Data;

namespace PELTEFEN.Report.Web.admin.server
{
    public class template : System.Web.UI.Page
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
                }
                else
                {
                    string cmd = Request["cmd"];
                    switch (cmd)
                    {
                        case "search":
                            content.Data = Search();
                            break;
                        case "save":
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
                content.Message = ex.Message;
                content.Code = 1000;
            }

            Response.Write(content.ToJson());
        }

        #region method
        object Search()
        {
            // page and count are read only from the query string, while name may come from the
            // query or the form. A missing page or count throws.
            int page = int.Parse(Request.QueryString["page"]);
            int count = int.Parse(Request.QueryString["count"]);
            string name = HttpUtility.UrlDecode(Request["name"]);
            Dictionary<string, string> search = new Dictionary<string, string>();
            // name is added every time, even when it is null or empty, so the template service
            // always receives the key.
            search.Add("name", name);
            return Factory.CreateReportTemplateApp().Search(page, count, search);
        }

        int Save()
        {
            string id = Request["id"];
            // A blank id means a new template. For example, an absent id inserts and id=5 updates
            // template 5.
            if (string.IsNullOrWhiteSpace(id))
            {
                ReportTemplate model = new ReportTemplate();
                model.Content = Request["content"];
                model.DisplayName = Request["name"];
                return Factory.CreateReportTemplateApp().Insert(model);
            }
            else
            {
                ReportTemplate model = new ReportTemplate();
                model.Id = int.Parse(id);
                model.Content = Request["content"];
                model.DisplayName = Request["name"];
                return Factory.CreateReportTemplateApp().Update(model);
            }


        }

        int Delete()
        {
            // id is read only from the posted form, so an id in the query string is ignored and
            // parsing null throws.
            int id = int.Parse(Request.Form["id"]);
            return Factory.CreateReportTemplateApp().Delete(id);
        }
        #endregion

    }
}
