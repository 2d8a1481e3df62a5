<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web.production.list" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择业务</title>
</head>
<body>
    <p><%= HttpUtility.HtmlEncode(currentUser.User.NickName ?? currentUser.User.Account) %> | <a href="../login.aspx?cmd=logout">退出</a></p>
    <h2>业务列表</h2>
    <ul id="apps"></ul>
    <script>
        <%= "var apps = " + appsJson + ";" %>
        apps.forEach(function (app) {
            var a = document.createElement('a');
            a.href = '../report/page.aspx?app=' + app.Id;
            a.textContent = app.DisplayName;
            document.getElementById('apps').appendChild(document.createElement('li')).appendChild(a);
        });
    </script>
</body>
</html>
