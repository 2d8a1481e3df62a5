/*
 * Passes report configurations between callers and the data layer with no caching; reads return
 * null after logging a failure, and Save logs and rethrows.
 */
using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;

namespace PELTEFEN.Report.Bll
{
    public class ReportApp
    {
        public List<ReportConfig> GetByPageId(int pageId)
        {
            try
            {
                return Dal.Factory.CreateReportDal().GetByPageId(pageId);
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// An Id above zero selects Update and returns its result; otherwise the new Id from Insert
        /// is written back into the report and then returned.
        /// </summary>
        public int Save(ReportConfig report)
        {
            try
            {
                if (report.Id > 0)
                {
                    return Dal.Factory.CreateReportDal().Update(report);
                }
                else
                {
                    report.Id = Dal.Factory.CreateReportDal().Insert(report);
                    return report.Id;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
