<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../management_ObligationStatementFO.aspx.cs" Inherits="management_ObligationStatementFO" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>F&amp;O obligation statement</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        // Shows the date or the range, and the list of the chosen kind of clients.
        function Show() {
            var range = document.getElementById('ddldate').value == '1';
            show('pFor', !range); show('pRange', range);
            show('lstClients', document.getElementById('rdbClients').checked);
            show('lstBranches', document.getElementById('rdbBranches').checked);
            show('lstGroups', document.getElementById('rdbGroups').checked);
        }
        // A new scope starts with nothing chosen.
        function ChangeScope() {
            var options = document.querySelectorAll('select[multiple] option');
            for (var i = 0; i < options.length; i++) options[i].selected = false;
            document.getElementById('HiddenField_Chosen').value = '';
            Show();
        }
        function ReceiveServerData(answer) { document.getElementById('HiddenField_Chosen').value = answer.split('~')[1]; }
        window.onload = Show;
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <h2>F&amp;O obligation statement</h2>
    <p><asp:DropDownList ID="ddldate" runat="server" onchange="Show()">
        <asp:ListItem Value="0">For a date</asp:ListItem><asp:ListItem Value="1">For a period</asp:ListItem></asp:DropDownList>
        <span id="pFor"><dxe:ASPxDateEdit ID="dtfor" runat="server" /></span>
        <span id="pRange">from <dxe:ASPxDateEdit ID="dtfrom" runat="server" /> to <dxe:ASPxDateEdit ID="dtto" runat="server" /></span></p>
    <p>Clients <asp:RadioButton ID="rdbAll" runat="server" GroupName="Scope" Text="All" Checked="true" onclick="ChangeScope()" />
        <asp:RadioButton ID="rdbClients" runat="server" GroupName="Scope" Text="Chosen clients" onclick="ChangeScope()" />
        <asp:RadioButton ID="rdbBranches" runat="server" GroupName="Scope" Text="Of chosen branches" onclick="ChangeScope()" />
        <asp:RadioButton ID="rdbGroups" runat="server" GroupName="Scope" Text="Of chosen groups" onclick="ChangeScope()" /></p>
    <p><asp:ListBox ID="lstClients" runat="server" SelectionMode="Multiple" DataSourceID="Clients" DataTextField="name" DataValueField="id" onchange="Choose('Clients', this)" />
        <asp:ListBox ID="lstBranches" runat="server" SelectionMode="Multiple" DataSourceID="Branches" DataTextField="branch_description" DataValueField="branch_id" onchange="Choose('Branch', this)" />
        <asp:ListBox ID="lstGroups" runat="server" SelectionMode="Multiple" DataSourceID="Groups" DataTextField="name" DataValueField="gpm_id" onchange="Choose('Group', this)" /></p>
    <asp:HiddenField ID="HiddenField_Chosen" runat="server" />
    <p><asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" /></p>
    <asp:SqlDataSource ID="Clients" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cnt_internalId as id, cnt_firstName + ' [' + cnt_ucc + ']' as name from tbl_master_contact where cnt_internalId like 'CL%' order by 2" />
    <asp:SqlDataSource ID="Branches" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select branch_id, branch_description from tbl_master_branch order by 2" />
    <asp:SqlDataSource ID="Groups" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select gpm_id, gpm_Description + ' (' + gpm_Type + ')' as name from tbl_master_groupmaster order by 2" />
</form>
</body>
</html>
