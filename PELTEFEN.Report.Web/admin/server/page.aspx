<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web.admin.server.page" %>
