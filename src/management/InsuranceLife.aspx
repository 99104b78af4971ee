<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../InsuranceLife.aspx.cs" Inherits="management_InsuranceLife" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView.Export" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxTabControl" TagPrefix="dxtc" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxClasses" TagPrefix="dxw" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Life insurance products</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <h2>Life insurance products</h2>
    <p>
        <asp:Button runat="server" Text="Filter" OnClick="btnSearch_Click" />
        <a href="javascript:void(0)" onclick="InsuranceRiderGrid.PerformCallback('All')">All records</a> |
        Export <dxe:ASPxComboBox ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <Items>
                <dxe:ListEditItem Text="PDF" Value="1" />
                <dxe:ListEditItem Text="XLS" Value="2" />
                <dxe:ListEditItem Text="RTF" Value="3" />
                <dxe:ListEditItem Text="CSV" Value="4" />
            </Items>
        </dxe:ASPxComboBox>
    </p>
    <dxwgv:ASPxGridView ID="InsuranceRiderGrid" runat="server" DataSourceID="RiderMain" KeyFieldName="id"
        OnRowValidating="InsuranceRiderGrid_RowValidating" OnCustomCallback="InsuranceRiderGrid_CustomCallback"
        OnCustomJSProperties="InsuranceRiderGrid_CustomJSProperties">
        <Columns>
            <dxwgv:GridViewDataTextColumn FieldName="Description"><PropertiesTextEdit><ValidationSettings><RequiredField IsRequired="true" ErrorText="Enter the description." /></ValidationSettings></PropertiesTextEdit></dxwgv:GridViewDataTextColumn>
            <dxwgv:GridViewDataComboBoxColumn FieldName="NameOfCompany" Caption="Company">
                <PropertiesComboBox DataSourceID="RiderName" TextField="ic_name" ValueField="ic_name"><ValidationSettings><RequiredField IsRequired="true" ErrorText="Choose the company." /></ValidationSettings></PropertiesComboBox>
            </dxwgv:GridViewDataComboBoxColumn>
            <dxwgv:GridViewDataComboBoxColumn FieldName="IPlanType" Caption="Plan type">
                <PropertiesComboBox DataSourceID="RiderPlanType" TextField="ipt_name" ValueField="ipt_name"><ValidationSettings><RequiredField IsRequired="true" ErrorText="Choose the plan type." /></ValidationSettings></PropertiesComboBox>
            </dxwgv:GridViewDataComboBoxColumn>
            <dxwgv:GridViewDataTextColumn FieldName="IRDAUIN" Caption="IRDA UIN" />
            <dxwgv:GridViewDataDateColumn FieldName="OTillDate" Caption="Open till" />
            <dxwgv:GridViewDataDateColumn FieldName="Tilldate" Caption="Valid till" />
            <dxwgv:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" />
        </Columns>
        <Templates><EditForm>
            <dxtc:ASPxPageControl ID="pageControl" runat="server">
                <dxtc:TabPage runat="server" Text="Documents"><ContentCollection><dxw:ContentControl runat="server">
                    <dxwgv:ASPxGridView ID="AssetsGrid" runat="server" KeyFieldName="Id" OnDataBinding="AssetsGrid_DataBinding"
                        OnCustomCallback="AssetsGrid_CustomCallback" OnRowDeleting="AssetsGrid_RowDeleting">
                        <Columns>
                            <dxwgv:GridViewDataTextColumn FieldName="Type" />
                            <dxwgv:GridViewDataTextColumn FieldName="FileName" Caption="File name" />
                            <dxwgv:GridViewDataTextColumn FieldName="Src" Caption="Source" />
                            <dxwgv:GridViewDataTextColumn FieldName="FilePath" Caption="Kept at" />
                            <dxwgv:GridViewCommandColumn ShowDeleteButton="true" />
                        </Columns>
                    </dxwgv:ASPxGridView>
                </dxw:ContentControl></ContentCollection></dxtc:TabPage>
            </dxtc:ASPxPageControl>
        </EditForm></Templates>
    </dxwgv:ASPxGridView>
    <script type="text/javascript">
        window.onload = function () {
            if (InsuranceRiderGrid.cpInsert == 'Y') {
                alert('The product has been saved.');
                InsuranceRiderGrid.PerformCallback('Cancel');
            }
        };
    </script>
    <asp:SqlDataSource ID="RiderMain" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select * from tbl_master_insurancelife order by description"
        UpdateCommand="update tbl_master_insurancelife set description = @Description, nameofcompany = @NameOfCompany, iplantype = @IPlanType, irdauin = @IRDAUIN, otilldate = @OTillDate, tilldate = @Tilldate where id = @id" />
    <asp:SqlDataSource ID="RiderName" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select ic_name from tbl_master_insurancecompany order by ic_name" />
    <asp:SqlDataSource ID="RiderPlanType" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select ipt_name from tbl_master_insuranceplantype order by ipt_name" />
    <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="InsuranceRiderGrid" FileName="LifeInsurance" />
</form>
</body>
</html>
