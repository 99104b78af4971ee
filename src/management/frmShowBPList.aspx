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
    <p>
        <a href="javascript:void(0)" onclick="gridProduct.PerformCallback('s')">Filter</a> |
        <a href="javascript:void(0)" onclick="gridProduct.PerformCallback('All')">All records</a>
    </p>
    <dxwgv:ASPxGridView ID="gridProduct" runat="server" ClientInstanceName="gridProduct" DataSourceID="BPList"
        KeyFieldName="nsdlbp_bpid" OnCustomCallback="gridProduct_CustomCallback">
        <Columns>
            <dxwgv:GridViewDataTextColumn FieldName="nsdlbp_bpid" Caption="BP ID" />
            <dxwgv:GridViewDataTextColumn FieldName="nsdlbp_name" Caption="Name" />
            <dxwgv:GridViewDataTextColumn FieldName="nsdlbp_role" Caption="Role" />
            <dxwgv:GridViewDataTextColumn FieldName="nsdlbp_city" Caption="City" />
            <dxwgv:GridViewDataTextColumn FieldName="nsdlbp_status" Caption="Status" />
        </Columns>
    </dxwgv:ASPxGridView>
    <asp:SqlDataSource ID="BPList" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select nsdlbp_bpid, nsdlbp_name, nsdlbp_role, nsdlbp_city, nsdlbp_status from master_nsdlbp order by nsdlbp_name" />
</form>
</body>
</html>
