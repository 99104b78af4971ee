<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../ClientNetWorth.aspx.cs" Inherits="Reports_ClientNetWorth" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Client net worth</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function Page_Load() { Show(); }
        // Shows the lists that the choices call for: each list unless its "All" is chosen.
        function Show() {
            var checked = function (id) { return document.getElementById(id).checked; };
            var by = document.getElementById('ddlviewby').value, group = document.getElementById('ddlGroup').value;
            show('pClients', by == '1'); show('pBrokers', by == '2'); show('pBranch', group == '0'); show('pGroup', group == '1');
            show('lstSegment', !checked('rdbSegmentAll')); show('lstClients', !checked('rdbClientALL')); show('lstBrokers', !checked('rdbbrokerall'));
            show('lstBranch', !checked('rdbranchAll')); show('lstGroup', !checked('rdddlgrouptypeAll'));
        }
        // "Type~id,id": the ids go into the type's hidden field.
        function ReceiveServerData(answer) {
            var parts = answer.split('~');
            var fields = { Clients: 'HiddenField_Client', Broker: 'HiddenField_Broker', Branch: 'HiddenField_Branch', Group: 'HiddenField_Group', Segment: 'HiddenField_Segment' };
            document.getElementById(fields[parts[0]]).value = parts[1];
        }
        window.onload = function () {
            Show();
            if (GridCntNetWrth.cpExcel == 'Continue') document.getElementById('btnExport').click();
        };
    </script>
</head>
<body>
<form id="form1" runat="server">
    <h2>Client net worth</h2>
    <p>As on <dxe:ASPxDateEdit ID="ToDate" runat="server" /></p>
    <p>Segment <span id="litSegmentMain" runat="server"></span>
        <asp:RadioButton ID="rdbSegmentAll" runat="server" GroupName="Segment" Text="All" Checked="true" onclick="Show()" />
        <asp:RadioButton ID="rdbSegmentSelected" runat="server" GroupName="Segment" Text="Selected" onclick="Show()" />
        <asp:ListBox ID="lstSegment" runat="server" SelectionMode="Multiple" DataSourceID="Segments" DataTextField="name" DataValueField="id" onchange="Choose('Segment', this)" /></p>
    <p>View by <asp:DropDownList ID="ddlviewby" runat="server" onchange="Show()">
        <asp:ListItem Value="1">Clients</asp:ListItem><asp:ListItem Value="2">Brokers</asp:ListItem></asp:DropDownList></p>
    <p id="pClients">Clients
        <asp:RadioButton ID="rdbClientALL" runat="server" GroupName="Client" Text="All" Checked="true" onclick="Show()" />
        <asp:RadioButton ID="rdbClientSelected" runat="server" GroupName="Client" Text="Selected" onclick="Show()" />
        <asp:ListBox ID="lstClients" runat="server" SelectionMode="Multiple" DataSourceID="Clients" DataTextField="name" DataValueField="id" onchange="Choose('Clients', this)" /></p>
    <p id="pBrokers">Brokers
        <asp:RadioButton ID="rdbbrokerall" runat="server" GroupName="Broker" Text="All" Checked="true" onclick="Show()" />
        <asp:RadioButton ID="rdbBrokerSelected" runat="server" GroupName="Broker" Text="Selected" onclick="Show()" />
        <asp:ListBox ID="lstBrokers" runat="server" SelectionMode="Multiple" DataSourceID="Brokers" DataTextField="name" DataValueField="id" onchange="Choose('Broker', this)" /></p>
    <p>Group by <asp:DropDownList ID="ddlGroup" runat="server" onchange="document.getElementById('btnhide').click()">
        <asp:ListItem Value="0">Branch</asp:ListItem><asp:ListItem Value="1">Group</asp:ListItem></asp:DropDownList></p>
    <p id="pBranch">Branches
        <asp:RadioButton ID="rdbranchAll" runat="server" GroupName="Branch" Text="All" Checked="true" onclick="Show()" />
        <asp:RadioButton ID="rdbranchSelected" runat="server" GroupName="Branch" Text="Selected" onclick="Show()" />
        <asp:ListBox ID="lstBranch" runat="server" SelectionMode="Multiple" DataSourceID="Branches" DataTextField="branch_description" DataValueField="branch_id" onchange="Choose('Branch', this)" /></p>
    <p id="pGroup">Group type <asp:DropDownList ID="ddlgrouptype" runat="server" />
        <asp:RadioButton ID="rdddlgrouptypeAll" runat="server" GroupName="Group" Text="All" Checked="true" onclick="Show()" />
        <asp:RadioButton ID="rdddlgrouptypeSelected" runat="server" GroupName="Group" Text="Selected" onclick="Show()" />
        <asp:ListBox ID="lstGroup" runat="server" SelectionMode="Multiple" DataSourceID="Groups" DataTextField="name" DataValueField="gpm_id" onchange="Choose('Group', this)" /></p>
    <asp:HiddenField ID="HiddenField_Segment" runat="server" /><asp:HiddenField ID="HiddenField_Client" runat="server" />
    <asp:HiddenField ID="HiddenField_Broker" runat="server" /><asp:HiddenField ID="HiddenField_Branch" runat="server" />
    <asp:HiddenField ID="HiddenField_BranchGroup" runat="server" /><asp:HiddenField ID="HiddenField_Group" runat="server" />
    <asp:Button ID="btnhide" runat="server" OnClick="btnhide_Click" style="display:none" />
    <asp:Button ID="btnExport" runat="server" OnClick="btnExport_Click" style="display:none" />
    <p><input type="button" value="Show" onclick="GridCntNetWrth.PerformCallback('Show')" />
        <input type="button" value="Excel" onclick="GridCntNetWrth.PerformCallback('Excel')" /></p>
    <dxwgv:ASPxGridView ID="GridCntNetWrth" runat="server" OnCustomCallback="GridCntNetWrth_CustomCallback">
        <Columns>
            <dxwgv:GridViewDataTextColumn FieldName="ClientName" Caption="Client" />
            <dxwgv:GridViewDataTextColumn FieldName="ClientCode" Caption="Code" />
            <dxwgv:GridViewDataTextColumn FieldName="LedgerBalance" Caption="Ledger balance" />
            <dxwgv:GridViewDataTextColumn FieldName="MarginDeposit" Caption="Margin deposit" />
            <dxwgv:GridViewDataTextColumn FieldName="TotalFunds" Caption="Total funds" />
            <dxwgv:GridViewDataTextColumn FieldName="HoldingValue" Caption="Holding value" />
            <dxwgv:GridViewDataTextColumn FieldName="Haircut" />
            <dxwgv:GridViewDataTextColumn FieldName="NetHolding" Caption="Net holding" />
            <dxwgv:GridViewDataTextColumn FieldName="NetWorth" Caption="Net worth" />
        </Columns>
    </dxwgv:ASPxGridView>
    <asp:SqlDataSource ID="Segments" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select exch_internalId as id, isnull(exh_shortName + '-' + exch_segmentId, exch_membershipType) as name from tbl_master_companyExchange left join tbl_master_Exchange on exh_cntId = exch_exchId order by 2" />
    <asp:SqlDataSource ID="Clients" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cnt_internalId as id, cnt_firstName + ' [' + cnt_ucc + ']' as name from tbl_master_contact where cnt_internalId like 'CL%' order by 2" />
    <asp:SqlDataSource ID="Brokers" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cnt_internalId as id, cnt_firstName + ' [' + cnt_ucc + ']' as name from tbl_master_contact where cnt_internalId like 'BO%' order by 2" />
    <asp:SqlDataSource ID="Branches" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select branch_id, branch_description from tbl_master_branch order by 2" />
    <asp:SqlDataSource ID="Groups" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select gpm_id, gpm_Description + ' (' + gpm_Type + ')' as name from tbl_master_groupmaster order by 2" />
</form>
</body>
</html>
