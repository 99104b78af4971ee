<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../depPerticipent.aspx.cs" Inherits="management_depPerticipent" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView.Export" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxTabControl" TagPrefix="dxtc" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxClasses" TagPrefix="dxw" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Depository participants</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
<form id="form1" runat="server">
    <h2>Depository participants</h2>
    <p>
        <asp:Button runat="server" Text="Filter" OnClick="btnSearch_Click" />
        <a href="javascript:void(0)" onclick="DepositoryGrid.PerformCallback('All')">All records</a> |
        Export <dxe:ASPxComboBox ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <Items>
                <dxe:ListEditItem Text="PDF" Value="1" />
                <dxe:ListEditItem Text="XLS" Value="2" />
                <dxe:ListEditItem Text="RTF" Value="3" />
                <dxe:ListEditItem Text="CSV" Value="4" />
            </Items>
        </dxe:ASPxComboBox>
    </p>
    <dxwgv:ASPxGridView ID="DepositoryGrid" runat="server" DataSourceID="DPList" KeyFieldName="dp_cntId"
        OnHtmlRowCreated="DepositoryGrid_HtmlRowCreated" OnCustomCallback="DepositoryGrid_CustomCallback"
        OnCustomJSProperties="DepositoryGrid_CustomJSProperties" OnRowValidating="DepositoryGrid_RowValidating">
        <Columns>
            <dxwgv:GridViewDataTextColumn FieldName="dp_dpId" Caption="DP ID"><PropertiesTextEdit><ValidationSettings><RequiredField IsRequired="true" ErrorText="Enter the DP ID." /></ValidationSettings></PropertiesTextEdit></dxwgv:GridViewDataTextColumn>
            <dxwgv:GridViewDataTextColumn FieldName="dp_name" Caption="Name"><PropertiesTextEdit><ValidationSettings><RequiredField IsRequired="true" ErrorText="Enter the name." /></ValidationSettings></PropertiesTextEdit></dxwgv:GridViewDataTextColumn>
            <dxwgv:GridViewDataComboBoxColumn FieldName="dp_depository" Caption="Depository">
                <PropertiesComboBox><Items><dxe:ListEditItem Text="NSDL" Value="NSDL" /><dxe:ListEditItem Text="CDSL" Value="CDSL" /></Items><ValidationSettings><RequiredField IsRequired="true" ErrorText="Choose the depository." /></ValidationSettings></PropertiesComboBox>
            </dxwgv:GridViewDataComboBoxColumn>
            <dxwgv:GridViewDataTextColumn FieldName="dp_shortName" Caption="Short name" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_sebiRegnNo" Caption="SEBI registration" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_panNo" Caption="PAN" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_tanNo" Caption="TAN" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_contactPerson" Caption="Contact person" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_website" Caption="Website" Visible="false" />
            <dxwgv:GridViewDataTextColumn FieldName="dp_remarks" Caption="Remarks" Visible="false" />
            <dxwgv:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" ShowDeleteButton="true" />
        </Columns>
        <Templates><EditForm>
            <dxtc:ASPxPageControl ID="pageControl" runat="server">
                <dxtc:TabPage runat="server" Text="Contact details"><ContentCollection><dxw:ContentControl runat="server">
                    <dxtc:ASPxPageControl ID="ASPxPageControl2" runat="server">
                        <dxtc:TabPage runat="server" Text="Addresses"><ContentCollection><dxw:ContentControl runat="server">
                            <dxwgv:ASPxGridView ID="AddressGrid" runat="server" DataSourceID="Addresses" KeyFieldName="add_id"
                                OnBeforePerformDataSelect="AddressGrid_BeforePerformDataSelect" OnCellEditorInitialize="AddressGrid_CellEditorInitialize">
                                <Columns>
                                    <dxwgv:GridViewDataTextColumn FieldName="add_addressType" Caption="Type" />
                                    <dxwgv:GridViewDataTextColumn FieldName="add_address1" Caption="Address" />
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="Country" Visible="false">
                                        <PropertiesComboBox DataSourceID="CountrySelect" TextField="cou_country" ValueField="cou_id">
                                            <ClientSideEvents SelectedIndexChanged="function(s, e) { cmbState.PerformCallback(s.GetValue()); }" />
                                        </PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="State" Visible="false">
                                        <PropertiesComboBox ClientInstanceName="cmbState">
                                            <ClientSideEvents SelectedIndexChanged="function(s, e) { cmbCity.PerformCallback(s.GetValue()); }" />
                                        </PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="City" Visible="false">
                                        <PropertiesComboBox ClientInstanceName="cmbCity" />
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="CityName" Caption="City"><EditFormSettings Visible="false" /></dxwgv:GridViewDataTextColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="StateName" Caption="State"><EditFormSettings Visible="false" /></dxwgv:GridViewDataTextColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="CountryName" Caption="Country"><EditFormSettings Visible="false" /></dxwgv:GridViewDataTextColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="add_pin" Caption="PIN" />
                                    <dxwgv:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" />
                                </Columns>
                            </dxwgv:ASPxGridView>
                        </dxw:ContentControl></ContentCollection></dxtc:TabPage>
                        <dxtc:TabPage runat="server" Text="Phones"><ContentCollection><dxw:ContentControl runat="server">
                            <dxwgv:ASPxGridView ID="PhoneGrid" runat="server" DataSourceID="Phones" KeyFieldName="phf_id" OnRowValidating="PhoneGrid_RowValidating">
                                <Columns>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="phf_type" Caption="Type">
                                        <PropertiesComboBox><Items><dxe:ListEditItem Text="Mobile" Value="Mobile" /><dxe:ListEditItem Text="Office" Value="Office" /><dxe:ListEditItem Text="Fax" Value="Fax" /></Items><ValidationSettings><RequiredField IsRequired="true" ErrorText="Choose the type." /></ValidationSettings></PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="phf_phoneNumber" Caption="Number"><PropertiesTextEdit><ValidationSettings><RequiredField IsRequired="true" ErrorText="Enter the number." /></ValidationSettings></PropertiesTextEdit></dxwgv:GridViewDataTextColumn>
                                    <dxwgv:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" />
                                </Columns>
                            </dxwgv:ASPxGridView>
                        </dxw:ContentControl></ContentCollection></dxtc:TabPage>
                        <dxtc:TabPage runat="server" Text="E-mails"><ContentCollection><dxw:ContentControl runat="server">
                            <dxwgv:ASPxGridView ID="EmailGrid" runat="server" DataSourceID="Emails" KeyFieldName="eml_id" OnRowValidating="EmailGrid_RowValidating">
                                <Columns>
                                    <dxwgv:GridViewDataTextColumn FieldName="eml_type" Caption="Type" />
                                    <dxwgv:GridViewDataTextColumn FieldName="eml_email" Caption="E-mail" />
                                    <dxwgv:GridViewDataTextColumn FieldName="eml_ccEmail" Caption="CC e-mail" />
                                    <dxwgv:GridViewCommandColumn ShowNewButton="true" ShowEditButton="true" />
                                </Columns>
                            </dxwgv:ASPxGridView>
                        </dxw:ContentControl></ContentCollection></dxtc:TabPage>
                    </dxtc:ASPxPageControl>
                </dxw:ContentControl></ContentCollection></dxtc:TabPage>
            </dxtc:ASPxPageControl>
        </EditForm></Templates>
    </dxwgv:ASPxGridView>
    <script type="text/javascript">
        DepositoryGrid.DeleteRow = function (key) {
            if (confirm('Delete this depository participant?')) DepositoryGrid.PerformCallback('Delete~' + key);
        };
        window.onload = function () {
            if (DepositoryGrid.cpHeight == 'N') alert('This DP is used by clients and was not deleted.');
        };
    </script>
    <asp:SqlDataSource ID="DPList" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select * from tbl_master_depositoryparticipants order by dp_name"
        InsertCommand="insert into tbl_master_depositoryparticipants (dp_dpId, dp_name, dp_depository, dp_shortName, dp_sebiRegnNo, dp_panNo, dp_tanNo, dp_contactPerson, dp_website, dp_remarks) values (@dp_dpId, @dp_name, @dp_depository, @dp_shortName, @dp_sebiRegnNo, @dp_panNo, @dp_tanNo, @dp_contactPerson, @dp_website, @dp_remarks)"
        UpdateCommand="update tbl_master_depositoryparticipants set dp_dpId = @dp_dpId, dp_name = @dp_name, dp_depository = @dp_depository, dp_shortName = @dp_shortName, dp_sebiRegnNo = @dp_sebiRegnNo, dp_panNo = @dp_panNo, dp_tanNo = @dp_tanNo, dp_contactPerson = @dp_contactPerson, dp_website = @dp_website, dp_remarks = @dp_remarks where dp_cntId = @dp_cntId" />
    <asp:SqlDataSource ID="Addresses" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select a.*, add_country as Country, add_state as State, add_city as City, cou_country as CountryName, state as StateName, city_name as CityName from tbl_master_address a left join tbl_master_country on cou_id = add_country left join tbl_master_state on id = add_state left join tbl_master_city on city_id = add_city where add_cntId = @cntId"
        InsertCommand="insert into tbl_master_address (add_cntId, add_addressType, add_address1, add_country, add_state, add_city, add_pin) values (@cntId, @add_addressType, @add_address1, @Country, @State, @City, @add_pin)"
        UpdateCommand="update tbl_master_address set add_addressType = @add_addressType, add_address1 = @add_address1, add_country = @Country, add_state = @State, add_city = @City, add_pin = @add_pin where add_id = @add_id">
        <SelectParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></SelectParameters>
        <InsertParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="Phones" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select * from tbl_master_phonefax where phf_cntId = @cntId"
        InsertCommand="insert into tbl_master_phonefax (phf_cntId, phf_type, phf_phoneNumber) values (@cntId, @phf_type, @phf_phoneNumber)"
        UpdateCommand="update tbl_master_phonefax set phf_type = @phf_type, phf_phoneNumber = @phf_phoneNumber where phf_id = @phf_id">
        <SelectParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></SelectParameters>
        <InsertParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="Emails" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select * from tbl_master_email where eml_cntId = @cntId"
        InsertCommand="insert into tbl_master_email (eml_cntId, eml_type, eml_email, eml_ccEmail) values (@cntId, @eml_type, @eml_email, @eml_ccEmail)"
        UpdateCommand="update tbl_master_email set eml_type = @eml_type, eml_email = @eml_email, eml_ccEmail = @eml_ccEmail where eml_id = @eml_id">
        <SelectParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></SelectParameters>
        <InsertParameters><asp:SessionParameter Name="cntId" SessionField="KeyVal_InternalID" /></InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="CountrySelect" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select cou_id, cou_country from tbl_master_country order by cou_country" />
    <asp:SqlDataSource ID="StateSelect" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select id, state from tbl_master_state where countryId = @countryId order by state">
        <SelectParameters><asp:Parameter Name="countryId" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="SelectCity" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
        SelectCommand="select city_id, city_name from tbl_master_city where state_id = @stateId order by city_name">
        <SelectParameters><asp:Parameter Name="stateId" /></SelectParameters>
    </asp:SqlDataSource>
    <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="DepositoryGrid" FileName="DepositoryParticipants" />
</form>
</body>
</html>
