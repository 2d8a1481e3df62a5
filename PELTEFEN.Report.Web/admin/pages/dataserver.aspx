<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.pages.dataserver" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>数据服务器</h2>
    <p>名称 <input id="sname" /> 标签 <input id="slabel" /> 类型 <select id="stype"><option value="">全部</option></select>
        <button type="button" onclick="search()">查询</button></p>
    <table>
        <thead><tr><th>名称</th><th>标签</th><th>类型</th><th>主机</th><th>端口</th><th>数据库</th><th colspan="2"></th></tr></thead>
        <tbody id="list"></tbody>
    </table>
    <h3>编辑</h3>
    <p>名称 <input id="name" /> 标签 <input id="label" /> 类型 <select id="servertype">
        <% foreach (var type in PELTEFEN.Report.Model.DataServer.GetServerTypes()) { %>
        <option value="<%= type.Key %>"><%= type.Value %></option>
        <% } %>
    </select></p>
    <p>主机 <input id="host" /> 端口 <input id="port" /> 用户 <input id="user" /> 密码 <input id="password" />
        数据库 <input id="database" /> 其它连接属性 <input id="otherattr" /></p>
    <p><input type="hidden" id="id" /><button type="button" onclick="save()">保存</button> <button type="button" onclick="show({}, fields)">新增</button></p>
    <script>
        var fields = [['id', 'Id', '0'], ['name', 'DisplayName'], ['label', 'Label'], ['servertype', 'ServerType', '0'], ['host', 'Host'],
            ['port', 'Port', '0'], ['user', 'User'], ['password', 'Password'], ['database', 'DataBase'], ['otherattr', 'OtherAttr']];
        el('stype').innerHTML += el('servertype').innerHTML;

        function search() {
            var filter = { page: 1, count: 100, name: el('sname').value, label: el('slabel').value, servertype: el('stype').value };
            api('admin/server/dataserver.aspx?cmd=search&' + query(filter)).then(function (data) {
                fill(el('list'), data.Data, function (s) {
                    return [s.DisplayName, s.Label, el('servertype').options[s.ServerType].text, s.Host, s.Port, s.DataBase,
                        button('编辑', function () { show(s, fields); }),
                        button('删除', function () { if (confirm('删除 ' + s.Label + '？')) api('admin/server/dataserver.aspx?cmd=delete', { id: s.Id }).then(search); })];
                });
            });
        }

        function save() {
            var server = form(fields);
            api('admin/server/dataserver.aspx?cmd=' + (server.id > 0 ? 'update' : 'add'), server).then(function () { show({}, fields); search(); });
        }

        show({}, fields);
        search();
    </script>
</asp:Content>
