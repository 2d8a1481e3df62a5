<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.pages.editpage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>页面</h2>
    <p>页面编号 <input id="pageId" size="5" /> <button type="button" onclick="load(el('pageId').value)">载入</button>
        新页面名称 <input id="newName" /> <button type="button" onclick="draw({ Id: 0, DisplayName: el('newName').value, ToolbarControls: [], Reports: [] })">新建</button></p>
    <div id="editor" hidden>
        <h3 id="title"></h3>
        <h3>工具栏控件</h3>
        <div id="toolbar"></div>
        <button type="button" onclick="page.ToolbarControls.push({ Seq: page.ToolbarControls.length + 1 }); draw(page)">添加工具栏控件</button>
        <h3>报表</h3>
        <div id="reports"></div>
        <button type="button" onclick="page.Reports.push({ Controls: [] }); draw(page)">添加报表</button>
        <p>控件配置是 JSON，如 {"logic":[{"name":"RowToColumn","keys":["area"],"toColumn":"year","subColumns":["amount"]}]}；映射每行一个"列名=显示名"。</p>
        <p><button type="button" onclick="save()">保存页面</button></p>
    </div>
    <script>
        var page = null;
        var toolbarControls = [];
        var reportControls = [];
        var templates = [];

        // One labelled input per field: [field, label, 'number' | 'area' | list of options].
        function editor(box, model, fields) {
            var p = box.appendChild(document.createElement('p'));
            fields.forEach(function (f) {
                var label = p.appendChild(document.createElement('label'));
                label.textContent = f[1] + ' ';
                var input = label.appendChild(document.createElement(f[2] === 'area' ? 'textarea' : Array.isArray(f[2]) ? 'select' : 'input'));
                if (Array.isArray(f[2])) {
                    options(input, f[2], 'value', 'text');
                }
                input.value = model[f[0]] == null ? '' : model[f[0]];
                input.onchange = function () { model[f[0]] = f[2] === 'number' || f[0] === 'TemplateId' ? +input.value : input.value; };
                p.appendChild(document.createTextNode(' '));
            });
            return p;
        }

        // The data source of a control: its SQL and its column mappings, one "name=display name" a line.
        function source(box, control) {
            var ds = control.DataSource = control.DataSource || { Id: control.DataSourceId || 0, RequestParam: '', Mappings: [] };
            editor(box, ds, [['RequestParam', '数据源 SQL', 'area']]);
            var text = { Mappings: (ds.Mappings || []).map(function (m) { return m.Name + '=' + m.DisplayName; }).join('\n') };
            editor(box, text, [['Mappings', '映射', 'area']]).onchange = function () {
                ds.Mappings = text.Mappings.split('\n').filter(function (l) { return l.indexOf('=') > 0; }).map(function (l) {
                    return { Name: l.split('=')[0].trim(), DisplayName: l.split('=')[1].trim() };
                });
            };
        }

        function remove(list, item) {
            return button('删除', function () { list.splice(list.indexOf(item), 1); draw(page); });
        }

        function draw(p) {
            page = p;
            el('editor').hidden = false;
            el('title').textContent = (page.Id ? '编号 ' + page.Id + ' ' : '新页面 ') + page.DisplayName;
            el('toolbar').innerHTML = '';
            page.ToolbarControls.forEach(function (c) {
                var box = el('toolbar').appendChild(document.createElement('fieldset'));
                editor(box, c, [['ControlName', '控件', toolbarControls], ['DisplayName', '参数名', ''], ['Label', '标签', ''], ['DefaultValue', '默认值', ''],
                    ['DataServerLabel', '数据服务器标签', ''], ['Seq', '顺序', 'number']]);
                source(box, c);
                box.appendChild(remove(page.ToolbarControls, c));
            });
            el('reports').innerHTML = '';
            page.Reports.forEach(function (r) {
                var box = el('reports').appendChild(document.createElement('fieldset'));
                editor(box, r, [['DisplayName', '报表名称', ''], ['TemplateId', '模板', templates]]);
                box.appendChild(remove(page.Reports, r));
                r.Controls.forEach(function (c) {
                    var inner = box.appendChild(document.createElement('fieldset'));
                    editor(inner, c, [['ControlName', '控件', reportControls], ['DisplayName', '名称', ''], ['ControlIndex', '位置', 'number'],
                        ['DataServerLabel', '数据服务器标签', ''], ['ControlConfig', '控件配置', 'area']]);
                    source(inner, c);
                    inner.appendChild(remove(r.Controls, c));
                });
                box.appendChild(button('添加报表控件', function () { r.Controls.push({ ControlIndex: r.Controls.length }); draw(page); }));
            });
        }

        function load(id) {
            api('admin/server/page.aspx?cmd=get&id=' + id).then(function (p) {
                if (!p) {
                    alert('没有编号为 ' + id + ' 的页面');
                    return;
                }
                p.ToolbarControls = p.ToolbarControls || [];
                p.Reports = p.Reports || [];
                p.Reports.forEach(function (r) { r.Controls = r.Controls || []; });
                draw(p);
            });
        }

        function save() {
            delete page.__type;
            delete page.CreateOn;
            api('admin/server/page.aspx?cmd=save', { page: JSON.stringify(page) }).then(function (id) {
                el('pageId').value = id;
                load(id);
            });
        }

        Promise.all([api('admin/server/controls.aspx'), api('admin/server/template.aspx?cmd=search&page=1&count=1000&name=')]).then(function (lists) {
            lists[0].forEach(function (c) {
                (c.ControlType === 0 ? toolbarControls : reportControls).push({ value: c.Name, text: c.DisplayName });
            });
            templates = [{ value: 0, text: '(无)' }].concat(lists[1].Data.map(function (t) { return { value: t.Id, text: t.DisplayName }; }));
        });
    </script>
</asp:Content>
