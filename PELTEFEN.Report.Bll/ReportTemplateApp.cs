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
        public PageData<ReportTemplate> Search(int page, int count, Dictionary<string, string> condition)
        {
            try
            {
                var list = Dal.Factory.CreateReportTemplateDal().Search(page, count, condition);
                return list;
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
                var list = Dal.Factory.CreateReportTemplateDal().GetAll();
                return list;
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
                var template = Dal.Factory.CreateReportTemplateDal().GetById(id);
                return template;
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
                var rtn = Dal.Factory.CreateReportTemplateDal().Insert(template);
                return rtn;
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
                var rtn = Dal.Factory.CreateReportTemplateDal().Update(template);
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int Delete(int id)
        {
            try
            {
                var rtn = Dal.Factory.CreateReportTemplateDal().Delete(id);
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
