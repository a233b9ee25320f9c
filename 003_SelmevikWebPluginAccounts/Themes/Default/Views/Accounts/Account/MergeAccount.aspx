<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Merge account</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1 id="MergeAccount">Move services from account <%: ViewData["accountID"] %> to another account</h1>
<form id="mergeAccount" method="post" action="<%= Url.Content("~/" + ViewData["accountID"] + "/Account/MergeServices") %>">
    <%= Html.AntiForgeryToken() %>
    <h2>Services</h2>
    <table id="services">
        <thead><tr><th></th><th>Name</th><th>Service</th><th>Unpaid invoice</th></tr></thead>
        <tbody></tbody>
    </table>
    <p>
        <button type="button" id="previousServices">Previous</button>
        <span id="servicesInfo"></span>
        <button type="button" id="nextServices">Next</button>
    </p>
    <% if (!"true".Equals((string)ViewData["allowUnpaidInvoiceMerge"], StringComparison.OrdinalIgnoreCase)) { %>
    <p id="unpaidNote">Services with an unpaid invoice cannot be moved.</p>
    <% } %>

    <h2>Target account</h2>
    <p>
        <label>Account <input type="text" name="account" list="managableAccounts" autocomplete="off" /></label>
        <datalist id="managableAccounts"></datalist>
    </p>
    <p>
        <label>User name <input type="text" name="username" autocomplete="off" /></label>
        <label>Password <input type="password" name="password" autocomplete="off" /></label>
        <button type="button" id="validateUser">Check</button>
        <span id="validateUserResult"></span>
    </p>

    <% if ((bool)ViewData["isMultiPackageEnabled"]) { %>
    <% var packageOption = (string)ViewData["OptionTransferServicesOnNewPackage"]; %>
    <h2>Package on the target account</h2>
    <% if (packageOption != "hide") { %>
    <p><label><input type="radio" name="packageOption" value="new_package" <%= packageOption == "always" ? "checked=\"checked\"" : "" %> /> A new package</label></p>
    <% } %>
    <% if (packageOption != "always") { %>
    <p><label><input type="radio" name="packageOption" value="existing_package" <%= packageOption == "hide" ? "checked=\"checked\"" : "" %> /> An existing package:</label></p>
    <table id="existingPackages">
        <thead><tr><th></th><th>Package</th><th>Item</th></tr></thead>
        <tbody></tbody>
    </table>
    <p>
        <button type="button" id="previousPackages">Previous</button>
        <span id="packagesInfo"></span>
        <button type="button" id="nextPackages">Next</button>
    </p>
    <% } %>
    <% } %>

    <p id="contentWarning"></p>
    <button type="submit" id="mergeServices">Move the services</button>
    <p id="mergeResult"></p>
</form>
<p id="terminate" hidden="hidden">
    Account <%: ViewData["accountID"] %> has no services left.
    <button type="button" id="terminateAccount">Terminate account <%: ViewData["accountID"] %></button>
    <span id="terminateResult"></span>
</p>
<script type="text/javascript">
    // One page of the source account's mergeable services at a time; the target account is
    // checked (ValidateUser), the selection checked for content (CheckContent) and then moved
    // (MergeServices). MergeServices answers status false when the services moved and status
    // true with Title and Message when they did not.
    var merge = {
        account: '<%= ViewData["accountID"] %>',
        root: '<%= Url.Content("~/") %>',
        allowUnpaid: '<%: ViewData["allowUnpaidInvoiceMerge"] %>'.toLowerCase() == 'true',
        managableAccounts: <%= ((bool)ViewData["managableAccounts"]) ? "true" : "false" %>,
        multiPackage: <%= ((bool)ViewData["isMultiPackageEnabled"]) ? "true" : "false" %>,
        form: document.getElementById('mergeAccount'),
        length: 10,
        services: { start: 0, total: 0, echo: 0 },
        packages: { start: 0, total: 0, echo: 0, length: 3 },
        url: function (action) {
            return merge.root + merge.account + '/Account/' + action;
        },
        text: function (value) {
            var cell = document.createElement('span');
            cell.textContent = value;
            return cell.innerHTML;
        },
        // The fields of a POST: the given ones, the target account's and the anti-forgery token.
        body: function (fields) {
            var form = merge.form;
            fields.account = form.account.value;
            fields.username = form.username.value;
            fields.password = form.password.value;
            fields.__RequestVerificationToken = form.__RequestVerificationToken.value;
            var parts = [];
            for (var name in fields) {
                parts.push(encodeURIComponent(name) + '=' + encodeURIComponent(fields[name]));
            }

            return parts.join('&');
        },
        send: function (method, url, body, done) {
            var request = new XMLHttpRequest();
            request.open(method, url);
            request.setRequestHeader('X-Requested-With', 'XMLHttpRequest');
            if (body != null) {
                request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            }

            request.onload = function () { done(JSON.parse(request.responseText)); };
            request.send(body);
        },
        loadServices: function (start) {
            var echo = ++merge.services.echo;
            merge.send('GET', merge.url('SearchMergeableServices') + '?iDisplayStart=' + start + '&iDisplayLength=' + merge.length + '&sEcho=' + echo, null, function (data) {
                if (data.sEcho != echo) {
                    return;
                }

                // Column 0 is "logicalId,unpaid", column 1 "property name|property value", column
                // 2 the service name, column 3 whether an invoice is unpaid ("True"/"False").
                var rows = '';
                for (var i = 0; i < data.aaData.length; i++) {
                    var row = data.aaData[i];
                    var id = row[0].split(',')[0];
                    var property = row[1].split('|');
                    var unpaid = row[3].toLowerCase() == 'true';
                    rows += '<tr><td><input type="checkbox" name="services" value="' + merge.text(id) + '"' + (unpaid && !merge.allowUnpaid ? ' disabled="disabled"' : '') + ' /></td>' +
                        '<td>' + merge.text(property[1]) + '</td><td>' + merge.text(row[2]) + '</td><td>' + (unpaid ? 'Yes' : 'No') + '</td></tr>';
                }

                document.querySelector('#services tbody').innerHTML = rows;
                merge.services.start = start;
                merge.services.total = data.iTotalDisplayRecords;
                document.getElementById('servicesInfo').textContent = data.iTotalDisplayRecords == 0 ? 'No services to move' :
                    (start + 1) + '-' + (start + data.aaData.length) + ' of ' + data.iTotalDisplayRecords;
            });
        },
        loadPackages: function (start) {
            if (!document.getElementById('existingPackages') || merge.form.account.value == '') {
                return;
            }

            var echo = ++merge.packages.echo;
            var body = merge.body({ targetAccount: merge.form.account.value, iDisplayStart: start, iDisplayLength: merge.packages.length, sEcho: echo });
            merge.send('POST', merge.url('GetExistingPackages'), body, function (data) {
                if (data.sEcho != echo) {
                    return;
                }

                var rows = '';
                for (var i = 0; i < data.aaData.length; i++) {
                    rows += '<tr><td><input type="radio" name="existingPackage" value="' + merge.text(data.aaData[i][0]) + '" /></td><td>' +
                        merge.text(data.aaData[i][0]) + '</td><td>' + merge.text(data.aaData[i][1]) + '</td></tr>';
                }

                document.querySelector('#existingPackages tbody').innerHTML = rows;
                merge.packages.start = start;
                merge.packages.total = data.iTotalDisplayRecords;
                document.getElementById('packagesInfo').textContent = data.iTotalDisplayRecords == 0 ? 'No packages' :
                    (start + 1) + '-' + (start + data.aaData.length) + ' of ' + data.iTotalDisplayRecords;
            });
        },
        // "new_package" or "existing_package|<package>", empty without multi-package.
        packageData: function () {
            if (!merge.multiPackage) {
                return '';
            }

            var option = merge.form.querySelector('input[name=packageOption]:checked');
            if (option == null) {
                return '';
            }

            var chosen = merge.form.querySelector('input[name=existingPackage]:checked');
            return option.value == 'new_package' ? 'new_package' : 'existing_package|' + (chosen != null ? chosen.value : '');
        },
        selected: function () {
            var ids = [];
            var boxes = merge.form.querySelectorAll('input[name=services]:checked');
            for (var i = 0; i < boxes.length; i++) {
                ids.push(boxes[i].value);
            }

            return ids.join(',');
        },
        mergeServices: function (services) {
            var result = document.getElementById('mergeResult');
            result.textContent = 'Moving the services...';
            merge.send('POST', merge.form.action, merge.body({ services: services, packageData: merge.packageData() }), function (data) {
                if (data.status) {
                    result.textContent = (data.Title || 'The services could not be moved.') + ' ' + (data.Message || '');
                    return;
                }

                result.textContent = 'The services were moved to account ' + merge.form.account.value + '.';
                merge.loadServices(0);
                merge.send('GET', merge.url('IsAccountEmpty'), null, function (empty) {
                    document.getElementById('terminate').hidden = !empty;
                });
            });
        }
    };

    if (merge.managableAccounts) {
        merge.form.account.oninput = function () {
            var request = new XMLHttpRequest();
            request.open('GET', merge.root + 'Account/SearchSimpleAutocomplete?q=' + encodeURIComponent(merge.form.account.value));
            request.onload = function () {
                // One "number|number" line per account.
                var options = '';
                var lines = request.responseText.split('\n');
                for (var i = 0; i < lines.length; i++) {
                    if (lines[i] != '') {
                        options += '<option value="' + merge.text(lines[i].split('|')[0]) + '"></option>';
                    }
                }

                document.getElementById('managableAccounts').innerHTML = options;
            };
            request.send();
        };
    }

    document.getElementById('validateUser').onclick = function () {
        merge.send('POST', merge.url('ValidateUser'), merge.body({}), function (valid) {
            document.getElementById('validateUserResult').textContent = valid ? 'The services can be moved to this account.' : 'The account, user name or password is not right.';
            if (valid) {
                merge.loadPackages(0);
            }
        });
    };

    merge.form.onsubmit = function () {
        var services = merge.selected();
        var warning = document.getElementById('contentWarning');
        if (services == '') {
            warning.textContent = 'Choose the services to move.';
            return false;
        }

        merge.send('GET', merge.url('CheckContent') + '?services=' + encodeURIComponent(services), null, function (data) {
            if (!data.status) {
                warning.textContent = data.message || 'These services cannot be moved together.';
                return;
            }

            warning.textContent = data.isContentFound ? 'The services hold mail, web files or databases.' : '';
            if (!data.isContentFound || confirm('The services hold mail, web files or databases. Move them?')) {
                merge.mergeServices(services);
            }
        });
        return false;
    };

    document.getElementById('terminateAccount').onclick = function () {
        if (!confirm('Terminate account ' + merge.account + '?')) {
            return;
        }

        merge.send('POST', merge.url('TerminateAccount'), '__RequestVerificationToken=' + encodeURIComponent(merge.form.__RequestVerificationToken.value), function (terminated) {
            document.getElementById('terminateResult').textContent = terminated ? 'The account is terminated.' : 'The account could not be terminated.';
        });
    };

    document.getElementById('previousServices').onclick = function () { if (merge.services.start > 0) merge.loadServices(Math.max(0, merge.services.start - merge.length)); };
    document.getElementById('nextServices').onclick = function () { if (merge.services.start + merge.length < merge.services.total) merge.loadServices(merge.services.start + merge.length); };
    if (document.getElementById('existingPackages')) {
        document.getElementById('previousPackages').onclick = function () { if (merge.packages.start > 0) merge.loadPackages(Math.max(0, merge.packages.start - merge.packages.length)); };
        document.getElementById('nextPackages').onclick = function () { if (merge.packages.start + merge.packages.length < merge.packages.total) merge.loadPackages(merge.packages.start + merge.packages.length); };
    }

    merge.loadServices(0);
</script>
</asp:Content>
