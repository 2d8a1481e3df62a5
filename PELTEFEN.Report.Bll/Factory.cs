/*
 * Creates the business-layer app classes. Every method returns a newly constructed instance, so
 * callers never share an app object; the classes here that need shared data, such as sessions and
 * pages, keep it in the static cache instead. Other app classes also call these methods to reach
 * each other.
 */
namespace PELTEFEN.Report.Bll
{
    public static class Factory
    {
        public static ProductionApp CreateProductionApp()
        {
            return new ProductionApp();
        }

        public static MenuApp CreateMenuApp()
        {
            return new MenuApp();
        }

        /// <summary>
        /// 创建PageApp实例
        /// </summary>
        /// <returns>PageApp实例</returns>
        public static PageApp CreatePageApp()
        {
            return new PageApp();
        }

        public static ToolbarControlApp CreateToolbarControlApp()
        {
            return new ToolbarControlApp();
        }

        public static ReportTemplateApp CreateReportTemplateApp()
        {
            return new ReportTemplateApp();
        }

        public static ReportControlApp CreateReportControlApp()
        {
            return new ReportControlApp();
        }

        /// <summary>
        /// 创建报表应用实例
        /// </summary>
        /// <returns>报表应用</returns>
        public static ReportApp CreateReportApp()
        {
            return new ReportApp();
        }

        /// <summary>
        /// 创建数据服务器应用实例
        /// </summary>
        /// <returns></returns>
        public static DataServerApp CreateDataServerApp()
        {
            return new DataServerApp();
        }

        /// <summary>
        /// 创建数据源应用实例
        /// </summary>
        /// <returns></returns>
        public static DataSourceApp CreateDataSourceApp()
        {
            return new DataSourceApp();
        }

        public static ReportDataApp CreateReportDataApp()
        {
            return new ReportDataApp();
        }

        public static UserApp CreateUserApp()
        {
            return new UserApp();
        }

        public static LoginApp CreateLoginApp()
        {
            return new LoginApp();
        }

        /// <summary>
        /// The method name differs from the class it builds, ReportFrameworkApp.
        /// </summary>
        public static ReportFrameworkApp CreateFrameworkApp()
        {
            return new ReportFrameworkApp();
        }

        public static ControlApp CreateControlApp()
        {
            return new ControlApp();
        }
    }
}
