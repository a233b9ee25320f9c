<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<Selmevik.Web.Plugin.Accounts.Models.CustomerConfirmationData>" %>
<%@ Assembly Name="Selmevik.Web.Plugin.Accounts" %>
<%@ Assembly Name="Selmevik.Web.Plugin.HCP.Provisioning" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Personal information</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1 id="PersonalInformation">Please confirm the information of account <%: ViewData["AccountID"] %></h1>
<% string[] titles = { "Main address", "Billing address", "Shipping address" };
   for (int i = 0; i < Model.Addresses.Count; i++) {
       var address = Model.Addresses[i];
       if ((i == 1 && !Model.HasBilling) || (i == 2 && !Model.HasShipping)) continue; %>
<h2><%: titles[i] %></h2>
<dl class="address">
    <dt>Company</dt><dd><%: address.CompanyName %></dd>
    <dt>Name</dt><dd><%: address.FirstName %> <%: address.LastName %></dd>
    <dt>Address</dt><dd><%: address.Address %> <%: address.Address2 %></dd>
    <dt>Zip and city</dt><dd><%: address.Zip %> <%: address.City %></dd>
    <dt>State</dt><dd><%: address.State %></dd>
    <dt>Country</dt><dd><%: address.Country %></dd>
    <dt>Email</dt><dd><%: address.Email %></dd>
    <dt>Phone</dt><dd><%: address.Phone %></dd>
    <dt>Mobile</dt><dd><%: address.Mobile %></dd>
    <dt>Fax</dt><dd><%: address.Fax %></dd>
    <dt>Personal number</dt><dd><%: address.PersonalNumber %></dd>
</dl>
<% } %>
<h2>Domain contacts</h2>
<table id="domainContacts">
    <tr><th>Id</th><th>First name</th><th>Last name</th><th>Email</th></tr>
<% foreach (var contact in Model.DomainRegContacts) { %>
    <tr><td><%: contact.Id %></td>
<% foreach (var name in new[] { "FirstName", "LastName", "Email" }) { %>
        <td><%: contact.Properties != null && contact.Properties.ContainsKey(name) ? contact.Properties[name] : "" %></td>
<% } %>
    </tr>
<% } %>
</table>
<p><a id="editInBilling" href="<%: ViewData["BillingCustomerPanelAddressURL"] %>">Edit in the billing panel</a></p>
<form id="confirmation" method="post" action="<%= Url.Content("~/Confirmation/Confirm") %>">
    <%= Html.AntiForgeryToken() %>
    <button type="submit" id="confirm">Confirm</button>
<% if (!Model.HideDeclineButton) { %>
    <button type="submit" id="decline" formaction="<%= Url.Content("~/Confirmation/Decline") %>">Decline</button>
    <span id="declinesLeft"><%: ViewData["NumOfDeclineLeft"] %> declines left</span>
<% if (ViewData["TerminateAccountWhenDeclineNumReached"] is bool && (bool)ViewData["TerminateAccountWhenDeclineNumReached"]) { %>
    <strong id="terminateWarning">When no declines are left, declining terminates the account.</strong>
<% } %>
<% } %>
</form>
</asp:Content>
