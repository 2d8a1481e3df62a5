/*
 * Stores data sources and their column mappings in the configuration database. Insert and Update
 * write the source row and then call SaveMapping, which replaces that source's mapping rows, so a
 * source and its mappings are saved in two separate steps.
 */
using System.Collections.Generic;
using DoNet.Common.Data;
using System.Linq;
using PELTEFEN.Report.Model;
using DoNet.Common.DbUtility;

namespace PELTEFEN.Report.Dal
{
    public class DataSourceDal
    {
        private const string DataSourceTableName = "tbdatasource";
        private const string DataSourceMappingTableName = "tbdatasourcemapping";

        public DataSource GetById(int id)
        {
            return DBHelper.GetReportConfigDB().GetData<DataSource>(m => m.Id == id);
        }

        public List<DataSourceMapping> GetSourceMappings(int sourceId)
        {
            var sql = "select * from tbdatasourcemapping where datasourceid=" + sourceId;
            return DBHelper.GetReportConfigDB().GetDataCollectionBySql<DataSourceMapping>(sql);
        }

        public int Insert(DataSource source)
        {
            source.Id = DBHelper.GetReportConfigDB().InsertWithIdentity(source);
            // Mappings are saved only when the identity call returned a positive id, because each
            // mapping is stamped with that id.
            if (source.Id > 0)
            {
                SaveMapping(source);
            }
            return source.Id;
        }

        public int Update(DataSource source)
        {
            var result = DBHelper.GetReportConfigDB().Update(source);
            // Mappings are rewritten only if the update touched a row.
            if (result > 0)
            {
                SaveMapping(source);
            }
            return result;
        }

        public int SaveMapping(DataSource source)
        {
            var db = DBHelper.GetReportConfigDB();
            // Deletes all existing mappings first, so a null or empty Mappings list leaves the
            // source with none. Each item is then stamped with the source id and inserted, and the
            // method returns 1 whatever happened.
            db.Delete<DataSourceMapping>(m => m.DataSourceId == source.Id);
            if (source.Mappings != null && source.Mappings.Count > 0)
            {
                foreach(var item in source.Mappings)
                {
                    item.DataSourceId = source.Id;
                    db.Insert(item);
                }
            }
            return 1;
        }
    }
}
