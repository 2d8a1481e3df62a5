<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web.server.production" %>
