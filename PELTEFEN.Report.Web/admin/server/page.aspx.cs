/*
 * Plain-text JSON endpoint that loads and saves page configurations. cmd=get returns a PageConfig
 * in which each toolbar control and report control has its data server and data source objects
 * looked up from the stored label and id. cmd=save stores a PageConfig posted as JSON and returns
 * the service's int result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Serialization;

namespace PELTEFEN.Report.Web.admin.server
{
    public class page : System.Web.UI.Page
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
                        case "get":
                            content.Data = GetPage();
                            break;
                        case "save":
                            content.Data = Save();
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

        PageConfig GetPage()
        {
            int id = int.Parse(Request["id"]);

            // When GetPageConfig gives null, the lookups are skipped and null becomes the
            // envelope's Data.
            var result = Factory.CreatePageApp().GetPageConfig(id);
            if (result != null)
            {
                DataServerApp dataServerApp = Factory.CreateDataServerApp();
                DataSourceApp dataSourceApp = Factory.CreateDataSourceApp();
                // A null ToolbarControls list is skipped. Reports and each report's Controls are
                // iterated with no null check, so a null there throws and the reply carries code
                // 1000.
                if (result.ToolbarControls != null)
                {
                    foreach (var tc in result.ToolbarControls)
                    {
                        // Data servers are found by label and data sources by id, and each control
                        // makes its own two lookups.
                        tc.DataServer = dataServerApp.GetByLabel(tc.DataServerLabel);
                        tc.DataSource = dataSourceApp.GetById(tc.DataSourceId);
                    }
                }

                foreach (var r in result.Reports)
                {
                    foreach (var rc in r.Controls)
                    {
                        rc.DataServer = dataServerApp.GetByLabel(rc.DataServerLabel);
                        rc.DataSource = dataSourceApp.GetById(rc.DataSourceId);
                    }
                }
            }

            return result;
        }

        int Save()
        {
            // The page value holds the whole configuration as JSON.
            var page = JSon.JsonToModel<PageConfig>(Request["page"]);

            return Factory.CreatePageApp().Save(page);
        }
    }
}
