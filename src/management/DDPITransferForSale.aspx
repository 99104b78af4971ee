<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../DDPITransferForSale.aspx.cs" Inherits="management_DDPITransferForSale" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DDPI transfer for sale</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function Page_Load() {
            var group = document.getElementById('ddlGroup').value;
            show('pBranch', group == '0'); show('pGroup', group == '1');
            show('lstBranch', !document.getElementById('rdbranchAll').checked);
            show('lstGroup', !document.getElementById('rdddlgrouptypeAll').checked);
            show('lstClients', document.getElementById(group == '0' ? 'rdbranchAll' : 'rdddlgrouptypeAll').checked);
            show('pExport', document.getElementById('GrdPoaAcPayin') != null);
        }
        function RecordDisplay(n) {
            alert(['', 'No holdings found.', 'Holdings found: choose the rows and quantities to transfer.', 'The transfers have been generated.',
                'Choose at least one branch.', 'Choose the clients.', 'Choose at least one group.', 'The quantity to transfer cannot be 0.'][n]);
        }
        function Fn_DeliverQty(box, value, pending) {
            if (isNaN(value) || Number(value) < 0 || Number(value) > Number(pending)) {
                alert('The quantity must be between 0 and ' + pending + '.');
                box.value = pending;
            }
        }
        function ReceiveServerData(answer) {
            var parts = answer.split('~');
            document.getElementById({ Clients: 'HiddenField_Client', Branch: 'HiddenField_Branch', Group: 'HiddenField_Group' }[parts[0]]).value = parts[1];
            // Screen takes the clients of a new branch or group choice anew.
            if (parts[0] != 'Clients') document.getElementById('HiddenField_Client').value = '';
        }
        function SelectAll(all) {
            var boxes = document.querySelectorAll('#GrdPoaAcPayin input[type=checkbox]');
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <h2>DDPI transfer for sale</h2>
    <p>Transfer date <dxe:ASPxDateEdit ID="DtTransferDate" runat="server" />
        Settlement <asp:TextBox ID="txtPendingPostion" runat="server" ReadOnly="true" />
        <asp:TextBox ID="txtPendingPostion_hidden" runat="server" style="display:none" /></p>
    <p>DP <asp:DropDownList ID="ddlDp" runat="server" />
        Target account <asp:DropDownList ID="ddlTargetAc" runat="server" />
        Account type <asp:DropDownList ID="ddlAccType" runat="server">
            <asp:ListItem Value="BEN">Beneficiary</asp:ListItem><asp:ListItem Value="POOL">Pool</asp:ListItem></asp:DropDownList></p>
    <p>Clients by <asp:DropDownList ID="ddlGroup" runat="server" onchange="document.getElementById('btnhide').click()">
        <asp:ListItem Value="0">Branches</asp:ListItem><asp:ListItem Value="1">Groups</asp:ListItem></asp:DropDownList>
        <asp:ListBox ID="lstClients" runat="server" SelectionMode="Multiple" DataSourceID="Clients" DataTextField="name" DataValueField="id" onchange="Choose('Clients', this)" /></p>
    <p id="pBranch">
        <asp:RadioButton ID="rdbranchAll" runat="server" GroupName="Branch" Text="All (the clients chosen)" Checked="true" onclick="Page_Load()" />
        <asp:RadioButton ID="rdbranchSelected" runat="server" GroupName="Branch" Text="Selected branches" onclick="Page_Load()" />
        <asp:ListBox ID="lstBranch" runat="server" SelectionMode="Multiple" DataSourceID="Branches" DataTextField="branch_description" DataValueField="branch_id" onchange="Choose('Branch', this)" /></p>
    <p id="pGroup">Group type <asp:DropDownList ID="ddlgrouptype" runat="server" />
        <asp:RadioButton ID="rdddlgrouptypeAll" runat="server" GroupName="Group" Text="All (the clients chosen)" Checked="true" onclick="Page_Load()" />
        <asp:RadioButton ID="rdddlgrouptypeSelected" runat="server" GroupName="Group" Text="Selected groups" onclick="Page_Load()" />
        <asp:ListBox ID="lstGroup" runat="server" SelectionMode="Multiple" DataSourceID="Groups" DataTextField="name" DataValueField="gpm_id" onchange="Choose('Group', this)" /></p>
    <asp:HiddenField ID="HiddenField_Client" runat="server" /><asp:HiddenField ID="HiddenField_Branch" runat="server" /><asp:HiddenField ID="HiddenField_Group" runat="server" />
    <asp:Button ID="btnhide" runat="server" OnClick="btnhide_Click" style="display:none" />
    <p><asp:Button ID="BtnScreen" runat="server" Text="Screen" OnClick="BtnScreen_Click" />
        <a href="javascript:void(0)" onclick="document.getElementById('TrFilter').style.display = ''">Filter</a>
        <span id="pExport">Export <asp:DropDownList ID="ddlExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExport_SelectedIndexChanged">
            <asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="E">Excel</asp:ListItem><asp:ListItem Value="P">PDF</asp:ListItem></asp:DropDownList></span></p>
    <table>
        <tr id="TrFilter" runat="server" style="display:none">
            <td>Client <asp:TextBox ID="txtClientName" runat="server" /> Client id <asp:TextBox ID="txtClientID" runat="server" />
                Branch <asp:TextBox ID="txtBranchCode" runat="server" /> Scrip <asp:TextBox ID="txtScriptName" runat="server" />
                ISIN <asp:TextBox ID="txtIsIn" runat="server" />
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                <asp:Button ID="btnAll" runat="server" Text="All" OnClick="All_Click" /></td>
        </tr>
    </table>
    <asp:GridView ID="GrdPoaAcPayin" runat="server" AutoGenerateColumns="false" OnRowCreated="GrdPoaAcPayin_RowCreated" OnRowDataBound="GrdPoaAcPayin_RowDataBound">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" />
                    <asp:Label ID="lblClientId" runat="server" Text='<%# Eval("ClientID") %>' Visible="false" />
                    <asp:Label ID="lblProductid" runat="server" Text='<%# Eval("Productid") %>' Visible="false" />
                    <asp:Label ID="lblBranchid" runat="server" Text='<%# Eval("Branchid") %>' Visible="false" />
                    <asp:Label ID="lblDpdid" runat="server" Text='<%# Eval("Dpdid") %>' Visible="false" />
                    <asp:Label ID="lblDpCode" runat="server" Text='<%# Eval("DpCode") %>' Visible="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ClientName" HeaderText="Client" />
            <asp:TemplateField HeaderText="Account"><ItemTemplate><asp:Label ID="lblBenAcno" runat="server" Text='<%# Eval("BenAcno") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="BranchCode" HeaderText="Branch" />
            <asp:BoundField DataField="ScripName" HeaderText="Scrip" />
            <asp:TemplateField HeaderText="ISIN"><ItemTemplate><asp:Label ID="lblIsinNo" runat="server" Text='<%# Eval("IsinNo") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Holding"><ItemTemplate><asp:Label ID="lblPendingInComing" runat="server" Text='<%# Eval("PendingInComing") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Transfer"><ItemTemplate><asp:TextBox ID="TxtDeliver" runat="server" Text='<%# Eval("TxtDeliver") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="HldDateTime" HeaderText="Holding date" DataFormatString="{0:dd-MM-yyyy}" />
        </Columns>
    </asp:GridView>
    <p><asp:CheckBox ID="ChkALL" runat="server" Text="Select all rows" onclick="SelectAll(this)" />
        Slip number <asp:TextBox ID="txtSlipNo" runat="server" />
        <asp:Button ID="btnGenerate1" runat="server" Text="Generate" OnClick="btnGenerate1_Click" />
        <asp:Button ID="btnGenerate2" runat="server" Text="Generate" OnClick="btnGenerate2_Click" /></p>
    <asp:SqlDataSource ID="Clients" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cnt_internalId as id, cnt_firstName + ' [' + cnt_ucc + ']' as name from tbl_master_contact where cnt_internalId in (select dpd_cntId from tbl_master_contactdpdetails where dpd_DDPI = 1) order by 2" />
    <asp:SqlDataSource ID="Branches" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select branch_id, branch_description from tbl_master_branch order by 2" />
    <asp:SqlDataSource ID="Groups" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select gpm_id, gpm_Description + ' (' + gpm_Type + ')' as name from tbl_master_groupmaster order by 2" />
</form>
</body>
</html>
