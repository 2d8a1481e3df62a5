/*
 * Wraps the data layer for database server configurations, and each call gets its accessor from
 * the data-layer factory. Reads and deletes log any exception and fall back to null or 0, so a
 * null or 0 is all the caller sees of a failure. Inserts and updates first validate the
 * configuration, then log and rethrow, so the caller also receives validation messages.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using System.Collections.Generic;
    using DoNet.Common.Data;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;

    public class DataServerApp
    {
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="page"></param>
        /// <param name="count"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public PageData<DataServer> Search(int page, int count, Dictionary<string, string> condition = null)
        {
            try
            {
                return Dal.Factory.CreateDataServerDal().Search(page, count, condition);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据标识获取数据库服务配置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataServer GetById(int id)
        {
            try
            {
                return Dal.Factory.CreateDataServerDal().GetById(id);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据标签获取
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public DataServer GetByLabel(string label)
        {
            try
            {
                return Dal.Factory.CreateDataServerDal().GetByLabel(label);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 插入数据服务配置
        /// </summary>
        /// <param name="server">数据服务配置</param>
        /// <returns>数据服务配置标识</returns>
        public int Insert(DataServer server)
        {
            try
            {
                // Validation runs before the data layer is touched, so a rejected configuration
                // writes nothing; its exception is logged and rethrown like a data-layer failure.
                ValidServer(server);
                return Dal.Factory.CreateDataServerDal().Insert(server);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 更新数据服务配置
        /// </summary>
        /// <param name="server">数据服务配置</param>
        /// <returns>更新行数</returns>
        public int Update(DataServer server)
        {
            try
            {
                // Update runs the same checks; the label check compares Ids, so a record can keep
                // its own label.
                ValidServer(server);
                return Dal.Factory.CreateDataServerDal().Update(server);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 根据标识删除数据服务配置
        /// </summary>
        /// <param name="id">标识</param>
        /// <returns>受影响行数</returns>
        public int DeleteById(int id)
        {
            try
            {
                return Dal.Factory.CreateDataServerDal().DeleteById(id);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                // A failure is reported as 0 affected rows.
                return 0;
            }
        }

        /// <summary>
        /// 根据标签删除数据服务配置
        /// </summary>
        /// <param name="label">标签</param>
        /// <returns>受影响行数</returns>
        public int DeleteByLabel(string label)
        {
            try
            {
                return Dal.Factory.CreateDataServerDal().DeleteByLabel(label);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Rejects a null configuration, a blank Label or DisplayName, and a Label already used by
        /// another record.
        /// </summary>
        private void ValidServer(DataServer server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }
            if (string.IsNullOrWhiteSpace(server.Label))
            {
                throw new Exception("Label不能为空");
            }
            if (string.IsNullOrWhiteSpace(server.DisplayName))
            {
                throw new Exception("DisplayName不能为空");
            }

            // A failed lookup throws, so that the uniqueness check is not passed.
            var oldServer = Dal.Factory.CreateDataServerDal().GetByLabel(server.Label);
            // The label may belong to the same record: updating Id 5 with its current label
            // passes, while a label held by Id 7 is rejected. A new configuration's Id is compared
            // the same way, so a stored record with that label rejects it unless the Ids match.
            if (oldServer != null && oldServer.Id != server.Id)
            {
                throw new Exception("label:" + server.Label + " 已存在");
            }
        }
    }
}
