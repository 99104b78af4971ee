<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../frmImportNMCEClosingRates.aspx.cs" Inherits="management_frmImportNMCEClosingRates" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import NMCE closing rates</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <h2>Import NMCE closing rates</h2>
    <p>Closing-rates file <asp:FileUpload ID="ProductFile" runat="server" /></p>
    <p><asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" /></p>
</form>
</body>
</html>
