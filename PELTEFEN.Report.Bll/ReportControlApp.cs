using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;

namespace PELTEFEN.Report.Bll
{
    public class ReportControlApp
    {
        public List<ReportControlConfig> GetByReportId(int reportId)
        {
            try
            {
                var list = Dal.Factory.CreateReportControlDal().GetByReportId(reportId);
                return list;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        public int Insert(ReportControlConfig config)
        {
            try
            {
                var rtn = Dal.Factory.CreateReportControlDal().Insert(config);
                return rtn;
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        public int DeleteByReport(int reportId)
        {
            try
            {
                var rtn = Dal.Factory.CreateReportControlDal().DeleteByReport(reportId);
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
