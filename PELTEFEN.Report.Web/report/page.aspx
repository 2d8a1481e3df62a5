<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web.report.page" ContentType="text/html; charset=utf-8" %>
<% if (currentProduction != null) { %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>报表</title>
    <style>
        #menu { float: left; width: 200px; }
        #page { margin-left: 220px; }
        table { border-collapse: collapse; margin: 8px 0; }
        td, th { border: 1px solid #999; padding: 2px 6px; }
    </style>
</head>
<body>
    <p><%= HttpUtility.HtmlEncode(currentUser.User.NickName ?? currentUser.User.Account) %> |
        <a href="../production/list.aspx">选择业务</a> | <a href="../login.aspx?cmd=logout">退出</a></p>
    <ul id="menu"><%= menuHtml %></ul>
    <div id="page">
        <h2 id="title"></h2>
        <form id="toolbar" onsubmit="query(); return false;"></form>
        <div id="reports"></div>
    </div>
    <form id="exportForm" method="post" action="../server/report.aspx?cmd=export">
        <input type="hidden" name="dataPar" /><input type="hidden" name="title" />
    </form>
    <script>
        <%= "var production = " + currentProduction + ";" %>
        var controls = [];

        function el(tag, text) {
            var e = document.createElement(tag);
            if (text != null) e.textContent = text;
            return e;
        }

        // The handler decodes param once more than the form does, so the JSON is encoded once more.
        function post(cmd, fields) {
            return fetch('../server/report.aspx?cmd=' + cmd, { method: 'POST', credentials: 'same-origin', body: new URLSearchParams(fields) })
                .then(function (r) { return r.json(); })
                .then(function (content) {
                    if (content.Code === -1) location.href = '../login.aspx?url=' + encodeURIComponent(location.href);
                    return content.Data;
                });
        }

        function param(control, condition) {
            var config = control.ControlConfig ? JSON.parse(control.ControlConfig) : {};
            return JSON.stringify({ ProductionId: production.Id, IsFramework: true, DataServerLabel: control.DataServerLabel,
                DataSourceId: control.DataSourceId, Condition: condition || {}, Logic: config.logic || null });
        }

        function getdata(control, condition) {
            return post('getdata', { param: encodeURIComponent(param(control, condition)) });
        }

        function condition() {
            var values = {};
            Array.prototype.forEach.call(document.getElementById('toolbar').elements, function (input) {
                if (input.name) values[input.name] = input.value;
            });
            return values;
        }

        function drawTables(box, data) {
            box.innerHTML = '';
            (data.Tables || []).forEach(function (table) {
                var t = box.appendChild(el('table'));
                var head = t.insertRow();
                table.Columns.forEach(function (c) { head.appendChild(el('th', c.DisplayName || c.Name)); });
                table.Rows.forEach(function (row) {
                    var tr = t.insertRow();
                    table.Columns.forEach(function (c) {
                        var item = row.ItemArray.filter(function (i) { return i.ColumnName === c.Name; })[0];
                        tr.insertCell().textContent = item ? item.Value : '';
                    });
                });
            });
            if (data.Message) box.appendChild(el('p', data.Message));
        }

        function query() {
            var values = condition();
            controls.forEach(function (c) {
                getdata(c.control, values).then(function (data) { drawTables(c.box, data); });
            });
        }

        function exportData(control, title) {
            var form = document.getElementById('exportForm');
            form.dataPar.value = encodeURIComponent(param(control, condition()));
            form.title.value = title;
            form.submit();
        }

        // Resolves once every select has its options and its default value.
        function drawToolbar(page) {
            var toolbar = document.getElementById('toolbar');
            toolbar.innerHTML = '';
            var selects = [];
            (page.ToolbarControls || []).sort(function (a, b) { return a.Seq - b.Seq; }).forEach(function (tc) {
                var label = toolbar.appendChild(el('label', (tc.Label || tc.DisplayName) + ' '));
                var input = label.appendChild(el(tc.ControlName === 'select' ? 'select' : 'input'));
                input.name = tc.DisplayName;
                if (tc.ControlName === 'select') {
                    selects.push(getdata(tc).then(function (data) {
                        var table = data.Tables && data.Tables[0];
                        (table ? table.Rows : []).forEach(function (row) {
                            var items = row.ItemArray;
                            var option = input.appendChild(el('option', (items[1] || items[0]).Value));
                            option.value = items[0].Value;
                        });
                        input.value = tc.DefaultValue;
                    }));
                } else {
                    input.value = tc.DefaultValue || '';
                }
                toolbar.appendChild(document.createTextNode(' '));
            });
            toolbar.appendChild(el('button', '查询'));
            return Promise.all(selects);
        }

        function drawPage(page) {
            document.getElementById('title').textContent = page.DisplayName;
            var reports = document.getElementById('reports');
            reports.innerHTML = '';
            controls = [];
            (page.Reports || []).forEach(function (report) {
                var div = reports.appendChild(el('div'));
                div.innerHTML = report.Template ? report.Template.Content : '';
                (report.Controls || []).sort(function (a, b) { return a.ControlIndex - b.ControlIndex; }).forEach(function (control) {
                    if (control.ControlName !== 'table') return;
                    var button = div.appendChild(el('button', '导出'));
                    button.onclick = function () { exportData(control, report.DisplayName); };
                    controls.push({ control: control, box: div.appendChild(el('div')) });
                });
            });
            drawToolbar(page).then(query);
        }

        document.getElementById('menu').addEventListener('click', function (e) {
            var link = e.target.closest('a.page');
            if (!link) return;
            e.preventDefault();
            fetch('../server/report.aspx?cmd=getpage&id=' + link.getAttribute('data-page'), { credentials: 'same-origin' })
                .then(function (r) { return r.json(); })
                .then(function (content) { if (content.Data) drawPage(content.Data); });
        });
    </script>
</body>
</html>
<% } %>
