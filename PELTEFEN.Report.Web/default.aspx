<%@ Page Language="C#" Inherits="PELTEFEN.Report.Web._default" %>
