/*
 * Plain-text JSON endpoint for products. cmd is read only from the query string and picks Search,
 * Add, Update or SetStatus, and the write methods read their fields from the posted form. Results
 * go out as Data in a ServerContent envelope: code -1 means no user, and code 1000 carries the
 * exception text for any failure. The user is passed to the write methods, but they do not read
 * it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Serialization;

namespace PELTEFEN.Report.Web.server
{
    public class production : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ServerContent content = new ServerContent();
            try
            {
                LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
                if (user == null)
                {
                    content.Code = -1;
                    content.Message = "登陆失效";
                }
                else
                {
                    string cmd = Request.QueryString["cmd"];
                    switch (cmd)
                    {
                        case "search":
                            content.Data = Search();
                            break;
                        case "add":
                            content.Data = Add(user);
                            break;
                        case "update":
                            content.Data = Update(user);
                            break;
                        case "setStatus":
                            content.Data = SetStatus(user);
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
            var search = new Dictionary<string, string>();
            // page 1 and count 10 apply when the query leaves them blank. For example,
            // ?cmd=search&count=20 asks for page 1 with 20 rows.
            int page = 1;
            int count = 10;
            if (!string.IsNullOrWhiteSpace(Request.QueryString["page"]))
            {
                page = int.Parse(Request.QueryString["page"]);
            }
            if (!string.IsNullOrWhiteSpace(Request.QueryString["count"]))
            {
                count = int.Parse(Request.QueryString["count"]);
            }
            // Filters are added only when non-blank, and status is passed on as the text the
            // client sent.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["name"]))
            {
                search.Add("name", HttpUtility.UrlDecode(Request.QueryString["name"]));
            }
            if (!string.IsNullOrWhiteSpace(Request.QueryString["status"]))
            {
                search.Add("status", HttpUtility.UrlDecode(Request.QueryString["status"]));
            }

            return Factory.CreateProductionApp().Search(page, count, search);
        }

        int Add(LoginUserInfo user)
        {
            Production model = new Production();
            model.Code = Request.Form["code"];
            model.DisplayName = Request.Form["name"];
            model.ReportFrameworkId = int.Parse(Request.Form["framework"]);
            // Every new product starts Open, because Add reads no status from the form.
            model.Status = Production.ProductionStatus.Open;
            return Factory.CreateProductionApp().Insert(model);
        }

        int Update(LoginUserInfo user)
        {
            // Update sets no Status, so the model it passes on leaves Status at its default;
            // status changes go through SetStatus.
            Production model = new Production();
            model.Id = int.Parse(Request.Form["id"]);
            model.Code = Request.Form["code"];
            model.DisplayName = Request.Form["name"];
            model.ReportFrameworkId = int.Parse(Request.Form["framework"]);
            return Factory.CreateProductionApp().Update(model);
        }

        int SetStatus(LoginUserInfo user)
        {
            int id = int.Parse(Request.Form["id"]);
            // status is the enum's integer and is cast to ProductionStatus with no range check.
            Production.ProductionStatus status = (Production.ProductionStatus)int.Parse(Request.Form["status"]);
            return Factory.CreateProductionApp().SetStatus(id, status);
        }
        #endregion
    }
}
