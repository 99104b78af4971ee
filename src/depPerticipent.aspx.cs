/*
 * Code-behind for a page that lists depository participant records in a DevExpress master grid,
 * with address, email and phone detail grids in its edit form. Address editors fill their State
 * and City combos from data-source queries and refill them through combo callbacks keyed by the
 * parent id. Custom callbacks on the master grid delete a participant and its address, phone/fax
 * and email rows, show the filter row or clear the filter. A blocked delete is reported to the
 * browser through the deleteStatus field, which is sent as the cpHeight client property.
 * Row-validating handlers reject duplicate DP IDs, duplicate email addresses and mobile numbers
 * that are not 10 characters long.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxTabControl;
using DevExpress.Web.Data;

public partial class management_depPerticipent : System.Web.UI.Page
{
    private DBEngine oDBEngine = new DBEngine(string.Empty);
    public string pageAccess = "";
    /// <summary>
    /// Client-visible delete result: "B" by default and "N" after a delete was refused because the
    /// participant is still referenced. The page object is rebuilt on each request, so this value
    /// starts at "B" again every time.
    /// </summary>
    private string deleteStatus = "B";
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil. Null is returned unchanged.
    /// </summary>
    private static string SqlSafe(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Runs only on the first request, not on postbacks or callbacks.
        if (!IsPostBack)
        {
            string path = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(path);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // With no userid in the session, the SignOff client script is queued. The height script is
        // registered on every load.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

    }
    protected void AddressGrid_BeforePerformDataSelect(object sender, EventArgs e)
    {
        // Runs each time a detail grid selects data and stores that grid's master row key in
        // Session["KeyVal_InternalID"], so the session always holds the key of the row whose
        // details are loading.
        Session["KeyVal_InternalID"] = (sender as ASPxGridView).GetMasterRowKeyValue();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        DepositoryGrid.Settings.ShowFilterRow = true;
    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Values 1 to 4 select PDF, XLS, RTF or CSV output. Any other number writes nothing, and
        // text that is not a number makes int.Parse throw.
        int value = int.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (value)
        {
            case 1:
                exporter.WritePdfToResponse();
                break;
            case 2:
                exporter.WriteXlsToResponse();
                break;
            case 3:
                exporter.WriteRtfToResponse();
                break;
            case 4:
                exporter.WriteCsvToResponse();
                break;
        }
    }
    protected void AddressGrid_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        ASPxGridView grid = (ASPxGridView)sender;

        // For an existing row, the State list uses that row's Country. If Country is DBNull, the
        // method returns and the combo stays empty. For a new row, the Country of the row at
        // visible index 0 is used, or country 1 when that lookup returns null. The callback lets
        // the client refill the list when the country changes.
        if (e.Column.FieldName == "State")
        {
            if (e.KeyValue != null)
            {
                object country = grid.GetRowValuesByKeyValue(e.KeyValue, new string[] { "Country" });
                if (country == DBNull.Value)
                {
                    return;
                }
                else
                {
                    int Country = Convert.ToInt32(country);
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillStateCombo(cmb, Country);
                    cmb.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
                }
            }
            else
            {
                object country = grid.GetRowValues(0, new string[] { "Country" });
                if (country != null)
                {
                    int Country = Convert.ToInt32(country);
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillStateCombo(cmb, Country);
                    cmb.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
                }
                else
                {
                    int Country = 1;
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillStateCombo(cmb, Country);
                    cmb.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
                }
            }


        }
        // Same pattern as the State editor, one level down: the City list is keyed by the row's
        // State, by the State of visible row 0 for a new row, or by state 1.
        if (e.Column.FieldName == "City")
        {
            if (e.KeyValue != null)
            {
                object state = grid.GetRowValuesByKeyValue(e.KeyValue, new string[] { "State" });
                if (state == DBNull.Value)
                {
                    return;
                }
                else
                {
                    int State = Convert.ToInt32(state);
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillCityCombo(cmb, State);
                    cmb.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
                }

            }
            else
            {
                object state = grid.GetRowValues(0, new string[] { "State" });
                if (state != null)
                {
                    int State = Convert.ToInt32(state);
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillCityCombo(cmb, State);
                    cmb.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
                }
                else
                {
                    int State = 1;
                    ASPxComboBox cmb = e.Editor as ASPxComboBox;
                    FillCityCombo(cmb, State);
                    cmb.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
                }

            }

        }
    }
    protected void FillStateCombo(ASPxComboBox cmb, int country)
    {
        // The items are cleared before they are added, so repeated callbacks replace the list
        // rather than append to it. Column 1 of the lookup becomes the display text and column 0
        // becomes the item value.
        string[,] listStates = GetState(country);
        cmb.Items.Clear();

        for (int i = 0; i < listStates.GetLength(0); i++)
            cmb.Items.Add(listStates[i, 1], listStates[i, 0]);
    }
    private string[,] GetState(int country)
    {
        // Sets the first select parameter's default to the country id before selecting. The result
        // is cast to DataView, and its first two columns are copied as strings. An empty result
        // gives a zero-row array and therefore an empty combo.
        StateSelect.SelectParameters[0].DefaultValue = country.ToString();

        DataView dv = (DataView)StateSelect.Select(DataSourceSelectArguments.Empty);

        string[,] listStates = new string[dv.Count, 2];
        for (int i = 0; i < dv.Count; i++)
        {
            listStates[i, 0] = dv[i][0].ToString();
            listStates[i, 1] = dv[i][1].ToString();
        }

        return listStates;
    }
    protected void FillCityCombo(ASPxComboBox cmb, int state)
    {
        string[,] listCities = GetCities(state);
        cmb.Items.Clear();

        for (int i = 0; i < listCities.GetLength(0); i++)
            cmb.Items.Add(listCities[i, 1], listCities[i, 0]);
    }
    private string[,] GetCities(int state)
    {
        // Mirrors GetState, using the SelectCity source filtered by the state id.
        SelectCity.SelectParameters[0].DefaultValue = state.ToString();

        DataView dv = (DataView)SelectCity.Select(DataSourceSelectArguments.Empty);

        string[,] listCities = new string[dv.Count, 2];
        for (int i = 0; i < dv.Count; i++)
        {
            listCities[i, 0] = dv[i][0].ToString();
            listCities[i, 1] = dv[i][1].ToString();
        }

        return listCities;
    }
    private void cmbState_OnCallback(object source, CallbackEventArgsBase e)
    {
        // The client sends the parent id as the callback parameter. Convert.ToInt32 throws if that
        // text is not numeric.
        FillStateCombo(source as ASPxComboBox, Convert.ToInt32(e.Parameter));
    }
    private void cmbCity_OnCallback(object source, CallbackEventArgsBase e)
    {
        FillCityCombo(source as ASPxComboBox, Convert.ToInt32(e.Parameter));
    }

    protected void DepositoryGrid_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {

        if (e.RowType == GridViewRowType.Data)
        {

            // Finds the index of the first command column in Columns. If there is none, the method
            // returns and the row's buttons are left untouched.
            int columnIndex = -1;
            for (int j = 0; j < DepositoryGrid.Columns.Count; j++)
            
                if (DepositoryGrid.Columns[j] is GridViewCommandColumn)
                {
                    columnIndex = j;
                    break;
                }
            
            if (columnIndex == -1)

                return;

            // The command cell is read seven positions before that index in the row's cells.
            columnIndex -= 7;

            DevExpress.Web.ASPxGridView.Rendering.GridViewTableCommandCell cell = e.Row.Cells[columnIndex] as DevExpress.Web.ASPxGridView.Rendering.GridViewTableCommandCell;
            for (int i = 0; i < cell.Controls.Count; i++)
            {
                DevExpress.Web.ASPxGridView.Rendering.GridViewCommandColumnButtonControl cmdControl = cell.Controls[i] as DevExpress.Web.ASPxGridView.Rendering.GridViewCommandColumnButtonControl;

                // Scanning stops at the first control in the cell that is not a command button.
                if (cmdControl == null)

                    return;

                DevExpress.Web.ASPxClasses.Internal.InternalHyperLink hypr = cmdControl.Controls[0] as DevExpress.Web.ASPxClasses.Internal.InternalHyperLink;
                
                if (hypr.Text == "Delete")
                {
                    // The Delete link stays clickable only when the session's PageAccess is
                    // DelAdd, Delete or All. Every other value, including any other text, disables
                    // it.
                    if (Session["PageAccess"].ToString() == "DelAdd" || Session["PageAccess"].ToString() == "Delete" || Session["PageAccess"].ToString() == "All")
                    {

                        hypr.Enabled = true;
                    }
                    else
                    {
                        hypr.Enabled = false;
                    }

                }
            }
        }
    }
    protected void DepositoryGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {

        string stringToSplit = e.Parameters.ToString();

        if (stringToSplit.Length != 0 )
        {
            // A delete request arrives as "Delete~<contact id>", with the id in the second part.
            string[] splitText = stringToSplit.Split('~');

            if (splitText[0].ToString() == "Delete")
            {
                // Access is checked again on the server, so a delete sent from the client without
                // DelAdd, Delete or All access does nothing.
                oDBEngine.Call_CheckPageaccessebility(HttpContext.Current.Request.Url.ToString());
                string access = Session["PageAccess"].ToString();
                if (access != "DelAdd" && access != "Delete" && access != "All")
                {
                    return;
                }
                DataTable dt = oDBEngine.GetDataTable("tbl_master_depositoryparticipants", " * ", " DP_cntID='" + SqlSafe(splitText[1].ToString()) + "'");
                // The DP code comes from the first participant row matching the contact id. Any
                // row in tbl_master_contactdpdetails that uses this code blocks the delete.
                string DPCode = dt.Rows[0]["DP_DPID"].ToString().Trim();
                DataTable dtCHK = oDBEngine.GetDataTable("tbl_master_contactdpdetails", " * ", " DPD_DPCODE='" + SqlSafe(DPCode) + "'");
                if (dtCHK.Rows.Count > 0)
                {
                    // Sets the flag to "N" and rebinds the grid, which sends cpHeight="N" to the
                    // client.
                    deleteStatus = "N";
                    DepositoryGrid.DataBind();
                    return;
                }
                else
                {
                    // Removes the participant and then its address, phone/fax and email rows, all
                    // matched by the same contact id, before rebinding the grid.
                    oDBEngine.DeleteValue(" tbl_master_depositoryparticipants ", "dp_cntId ='" + SqlSafe(splitText[1].ToString()) + "'");
                    oDBEngine.DeleteValue(" tbl_master_address ", "add_cntId ='" + SqlSafe(splitText[1].ToString()) + "'");
                    oDBEngine.DeleteValue(" tbl_master_phonefax ", " phf_cntId  ='" + SqlSafe(splitText[1].ToString()) + "'");
                    oDBEngine.DeleteValue(" tbl_master_email ", " eml_cntId ='" + SqlSafe(splitText[1].ToString()) + "'");

                    DepositoryGrid.DataBind();
                }
            }
            // The parameter "s" turns on the filter row and "All" clears the filter. These
            // exact-match checks never fire for a "Delete~..." string.
            if (e.Parameters == "s")
            {
                DepositoryGrid.Settings.ShowFilterRow = true;
            }

            if (e.Parameters == "All")
            {
                DepositoryGrid.FilterExpression = string.Empty;
            }
        }
    }


    protected void EmailGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {

        // Walks from the master edit form through pageControl and ASPxPageControl2 to EmailGrid,
        // which is needed only to tell a new row from an edited one.
        ASPxPageControl pageControl = DepositoryGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
        ASPxPageControl contactPageControl = pageControl.FindControl("ASPxPageControl2") as ASPxPageControl;
        ASPxGridView grid = contactPageControl.FindControl("EmailGrid") as ASPxGridView;

        string CCEmail = "";
        string Email = "";

        // A missing field makes the lookup throw. The empty catch leaves that address as "".
        try
        {
            Email = e.NewValues["eml_email"].ToString();
        }
        catch
        { }
        try
        {
            CCEmail = e.NewValues["eml_ccEmail"].ToString();
        }
        catch
        { }
        if (!grid.IsNewRowEditing)
        {
            string emailId = e.Keys[0].ToString();
            // When editing, rows with the record's own eml_id are excluded, so keeping an
            // unchanged address passes. GetFieldValue reports no match with "n" in cell [0,0].
            string[,] emailMatch = oDBEngine.GetFieldValue("tbl_master_email", "eml_email", " eml_email='" + SqlSafe(Email) + "' and eml_id<>'" + SqlSafe(emailId) + "'", 1);
            string existingEmail = "";
            if (emailMatch[0, 0] != "n")
            {
                existingEmail = emailMatch[0, 0];
            }
            string[,] ccEmailMatch = oDBEngine.GetFieldValue("tbl_master_email", "eml_ccEmail", " eml_ccEmail='" + SqlSafe(CCEmail) + "' and eml_id<>'" + SqlSafe(emailId) + "'", 1);
            string existingCcEmail = "";
            if (ccEmailMatch[0, 0] != "n")
            {
                existingCcEmail = ccEmailMatch[0, 0];
            }
            // A match counts only if its value is non-empty. For example, a blank CC that matches
            // another blank CC returns "", so it does not raise the error.
            if (existingEmail == "" && existingCcEmail == "")
            {
                return;

            }
            else
            {
                e.RowError = "Email Id Already Exists";
            }
        }
        else
        {
            // For a new row, any existing row with the same email or CC email is a duplicate.
            string[,] emailMatch = oDBEngine.GetFieldValue("tbl_master_email", "eml_email", " eml_email='" + SqlSafe(Email) + "'", 1);
            string existingEmail = "";
            if (emailMatch[0, 0] != "n")
            {
                existingEmail = emailMatch[0, 0];
            }
            string[,] ccEmailMatch = oDBEngine.GetFieldValue("tbl_master_email", "eml_ccEmail", " eml_ccEmail='" + SqlSafe(CCEmail) + "'", 1);
            string existingCcEmail = "";
            if (ccEmailMatch[0, 0] != "n")
            {
                existingCcEmail = ccEmailMatch[0, 0];
            }
            if (existingEmail == "" && existingCcEmail == "")
            {
                return;

            }
            else
            {
                e.RowError = "Email Id Already Exists";
            }
        }
    }
    protected void PhoneGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ASPxPageControl pageControl = DepositoryGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
        ASPxPageControl contactPageControl = pageControl.FindControl("ASPxPageControl2") as ASPxPageControl;
        contactPageControl.FindControl("PhoneGrid");
        string PhoneType = e.NewValues["phf_type"].ToString();
        // Only the Mobile type is checked, and only by length: exactly 10 characters, with no
        // check that they are digits.
        if (PhoneType == "Mobile")
        {
            string MobileNo = e.NewValues["phf_phoneNumber"].ToString();
            if (MobileNo.Length != 10)
            {
                e.RowError = "Enter Valid Mobile Number";
            }
        }
    }
    protected void DepositoryGrid_CustomJSProperties(object sender, ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // Sends deleteStatus to the browser as cpHeight on each grid render or callback.
        e.Properties["cpHeight"] = deleteStatus;
    }

    protected void DepositoryGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        
        // When editing, rows whose dp_dpid equals the old value are excluded, so saving an
        // unchanged ID passes. For example, renaming A1 to B2 fails only if another row already
        // has B2.
        if (!DepositoryGrid.IsNewRowEditing)
        {
            string oldDpId = e.OldValues["dp_dpId"].ToString();
            string newDpId = e.NewValues["dp_dpId"].ToString();

            DataTable oDataTable = oDBEngine.GetDataTable("tbl_master_depositoryParticipants ", " dp_dpid ", "  dp_dpid ='" + SqlSafe(newDpId) + "' and  dp_dpid <> '" + SqlSafe(oldDpId) + "' ");
            if (oDataTable.Rows.Count > 0)
            {
                e.RowError = "Dp ID Already Exists!..";
            }
        }
        else
        {
            string newDpId = e.NewValues["dp_dpId"].ToString();
            // For a new row, any existing row with the same dp_dpid rejects it.
            DataTable oDataTable = oDBEngine.GetDataTable("tbl_master_depositoryParticipants ", " dp_dpid ", "  dp_dpid ='" + SqlSafe(newDpId) + "'");
            if (oDataTable.Rows.Count > 0)
            {
                e.RowError = "Dp ID Already Exists!..";
            }

        }
    }
}
