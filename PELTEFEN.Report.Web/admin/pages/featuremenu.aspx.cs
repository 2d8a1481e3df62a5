/*
 * Loads up to one hundred products whose status is Open into the productions field, which the page
 * markup renders.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DoNet.Common.Data;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
namespace PELTEFEN.Report.Web.admin.pages
{
    public class featuremenu : System.Web.UI.Page
    {
        /// <summary>
        /// Stays null until Page_Load fills it from the search result.
        /// </summary>
        protected List<Production> productions;
        protected void Page_Load(object sender, EventArgs e)
        {
            ProductionApp productionApp = Factory.CreateProductionApp();
            int page = 0;
            int count = 100;
            // The status filter is the enum's integer written as text, because the search
            // dictionary holds only strings.
            PageData<Production> result = productionApp.Search(page, count, new Dictionary<string, string>() { { "status", ((int)Production.ProductionStatus.Open).ToString() } });

            productions = result.Data;

        }

    }
}
