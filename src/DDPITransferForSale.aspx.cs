/*
 * Screens DDPI client holdings on a chosen DP for transfer to a target account, then posts the
 * quantities the user enters. On the first load the page fills the settlement, DP and
 * target-account fields. A client callback turns picked clients, branches or groups into ID lists,
 * and for branches or groups it stores the resolved client IDs in Session["ClientsIDs"]. Screening
 * runs a report procedure and caches its result in ViewState, both as schema-bearing XML and as a
 * DataSet; search, "all" and export work from that cache. The generate buttons gather the checked
 * grid rows into XML and submit them with the settlement and target account in one
 * stored-procedure call.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using DevExpress.Web.ASPxGridView;
using System.Collections.Generic;

public partial class management_DDPITransferForSale : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    Converter oconverter = new Converter();
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Shared scratch DataSet; each handler refills it from ViewState["dataset"] or from the report
    /// procedure before using it.
    /// </summary>
    DataSet ds = new DataSet();
    /// <summary>
    /// Quoted, comma-separated client IDs built during one callback, e.g. "'CL001','CL002'"; a new
    /// page instance starts it empty on every request.
    /// </summary>
    string ClientsIDs = "";
    DataTable ClientDt = new DataTable();
    ExcelFile objExcel = new ExcelFile();
    /// <summary>
    /// Result of the current callback: set by RaiseCallbackEvent and returned by GetCallbackResult
    /// in the same request, and null when the callback type is not Clients, Group or Branch.
    /// </summary>
    string data;
    /// <summary>
    /// Parallel one-element arrays of parameter name, type code and value for
    /// SQLProcedures.SelectProcedureArr; AccountFetch fills them.
    /// </summary>
    public string[] InputName = new string[1];
    public string[] InputType = new string[1];
    public string[] InputValue = new string[1];
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in user the sign-off script is queued and no other setup runs, so no
        // controls are bound.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        // Defaults are filled only on the first GET; on postbacks the controls keep their values
        // from view state.
        if (!IsPostBack)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>Page_Load();</script>");
            DtTransferDate.EditFormatString = oconverter.GetDateFormat("Date");
            // The server date is reduced to its short date string and parsed back, which drops the
            // time so the picker shows midnight of the server's current day.
            DtTransferDate.Value = Convert.ToDateTime(oDBEngine.GetDate().ToShortDateString());
            SettlementBind();
            // Clears any client list left by an earlier visit, so Procedure only sees IDs resolved
            // by a callback on this page.
            Session["ClientsIDs"] = null;
            DpDetailsFetch();
            AccountFetch();
        }
        // Exposes CallServer(arg, context) to the page script; its reply goes to ReceiveServerData
        // and its argument reaches RaiseCallbackEvent.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        // ClientScriptManager registers only one startup script per type and key, so on the first
        // load the earlier "JScript" registration wins and this one only takes effect on
        // postbacks.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>Page_Load()</script>");
    }
    /// <summary>
    /// Looks up the session's last settlement to show as the pending position.
    /// Session["LastSettNo"] must be at least eight characters: the first seven are the settlement
    /// number and the eighth is the type suffix, e.g. "1234567A" gives number "1234567" and suffix
    /// "A".
    /// </summary>
    public void SettlementBind()
    {
        // Column 0 is the number and suffix, two spaces, then the start date; CONVERT style 6
        // yields "dd mon yy", and REPLACE turns its spaces into hyphens. Column 1 is the number
        // and suffix alone.
        DataTable dt = oDBEngine.GetDataTable("Master_Settlements ", "RTRIM(settlements_Number)+RTRIM(settlements_TypeSuffix)+'  ' + REPLACE(CONVERT(VARCHAR(9), settlements_StartDateTime, 6), ' ', '-') AS [DD-Mon-YY],RTRIM(settlements_Number)+RTRIM(settlements_TypeSuffix)", "settlements_exchangesegmentid='" + System.Web.HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() + "' and  Settlements_FinYear='" + System.Web.HttpContext.Current.Session["LastFinYear"].ToString().Trim() + "' and RTRIM(settlements_Number)='" + Session["LastSettNo"].ToString().Substring(0, 7).ToString().Trim() + "' and RTRIM(settlements_TypeSuffix)='" + Session["LastSettNo"].ToString().Substring(7, 1).ToString().Trim() + "'");
        if (dt.Rows.Count > 0)
        {
            txtPendingPostion.Text = dt.Rows[0][0].ToString().Trim();
            // The hidden field keeps the bare number and suffix, which
            // Processing_DDPITransferForSale splits back at position 7.
            txtPendingPostion_hidden.Text = dt.Rows[0][1].ToString().Trim();
        }
    }
    #region Callback_Function
    /// <summary>
    /// The argument is "Type~id;name,id;name…" and must contain '~'. For Clients only the part of
    /// each ID before '-' is kept and quoted, e.g. "Clients~AB-1;Ann,CD-2;Bob" gives data
    /// "Clients~'AB','CD'". For other types IDs stay unquoted, e.g. "Branch~5;North,7;South" gives
    /// "Branch~5,7".
    /// </summary>
    void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        string[] typearr = eventArgument.Split('~');
        string[] items = typearr[1].Split(',');
        String UniqueId = "";
        String UniqueIdName = "";
        for (int i = 0; i < items.Length; i++)
        {
            if (typearr[0] != "Clients")
            {
                string[] idAndName = items[i].Split(';');
                if (UniqueId == "")
                {
                    UniqueId = idAndName[0];
                    UniqueIdName = idAndName[0] + ";" + idAndName[1];
                }
                else
                {
                    UniqueId = UniqueId + "," + idAndName[0];
                    UniqueIdName = UniqueIdName + "," + idAndName[0] + ";" + idAndName[1];
                }
            }
            else
            {
                string[] idAndName = items[i].Split(';');
                string[] idParts = idAndName[0].Split('-');
                if (UniqueId == "")
                {
                    UniqueId = "'" + idParts[0] + "'";
                    UniqueIdName = "'" + idParts[0] + "';" + idAndName[1];
                }
                else
                {
                    UniqueId = UniqueId + ",'" + idParts[0] + "'";
                    UniqueIdName = UniqueIdName + ",'" + idParts[0] + "';" + idAndName[1];
                }
            }

        }
        // Only Group and Branch look up clients. The Clients reply just echoes the quoted IDs for
        // the page script to keep.
        if (typearr[0] == "Clients")
        {
            data = "Clients~" + UniqueId;
        }
        else if (typearr[0] == "Group")
        {
            data = "Group~" + UniqueId;
            // Quotes each ID for the IN list, e.g. "5,7" becomes "'5','7'"; embedded quotes are
            // doubled first.
            string sqlIds = "'" + UniqueId.Replace("'", "''").Replace(",", "','") + "'";
            // Selects contacts with DDPI enabled on the chosen DP whose internal ID starts with CL
            // or BO, registered with the session company and belonging to any of the chosen
            // groups. The joins can repeat a contact, so IDs may repeat in the list.
            ClientDt = oDBEngine.GetDataTable("tbl_master_contact,tbl_master_branch ,tbl_master_contactexchange,tbl_master_contactDPDetails", "cnt_internalID ", " cnt_branchid=branch_id and crg_cntid=cnt_internalid and dpd_cntId=cnt_internalid AND dpd_DDPI=1 and dpd_dpCode='" + ddlDp.SelectedValue.Replace("'", "''") + "' and LEFT(cnt_internalid,2) IN ('CL','BO') AND CRG_COMPANY ='" + Session["LastCompany"].ToString() + "' and cnt_internalid in(select grp_contactid from tbl_trans_group where grp_groupmaster in(" + sqlIds + "))");
            // Builds the quoted list without a leading comma; no rows leave it empty, and the
            // empty string is what gets stored.
            foreach (DataRow dr in ClientDt.Rows)
            {
                if (ClientsIDs == "")
                {
                    ClientsIDs = "'" + Convert.ToString(dr[0]) + "'";
                }
                else
                {
                    ClientsIDs = ClientsIDs + ",'" + Convert.ToString(dr[0]) + "'";
                }
            }
            // Procedure reads this list when the user chose specific groups or branches but
            // supplied no client list.
            Session["ClientsIDs"] = ClientsIDs.TrimStart(',');
        }
        else if (typearr[0] == "Branch")
        {
            data = "Branch~" + UniqueId;
            string sqlIds = "'" + UniqueId.Replace("'", "''").Replace(",", "','") + "'";
            // Same client search as the Group case, except the contact's branch must be one of the
            // chosen branches.
            ClientDt = oDBEngine.GetDataTable("tbl_master_contact,tbl_master_branch ,tbl_master_contactexchange,tbl_master_contactDPDetails", "cnt_internalID ", " cnt_branchid=branch_id and crg_cntid=cnt_internalid and dpd_cntId=cnt_internalid AND dpd_DDPI=1 and dpd_dpCode='" + ddlDp.SelectedValue.Replace("'", "''") + "' and LEFT(cnt_internalid,2) IN ('CL','BO') AND CRG_COMPANY ='" + Session["LastCompany"].ToString() + "' and branch_id in (" + sqlIds + ")");
            foreach (DataRow dr in ClientDt.Rows)
            {
                if (ClientsIDs == "")
                {
                    ClientsIDs = "'" + Convert.ToString(dr[0]) + "'";
                }
                else
                {
                    ClientsIDs = ClientsIDs + ",'" + Convert.ToString(dr[0]) + "'";
                }
            }
            Session["ClientsIDs"] = ClientsIDs.TrimStart(',');
        }
    }
    string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }
    #endregion
    protected void btnhide_Click(object sender, EventArgs e)
    {
        // Group types are loaded only when grouping mode "1" is selected and no group has been
        // picked, so an existing group selection is not reset.
        if (ddlGroup.SelectedItem.Value.ToString() == "1" && HiddenField_Group.Value.ToString().Trim() == "")
        {
            BindGroup();
        }
    }
    /// <summary>
    /// Fills the group-type list with the distinct types from the group master. Both paths put a
    /// "Select GroupType" placeholder with value "0" at index 0.
    /// </summary>
    public void BindGroup()
    {
        ddlgrouptype.Items.Clear();
        DataTable dt = oDBEngine.GetDataTable("tbl_master_groupmaster", "distinct gpm_Type", null);
        if (dt.Rows.Count > 0)
        {
            ddlgrouptype.DataSource = dt;
            ddlgrouptype.DataTextField = "gpm_Type";
            ddlgrouptype.DataValueField = "gpm_Type";
            ddlgrouptype.DataBind();
            ddlgrouptype.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Select GroupType", "0"));
            dt.Dispose();
        }
        else
        {
            ddlgrouptype.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Select GroupType", "0"));
        }
    }
    public void DpDetailsFetch()
    {
        ddlDp.Items.Clear();
        // Only company exchange rows whose exch_exchid is null or empty are listed, ordered by
        // membership type. The text is "type - code" and the value is the code alone, which the
        // callback queries and the report procedure (@ReleaseAcDetails) both use.
        DataTable dt = oDBEngine.GetDataTable("tbl_master_companyexchange", "rtrim(exch_membershiptype)+' - '+rtrim(exch_tmcode) as TextFeild,rtrim(exch_tmcode) as ValueFeild", "isnull(exch_exchid,'')='' ", "exch_membershiptype");
        if (dt.Rows.Count > 0)
        {
            ddlDp.DataSource = dt;
            ddlDp.DataTextField = "TextFeild";
            ddlDp.DataValueField = "ValueFeild";
            ddlDp.DataBind();
        }
    }
    private void AccountFetch()
    {
        InputName[0] = "Criteria";
        InputType[0] = "V";
        // The criteria is a WHERE clause that Fetch_AccountName applies; it keeps accounts of the
        // listed type for the session company that are not marked closed ('C').
        InputValue[0] = " Where rtrim(DPACCounts_AccountType) in('[PLDRCTDEL]') and DPACCounts_CompanyID='" + Session["LastCompany"].ToString() + "' and isnull(DpAccounts_IsClosed,'O')<>'C'";
        DataTable dt = SQLProcedures.SelectProcedureArr("[Fetch_AccountName]", InputName, InputType, InputValue);
        ddlTargetAc.DataTextField = "ShortName";
        // Processing_DDPITransferForSale splits the selected ID on '~' and sends only the first
        // part as the target account.
        ddlTargetAc.DataValueField = "ID";
        ddlTargetAc.DataSource = dt;
        ddlTargetAc.DataBind();
    }
    /// <summary>
    /// Validates the selection, runs the report, then binds the grid from the cached XML.
    /// RecordDisplay shows code 4 when no branch is chosen, 6 when no group is chosen, 5 when "all"
    /// is checked but no client list exists, 2 when rows come back and 1 when none do.
    /// </summary>
    protected void BtnScreen_Click(object sender, EventArgs e)
    {
        if (ddlGroup.SelectedItem.Value.ToString() == "0")
        {
            if (HiddenField_Branch.Value == "" && rdbranchAll.Checked == false)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('4');", true);
                return;
            }
            else if (HiddenField_Client.Value == "" && rdbranchAll.Checked == true)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('5');", true);
                return;
            }
        }
        else
        {
            if (HiddenField_Group.Value == "" && rdddlgrouptypeAll.Checked == false)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('6');", true);
                return;
            }
            else if (HiddenField_Client.Value == "" && rdddlgrouptypeAll.Checked == true)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('5');", true);
                return;
            }

        }
        Procedure();
        // Rows from Procedure's fill are cleared, and ReadXml reloads schema and rows from the
        // cache, so the grid sees exactly what later handlers will see.
        ds.Clear();
        System.IO.StringReader xmlSr = new System.IO.StringReader((string)ViewState["dataset"]);
        ds.ReadXml(xmlSr);
        if (ds.Tables[0].Rows.Count > 0)
        {
            Gridbind(ds);
            ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('2');", true);

        }
        else
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('1');", true);
        }
    }
    /// <summary>
    /// Runs Report_DeliveryProcessing with the DDPISale type and caches its result in ViewState for
    /// the search, reset and export handlers.
    /// </summary>
    private void Procedure()
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            using (SqlCommand cmd = new SqlCommand("Report_DeliveryProcessing", con))
            {
                if (ddlGroup.SelectedItem.Value.ToString() == "0")
                {
                    // With specific branches chosen and no client list, the client IDs resolved by
                    // the Branch callback are used. Session["ClientsIDs"] must have been set by a
                    // callback, because Page_Load resets it to null.
                    if (!rdbranchAll.Checked && HiddenField_Client.Value == "")
                    {
                        HiddenField_Client.Value = Session["ClientsIDs"].ToString();
                    }
                }
                else
                {
                    if (!rdddlgrouptypeAll.Checked && HiddenField_Client.Value == "")
                    {
                        HiddenField_Client.Value = Session["ClientsIDs"].ToString();
                    }
                }
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Finyear", HttpContext.Current.Session["LastFinYear"].ToString().Trim());
                cmd.Parameters.AddWithValue("@CompanyID", Session["LastCompany"].ToString());
                cmd.Parameters.AddWithValue("@SegmentID", Session["usersegid"].ToString().Trim());
                // Payout date and scrip are passed as the literal "Na".
                cmd.Parameters.AddWithValue("@PayoutDate", "Na");
                cmd.Parameters.AddWithValue("@Client", HiddenField_Client.Value);
                cmd.Parameters.AddWithValue("@Scrip", "Na");
                if (ddlGroup.SelectedItem.Value.ToString() == "0")
                {
                    // In branch mode @GrpId is "ALL" or the chosen branch IDs, and @GrpType is
                    // fixed to "BRANCH". In group mode @GrpType is the selected group-type text.
                    if (rdbranchAll.Checked)
                    {
                        cmd.Parameters.AddWithValue("@GrpId", "ALL");
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@GrpId", HiddenField_Branch.Value);
                    }
                    cmd.Parameters.AddWithValue("@GrpType", "BRANCH");
                }
                else
                {
                    if (rdddlgrouptypeAll.Checked)
                    {
                        cmd.Parameters.AddWithValue("@GrpId", "ALL");
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@GrpId", HiddenField_Group.Value);
                    }
                    cmd.Parameters.AddWithValue("@GrpType", ddlgrouptype.SelectedItem.Text.ToString().Trim());
                }
                // Passes the check box state as the text "True" or "False".
                cmd.Parameters.AddWithValue("@branchhiearchy", ChkALL.Checked.ToString().Trim());
                cmd.Parameters.AddWithValue("@Type", "DDPISale");
                cmd.Parameters.AddWithValue("@ReleaseAcDetails", ddlDp.SelectedItem.Value.ToString().Trim());
                cmd.Parameters.AddWithValue("@ActType", ddlAccType.SelectedItem.Value.ToString().Trim());
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                using (da)
                {
                    // A timeout of 0 lets the report run without a time limit.
                    cmd.CommandTimeout = 0;
                    // Reset drops the old schema and tables, so Fill builds tables that match this
                    // result only.
                    ds.Reset();
                    ds.Clear();
                    da.Fill(ds);
                    System.IO.StringWriter writer = new System.IO.StringWriter();
                    // The schema is written with the data so column types survive the round trip
                    // through ViewState; btnSearch_Click's LIKE filters and the row-count checks
                    // rely on the restored table.
                    ds.WriteXml(writer, XmlWriteMode.WriteSchema);
                    ViewState["dataset"] = writer.ToString();
                    // A second copy is kept as a DataSet object; only export reads it.
                    ViewState["datasetexport"] = ds;
                }
            }
        }

    }
    private void Gridbind(DataSet ds)
    {
        // Binding a DataTable binds its DefaultView, so any RowFilter set by btnSearch_Click
        // applies to the grid.
        GrdPoaAcPayin.DataSource = ds.Tables[0];
        GrdPoaAcPayin.DataBind();
    }
    protected void All_Click(object sender, EventArgs e)
    {
        // Hides the filter row and rebinds every cached row; the fresh DataSet carries no
        // RowFilter.
        TrFilter.Style.Add("display", "none");
        System.IO.StringReader xmlSr = new System.IO.StringReader((string)ViewState["dataset"]);
        ds.ReadXml(xmlSr);
        Gridbind(ds);
    }
    /// <summary>
    /// Filters the cached rows by whichever search boxes hold text, joined with "and". For example,
    /// name "ra" and branch "B1" give "ClientName LIKE '*ra*' and  BranchCode LIKE '*B1*'". With
    /// every box empty the filter is empty and all rows show. Quotes in the input are doubled so
    /// they stay inside the literal.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        System.IO.StringReader xmlSr = new System.IO.StringReader((string)ViewState["dataset"]);
        ds.ReadXml(xmlSr);
        if (ds.Tables[0].Rows.Count > 0)
        {
            string filter = string.Empty;
            if (!string.IsNullOrEmpty(txtClientName.Text))
            {
                filter = "ClientName LIKE '*" + txtClientName.Text.Replace("'", "''") + "*'";
            }
            if (!string.IsNullOrEmpty(txtClientID.Text))
            {
                string idFilter = " ClientID LIKE '*" + txtClientID.Text.Replace("'", "''") + "*'";
                filter = !string.IsNullOrEmpty(filter) ? filter + " and " + idFilter : idFilter;
            }
            if (!string.IsNullOrEmpty(txtBranchCode.Text))
            {
                string branchCodeFilter = " BranchCode LIKE '*" + txtBranchCode.Text.Replace("'", "''") + "*'";
                filter = !string.IsNullOrEmpty(filter) ? filter + " and " + branchCodeFilter : branchCodeFilter;
            }
            if (!string.IsNullOrEmpty(txtScriptName.Text))
            {
                string scriptNameFilter = " ScripName LIKE '*" + txtScriptName.Text.Replace("'", "''") + "*'";
                filter = !string.IsNullOrEmpty(filter) ? filter + " and " + scriptNameFilter : scriptNameFilter;
            }
            if (!string.IsNullOrEmpty(txtIsIn.Text))
            {
                string isinFilter = " IsinNo LIKE '*" + txtIsIn.Text.Replace("'", "''") + "*'";
                filter = !string.IsNullOrEmpty(filter) ? filter + " and " + isinFilter : isinFilter;
            }
            TrFilter.Style.Add("display", "inline");
            ds.Tables[0].DefaultView.RowFilter = filter;
            Gridbind(ds);

        }
    }
    protected void btnGenerate1_Click(object sender, EventArgs e)
    {
        Processing_DDPITransferForSale();
    }
    protected void btnGenerate2_Click(object sender, EventArgs e)
    {
        Processing_DDPITransferForSale();
    }
    protected void GrdPoaAcPayin_RowCreated(object sender, GridViewRowEventArgs e)
    {
        string cIndex = string.Empty;
        // Gives each data row the id "rowN" and a click handler that passes that id and the grid's
        // current row count to ChangeRowColor.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            cIndex = "row" + e.Row.RowIndex.ToString();
            e.Row.Attributes.Add("id", "row" + e.Row.RowIndex.ToString());
            e.Row.Attributes.Add("onclick", "ChangeRowColor('" + cIndex + "','" + GrdPoaAcPayin.Rows.Count + "')");
        }
    }
    protected void GrdPoaAcPayin_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The pending incoming quantity shown in the row is embedded as the third argument of
            // Fn_DeliverQty, which runs when the quantity box loses focus.
            Label PendingInComing = (Label)e.Row.FindControl("lblPendingInComing");
            ((TextBox)e.Row.FindControl("TxtDeliver")).Attributes.Add("onfocusout", "javascript:Fn_DeliverQty(this,this.value,'" + PendingInComing.Text.ToString().Trim() + "')");
        }
    }
    /// <summary>
    /// Collects the checked grid rows into an XML table and posts them in one call to
    /// DeliveryProcessingDDPISale.
    /// </summary>
    private void Processing_DDPITransferForSale()
    {
        int rowsAffected = 0;
        // The target account's value is '~'-separated, and only the first part is sent as
        // @TargetAC.
        string[] TargetAC = ddlTargetAc.SelectedItem.Value.Split('~');
        DataTable OtherDetailsforClients = new DataTable();
        OtherDetailsforClients.Columns.Add(new DataColumn("CustomerID", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("ProductSeriesID", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("ISIN", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("BranchID", typeof(string)));
        // Received is decimal, so the deliver text must convert to a number when the row is
        // filled.
        OtherDetailsforClients.Columns.Add(new DataColumn("Received", typeof(decimal)));
        OtherDetailsforClients.Columns.Add(new DataColumn("dpdID", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("dpCode", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("dpClient", typeof(string)));
        OtherDetailsforClients.Columns.Add(new DataColumn("Remarks", typeof(string)));
        foreach (GridViewRow row in GrdPoaAcPayin.Rows)
        {
            Label lblClientId = (Label)row.FindControl("lblClientId");
            Label lblProductid = (Label)row.FindControl("lblProductid");
            Label lblIsinNo = (Label)row.FindControl("lblIsinNo");
            Label lblBranchid = (Label)row.FindControl("lblBranchid");
            TextBox txtDeliver = (TextBox)row.FindControl("TxtDeliver");
            Label Dpdid = (Label)row.FindControl("lblDpdid");
            Label DpCode = (Label)row.FindControl("lblDpCode");
            Label BenAcno = (Label)row.FindControl("lblBenAcno");
            CheckBox chkSelected = (CheckBox)row.FindControl("chkSelected");
            if (chkSelected.Checked)
            {
                // A checked row with quantity "0" shows message 7 and stops the whole run, so
                // nothing is submitted even for rows already collected. Checked rows with a blank
                // quantity are skipped.
                if (txtDeliver.Text.ToString().Trim() == "0")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('7');", true);
                    return;
                }
                else if (txtDeliver.Text.ToString().Trim() != "")
                {
                    DataRow rowAdd = OtherDetailsforClients.NewRow();
                    rowAdd[0] = lblClientId.Text.ToString().Trim();
                    rowAdd[1] = lblProductid.Text.ToString().Trim();
                    rowAdd[2] = lblIsinNo.Text.ToString().Trim();
                    rowAdd[3] = lblBranchid.Text.ToString().Trim();
                    rowAdd[4] = txtDeliver.Text.ToString().Trim();
                    rowAdd[5] = Dpdid.Text.ToString().Trim();
                    rowAdd[6] = DpCode.Text.ToString().Trim();
                    rowAdd[7] = BenAcno.Text.ToString().Trim();
                    // Every submitted row carries the same fixed remark.
                    rowAdd[8] = "POA Account Transfers For Margin Pledge";
                    OtherDetailsforClients.Rows.Add(rowAdd);
                }
            }
        }
        // The table is sent as XML even when no row was selected.
        string clientPayoutData = oconverter.ConvertDataTableToXML(OtherDetailsforClients);
        string connectionString = ConfigurationManager.AppSettings["DBConnectionDefault"];
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlCommand cmd = new SqlCommand("DeliveryProcessingDDPISale", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@clientPayoutData", clientPayoutData);
                    cmd.Parameters.AddWithValue("@Finyear", Session["LastFinYear"].ToString());
                    cmd.Parameters.AddWithValue("@compID", Session["LastCompany"].ToString());
                    cmd.Parameters.AddWithValue("@segmentid", Session["usersegid"].ToString());
                    // Splits the hidden settlement value from SettlementBind: the first seven
                    // characters are the number and the rest is the type, e.g. "1234567A" gives
                    // "1234567" and "A".
                    cmd.Parameters.AddWithValue("@settlementNumber", txtPendingPostion_hidden.Text.ToString().Substring(0, 7));
                    cmd.Parameters.AddWithValue("@settlementType", txtPendingPostion_hidden.Text.ToString().Substring(7));
                    cmd.Parameters.AddWithValue("@TransferDate", Convert.ToDateTime(DtTransferDate.Value));
                    cmd.Parameters.AddWithValue("@CreateUser", Session["userid"].ToString());
                    cmd.Parameters.AddWithValue("@TargetAC", TargetAC[0].ToString().Trim());
                    cmd.Parameters.AddWithValue("@SlipNumber", txtSlipNo.Text.ToString().Trim());
                    // Runs without a time limit.
                    cmd.CommandTimeout = 0;
                    rowsAffected = cmd.ExecuteNonQuery();
                    // Message 3 is shown only when the procedure reports affected rows; otherwise
                    // no message is queued.
                    if (rowsAffected > 0)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "RecordDisplay", "RecordDisplay('3');", true);
                    }
                }
            }
        }
    }
    protected void ddlExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        export();
    }
    /// <summary>
    /// Builds an export table from the cached report and writes it as Excel ("E") or PDF ("P"); any
    /// other value exports nothing.
    /// </summary>
    private void export()
    {
        ds = (DataSet)ViewState["datasetexport"];
        // Copies the structure of the report table, clears its rows, and renames the first eight
        // columns by position. Rows are then copied by source column name, so the report's column
        // order must match these labels.
        DataTable ExportTable = ds.Tables[0].Copy();
        ExportTable.Clear();
        ExportTable.Columns[0].ColumnName = "Client Name";
        ExportTable.Columns[1].ColumnName = "ClientId";
        ExportTable.Columns[2].ColumnName = "Branch Code";
        ExportTable.Columns[3].ColumnName = "Scrip Name";
        ExportTable.Columns[4].ColumnName = "Isin";
        ExportTable.Columns[5].ColumnName = "Holding Quantity";
        ExportTable.Columns[6].ColumnName = "Transferable Quantity";
        ExportTable.Columns[7].ColumnName = "Holding Date";
        foreach (DataRow drow in ds.Tables[0].Rows)
        {
            DataRow Row = ExportTable.NewRow();
            Row["Client Name"] = drow["ClientName"];
            Row["ClientId"] = drow["BenAcno"];
            Row["Branch Code"] = drow["BranchCode"];
            Row["Scrip Name"] = drow["ScripName"];
            Row["Isin"] = drow["IsinNo"];
            // Quantities are formatted by the converter when present; DBNull is copied through
            // unchanged.
            if (drow["Holding"] != System.DBNull.Value)
            {
                Row["Holding Quantity"] = oconverter.formatmoneyinUs(Convert.ToDecimal(drow["Holding"]));
            }
            else
            {
                Row["Holding Quantity"] = drow["Holding"];
            }
            if (drow["TxtDeliver"] != System.DBNull.Value)
            {
                Row["Transferable Quantity"] = oconverter.formatmoneyinUs(Convert.ToDecimal(drow["TxtDeliver"]));
            }
            else
            {
                Row["Transferable Quantity"] = drow["TxtDeliver"];
            }
            Row["Holding Date"] = drow["HldDateTime"];
            ExportTable.Rows.Add(Row);
        }
        // Drops the helper columns that keep their source names, leaving only the renamed ones.
        ExportTable.Columns.Remove("PendingInComing");
        ExportTable.Columns.Remove("Holding");
        ExportTable.Columns.Remove("HldDateTime");
        ExportTable.Columns.Remove("Dpdid");
        ExportTable.Columns.Remove("DpCode");
        ExportTable.Columns.Remove("TxtDeliver");
        // The company name is the first header line, so a row for the session company must exist.
        DataTable CompanyDetails = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString() + "'");
        DataTable dtHeader = new DataTable();
        dtHeader.Columns.Add(new DataColumn("Header", typeof(string)));
        // The header is the company name and then the title with the transfer date, followed by
        // three blank rows; the footer is two blank rows and then an end marker.
        DataRow header0 = dtHeader.NewRow();
        header0[0] = CompanyDetails.Rows[0][0].ToString();
        dtHeader.Rows.Add(header0);
        DataRow header1 = dtHeader.NewRow();
        // Adding the char ' ' to the string inserts one space between the title and the date.
        header1[0] = "Poa Account Transfer For Margin Pledge" + ' ' + oconverter.ArrangeDate2(DtTransferDate.Value.ToString());
        dtHeader.Rows.Add(header1);
        DataRow empty1 = dtHeader.NewRow();
        dtHeader.Rows.Add(empty1);
        DataRow empty2 = dtHeader.NewRow();
        dtHeader.Rows.Add(empty2);
        DataRow empty3 = dtHeader.NewRow();
        dtHeader.Rows.Add(empty3);
        DataTable dtfooter = new DataTable();
        dtfooter.Columns.Add(new DataColumn("Footer", typeof(string)));
        DataRow footer1 = dtfooter.NewRow();
        dtfooter.Rows.Add(footer1);
        DataRow footer2 = dtfooter.NewRow();
        dtfooter.Rows.Add(footer2);
        DataRow footer3 = dtfooter.NewRow();
        footer3[0] = "* * *  End Of Report * * *   ";
        dtfooter.Rows.Add(footer3);
        if (ddlExport.SelectedItem.Value == "E")
        {
            // Both exporters get the same table, title, "Total" label, header and footer.
            objExcel.ExportToExcelforExcel(ExportTable, "Poa Account Transfer For Margin Pledge", "Total", dtHeader, dtfooter);
        }
        else if (ddlExport.SelectedItem.Value == "P")
        {
            objExcel.ExportToPDF(ExportTable, "Poa Account Transfer For Margin Pledge", "Total", dtHeader, dtfooter);
        }
    }
}
