<%@ Page Language="C#" MasterPageFile="~/Themes/Default/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Accounts</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1 id="AccountList">Accounts</h1>
<form id="accountSearch">
    <input type="text" id="sSearch" list="accountNumbers" autocomplete="off" />
    <datalist id="accountNumbers"></datalist>
    <button type="submit">Search</button>
</form>
<table id="accounts">
    <thead><tr><th>Number</th><th>Company, last name, first name</th><th></th></tr></thead>
    <tbody></tbody>
</table>
<p>
    <button type="button" id="previousPage">Previous</button>
    <span id="pageInfo"></span>
    <button type="button" id="nextPage">Next</button>
</p>
<script type="text/javascript">
    // The grid asks Account/Search for one page at a time (DataTables parameter names); an account
    // opens on the loading screen when showLoadingScreen is on, else on its dashboard.
    var accounts = {
        root: '<%= Url.Content("~/") %>',
        showLoadingScreen: <%= ((bool)ViewData["showLoadingScreen"]) ? "true" : "false" %>,
        start: 0,
        length: 10,
        total: 0,
        echo: 0,
        load: function (start) {
            var echo = ++accounts.echo;
            var request = new XMLHttpRequest();
            request.open('GET', accounts.root + 'Account/Search?sEcho=' + echo + '&iDisplayStart=' + start + '&iDisplayLength=' + accounts.length +
                '&sSearch=' + encodeURIComponent(document.getElementById('sSearch').value) + '&iSortCol_0=0&sSortDir_0=asc');
            request.onload = function () {
                var data = JSON.parse(request.responseText);
                if (data.sEcho != echo) {
                    return;
                }

                // The cells come HTML-encoded from the server.
                var rows = '';
                for (var i = 0; i < data.aaData.length; i++) {
                    var row = data.aaData[i];
                    rows += '<tr><td>' + row[0] + '</td><td>' + row[1] + '</td><td><a href="' + accounts.root + row[2] +
                        (accounts.showLoadingScreen ? '/Account/Loader' : '/Dashboard/Index') + '">Open</a></td></tr>';
                }

                document.querySelector('#accounts tbody').innerHTML = rows;
                accounts.start = start;
                accounts.total = data.iTotalDisplayRecords;
                document.getElementById('pageInfo').textContent = data.iTotalDisplayRecords == 0 ? 'No accounts' :
                    (start + 1) + '-' + (start + data.aaData.length) + ' of ' + data.iTotalDisplayRecords;
            };
            request.send();
        }
    };

    document.getElementById('accountSearch').onsubmit = function () { accounts.load(0); return false; };
    document.getElementById('previousPage').onclick = function () { if (accounts.start > 0) accounts.load(Math.max(0, accounts.start - accounts.length)); };
    document.getElementById('nextPage').onclick = function () { if (accounts.start + accounts.length < accounts.total) accounts.load(accounts.start + accounts.length); };
    // Quick search: Account/SearchSimpleAutocomplete answers "number|number" lines.
    document.getElementById('sSearch').oninput = function () {
        var request = new XMLHttpRequest();
        request.open('GET', accounts.root + 'Account/SearchSimpleAutocomplete?q=' + encodeURIComponent(this.value));
        request.onload = function () {
            var list = document.getElementById('accountNumbers');
            list.innerHTML = '';
            request.responseText.split('\n').forEach(function (line) {
                if (line) {
                    var option = document.createElement('option');
                    option.value = line.split('|')[0];
                    list.appendChild(option);
                }
            });
        };
        request.send();
    };
    accounts.load(0);
</script>
</asp:Content>
