/*
 * Manages Menu rows in the configuration database. GetByRelegation returns one owner's menus in
 * display order, with names taken from linked pages. Update changes only the name, and SetSeq
 * rewrites order and parent for many menus in one ExecuteSql call.
 */
using System;
using System.Collections.Generic;
using DoNet.Common.Data;
using PELTEFEN.Report.Model;

namespace PELTEFEN.Report.Dal
{
    public class MenuDal
    {
        public List<Menu> GetAll()
        {
            var result = DBHelper.GetReportConfigDB().Search<Menu>();
            return result.Data;
        }

        public List<Menu>GetByRelegation(int relegationid,Menu.MenuRelegation relegation = Menu.MenuRelegation.Framework)
        {
            var db = DBHelper.GetReportConfigDB();
            // Both the relegation kind, which defaults to Framework, and the owner id must match.
            var result = db.GetDataCollection<Menu>(p => p.Relegation == relegation && p.RelegationId == relegationid);
            // Sorts ascending by Seq, so Seq 3, 1, 2 comes back as 1, 2, 3.
            result.Sort((p1, p2) => p1.Seq - p2.Seq);
            foreach(var item in result)
            {
                // A menu that points at a page shows the page's name instead. This runs one page
                // query per such menu, and the change stays in memory and is never saved. If the
                // page is missing, the menu keeps its own name.
                if (item.PageId > 0)
                {
                    var page = db.GetData<PageConfig>(p => p.Id == item.PageId);
                    if (page != null)
                    {
                        item.DisplayName = page.DisplayName;
                    }
                }
            }
            return result;
        }

        public int Insert(Menu menu)
        {
            return DBHelper.GetReportConfigDB().Insert(menu);
        }

        public int Update(Menu menu)
        {
            // Loads the stored row and copies only DisplayName onto it, so the other fields of the
            // passed menu are ignored.
            var model = DBHelper.GetReportConfigDB().GetData<Menu>(p => p.Id == menu.Id);
            model.DisplayName = menu.DisplayName;
            return DBHelper.GetReportConfigDB().Update(model);
        }

        public int Delete(int id)
        {
            return DBHelper.GetReportConfigDB().Delete<Menu>(p => p.Id == id);
        }

        public int SetSeq(ICollection<Menu> menus)
        {
            List<string> strsqllst = new List<string>();
            var mapper = DBMappingInfo.Get<Menu>();
            foreach(var item in menus)
            {
                // The table name comes from the Menu mapping, with one statement per menu. For
                // example, seq 2, parent 5 and id 9 give update <table> set seq=2,parentid=5 where
                // id=9.
                var sql = string.Format("update {0} set seq={1},parentid={2} where id={3}", mapper.TableName, item.Seq, item.ParentId, item.Id);
                strsqllst.Add(sql);
            }
            return DBHelper.GetReportConfigDB().ExecuteSql(strsqllst);
        }
    }
}
