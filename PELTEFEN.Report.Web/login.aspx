<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web.login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录</title>
</head>
<body>
    <form method="post">
        <p><%= HttpUtility.HtmlEncode(Request.QueryString["msg"]) %></p>
        <p><label>帐号 <input name="txtuser" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["txtuser"]) %>" /></label></p>
        <p><label>密码 <input name="txtpwd" type="password" /></label></p>
        <p><button type="submit">登录</button></p>
    </form>
</body>
</html>
