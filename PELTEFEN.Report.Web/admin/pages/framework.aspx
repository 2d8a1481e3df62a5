<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.pages.framework" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>框架</h2>
    <table>
        <thead><tr><th>编号</th><th>名称</th><th colspan="2"></th></tr></thead>
        <tbody id="list"></tbody>
    </table>
    <p>名称 <input id="DisplayName" /><input type="hidden" id="Id" />
        <button type="button" onclick="save()">保存</button> <button type="button" onclick="show({}, fields)">新增</button></p>
    <script>
        var fields = [['Id', 'Id', '0'], ['DisplayName', 'DisplayName']];

        function search() {
            api('admin/server/framework.aspx?cmd=search').then(function (list) {
                fill(el('list'), list, function (f) {
                    return [f.Id, f.DisplayName, button('编辑', function () { show(f, fields); }),
                        button('删除', function () { if (confirm('删除 ' + f.DisplayName + '？')) api('admin/server/framework.aspx?cmd=delete', { Id: f.Id }).then(search); })];
                });
            });
        }

        function save() {
            var framework = form(fields);
            api('admin/server/framework.aspx?cmd=' + (framework.Id > 0 ? 'update' : 'add'), framework).then(function () { show({}, fields); search(); });
        }

        show({}, fields);
        search();
    </script>
</asp:Content>
