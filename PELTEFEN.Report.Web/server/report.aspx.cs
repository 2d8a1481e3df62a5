/*
 * Plain-text JSON endpoint for viewing reports. For a signed-in user, cmd picks getpage (a page
 * configuration by id), getdata (report data for a JSON parameter) or export (the same data sent
 * as an .xls download). This handler has no try/catch, so an exception is not turned into a
 * code-1000 envelope.
 */
using System;
using System.Web;
using System.Web.UI;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Web;
using DoNet.Common.Serialization;

namespace PELTEFEN.Report.Web.server
{
    public class report : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";
            ServerContent content = new ServerContent();
            LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
            if (user == null)
            {
                content.Code = -1;
                content.Message = "未登陆或登陆失效";
            }
            else
            {
                string cmd = Request["cmd"];
                switch (cmd)
                {
                    case "getpage":
                        content.Data = GetPageConfig(Context);
                        break;
                    case "getdata":
                        content.Data = GetData(Context);
                        break;
                    case "export":
                        content.Data = ExportData(Context);
                        break;
                }
            }
            Response.Write(content.ToJson());
        }

        PageConfig GetPageConfig(HttpContext context)
        {
            int id = int.Parse(Request["id"]);

            return Factory.CreatePageApp().GetPageConfig(id);
        }

        ReportData GetData(HttpContext context)
        {
            // param arrives as URL-encoded JSON and is decoded before it is deserialized.
            var s = HttpUtility.UrlDecode(Request["param"]);
            var param = JSon.JsonToModel<ReportDataParam>(s);


            return Factory.CreateReportDataApp().GetData(param);
        }

        int ExportData(HttpContext context)
        {
            var s = HttpUtility.UrlDecode(Request["dataPar"]);
            var dataPar = JSon.JsonToModel<ReportDataParam>(s);

            var reportData = Factory.CreateReportDataApp().GetData(dataPar);
            string html = reportData.ToHtml();
            // The file name is the title parameter, or a fixed default, with .xls added; the file
            // content is the report data rendered as HTML.
            string fileName = (Request["title"] ?? "导出数据") + ".xls";
            WebHelper.DownContent(fileName, html);

            // Data is a fixed 1 once the content has been handed to DownContent.
            return 1;
        }
    }
}
