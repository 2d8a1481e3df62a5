/*
 * Runs a configured data source against a data server and returns the result as a ReportData.
 * GetData resolves the source, its server and the column mappings, calls RequestData, then runs
 * the optional post-processing logic. RequestData adds system date values through InitPar, turns
 * caller condition values into SQL parameters and writes the rest into the request text before
 * querying. GetData reports failures in the result's Message instead of throwing.
 */
using DoNet.Common.Data;
using DoNet.Common.IO;
using PELTEFEN.Report.Dal;
using PELTEFEN.Report.Model;
using System;
using System.Collections.Generic;
using System.Data;
using PELTEFEN.Report.Bll.DataLogic;

namespace PELTEFEN.Report.Bll
{
    public class ReportDataApp
    {
        public ReportData GetData(ReportDataParam param)
        {
            var rtn = new ReportData();
            try
            {
                var sourceApp = Factory.CreateDataSourceApp();
                var source = sourceApp.GetById(param.DataSourceId);
                if (source != null)
                {
                    var serverApp = Factory.CreateDataServerApp();
                    DataServer server = null;
                    // In framework mode a production-specific server is tried first: label main
                    // and code A01 give main_A01. If no server has that label, the plain label is
                    // used.
                    if (param.IsFramework)
                    {
                        var production = Factory.CreateProductionApp().GetById(param.ProductionId);
                        if (production == null)
                        {
                            throw new Exception("获取业务配置失败:" + param.ProductionId);
                        }
                        server = serverApp.GetByLabel(param.DataServerLabel + "_" + production.Code);
                    }
                    if (server == null)
                    {
                        server = serverApp.GetByLabel(param.DataServerLabel);
                    }
                    if (server == null)
                    {
                        rtn.Message = "获取数据服务器配置失败:" + param.DataServerLabel;
                    }
                    else
                    {
                        // Mappings are loaded before the request because the ReportData built
                        // there takes them.
                        source.Mappings = sourceApp.GetSourceMappings(source.Id);
                        rtn = this.RequestData(param, server, source);
                        if (param.Logic != null)
                        {
                            rtn = DataLogic.Factory.Run(param.Logic, rtn);
                        }
                    }
                }
                else
                {
                    rtn.Message = "获取数据配置失败:" + param.DataSourceId;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Write(ex.ToString());
                // Any exception is reduced to its message on rtn, which is still the empty result
                // unless RequestData had already returned.
                rtn.Message = ex.Message;
            }
            return rtn;
        }

        /// <summary>
        /// A condition value that the caller gives is sent as a parameter, which stands for a whole value: #key# or
        /// '#key#' (or %key%). The sys_ values made here are written into the text.
        /// </summary>
        public ReportData RequestData(ReportDataParam param, DataServer server, DataSource source)
        {
            // Keys are captured before InitPar adds the sys_ entries, so only keys the caller gave
            // become parameters.
            var given = param.Condition == null ? new List<string>() : new List<string>(param.Condition.Keys);
            var parameters = new Dictionary<string, object>();
            InitPar(param);
            // param.Condition is not null here, because InitPar creates it when it is missing.
            foreach (var p in param.Condition)
            {
                if (given.Contains(p.Key))
                {
                    // Numbering uses parameters.Count, so a key with no placeholder does not use
                    // up a number: Oracle gets :p0, :p1 and so on, the other server types @p0,
                    // @p1.
                    var name = (server.ServerType == DataServer.DataServerType.Oracle ? ":p" : "@p") + parameters.Count;
                    // The quoted forms are replaced first so that the quotes go away with the
                    // placeholder; replacing #key# first would leave '@p0' as a string literal.
                    // Example: where c = '#city#' becomes where c = @p0.
                    var sql = source.RequestParam.Replace("'#" + p.Key + "#'", name).Replace("'%" + p.Key + "%'", name).Replace("#" + p.Key + "#", name).Replace("%" + p.Key + "%", name);
                    // A parameter is added only when the text changed, so the dictionary holds no
                    // unused names.
                    if (sql != source.RequestParam)
                        parameters.Add(name, p.Value);
                    source.RequestParam = sql;
                    continue;
                }
                // sys_ values are pasted in as text, so they can appear anywhere in the request;
                // for example, #sys_now{yyyy}# becomes the four-digit year.
                source.RequestParam = source.RequestParam.Replace("#" + p.Key + "#", p.Value).Replace("%" + p.Key + "%", p.Value);
            }
            if (server.ServerType == DataServer.DataServerType.WebService || server.ServerType == DataServer.DataServerType.Cgi)
            {
                throw new Exception("暂不支持的服务方式:" + server.ServerType.ToString());
            }
            // SearchTime covers the query and the building of ReportData, in milliseconds, and is
            // stored only on the first table, together with the final request text.
            var stime = DateTime.Now;
            var data = Dal.Factory.CreateReportDataDal().GetData(server, source.RequestParam, parameters);
            var rdata = new ReportData(data, source.Mappings);
            var etime = DateTime.Now;
            if (rdata.Tables.Count > 0)
            {
                rdata.Tables[0].RequestParam = source.RequestParam;
                rdata.Tables[0].SearchTime = (etime - stime).TotalMilliseconds;
            }
            return rdata;
        }

        private void InitPar(ReportDataParam param)
        {
            if (param != null)
            {
                if (param.Condition == null)
                {
                    param.Condition = new Dictionary<string, string>();
                }
                // An existing sys_now means the values are already present, whether added earlier
                // or given by the caller; returning keeps Add from throwing on duplicate keys when
                // the same param is used again.
                if (param.Condition.ContainsKey("sys_now"))
                {
                    return;
                }
                param.Condition.Add("sys_now", DateTime.Now.ToString("yyyy-MM-dd"));
                param.Condition.Add("sys_now{yyyy}", DateTime.Now.ToString("yyyy"));
                param.Condition.Add("sys_now{MM}", DateTime.Now.ToString("MM"));
                param.Condition.Add("sys_now{dd}", DateTime.Now.ToString("dd"));
                param.Condition.Add("sys_now{HH}", DateTime.Now.ToString("HH"));
                param.Condition.Add("sys_now{mm}", DateTime.Now.ToString("mm"));
                param.Condition.Add("sys_now{ss}", DateTime.Now.ToString("ss"));
                param.Condition.Add("sys_week", DateHelper.WeekOfYear(DateTime.Now).ToString());
                param.Condition.Add("sys_weekday", DateHelper.GetWeekIntDay(DateTime.Now).ToString());
            }
        }
    }

}
