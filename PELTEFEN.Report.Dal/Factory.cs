/*
 * Hands out DAL objects: each Create method returns a new instance of its class, with no caching.
 * The DAL classes keep no per-instance state, so a fresh object per call behaves the same as a
 * shared one.
 */
namespace PELTEFEN.Report.Dal
{
    public static class Factory
    {
        public static ProductionDal CreateProductionDal()
        {
            return new ProductionDal();
        }
        public static ReportTemplateDal CreateReportTemplateDal()
        {
            return new ReportTemplateDal();
        }

        public static MenuDal CreateMenuDal()
        {
            return new MenuDal();
        }
        public static PageDal CreatePageDal()
        {
            return new PageDal();
        }

        public static ReportDal CreateReportDal()
        {
            return new ReportDal();
        }

        public static ToolbarControlDal CreateToolbarControlDal()
        {
            return new ToolbarControlDal();
        }

        public static ReportControlDal CreateReportControlDal()
        {
            return new ReportControlDal();
        }
        public static DataServerDal CreateDataServerDal()
        {
            return new DataServerDal();
        }

        public static DataSourceDal CreateDataSourceDal()
        {
            return new DataSourceDal();
        }

        /// <summary>
        /// ReportDataDal is the only one here that reaches a report data server; the rest use the
        /// configuration database.
        /// </summary>
        public static ReportDataDal CreateReportDataDal()
        {
            return new ReportDataDal();
        }

        public static UserDal CreateUserDal()
        {
            return new UserDal();
        }

        /// <summary>
        /// Named CreateFrameworkDal, but it returns a ReportFrameworkDal.
        /// </summary>
        public static ReportFrameworkDal CreateFrameworkDal()
        {
            return new ReportFrameworkDal();
        }
        public static ControlDal CreateControlDal()
        {
            return new ControlDal();
        }
    }
}
