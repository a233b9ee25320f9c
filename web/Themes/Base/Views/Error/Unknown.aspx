<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Unknown</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server"><h1 id="Unknown" class="base">Something went wrong.</h1></asp:Content>
