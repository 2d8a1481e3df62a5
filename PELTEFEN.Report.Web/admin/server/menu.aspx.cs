/*
 * Plain-text JSON endpoint for editing menus. After the signed-in check, cmd chooses GetMenu
 * (menus for an id under the relegation given as t), MoveMenu (a posted JSON list) or SaveMenu
 * (insert or update one entry). Results and errors go out in a ServerContent envelope: code -1
 * means no user and code 1000 means an exception was thrown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PELTEFEN.Report.Bll;
using PELTEFEN.Report.Model;
using DoNet.Common.Serialization;
using Menu = PELTEFEN.Report.Model.Menu;

namespace PELTEFEN.Report.Web.admin.server
{
    public class menu : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";
            ServerContent content = new ServerContent();
            try
            {
                LoginUserInfo user = Factory.CreateLoginApp().GetLoginUser("");
                if (user == null)
                {
                    content.Code = -1;
                }
                else
                {
                    string cmd = Request["cmd"];
                    switch (cmd)
                    {
                        case "getmenu":
                            content.Data = GetMenu();
                            break;
                        case "move":
                            content.Data = MoveMenu();
                            break;
                        case "save":
                            content.Data = SaveMenu();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                content.Message = ex.Message;
                content.Code = 1000;
            }

            Response.Write(content.ToJson());

        }

        #region method

        List<Menu> GetMenu()
        {
            // t carries the relegation as its enum integer and id carries the owner's id; both
            // must parse or the call ends with code 1000.
            var relegation = (Menu.MenuRelegation)int.Parse(Request["t"]);
            int id = int.Parse(Request["id"]);


            return Factory.CreateMenuApp().GetByRelegation(id, relegation);
        }

        int MoveMenu()
        {
            // menus is a JSON array of Menu objects, and SetSeq receives the deserialized list
            // unchanged.
            var menus = JSon.JsonToModel<List<Menu>>(Request["menus"]);
            return Factory.CreateMenuApp().SetSeq(menus);
        }

        int SaveMenu()
        {
            Menu menu = new Menu();
            menu.Id = int.Parse(Request["id"]);
            menu.DisplayName = Request["name"];
            menu.ParentId = int.Parse(Request["parent"]);
            menu.PageId = int.Parse(Request["pageid"]);

            int result = 0;
            // An id of 0 or less inserts. CreateOn, Relegation and RelegationId are set only on
            // that path, so the model passed to Update leaves them at their defaults.
            if (menu.Id <= 0)
            {
                menu.CreateOn = DateTime.Now;
                menu.Relegation = (Menu.MenuRelegation)int.Parse(Request["Relegation"]);
                menu.RelegationId = int.Parse(Request["RelegationId"]);
                result = Factory.CreateMenuApp().Insert(menu);
            }
            else
            {
                result = Factory.CreateMenuApp().Update(menu);
            }

            return result;
        }
        #endregion
    }


}
