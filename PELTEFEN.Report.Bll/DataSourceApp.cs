/*
 * Wraps the data layer for data sources and their field mappings. Lookups log failures and return
 * null, while insert and update log and rethrow. Insert also writes the new Id back onto the
 * object passed in, which PageApp.Save reads to link controls to new sources.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using System.Collections.Generic;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;

    public class DataSourceApp
    {
        /// <summary>
        /// 根据标识获取数据源
        /// </summary>
        /// <param name="id">数据源标识</param>
        /// <returns>数据源</returns>
        public DataSource GetById(int id)
        {
            try
            {
                // The mappings come from a second data-layer call. If no source comes back,
                // setting them throws, and the catch turns that into a null result.
                var source = Dal.Factory.CreateDataSourceDal().GetById(id);
                source.Mappings = GetSourceMappings(id);
                return source;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取数据源字段映射
        /// </summary>
        /// <param name="sourceId">数据源标识</param>
        /// <returns>数据源字段映射列表</returns>
        public List<DataSourceMapping> GetSourceMappings(int sourceId)
        {
            try
            {
                // A null result here means a failure was logged, and GetById then stores that null
                // as the source's mappings.
                return Dal.Factory.CreateDataSourceDal().GetSourceMappings(sourceId);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 插入数据源
        /// </summary>
        /// <param name="source">数据源</param>
        /// <returns>数据源标识</returns>
        public int Insert(DataSource source)
        {
            try
            {
                // The Id is assigned to the argument before it is returned, so callers can read it
                // from either.
                source.Id = Dal.Factory.CreateDataSourceDal().Insert(source);
                return source.Id;
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 更新数据源
        /// </summary>
        /// <param name="source">数据源</param>
        /// <returns>受影响行数</returns>
        public int Update(DataSource source)
        {
            try
            {
                return Dal.Factory.CreateDataSourceDal().Update(source);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }
    }
}
