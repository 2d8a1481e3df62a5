/*
 * Report viewer page for one product, chosen by the app query value. After checking sign-in and
 * that the product is not closed, it loads the menus for the product and its framework.
 * CreateMenuHtml builds nested list HTML from those menus, and the page exposes that HTML, plus
 * the product as JSON, to the markup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Text;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Serialization;

namespace PELTEFEN.Report.Web.report
{
    public class page : System.Web.UI.Page
    {
        protected string currentProduction;
        protected LoginUserInfo currentUser;
        protected string menuHtml = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            currentUser = Factory.CreateLoginApp().GetLoginUser("");
            if (currentUser == null)
            {
                Response.Redirect("~/login.aspx");
                return;
            }

            int productionId = 0;
            string productionIdString = Request.QueryString["app"];
            // A missing or non-numeric app value sends the user back to the product list.
            if (string.IsNullOrWhiteSpace(productionIdString) || !int.TryParse(productionIdString, out productionId))
            {

                Response.Redirect("~/production/list.aspx");
                return;
            }


            Production production = Bll.Factory.CreateProductionApp().GetById(productionId);
            if (production.Status == Production.ProductionStatus.Close)
            {
                // A closed product writes a notice and stops. The markup still renders, with
                // menuHtml left empty and currentProduction left null.
                Response.Write("当前业务已关闭，请<a href=\"../production/list.aspx\">选择其它业务。</a>");
                return;
            }


            var menus = Factory.CreateMenuApp().GetProductionAndFrameworkMenus(production.Id, production.ReportFrameworkId);

            StringBuilder html = new StringBuilder();
            CreateMenuHtml(html, menus);
            menuHtml = html.ToString();
            currentProduction = JSon.ModelToJson(production);




        }

        /// <summary>
        /// Builds the menu tree from a flat list by matching each entry's ParentId to a node's Id.
        /// The first call uses a blank Menu as the root, so it gathers the entries whose ParentId
        /// is 0. Example: A(Id 1, Parent 0) and B(Id 2, Parent 1, Page 9). The root emits no tag,
        /// and A keeps deep 1. A has a child, so it becomes a menu li holding a ul. B has none, so
        /// it becomes a page link with data-page 9 and deep 2.
        /// </summary>
        void CreateMenuHtml(StringBuilder html, List<Menu> menus, Menu parent = null, int deep = 1)
        {
            if (menus == null || menus.Count == 0)
                return;

            if (parent == null)
            {
                parent = new Menu();
            }

            if (parent.Children == null)
            {
                // Children is filled once and stored on the Menu object. A node whose Children is
                // already non-null is used as it is.
                parent.Children = new List<Menu>();

                foreach (var menu in menus)
                {
                    if (menu.ParentId == parent.Id)
                        parent.Children.Add(menu);
                }
            }

            if (parent.Children.Count > 0)
            {
                // An Id above 0 separates a real entry from the blank root, which wraps nothing
                // and passes deep through unchanged.
                if (parent.Id > 0)
                {
                    html.AppendFormat("<li class=\"menu\"><a href=\"{0}\" class=\"menu\" data-deep=\"{2}\">{1}<div class=\"mark\"></div></a>", "#", parent.DisplayName, deep);
                    html.Append("<ul>");
                    foreach (var menu in parent.Children)
                    {
                        CreateMenuHtml(html, menus, menu, deep + 1);
                    }
                    html.Append(" </ul></li>");
                }
                else
                {
                    foreach (var menu in parent.Children)
                    {
                        CreateMenuHtml(html, menus, menu, deep);
                    }
                }


            }
            else
            {
                html.Append("<li class=\"page\">");
                // href is always '#', and the page id travels in data-page; the name fills both
                // the title and the link text.
                html.AppendFormat("<a href=\"{0}\" data-page=\"{1}\" class=\"page\" title=\"{2}\" data-deep=\"{3}\" data-home=\"0\">{2}&nbsp;&nbsp;</a>", "#", parent.PageId, parent.DisplayName, deep);
                html.Append("</li>");
            }


        }
    }
}
