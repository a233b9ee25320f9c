<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">NotFound</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server"><h1 id="NotFound">The page was not found.</h1></asp:Content>
