<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Welcome</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1 id="Landing">Welcome, <%: ViewData["username"] %></h1>
<p id="provisioningStatus">Your account is being set up.</p>
<form id="setPassword" method="post" action="<%= Url.Content("~/Account/SetPassword") %>">
    <input type="hidden" name="csrfToken" value="<%: ViewData["csrfToken"] %>" />
    <p>Choose your password:</p>
    <input type="password" name="password" />
    <input type="password" name="confirmation" />
    <button type="submit">Set password</button>
    <span id="setPasswordResult"></span>
</form>
<script type="text/javascript">
    // The account list opens once the password is set and the account's packages are provisioned.
    var landing = {
        root: '<%= Url.Content("~/") %>',
        passwordSet: false,
        provisioned: false,
        next: function () {
            if (landing.passwordSet && landing.provisioned) {
                window.location.href = landing.root + 'Account/List';
            }
        },
        poll: function () {
            var request = new XMLHttpRequest();
            request.open('GET', landing.root + 'Account/GetProvisioningStatus');
            request.onload = function () {
                landing.provisioned = JSON.parse(request.responseText).provisioningstatus == 'provisioned';
                document.getElementById('provisioningStatus').textContent = landing.provisioned ? 'Your account is ready.' : 'Your account is being set up.';
                landing.next();
            };
            request.onloadend = function () {
                if (!landing.provisioned) {
                    setTimeout(landing.poll, 5000);
                }
            };
            request.send();
        }
    };

    document.getElementById('setPassword').onsubmit = function () {
        var form = this, result = document.getElementById('setPasswordResult');
        if (form.password.value == '' || form.password.value != form.confirmation.value) {
            result.textContent = 'Type the same password twice.';
            return false;
        }

        var request = new XMLHttpRequest();
        request.open('POST', form.action);
        request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        // An Ajax POST: the page's own csrfToken guards it instead of the form anti-forgery token.
        request.setRequestHeader('X-Requested-With', 'XMLHttpRequest');
        request.onload = function () {
            landing.passwordSet = JSON.parse(request.responseText).setpasswordresult == 'ok';
            result.textContent = landing.passwordSet ? 'Your password is set.' : 'The password could not be set.';
            landing.next();
        };
        request.send('password=' + encodeURIComponent(form.password.value) + '&csrfToken=' + encodeURIComponent(form.csrfToken.value));
        return false;
    };
    landing.poll();
</script>
</asp:Content>
