/*
 * Plain-text JSON endpoint for managing data-server records. Page_Load checks for a signed-in user
 * and then dispatches on cmd to Search, Save or Delete. Whatever that method returns becomes the
 * Data of a ServerContent envelope. Code -1 with a message means no user. Code 1000 carries the
 * text of any exception thrown while parsing or saving. An unknown or absent cmd writes an
 * envelope with nothing set.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Web.admin.server
{
    public class dataserver : System.Web.UI.Page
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
                    // The Request indexer checks the query string, form, cookies and server
                    // variables in that order, so cmd may come from either a GET or a POST.
                    string cmd = Request["cmd"];
                    switch (cmd)
                    {
                        case "search":
                            content.Data = Search();
                            break;
                        case "add":
                        // Add and update share Save, which chooses between insert and update from
                        // the posted id.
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
            // A missing or non-numeric page or count makes int.Parse throw, and the caller sees
            // code 1000.
            int page = int.Parse(Request["page"]);
            int count = int.Parse(Request["count"]);
            // The text filters pass through UrlDecode, and blank ones are left out of the
            // dictionary so they apply no filter.
            string name = HttpUtility.UrlDecode(Request["name"]);
            string label = HttpUtility.UrlDecode(Request["label"]);
            string host = HttpUtility.UrlDecode(Request["host"]);
            string serverType = Request["servertype"];

            Dictionary<string, string> search = new Dictionary<string, string>();
            if (!string.IsNullOrWhiteSpace(name)) search.Add("name", name);
            if (!string.IsNullOrWhiteSpace(label)) search.Add("label", label);
            if (!string.IsNullOrWhiteSpace(host)) search.Add("host", host);
            if (!string.IsNullOrWhiteSpace(serverType)) search.Add("servertype", serverType);

            return Factory.CreateDataServerApp().Search(page, count, search);

        }

        int Save()
        {
            DataServer server = new DataServer();
            // Every numeric field must parse, or the whole save fails with code 1000.
            server.Id = int.Parse(Request["id"]);
            server.Host = Request["host"];
            server.Port = int.Parse(Request["port"]);
            server.DisplayName = Request["name"];
            server.DataBase = Request["database"];
            server.Label = Request["label"];
            server.OtherAttr = Request["otherattr"];
            server.Password = Request["password"];
            server.User = Request["user"];
            // The servertype integer is cast straight to the enum with no range check.
            server.ServerType = (DataServer.DataServerType)int.Parse(Request["servertype"]);

            // An id of 0 or less means a new record. For example, id=0 goes to Insert and id=7
            // goes to Update.
            if (server.Id > 0)
            {
                return Factory.CreateDataServerApp().Update(server);
            }
            else
            {

                return Factory.CreateDataServerApp().Insert(server);
            }

        }

        int Delete()
        {
            int id = int.Parse(Request["id"]);
            // The service's int result is returned unchanged and becomes the envelope's Data.
            return Factory.CreateDataServerApp().DeleteById(id);
        }
    }
}
