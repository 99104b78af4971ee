<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../GeneratePayout_FO.aspx.cs" Inherits="management_GeneratePayout_FO" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Generate F&amp;O payout</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        var checked = function (id) { return document.getElementById(id).checked; };
        function Page_Load() {
            var group = document.getElementById('ddlGroup').value;
            show('pBranch', group == '0'); show('pGroup', group == '1');
            show('lstBranch', !checked('rdbranchAll')); show('lstGroup', !checked('rdddlgrouptypeAll'));
            show('lstClients', checked('rdbClientSelected'));
        }
        function ReceiveServerData(answer) { document.getElementById('chosen').innerText = 'Chosen: ' + answer.split('~')[1]; }
        function ReceiveSvrData(answer) { }
        function Filter() { show('pChoice', true); }
        function SendmailFilter() { show('pMail', true); SelectUserClient(checked('rbClientUser') ? 'User' : 'Client'); }
        function SelectUserClient(kind) { show('pUser', kind == 'User'); }
        // Enter in the user box sends the typed id with the chosen kind (EM: employees).
        function callAjax1(box, method, e) {
            if (e.keyCode == 13) CallServer1(document.getElementById('cmbsearch').value + '~' + box.value + ';' + box.value, '');
        }
        function displaydate(date) { document.getElementById('payoutDate').innerText = 'Payout for ' + date; }
        // Shows what follows the rows, and the sum of the Pay boxes in the footer.
        function line() {
            var grid = document.getElementById('grdBilling'), boxes = document.querySelectorAll('#grdBilling input[name$=txtStock]'), sum = 0;
            show('pGenerate', true); show('pExport', grid != null);
            for (var i = 0; i < boxes.length; i++) sum += Number(boxes[i].value);
            if (grid) grid.rows[grid.rows.length - 1].cells[6].innerText = sum.toFixed(2);
        }
        function DeliverableValue(box, netPayable) {
            if (isNaN(box.value) || Number(box.value) < 0 || Number(box.value) > Number(netPayable)) {
                alert('The amount to pay must be between 0 and ' + netPayable + '.');
                box.value = netPayable;
            }
            line();
        }
        function SelectAll(id) {
            var boxes = document.querySelectorAll('#grdBilling input[type=checkbox]');
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = document.getElementById(id).checked;
        }
        function AfterInsert() { alert('The payment vouchers have been generated.'); }
        // The client's ledger balance on the payout date, from the page method GetContactName.
        function Balance(link, client) {
            var request = new XMLHttpRequest();
            request.open('POST', 'GeneratePayout_FO.aspx/GetContactName');
            request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            request.onload = function () { link.innerText = JSON.parse(request.responseText).d; };
            request.send(JSON.stringify({ custid: document.getElementById('dtFor').value + '~' + client + '~<%= Session["LastCompany"] + "~" + Session["usersegid"] %>' }));
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <h2>Generate F&amp;O payout</h2>
    <div id="pChoice">
        <p>For <dxe:ASPxDateEdit ID="dtFor" runat="server" /> Bank <asp:DropDownList ID="ddlBankName" runat="server" />
            Payment <asp:DropDownList ID="ddlPMode" runat="server"><asp:ListItem Value="C">Cheque</asp:ListItem><asp:ListItem Value="E">Electronic</asp:ListItem></asp:DropDownList></p>
        <p>By <asp:DropDownList ID="ddlGroup" runat="server" onchange="document.getElementById('btnhide').click()">
            <asp:ListItem Value="0">Branch</asp:ListItem><asp:ListItem Value="1">Group</asp:ListItem></asp:DropDownList></p>
        <p id="pBranch"><asp:RadioButton ID="rdbranchAll" runat="server" GroupName="Branch" Text="All branches" Checked="true" onclick="Page_Load()" />
            <asp:RadioButton ID="rdbranchSelected" runat="server" GroupName="Branch" Text="Selected" onclick="Page_Load()" />
            <asp:ListBox ID="lstBranch" runat="server" SelectionMode="Multiple" DataSourceID="Branches" DataTextField="branch_description" DataValueField="branch_id" onchange="Choose('Branch', this)" /></p>
        <p id="pGroup">Group type <asp:DropDownList ID="ddlgrouptype" runat="server" />
            <asp:RadioButton ID="rdddlgrouptypeAll" runat="server" GroupName="Group" Text="All groups" Checked="true" onclick="Page_Load()" />
            <asp:RadioButton ID="rdddlgrouptypeSelected" runat="server" GroupName="Group" Text="Selected" onclick="Page_Load()" />
            <asp:ListBox ID="lstGroup" runat="server" SelectionMode="Multiple" DataSourceID="Groups" DataTextField="name" DataValueField="gpm_id" onchange="Choose('Group', this)" /></p>
        <p>Clients <asp:RadioButton ID="rdbClientALL" runat="server" GroupName="Client" Text="All" Checked="true" onclick="Page_Load()" />
            <asp:RadioButton ID="radPOAClient" runat="server" GroupName="Client" Text="POA clients" onclick="Page_Load()" />
            <asp:RadioButton ID="rdbClientSelected" runat="server" GroupName="Client" Text="Selected" onclick="Page_Load()" />
            <asp:ListBox ID="lstClients" runat="server" SelectionMode="Multiple" DataSourceID="Clients" DataTextField="name" DataValueField="id" onchange="Choose('Clients', this)" /></p>
        <p><span id="chosen"></span> <asp:Button ID="btn_show" runat="server" Text="Show" OnClick="btn_show_Click" />
            <asp:Button ID="btnhide" runat="server" OnClick="btnhide_Click" style="display:none" /></p>
    </div>
    <p id="pMail" style="display:none">Send to <asp:RadioButton ID="rbOnlyClient" runat="server" GroupName="Mail" Text="the clients" Checked="true" />
        <asp:RadioButton ID="rbClientUser" runat="server" GroupName="Mail" Text="the clients and a user" />
        <span id="pUser"><asp:DropDownList ID="cmbsearch" runat="server" /> <asp:TextBox ID="txtSelectID" runat="server" /></span></p>
    <p id="pExport" style="display:none"><span id="payoutDate"></span> Export <asp:DropDownList ID="ddlExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExport_SelectedIndexChanged">
        <asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="E">Excel</asp:ListItem><asp:ListItem Value="P">PDF</asp:ListItem></asp:DropDownList></p>
    <asp:GridView ID="grdBilling" runat="server" AutoGenerateColumns="false" ShowFooter="true" FooterStyle-BackColor="#335577"
        OnRowCreated="grdBilling_RowCreated" OnRowDataBound="grdBilling_RowDataBound">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="cbSelectAll" runat="server" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="ChkDelivery" runat="server" /><asp:Label ID="lblCusid" runat="server" Text='<%# Eval("customerid") %>' Visible="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="clientname" HeaderText="Client" />
            <asp:BoundField DataField="ucc" HeaderText="UCC" />
            <asp:BoundField DataField="ClosingBal" HeaderText="Closing balance" />
            <asp:BoundField DataField="ExcessShortage" HeaderText="Margin excess" />
            <asp:BoundField DataField="NetPayable" HeaderText="Net payable" />
            <asp:TemplateField HeaderText="Pay">
                <ItemTemplate><asp:TextBox ID="txtStock" runat="server" Text='<%# Eval("NetPayable1") %>' /><asp:Label ID="lblNetPayable1" runat="server" Text='<%# Eval("NetPayable1") %>' Visible="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Ledger">
                <ItemTemplate><a href="javascript:void(0)" onclick="Balance(this, '<%# Eval("customerid") %>')">Balance</a></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Cheque number"><ItemTemplate><asp:TextBox ID="txtChqNo" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p id="pGenerate" style="display:none">Narration <asp:TextBox ID="txtMainNarration" runat="server" /> Line narration <asp:TextBox ID="txtLineNarration" runat="server" />
        <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" /></p>
    <asp:SqlDataSource ID="Clients" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cnt_internalId as id, cnt_firstName + ' [' + cnt_ucc + ']' as name from tbl_master_contact where cnt_internalId like 'CL%' order by 2" />
    <asp:SqlDataSource ID="Branches" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select branch_id, branch_description from tbl_master_branch order by 2" />
    <asp:SqlDataSource ID="Groups" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select gpm_id, gpm_Description + ' (' + gpm_Type + ')' as name from tbl_master_groupmaster order by 2" />
</form>
</body>
</html>
