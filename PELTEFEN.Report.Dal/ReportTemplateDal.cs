/*
 * Searches and edits report templates in the configuration database. Search takes its table name
 * and column mapping from DBMappingInfo for ReportTemplate, while the single-row methods filter by
 * Id.
 */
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
            // Only the name key is read. A null, missing or blank value adds no filter, so the
            // page covers all templates; name tpl adds templatename like %tpl%.
            if (condition != null&&condition.ContainsKey("name")&&!string.IsNullOrWhiteSpace(condition["name"]))
            {
                strcondition += " and templatename like ?name";
                parammap.Add("?name","%"+condition["name"]+"%");
            }
            var mapper = DBMappingInfo.Get<ReportTemplate>();
            // mapper.Mapping is passed in this position, where DataServerDal and UserDal pass an
            // empty string.
            return DBHelper.GetReportConfigDB().SearchDataPage<ReportTemplate>(mapper.TableName, "*", strcondition, page, count, "",mapper.Mapping, parammap);
        }

        public List<ReportTemplate> GetAll()
        {
            return DBHelper.GetReportConfigDB().GetDataCollection<ReportTemplate>();
        }

        public ReportTemplate GetById(int id)
        {
            return DBHelper.GetReportConfigDB().GetData<ReportTemplate>(p => p.Id == id);
        }

        public int Insert(ReportTemplate template)
        {
            return DBHelper.GetReportConfigDB().InsertWithIdentity(template);
        }

        public int Update(ReportTemplate template)
        {
            return DBHelper.GetReportConfigDB().Update(template);
        }

        public int Delete(int id)
        {
            return DBHelper.GetReportConfigDB().Delete<ReportTemplate>(p=>p.Id==id);
        }
    }
}
