<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.pages.template" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>模板</h2>
    <p>名称 <input id="sname" /> <button type="button" onclick="search()">查询</button></p>
    <table>
        <thead><tr><th>编号</th><th>名称</th><th colspan="2"></th></tr></thead>
        <tbody id="list"></tbody>
    </table>
    <p>名称 <input id="name" /><input type="hidden" id="id" /></p>
    <p>内容 (HTML)<br /><textarea id="content" rows="8"></textarea></p>
    <p><button type="button" onclick="save()">保存</button> <button type="button" onclick="show({}, fields)">新增</button></p>
    <script>
        var fields = [['id', 'Id'], ['name', 'DisplayName'], ['content', 'Content']];

        function search() {
            api('admin/server/template.aspx?cmd=search&' + query({ page: 1, count: 100, name: el('sname').value })).then(function (data) {
                fill(el('list'), data.Data, function (t) {
                    return [t.Id, t.DisplayName, button('编辑', function () { show(t, fields); }),
                        button('删除', function () { if (confirm('删除 ' + t.DisplayName + '？')) api('admin/server/template.aspx?cmd=delete', { id: t.Id }).then(search); })];
                });
            });
        }

        function save() {
            api('admin/server/template.aspx?cmd=save', form(fields)).then(function () { show({}, fields); search(); });
        }

        search();
    </script>
</asp:Content>
