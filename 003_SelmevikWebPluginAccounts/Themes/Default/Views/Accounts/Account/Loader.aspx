<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Loading</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1 id="Loader">Preparing your account<% if (ViewData["showAccountNumber"] is bool && (bool)ViewData["showAccountNumber"]) { %> number <span id="accountNumber"><%: ViewData["accountID"] %></span><% } %>...</h1>
<script type="text/javascript">
    // Loader/Index fills the session (adding possibilities, meter statistics, user properties);
    // the dashboard follows whether it answers true or fails.
    (function () {
        var account = '<%= Url.Content("~/") %>' + encodeURIComponent('<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewData["accountID"])) %>');
        var request = new XMLHttpRequest();
        request.open('POST', account + '/Loader/Index');
        request.onloadend = function () { window.location.href = account + '/Dashboard/Index'; };
        request.send();
    })();
</script>
</asp:Content>
