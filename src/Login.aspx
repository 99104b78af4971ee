<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Login" %>
<%-- Sign-in stand-in (not a real sign-in service): see the README. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Sign in</title></head>
<body>
<form id="form1" runat="server">
    <h2>Sign in</h2>
    <p>User id <asp:TextBox ID="txtUserId" runat="server" /></p>
    <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <asp:Panel ID="pnlPages" runat="server">
        <ul>
            <li><a href="management/frmShowBPList.aspx">Business partners</a></li>
            <li><a href="management/frmNsdlClients_General.aspx?Id=IN30021410000001">NSDL client IN30021410000001</a></li>
            <li><a href="management/InsuranceLife.aspx">Life insurance products</a></li>
            <li><a href="management/frmImportNMCEClosingRates.aspx">Import NMCE closing rates</a></li>
            <li><a href="management/depPerticipent.aspx">Depository participants</a></li>
            <li><a href="Reports/ClientNetWorth.aspx">Client net worth</a></li>
            <li><a href="management/DDPITransferForSale.aspx">DDPI transfer for sale</a></li>
            <li><a href="management/GeneratePayout_FO.aspx">Generate F&amp;O payout</a></li>
            <li><a href="management/ObligationStatementFO.aspx">F&amp;O obligation statement</a></li>
        </ul>
    </asp:Panel>
</form>
</body>
</html>
