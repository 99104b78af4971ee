<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../frmShowBPList.aspx.cs" Inherits="management_frmShowBPList" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Business partners</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <h2>Business partners</h2>
    <dxwgv:ASPxGridView ID="gridProduct" runat="server" OnCustomCallback="gridEquity_CustomCallback" />
</form>
</body>
</html>
