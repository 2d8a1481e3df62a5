/*
 * Reads, inserts and bulk-deletes report control configurations through the data layer, logging
 * every failure. GetByReportId turns a failure into null, while the writes rethrow it.
 */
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
                return Dal.Factory.CreateReportControlDal().GetByReportId(reportId);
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
                return Dal.Factory.CreateReportControlDal().Insert(config);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Removes all controls of one report in a single call; the returned count comes straight
        /// from the data layer.
        /// </summary>
        public int DeleteByReport(int reportId)
        {
            try
            {
                return Dal.Factory.CreateReportControlDal().DeleteByReport(reportId);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
