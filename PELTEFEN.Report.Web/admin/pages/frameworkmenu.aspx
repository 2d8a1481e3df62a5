<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.pages.frameworkmenu" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>框架菜单</h2>
    <p>框架 <select id="owner" onchange="loadMenus()"></select></p>
    <table>
        <thead><tr><th>编号</th><th>名称</th><th>页面</th><th>顺序</th><th>上级</th><th></th></tr></thead>
        <tbody id="list"></tbody>
    </table>
    <p><button type="button" onclick="moveMenus()">保存顺序和上级</button></p>
    <h3>添加菜单</h3>
    <p>名称 <input id="name" /> 上级 <select id="parent"></select> 页面编号 <input id="pageid" size="5" />
        <button type="button" onclick="addMenu()">添加</button></p>
    <script src="../menu.js"></script>
    <script>
        var relegation = 1;
        api('server/framework.aspx?cmd=getall').then(function (list) {
            options(el('owner'), list, 'Id', 'DisplayName');
            loadMenus();
        });
    </script>
</asp:Content>
