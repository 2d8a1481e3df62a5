/*
 * Forwards template queries and changes to the data layer without caching. Failed reads, including
 * Search, are logged and return null, so a null result can come from a failure as well as from the
 * data layer itself. Failed writes are logged and rethrown.
 */
using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;

namespace PELTEFEN.Report.Bll
{
    public class ReportTemplateApp
    {
        /// <summary>
        /// Paging and filtering happen in the data layer, unlike ProductionApp.Search, which pages
        /// a cached list in memory.
        /// </summary>
        public PageData<ReportTemplate> Search(int page, int count, Dictionary<string, string> condition)
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().Search(page, count, condition);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public List<ReportTemplate> GetAll()
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().GetAll();
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public ReportTemplate GetById(int id)
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().GetById(id);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public int Insert(ReportTemplate template)
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().Insert(template);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Update(ReportTemplate template)
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().Update(template);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The return value is the data layer's result, passed through unchanged.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                return Dal.Factory.CreateReportTemplateDal().Delete(id);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
