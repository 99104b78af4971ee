<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../frmNsdlClients_General.aspx.cs" Inherits="management_frmNsdlClients_General" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>NSDL client: general</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <h2>NSDL client: general</h2>
    <table>
        <tr><td>Client ID</td><td><dxe:ASPxTextBox ID="txtID" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Short name</td><td><dxe:ASPxTextBox ID="txtShortName" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>First holder</td><td><dxe:ASPxMemo ID="MemoFirstHolderName" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Father / husband</td><td><dxe:ASPxMemo ID="MemoFatherHusbandName" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>PAN</td><td><dxe:ASPxTextBox ID="txtPAN" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>MAPIN</td><td><dxe:ASPxTextBox ID="txtMapinId" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Date of birth</td><td><dxe:ASPxTextBox ID="txtDOB" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Occupation</td><td><dxe:ASPxTextBox ID="txtOccupation" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Activation date</td><td><dxe:ASPxTextBox ID="txtActivationDate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Account status</td><td><dxe:ASPxTextBox ID="txtAcStatus" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Status change reason</td><td><dxe:ASPxMemo ID="MemoStatusChangeReason" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Closure date</td><td><dxe:ASPxTextBox ID="txtAcClosureDate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Account category</td><td><dxe:ASPxTextBox ID="txtAcCat" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Type</td><td><dxe:ASPxTextBox ID="txtAcType" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Sub-type</td><td><dxe:ASPxTextBox ID="txtSubType" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Standing instruction</td><td><dxe:ASPxTextBox ID="txtStandingInstruction" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>SEBI registration</td><td><dxe:ASPxTextBox ID="txtSEBIRegn" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Tax deduction status</td><td><dxe:ASPxTextBox ID="txtTaxDeductionStatus" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>BP ID</td><td><dxe:ASPxTextBox ID="txtBPID" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>POA</td><td><dxe:ASPxTextBox ID="txtPOAFacility" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>SMS</td><td><dxe:ASPxTextBox ID="txtSMSFacility" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-statement</td><td><dxe:ASPxTextBox ID="txtEConsent" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Address preference</td><td><dxe:ASPxTextBox ID="txtAddressPreference" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Address</td><td><dxe:ASPxMemo ID="MemoAddress" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Phone</td><td><dxe:ASPxMemo ID="MemoPhone" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Fax</td><td><dxe:ASPxTextBox ID="txtFax" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Mobile</td><td><dxe:ASPxMemo ID="MemoMobile" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-mail</td><td><dxe:ASPxMemo ID="MemoEmailID" runat="server" ReadOnly="true" /></td></tr>
    </table>
</form>
</body>
</html>
