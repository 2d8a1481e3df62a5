/*
 * Business layer for menus that belong either to a framework or to a production system. Reads go
 * to the data layer by owner Id and kind, and writes validate the menu first. Every method that
 * reaches the data layer logs any exception and rethrows it. The combined reader returns framework
 * menus followed by production menus.
 */
namespace PELTEFEN.Report.Bll
{
    using System;
    using System.Collections.Generic;
    using DoNet.Common.Cache;
    using DoNet.Common.IO;
    using PELTEFEN.Report.Dal;
    using PELTEFEN.Report.Model;
    using System.Linq;

    public class MenuApp
    {
        private const string MenuCacheKey = "PELTEFEN.Report.Bll.MenuApp.menu.";
        private static object synObj = new object();

        /// <summary>
        /// 根据关系获取菜单
        /// </summary>
        /// <param name="relegationid">关系标识</param>
        /// <param name="relegation">关系</param>
        /// <returns></returns>
        public List<Menu> GetByRelegation(int relegationid, Menu.MenuRelegation relegation = Menu.MenuRelegation.Framework)
        {
            try
            {
                // The relegation chooses which kind of owner the Id refers to; when left out, it
                // is Framework.
                return Dal.Factory.CreateMenuDal().GetByRelegation(relegationid, relegation);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 获取系统业务菜单
        /// </summary>
        /// <param name="productionId">业务系统标识</param>
        /// <returns>菜单列表</returns>
        public List<Menu> GetProductionMenus(int productionId)
        {
            return GetByRelegation(productionId, Menu.MenuRelegation.Production);
        }

        /// <summary>
        /// 获取框架菜单
        /// </summary>
        /// <param name="frameworkId">框架标识</param>
        /// <returns>菜单列表</returns>
        public List<Menu> GetFrameworkMenus(int frameworkId)
        {
            return GetByRelegation(frameworkId, Menu.MenuRelegation.Framework);
        }

        /// <summary>
        /// 获取框架和业务菜单
        /// </summary>
        /// <param name="productionId">业务系统标识</param>
        /// <param name="frameworkId">框架标识</param>
        /// <returns></returns>
        public List<Menu> GetProductionAndFrameworkMenus(int productionId, int frameworkId)
        {
            // A failure in either read propagates, since both rethrow, so no partial list is
            // returned.
            var productionMenus = GetProductionMenus(productionId);
            var frameworkMenus = GetFrameworkMenus(frameworkId);
            // A null from either side counts as no menus. The framework menus come first, and
            // ToList gives the caller a new list in either case.
            if (frameworkMenus == null)
                frameworkMenus = new List<Menu>();
            var menus = productionMenus == null ? frameworkMenus : frameworkMenus.Concat(productionMenus);
            return menus.ToList();
        }

        /// <summary>
        /// 插入菜单
        /// </summary>
        /// <param name="menu">菜单</param>
        /// <returns>菜单标识</returns>
        public int Insert(Menu menu)
        {
            try
            {
                // Validation throws for a null menu or a blank DisplayName before anything is
                // written; that exception is logged and rethrown too.
                ValidMenu(menu);
                return Dal.Factory.CreateMenuDal().Insert(menu);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 按菜单标识更新菜单
        /// </summary>
        /// <param name="menu">菜单</param>
        /// <returns>受影响行数</returns>
        public int Update(Menu menu)
        {
            try
            {
                ValidMenu(menu);
                return Dal.Factory.CreateMenuDal().Update(menu);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 按菜单标识删除菜单
        /// </summary>
        /// <param name="id">菜单标识</param>
        /// <returns>受影响行数</returns>
        public int Delete(int id)
        {
            try
            {
                // Delete and SetSeq pass straight to the data layer without validation.
                return Dal.Factory.CreateMenuDal().Delete(id);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 设置顺序
        /// </summary>
        /// <param name="menus">菜单列表</param>
        /// <returns>受影响行数</returns>
        public int SetSeq(ICollection<Menu> menus)
        {
            try
            {
                return Dal.Factory.CreateMenuDal().SetSeq(menus);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
                throw;
            }
        }

        private void ValidMenu(Menu menu)
        {
            if (menu == null)
            {
                throw new ArgumentNullException("menu");
            }
            if (string.IsNullOrWhiteSpace(menu.DisplayName))
            {
                throw new Exception("菜单名不可为空");
            }
        }
    }
}
