<%@ Page Language="C#" MasterPageFile="~/admin/master/page.Master" Inherits="PELTEFEN.Report.Web.admin.index" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>报表管理</h2>
    <p>请从上方选择要管理的内容。</p>
</asp:Content>
