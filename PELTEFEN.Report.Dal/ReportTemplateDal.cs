using DoNet.Common.Data;
using DoNet.Common.DbUtility;
using System.Collections.Generic;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class ReportTemplateDal
    {
        private const string ReportTemplateTableName = "tbreporttemplate";

        public PageData<ReportTemplate> Search(int page, int count,Dictionary<string,string> condition)
        {
            string strcondition = "1=1";
            var parammap = new Dictionary<string, object>();
            if (condition != null&&condition.ContainsKey("name")&&!string.IsNullOrWhiteSpace(condition["name"]))
            {
                strcondition += " and templatename like ?name";
                parammap.Add("?name","%"+condition["name"]+"%");
            }
            var mapper = DBMappingInfo.Get<ReportTemplate>();
            var result = DBHelper.GetReportConfigDB().SearchDataPage<ReportTemplate>(mapper.TableName, "*", strcondition, page, count, "",mapper.Mapping, parammap);
            return result;
        }

        public List<ReportTemplate> GetAll()
        {
            var result = DBHelper.GetReportConfigDB().GetDataCollection<ReportTemplate>();
            return result;
        }

        public ReportTemplate GetById(int id)
        {
            var model = DBHelper.GetReportConfigDB().GetData<ReportTemplate>(p => p.Id == id);
            return model;
        }

        public int Insert(ReportTemplate template)
        {
            var result = DBHelper.GetReportConfigDB().InsertWithIdentity(template);
            return result;
        }

        public int Update(ReportTemplate template)
        {
            var result = DBHelper.GetReportConfigDB().Update(template);
            return result;
        }

        public int Delete(int id)
        {
            var result = DBHelper.GetReportConfigDB().Delete<ReportTemplate>(p=>p.Id==id);
            return result;
        }
    }
}
