<%@ Application Inherits="Selmevik.Web.Global" Language="C#" %>
