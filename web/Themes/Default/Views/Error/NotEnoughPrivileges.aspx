<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">NotEnoughPrivileges</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server"><h1 id="NotEnoughPrivileges">You may not see this page.</h1></asp:Content>
