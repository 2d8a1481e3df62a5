/*
 * Business layer for report pages. Single pages are cached by Id under a shared lock, so
 * concurrent misses load a page once; Update and Delete drop that entry so the next read reloads
 * it. GetPageConfig builds a full page with its toolbar controls, reports, report controls and
 * templates. Save writes a page tree back: it inserts the page if it is new, then replaces the
 * toolbar controls and each report's controls, along with their data sources.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using DoNet.Common.Cache;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;
    using PELTEFEN.Report.Common;

    public class PageApp
    {
        private static object synObj = new object();
        private const string PageCacheKey = "PELTEFEN.Report.Bll.PageApp.page.";

        /// <summary>
        /// 根据页面标识获取页面
        /// </summary>
        /// <param name="pageId">页面标识</param>
        /// <returns>页面</returns>
        public PageConfig GetById(int pageId)
        {
            try
            {
                string pagekey = PageCacheKey + pageId;
                var page = Cache.Get(pagekey) as PageConfig;
                // Double-checked locking: the first read avoids the lock on a hit, and the second
                // read inside the lock stops threads that waited from loading the same page again.
                if (page == null)
                {
                    lock (synObj)
                    {
                        page = Cache.Get(pagekey) as PageConfig;
                        if (page == null)
                        {
                            page = Dal.Factory.CreatePageDal().GetById(pageId);
                            // Whatever the data layer returned is cached with the configured
                            // lifetime under the prefix plus the Id, so page 12 is stored under
                            // the prefix followed by 12.
                            Cache.Insert(pagekey, page, Config.ConfigCacheTimeSpan);
                        }
                    }
                }

                return page;
            }
            catch (Exception ex)
            {
                // Any failure, including one in the cache calls, is logged and gives null.
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取页面配置
        /// </summary>
        /// <param name="pageId">页面标识</param>
        /// <returns>页面配置</returns>
        public PageConfig GetPageConfig(int pageId)
        {
            // The toolbar, reports, controls and templates are reloaded on every call, onto a copy
            // of the cached page that is this caller's own.
            var page = GetById(pageId);
            if (page != null)
            {
                // Only Id, DisplayName, Creater and CreateOn are taken from the cached page; the
                // other fields stay at their defaults.
                page = new PageConfig() { Id = page.Id, DisplayName = page.DisplayName, Creater = page.Creater, CreateOn = page.CreateOn };
                page.ToolbarControls = Factory.CreateToolbarControlApp().GetByPageId(pageId);
                page.Reports = Factory.CreateReportApp().GetByPageId(pageId);
                if (page.Reports != null)
                {
                    var reportControlApp = Factory.CreateReportControlApp();
                    var templateApp = Factory.CreateReportTemplateApp();
                    // Each report gets its controls by report Id and its template by TemplateId,
                    // with one lookup of each per report.
                    foreach (var report in page.Reports)
                    {
                        report.Controls = reportControlApp.GetByReportId(report.Id);
                        report.Template = templateApp.GetById(report.TemplateId);
                    }
                }
            }

            return page;
        }

        /// <summary>
        /// 插入页面
        /// </summary>
        /// <param name="page">页面</param>
        /// <returns>页面标识</returns>
        public int Insert(PageConfig page)
        {
            try
            {
                // A failure gives 0, which Save reads as a failed insert.
                return Dal.Factory.CreatePageDal().Insert(page);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 更新页面
        /// </summary>
        /// <param name="page">页面</param>
        /// <returns>受影响行数</returns>
        public int Update(PageConfig page)
        {
            try
            {
                var rtn = Dal.Factory.CreatePageDal().Update(page);
                // The cache entry is dropped after the write so the next GetById loads the updated
                // page.
                Cache.Remove(PageCacheKey + page.Id);
                return rtn;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 删除页面
        /// </summary>
        /// <param name="id">页面标识</param>
        /// <returns>受影响行数</returns>
        public int Delete(int id)
        {
            try
            {
                var rtn = Dal.Factory.CreatePageDal().Delete(id);
                Cache.Remove(PageCacheKey + id);
                return rtn;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return 0;
            }
        }

        public int Save(PageConfig page)
        {
            try
            {
                // A page with Id 0 is new and is inserted first; if that insert fails and leaves
                // 0, nothing else is written. A page that already has an Id goes straight to its
                // children.
                if (page.Id == 0)
                    page.Id = Insert(page);
                if (page.Id == 0)
                    return 0;
                var toolbarControlApp = Factory.CreateToolbarControlApp();
                // Toolbar controls are replaced, not merged: every control of the page is deleted,
                // then each control passed in is inserted again and gets a new Id.
                toolbarControlApp.DeleteByPage(page.Id);
                var sourceApp = Factory.CreateDataSourceApp();
                if (page.ToolbarControls != null)
                {
                    foreach (var control in page.ToolbarControls)
                    {
                        control.PageId = page.Id;
                        // A toolbar control's data source is saved only when it has request
                        // parameters. A positive Id means update, otherwise insert, after which
                        // the new Id written back by DataSourceApp.Insert links the control to the
                        // source.
                        if (control.DataSource != null && !string.IsNullOrWhiteSpace(control.DataSource.RequestParam))
                        {
                            if (control.DataSource.Id > 0)
                                sourceApp.Update(control.DataSource);
                            else
                            {
                                sourceApp.Insert(control.DataSource);
                                control.DataSourceId = control.DataSource.Id;
                            }
                        }

                        control.Id = toolbarControlApp.Insert(control);
                    }
                }

                if (page.Reports != null)
                {
                    var reportApp = Factory.CreateReportApp();
                    foreach (var report in page.Reports)
                    {
                        report.PageId = page.Id;
                        reportApp.Save(report);
                        var reportControlApp = Factory.CreateReportControlApp();
                        // Each report's controls are likewise deleted and reinserted after the
                        // report itself is saved; the delete still runs for a report whose
                        // Controls is null.
                        reportControlApp.DeleteByReport(report.Id);
                        if (report.Controls == null)
                            continue;
                        foreach (var control in report.Controls)
                        {
                            control.ReportId = report.Id;
                            // Unlike toolbar controls, a report control's data source is saved
                            // whenever one is present, with no request-parameter check.
                            if (control.DataSource != null)
                            {
                                if (control.DataSource.Id > 0)
                                    sourceApp.Update(control.DataSource);
                                else
                                {
                                    sourceApp.Insert(control.DataSource);
                                    control.DataSourceId = control.DataSource.Id;
                                }
                            }

                            control.Id = reportControlApp.Insert(control);
                        }
                    }
                }

                return page.Id;
            }
            catch (Exception ex)
            {
                // Every failure, including those rethrown by DataSourceApp, ends here and gives 0;
                // nothing in this method undoes the deletes and inserts already made.
                Logger.Write(ex.ToString());
                return 0;
            }
        }
    }
}
