<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.production.manger" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>业务</h2>
    <p>名称 <input id="sname" /> 状态 <select id="sstatus"><option value="">全部</option><option value="1">开放</option><option value="0">关闭</option></select>
        <button type="button" onclick="search()">查询</button></p>
    <table>
        <thead><tr><th>编号</th><th>业务编号</th><th>名称</th><th>框架</th><th>状态</th><th colspan="2"></th></tr></thead>
        <tbody id="list"></tbody>
    </table>
    <p>业务编号 <input id="code" /> 名称 <input id="name" /> 框架 <select id="framework"></select><input type="hidden" id="id" />
        <button type="button" onclick="save()">保存</button> <button type="button" onclick="show({}, fields)">新增</button></p>
    <script>
        var fields = [['id', 'Id', '0'], ['code', 'Code'], ['name', 'DisplayName'], ['framework', 'ReportFrameworkId']];
        var frameworks = {};

        function search() {
            api('server/production.aspx?cmd=search&' + query({ page: 1, count: 100, name: el('sname').value, status: el('sstatus').value })).then(function (data) {
                fill(el('list'), data.Data, function (p) {
                    var status = p.Status === 1 ? 0 : 1;
                    return [p.Id, p.Code, p.DisplayName, frameworks[p.ReportFrameworkId], p.Status === 1 ? '开放' : '关闭',
                        button('编辑', function () { show(p, fields); }),
                        button(status === 1 ? '开放' : '关闭', function () { api('server/production.aspx?cmd=setStatus', { id: p.Id, status: status }).then(search); })];
                });
            });
        }

        function save() {
            var production = form(fields);
            api('server/production.aspx?cmd=' + (production.id > 0 ? 'update' : 'add'), production).then(function () { show({}, fields); search(); });
        }

        api('server/framework.aspx?cmd=getall').then(function (list) {
            list.forEach(function (f) { frameworks[f.Id] = f.DisplayName; });
            options(el('framework'), list, 'Id', 'DisplayName');
            search();
        });
    </script>
</asp:Content>
