/*
 * Works out and pays client payouts for a chosen date. The user picks branches or groups and
 * clients, either through client-script callbacks that store the choices in session-backed
 * properties or through "all" radio buttons that fn_branch and fn_Client turn into ID lists.
 * procedure passes these lists to the Sp_DailyBillsFO stored procedure and keeps the result in
 * ViewState["bill"]. othercalculation adds each client's balances to that result and keeps only
 * clients whose closing balance and excess deposit are both positive. The kept rows are shown in
 * grdBilling. Show has to run before Generate or Export, because btnGenerate_Click posts the
 * checked grid rows as cash/bank payment entries and ddlExport_SelectedIndexChanged exports the
 * ViewState copy of the grid table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxClasses;
using System.Data.SqlTypes;

public partial class management_GeneratePayout_FO : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.UI.ICallbackEventHandler
{
    #region Variable Declaration
    /// <summary>
    /// Writes the final grid table to Excel or PDF in ddlExport_SelectedIndexChanged.
    /// </summary>
    ExcelFile objExcel = new ExcelFile();
    /// <summary>
    /// Does the date and number formatting used for display, the payment XML and the export title.
    /// </summary>
    Converter oconverter = new Converter();
    /// <summary>
    /// Shared data-access helper for the whole request, built from the DBConnectionDefault app
    /// setting, which procedure and btnGenerate_Click also use for their own connections.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Holds the Sp_DailyBillsFO result. It is filled by procedure and read back from
    /// ViewState["bill"] by the show, calculation and row-creation handlers.
    /// </summary>
    DataSet ds = new DataSet();
    /// <summary>
    /// Set by othercalculation to the same table as DtGrid.
    /// </summary>
    DataTable dtEmail = new DataTable();
    string footerTxt = "";
    string EmailHtmal = "";
    string Client
    {
        get { return (string)Session["PayoutClient"]; }
        set { Session["PayoutClient"] = value; }
    }
    /// <summary>
    /// Branch IDs as a comma list of numbers. It is set by the Branch callback, or rebuilt by
    /// fn_branch when all branches are chosen.
    /// </summary>
    string Branch
    {
        get { return (string)Session["PayoutBranch"]; }
        set { Session["PayoutBranch"] = value; }
    }
    /// <summary>
    /// Group master IDs as a comma list, set by the Group callback. While it is null, btnhide_Click
    /// loads the group-type list.
    /// </summary>
    string Group
    {
        get { return (string)Session["PayoutGroup"]; }
        set { Session["PayoutGroup"] = value; }
    }
    /// <summary>
    /// Holds the IDs from the EM (Employees) search callback. Page_Load does not reset it, unlike
    /// Client, Branch and Group.
    /// </summary>
    string SubClients
    {
        get { return (string)Session["PayoutSubClients"]; }
        set { Session["PayoutSubClients"] = value; }
    }
    DataTable Distinctgroup = new DataTable();
    /// <summary>
    /// Scratch table that othercalculation points at the first table of the bill data set.
    /// </summary>
    DataTable dt = new DataTable();
    /// <summary>
    /// One row per payable client with display-ready strings and a rounded decimal. The grid binds
    /// to it, and it is kept in ViewState["DtGrid"] for export.
    /// </summary>
    DataTable DtGrid = new DataTable();
    /// <summary>
    /// Reply text for the current callback, set by RaiseCallbackEvent and returned by
    /// GetCallbackResult.
    /// </summary>
    string data;
    string[] idlist;

    int pageindex;
    int pagecount;
    int pageSize;
    int rowcount;
    #endregion

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The access check runs only on the first request for the page, not on postbacks or
        // callbacks.
        if (!IsPostBack)
        {
            string chkUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(chkUrl);
        }
    }
    #region Page Load
    // Page Load    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in user the page only registers the sign-off script and returns, so
        // none of the controls or callback scripts below are set up.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>Page_Load();</script>");

        // First load only: fill the date and bank list, and clear any client, branch or group
        // selection left in session from an earlier visit to the page.
        if (!IsPostBack)
        {
            date();
            BindBankName();
            Client = null;
            Branch = null;
            Group = null;
        }
        // Sets up CallServer on the client. Both this and CallServer1 below reach the same
        // RaiseCallbackEvent and differ only in which client function (ReceiveServerData or
        // ReceiveSvrData) gets the reply.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";
        this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        rbOnlyClient.Attributes.Add("OnClick", "SelectUserClient('Client')");
        rbClientUser.Attributes.Add("OnClick", "SelectUserClient('User')");
        txtSelectID.Attributes.Add("onkeyup", "callAjax1(this,'GetMailId',event)");

        String cbReference1 = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveSvrData", "context");
        String callbackScript1 = "function CallServer1(arg, context){ " + cbReference1 + ";}";
        this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer1", callbackScript1, true);
        // Runs on every request, postbacks included, so the search combo is filled again each
        // time.
        FillCombo();

    }
    /// <summary>
    /// Fills the bank drop-down with bank accounts marked for client use in the current company and
    /// segment. Each item shows the name followed by the account number in brackets, and its value
    /// is the account code that btnGenerate_Click sends as the cash/bank account. Session
    /// LastCompany and usersegid must be set, or ToString throws.
    /// </summary>
    public void BindBankName()
    {
        DataTable dt = oDBEngine.GetDataTable("Master_MainAccount", "MainAccount_AccountCode,MainAccount_Name+' ['+MainAccount_BankAcNumber+']'  as MainAccount_Name", " MainAccount_BankCashType='Bank' and MainAccount_BankAccountType='Client' and MainAccount_BankCompany='" + Session["LastCompany"].ToString() + "' and MainAccount_ExchangeSegment='" + Session["usersegid"].ToString() + "'");

        ddlBankName.DataTextField = "MainAccount_Name";
        ddlBankName.DataValueField = "MainAccount_AccountCode";
        ddlBankName.DataSource = dt;
        ddlBankName.DataBind();
    }
    /// <summary>
    /// Sets the date picker's edit format and starts it at the database server's current date,
    /// taking the third of that date's standard format strings and parsing it back into a DateTime.
    /// </summary>
    private void date()
    {
        dtFor.EditFormatString = oconverter.GetDateFormat("Date");
        dtFor.Value = Convert.ToDateTime(oDBEngine.GetDate().GetDateTimeFormats()[2]);
    }
    #endregion
    string ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }
    /// <summary>
    /// Expects "Kind~item,item,..." where each item is "id;text". Kind is Clients, Group, Branch or
    /// EM. For Clients, the part of the id before the first '-' is quoted. An item without ';', or
    /// an argument without '~', makes the split indexing throw.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        string[] arr;
        string idList, selectedValue;
        string[] items;
        arr = eventArgument.Split('~');
        idList = "";
        selectedValue = "";
        items = arr[1].Split(',');
        for (int i = 0; i < items.Length; i++)
        {
            // Non-client kinds build an unquoted list. For example, "Branch~5;North,7;South" gives
            // idList "5,7".
            if (arr[0] != "Clients")
            {
                string[] split = items[i].Split(';');
                if (idList == "")
                {
                    idList = split[0];
                    selectedValue = split[0] +";"+ split[1];
                }
                else
                {
                    idList = idList + "," + split[0];
                    selectedValue = selectedValue + ','+split[0]+';'+split[1];
                }
            }
            else
            {
                // Client IDs are wrapped in quotes and any embedded quote is doubled in idList.
                // For example, "Clients~CL01-A;Alpha,CL02-B;Beta" gives idList "'CL01','CL02'" and
                // selectedValue "'CL01';Alpha,'CL02';Beta".
                string[] split = items[i].Split(';');
                string[] idParts = split[0].Split('-');
                if (idList == "")
                {
                    if (arr[0] == "EM")
                    {
                        idList = idParts[0];
                        selectedValue = "'" + idParts[0] + "';" + split[1];
                    }
                    else
                    {
                        idList = "'" + idParts[0].Replace("'", "''") + "'";
                        selectedValue = "'" + idParts[0] + "';" + split[1];
                    }
                }
                else
                {
                    if (arr[0] == "EM")
                    {
                        idList = idList + "," + idParts[0];
                        selectedValue = selectedValue + ',' + "'" + idParts[0] + "'" + ';' + split[1];
                    }
                    else
                    {
                        idList = idList + "," + "'" + idParts[0].Replace("'", "''") + "'";
                        selectedValue = selectedValue + ',' + "'" + idParts[0] + "'" + ';' + split[1];
                    }
                }
            }
        }
        // Stores the built list in the matching session property. The client reply carries the
        // kind prefix so the receiving script can tell the lists apart. Client replies include the
        // display text, and group and branch replies send the IDs only.
        if (arr[0] == "Clients")
        {
            Client = idList;
            data = "Clients~" + selectedValue;
        }
        else if (arr[0] == "Group")
        {
            Group = idList;
            data = "Group~" + idList;
        }
        else if (arr[0] == "Branch")
        {
            Branch = idList;
            data = "Branch~" + idList;
        }
        else if (arr[0] == "EM")
        {
            SubClients = idList;
        }

    }
    /// <summary>
    /// Loads the distinct group types into the group-type list. The "Select GroupType" placeholder
    /// with value "0" is always at index 0, even when no types exist, and fn_Client treats "0" as
    /// "no type chosen".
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
            ddlgrouptype.Items.Insert(0, new ListItem("Select GroupType", "0"));
            dt.Dispose();

        }
        else
        {
            ddlgrouptype.Items.Insert(0, new ListItem("Select GroupType", "0"));
        }

    }
    protected void btnhide_Click(object sender, EventArgs e)
    {
        // Value "1" in ddlGroup means group mode. The type list is loaded only while no specific
        // groups have been picked through the callback.
        if (ddlGroup.SelectedItem.Value.ToString() == "1")
        {
            if (Group == null)
            {
                BindGroup();
            }
        }
    }
    /// <summary>
    /// Removes every character except digits and commas before the list is put into a SQL IN
    /// clause. For example, "12,3a4" becomes "12,34", and null stays null. Branch and Group lists
    /// are numeric, but quoted client lists would lose their letters, so Client is never passed
    /// through here.
    /// </summary>
    private static string SafeIdList(string ids)
    {
        if (ids == null)
        {
            return null;
        }
        return Regex.Replace(ids, "[^0-9,]", "");
    }
    /// <summary>
    /// When all branches are chosen, this rebuilds Branch from the user's branch hierarchy held in
    /// session, for example rows 3, 8, 11 give "3,8,11". If no branch matches, Branch stays null.
    /// When specific branches are chosen, Branch is left as the callback set it.
    /// </summary>
    private void fn_branch()
    {
        if (rdbranchAll.Checked == true)
        {
            Branch = null;
            DataTable dt = oDBEngine.GetDataTable("tbl_master_branch", "branch_id", "branch_id in(" + Session["userbranchHierarchy"].ToString() + ")");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (Branch == null)
                    {
                        Branch = dt.Rows[i][0].ToString();
                    }
                    else
                    {
                        Branch = Branch + "," + dt.Rows[i][0].ToString();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds Client only for the "all clients" and "POA clients" options. Otherwise the
    /// callback's list stands. Both options pick contacts whose internal ID starts with CL,
    /// filtered by group when ddlGroup is "1" and by branch otherwise. If no contact matches,
    /// Client stays null.
    /// </summary>
    private void fn_Client()
    {
        if (rdbClientALL.Checked == true)
        {
            Client = null;
            if (ddlGroup.SelectedItem.Value.ToString() == "1")
            {
                // All groups of the chosen type. When the placeholder "0" is still selected,
                // nothing is queried and Client stays null.
                if (rdddlgrouptypeAll.Checked == true)
                {
                    if (ddlgrouptype.SelectedItem.Value.ToString() != "0")
                    {
                        DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_internalid in(select grp_contactid from tbl_trans_group where  grp_groupmaster in(select gpm_id from tbl_master_groupmaster where gpm_type='" + ddlgrouptype.SelectedItem.Text.ToString().Replace("'", "''") + "'))");
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Builds the quoted comma list, for example CL01 then CL02 gives
                                // "'CL01','CL02'". The same pattern repeats in every branch below.
                                if (Client == null)
                                {
                                    Client = "'" + dt.Rows[i][0].ToString() + "'";
                                }
                                else
                                {
                                    Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Specific groups picked through the callback. SafeIdList keeps only digits
                    // and commas in the group IDs.
                    DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_internalid in(select grp_contactid from tbl_trans_group where grp_groupmaster in(" + SafeIdList(Group) + "))");
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (Client == null)
                            {
                                Client = "'" + dt.Rows[i][0].ToString() + "'";
                            }
                            else
                            {
                                Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                            }
                        }
                    }
                }
            }
            else if (rdbranchAll.Checked == true)
            {
                DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%'  and cnt_branchid in(" + Session["userbranchHierarchy"].ToString() + ")");
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (Client == null)
                        {
                            Client = "'" + dt.Rows[i][0].ToString() + "'";
                        }
                        else
                        {
                            Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                        }
                    }

                }
            }
            else
            {
                // Specific branches picked through the callback or left by fn_branch.
                DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_branchid in(" + SafeIdList(Branch) + ")");
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (Client == null)
                        {
                            Client = "'" + dt.Rows[i][0].ToString() + "'";
                        }
                        else
                        {
                            Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                        }
                    }
                }
            }
        }
        else if (radPOAClient.Checked == true)
        {
            Client = null;
            if (ddlGroup.SelectedItem.Value.ToString() == "1")
            {
                if (rdddlgrouptypeAll.Checked == true)
                {
                    if (ddlgrouptype.SelectedItem.Value.ToString() != "0")
                    {
                        DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_internalid in (select dpd_cntID from tbl_master_contactdpdetails where dpd_POA=1) and cnt_internalid in(select grp_contactid from tbl_trans_group where  grp_groupmaster in(select gpm_id from tbl_master_groupmaster where gpm_type='" + ddlgrouptype.SelectedItem.Text.ToString().Replace("'", "''") + "'))");
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (Client == null)
                                {
                                    Client = "'" + dt.Rows[i][0].ToString() + "'";
                                }
                                else
                                {
                                    Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                                }
                            }
                        }
                    }

                }
                else
                {
                    DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_internalid in (select dpd_cntID from tbl_master_contactdpdetails where dpd_POA=1) and cnt_internalid in(select grp_contactid from tbl_trans_group where grp_groupmaster in(" + SafeIdList(Group) + "))");
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (Client == null)
                            {
                                Client = "'" + dt.Rows[i][0].ToString() + "'";
                            }
                            else
                            {
                                Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                            }
                        }
                    }
                }
            }
            else if (rdbranchAll.Checked == true)
            {
                DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%'  and cnt_internalid in (select dpd_cntID from tbl_master_contactdpdetails where dpd_POA=1) and cnt_branchid in(" + Session["userbranchHierarchy"].ToString() + ")");
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (Client == null)
                        {
                            Client = "'" + dt.Rows[i][0].ToString() + "'";
                        }
                        else
                        {
                            Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                        }
                    }
                }
            }
            else
            {
                DataTable dt = oDBEngine.GetDataTable("tbl_master_contact", "cnt_internalID", " cnt_internalId like 'CL%' and cnt_internalid in (select dpd_cntID from tbl_master_contactdpdetails where dpd_POA=1) and cnt_branchid in(" + SafeIdList(Branch) + ")");
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (Client == null)
                        {
                            Client = "'" + dt.Rows[i][0].ToString() + "'";
                        }
                        else
                        {
                            Client = Client + ",'" + dt.Rows[i][0].ToString() + "'";
                        }
                    }
                }
            }
        }
    }
    private void procedure()
    {
        fn_branch();
        fn_Client();
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandText = "Sp_DailyBillsFO";

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@segment", Convert.ToInt32(Session["usersegid"].ToString()));
            cmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString());
            cmd.Parameters.AddWithValue("@date", dtFor.Value);
            cmd.Parameters.AddWithValue("@Finyear", System.Web.HttpContext.Current.Session["LastFinYear"]);
            // ddlGroup value "0" means branch mode. Any other value sends GROUP.
            if (ddlGroup.SelectedItem.Value.ToString() == "0")
            {
                cmd.Parameters.AddWithValue("@grpbranch", "BRANCH");
            }
            else
            {
                cmd.Parameters.AddWithValue("@grpbranch", "GROUP");
            }

            cmd.Parameters.AddWithValue("@ClientsID", Client);
            cmd.Parameters.AddWithValue("@branch", SafeIdList(Branch));
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            // A timeout of 0 lets the command wait without limit.
            cmd.CommandTimeout = 0;
            // Clears any tables and schema already in ds so that Fill does not merge the new
            // result into the earlier one.
            ds.Reset();
            da.Fill(ds);
            da.Dispose();
            ViewState["bill"] = ds;
        }
    }
    private void ddlbandforgroup()
    {
    }
    #region Show Button Click
    /// <summary>
    /// Runs the procedure, stops with a "No Record Found" alert when the first result table is
    /// empty, and otherwise works out the payable rows and binds the grid.
    /// </summary>
    protected void btn_show_Click(object sender, EventArgs e)
    {
        procedure();
        ds = (DataSet)ViewState["bill"];

        if (ds.Tables[0].Rows.Count == 0)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Filter", "Filter();", true);
            ScriptManager.RegisterStartupScript(this, this.GetType(), "JScript5", "alert('No Record Found !!')", true);
            return;
        }
        ddlbandforgroup();
        othercalculation();
        gridbind();
        ScriptManager.RegisterStartupScript(this, this.GetType(), "JScript16", "SendmailFilter();", true);

    }
    #endregion

    /// <summary>
    /// Column 8 is shown only when payment mode "C" is selected. The footer cells exist only when
    /// rows were bound, so they are styled only in that case.
    /// </summary>
    private void gridbind()
    {
        grdBilling.DataSource = DtGrid;
        grdBilling.DataBind();
        if (DtGrid.Rows.Count > 0)
        {
            if (ddlPMode.SelectedItem.Value == "C")
            {
                grdBilling.Columns[8].Visible = true;
            }
            else
            {
                grdBilling.Columns[8].Visible = false;
            }
            grdBilling.FooterRow.Cells[1].Text = "Total";
            grdBilling.FooterRow.Cells[1].HorizontalAlign = HorizontalAlign.Left;
            grdBilling.FooterRow.Cells[6].HorizontalAlign = HorizontalAlign.Right;
            grdBilling.FooterRow.Cells[1].ForeColor = Color.White;
            grdBilling.FooterRow.Cells[6].ForeColor = Color.White;
            grdBilling.FooterRow.Cells[1].Font.Bold = true;
            grdBilling.FooterRow.Cells[6].Font.Bold = true;
        }
        // Passes the report date, formatted for display, to the displaydate script.
        string Date = oconverter.ArrangeDate2(dtFor.Value.ToString());
        ScriptManager.RegisterStartupScript(this, this.GetType(), "JSct", "displaydate('" + Date + "');", true);
        ScriptManager.RegisterStartupScript(this, this.GetType(), "line", "line();", true);

    }
    /// <summary>
    /// For each client row from Sp_DailyBillsFO, this fetches the net fund adjustment and the
    /// journal-only balance for account SYSTM00001 as of the chosen date. It fills NetAdj,
    /// OpeningBal (cell 1) and ClosingBal (cell 0) in place, and adds a grid row only for clients
    /// with a positive closing balance and a positive excess of effective deposit over applied
    /// margin. The payout is the smaller of the closing balance and the excess.
    /// </summary>
    private void othercalculation()
    {
        decimal netPayable = 0, excessAmount = 0, closingAmount = 0;
        ds = (DataSet)ViewState["bill"];
        dt = ds.Tables[0];
        DtGrid = new DataTable();
        DtGrid.Columns.Add("customerid", typeof(string));
        DtGrid.Columns.Add("clientname", typeof(string));
        DtGrid.Columns.Add("ucc", typeof(string));
        DtGrid.Columns.Add("ClosingBal", typeof(string));
        DtGrid.Columns.Add("ExcessShortage", typeof(string));
        DtGrid.Columns.Add("NetPayable", typeof(string));
        DtGrid.Columns.Add("NetPayable1", typeof(decimal));
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataTable dtNetAdjustment = oDBEngine.NetFundAdjustment("'SYSTM00001'", dt.Rows[i]["customerid"].ToString(), Session["usersegid"].ToString(), Session["LastCompany"].ToString(), Convert.ToDateTime(dtFor.Value));
            DataTable dtOpeningBal = oDBEngine.OpeningBalanceOnlyJournal("'SYSTM00001'", dt.Rows[i]["customerid"].ToString(), Convert.ToDateTime(dtFor.Value), Session["usersegid"].ToString(), Session["LastCompany"].ToString(), Convert.ToDateTime(dtFor.Value));
            dt.Rows[i]["NetAdj"] = dtNetAdjustment.Rows[0][0].ToString();
            dt.Rows[i]["OpeningBal"] = dtOpeningBal.Rows[0][1].ToString();
            dt.Rows[i]["ClosingBal"] = dtOpeningBal.Rows[0][0].ToString();
            // Effective deposit is cash margin deposit plus collateral value plus closing balance.
            // For example, 2000 + 1000 + 5000 = 8000.
            dt.Rows[i]["EffecTiveDeposit"] = Convert.ToDecimal(dt.Rows[i]["CashMarnDeposit"].ToString()) + Convert.ToDecimal(dt.Rows[i]["ColeteralVal"].ToString()) + Convert.ToDecimal(dtOpeningBal.Rows[0][0].ToString());
            // ApplMargin must hold a number here, because an empty value makes Convert.ToDecimal
            // throw. Continuing the example with a margin of 6000, the excess is 8000 − 6000 =
            // 2000 > 0, so the row is kept.
            if (Convert.ToDecimal(dtOpeningBal.Rows[0][0].ToString()) > 0 && Convert.ToDecimal(dt.Rows[i]["EffecTiveDeposit"].ToString()) - Convert.ToDecimal(dt.Rows[i]["ApplMargin"].ToString()) > 0)
            {
                DataRow dr = DtGrid.NewRow();
                dr["customerid"] = dt.Rows[i]["customerid"].ToString();
                dr["clientname"] = dt.Rows[i]["clientname"].ToString();
                dr["ucc"] = dt.Rows[i]["ucc"].ToString();
                if (dt.Rows[i]["ApplMargin"] != DBNull.Value)
                {
                    dt.Rows[i]["ApplMargin"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(dt.Rows[i]["ApplMargin"].ToString()));
                    // The excess is worked out again from the margin after formatting, and that
                    // value is what the grid shows.
                    dt.Rows[i]["ExcessShortage"] = Convert.ToDecimal(dt.Rows[i]["EffecTiveDeposit"].ToString()) - Convert.ToDecimal(dt.Rows[i]["ApplMargin"].ToString());
                }
                if (Convert.ToDecimal(dt.Rows[i]["ClosingBal"].ToString()) != 0)
                {
                    // The raw amount is kept before the cell is replaced by its formatted string,
                    // because the later Math.Min needs the number.
                    closingAmount = Convert.ToDecimal(dt.Rows[i]["ClosingBal"].ToString());
                    dt.Rows[i]["ClosingBal"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(dt.Rows[i]["ClosingBal"].ToString()));
                }
                else
                {
                    // A zero balance or zero excess is shown as an empty cell rather than 0.
                    dt.Rows[i]["ClosingBal"] = DBNull.Value;
                }
                dr["ClosingBal"] = dt.Rows[i]["ClosingBal"];
                if (Convert.ToDecimal(dt.Rows[i]["ExcessShortage"].ToString()) != 0)
                {
                    excessAmount = Convert.ToDecimal(dt.Rows[i]["ExcessShortage"].ToString());
                    dt.Rows[i]["ExcessShortage"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(dt.Rows[i]["ExcessShortage"].ToString()));
                }
                else
                {
                    dt.Rows[i]["ExcessShortage"] = DBNull.Value;
                }
                dr["ExcessShortage"] = dt.Rows[i]["ExcessShortage"];
                // Continuing the example, Math.Min(5000, 2000) gives a payout of 2000. The
                // formatted string goes into the grid, and the two-decimal number is what the
                // amount script reads.
                netPayable = Math.Min(closingAmount, excessAmount);
                dr["NetPayable"] = oconverter.getFormattedvaluewithoriginalsign(netPayable);
                dr["NetPayable1"] = Math.Round(netPayable, 2);
                DtGrid.Rows.Add(dr);
            }
        }
        // Saved so that the export handler can use the rows on a later postback without running
        // the calculation again.
        ViewState["DtGrid"] = DtGrid;
        dtEmail = DtGrid;


    }
    /// <summary>
    /// Gives each data row the id "rowN" and a click handler that receives the total bill row
    /// count. ViewState["bill"] must already exist, because it is read whenever rows are created,
    /// including when the grid is rebuilt on a postback.
    /// </summary>
    protected void grdBilling_RowCreated(object sender, GridViewRowEventArgs e)
    {
        ds = (DataSet)ViewState["bill"];
        string rid = string.Empty;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            rid = "row" + e.Row.RowIndex;
            e.Row.Attributes.Add("id", "row" + e.Row.RowIndex);
            e.Row.Attributes.Add("onclick", "ChangeRowColor('" + rid + "','" + ds.Tables[0].Rows.Count + "')");
        }
    }
    /// <summary>
    /// Whatever the last segment is, the search list gets a single option, EM / Employees, which
    /// RaiseCallbackEvent stores as SubClients.
    /// </summary>
    private void FillCombo()
    {

        if (System.Web.HttpContext.Current.Session["userlastsegment"].ToString() == "4")
        {
            string[,] searchOptions = { { "EM", "Employees" } };
            oDBEngine.AddDataToDropDownList(searchOptions, cmbsearch);
        }
        else
        {
            string[,] searchOptions = { { "EM", "Employees" } };
            oDBEngine.AddDataToDropDownList(searchOptions, cmbsearch);
        }

    }

    protected void Button1_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Each row's amount box checks itself on blur against that row's net payable label text. The
    /// header checkbox drives SelectAll, which needs the checkbox's client ID.
    /// </summary>
    protected void grdBilling_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TextBox txtStock = (TextBox)e.Row.FindControl("txtStock");
            Label lblNetPayable1 = (Label)e.Row.FindControl("lblNetPayable1");
            txtStock.Attributes.Add("onBlur", "javascript:DeliverableValue(" + txtStock.ClientID + ",'" + lblNetPayable1.Text + "')");

        }
        if (e.Row.RowType == DataControlRowType.Header)
        {
            CheckBox cb = (CheckBox)(e.Row.FindControl("cbSelectAll"));

            cb.Attributes.Add("onclick", "javascript:SelectAll('" + cb.ClientID + "')");
        }
    }
    /// <summary>
    /// Page method called from script with session access. The argument is "date~customerId". It
    /// runs the page access check against the page path, then returns the customer's opening
    /// balance with its sign flipped and formatted. For example, a balance of -250 comes back as
    /// 250.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetContactName(string custid)
    {
        DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
        oDBEngine.Call_CheckPageaccessebility(new Uri(HttpContext.Current.Request.Url, HttpContext.Current.Request.FilePath).ToString());
        Converter oConverter = new Converter();
        string[] arr;
        arr = custid.Split('~');
        DataTable dt = oDBEngine.OpeningBalance(arr[1], null, Convert.ToDateTime(arr[0]), HttpContext.Current.Session["usersegid"].ToString(), HttpContext.Current.Session["LastCompany"].ToString());
        decimal amount = Convert.ToDecimal(dt.Rows[0][0].ToString()) * -1;
        return oConverter.getFormattedvalue(amount);
    }
    /// <summary>
    /// Turns every checked grid row with an amount other than the text "0" into a payment line and
    /// sends all lines as XML to xmlCashBankInsert in a single call. Columns are filled by
    /// position, so the order of the Columns.Add calls must match the indexes used below.
    /// </summary>
    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        int count = 0;
        // The reference ID of account SYSTM00001 goes into each line's main account column.
        DataTable dt = oDBEngine.GetDataTable("Master_MainAccount", "MainAccount_ReferenceID", " MainAccount_AccountCode='SYSTM00001'");
        string BranchHead = dt.Rows[0][0].ToString();

        DataTable dt_pay = new DataTable();
        dt_pay.Columns.Add(new DataColumn("CashReportID", typeof(int)));
        dt_pay.Columns.Add(new DataColumn("CashBank_PayeeAccountID", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_ID", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_InstrumentDate1", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_MainAccountID", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("SubAccountID", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_InstrumentType", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_InstrumentNumber", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBank_InstrumentDate", typeof(DateTime)));
        dt_pay.Columns.Add(new DataColumn("CashBank_AmountWithdrawl", typeof(decimal)));
        dt_pay.Columns.Add(new DataColumn("CashBank_AmountDeposit", typeof(decimal)));
        dt_pay.Columns.Add(new DataColumn("LineNarration", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("IssuingBank", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CustomerBank", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("AuthLetterRef", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("SubAccount1", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("MainAccount1", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("InstType1", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Payee1", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Bank", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("WithDrawl", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Receipt", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("DraftYes", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Type", typeof(char)));
        dt_pay.Columns.Add(new DataColumn("Date", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Segement", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Branch", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("CashBankAccount", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("SettlementNo", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("SettlementType", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("Narration", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("UserID", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("BankValueDate", typeof(string)));
        dt_pay.Columns.Add(new DataColumn("ValueDate", typeof(string)));
        foreach (GridViewRow row in grdBilling.Rows)
        {
            Label Customerid = (Label)row.FindControl("lblCusid");
            // The row's amount, cheque number and selection checkbox are found by control ID, so
            // these IDs must match the grid's template fields.
            TextBox txtAmount = (TextBox)row.FindControl("txtStock");
            TextBox txtChequeNo = (TextBox)row.FindControl("txtChqNo");


            CheckBox chkDelivery = (CheckBox)row.FindControl("ChkDelivery");
            if (chkDelivery.Checked == true)
            {
                // Only the exact text "0" is skipped. Text such as "0.00" still produces a line.
                if (txtAmount.Text != "0")
                {

                    DataRow dr_pay = dt_pay.NewRow();
                    count = count + 1;
                    // Lines are numbered 1, 2, 3 and so on in grid order.
                    dr_pay[0] = count.ToString();

                    dr_pay[1] = "0";

                    dr_pay[2] = "0";


                    dr_pay[3] = oconverter.ArrangeDate(Convert.ToDateTime(dtFor.Value.ToString()).ToShortDateString());

                    dr_pay[4] = BranchHead;
                    dr_pay[5] = Customerid.Text;
                    // An empty cheque number gives instrument type "0" with no number. Otherwise
                    // the type is "C" with the entered number.
                    if (txtChequeNo.Text == "")
                    {
                        dr_pay[6] = "0";
                        dr_pay[7] = DBNull.Value;
                    }
                    else
                    {
                        dr_pay[6] = "C";
                        dr_pay[7] = txtChequeNo.Text;
                    }

                    dr_pay[8] = dtFor.Value.ToString();

                    // The amount column is decimal, so text that does not parse as a number makes
                    // this assignment throw.
                    dr_pay[9] = txtAmount.Text;
                    dr_pay[10] = "0.00";
                    dr_pay[11] = txtMainNarration.Text;
                    dr_pay[12] = "0";
                    dr_pay[13] = "0";
                    dr_pay[14] = "";
                    dr_pay[15] = "";
                    dr_pay[16] = "";
                    dr_pay[17] = "";
                    dr_pay[18] = "";
                    dr_pay[19] = "";
                    dr_pay[20] = "";
                    dr_pay[21] = "";
                    dr_pay[22] = "";
                    // Every line is written as type 'P', with the amount as a withdrawal and 0.00
                    // as the deposit.
                    dr_pay[23] = "P";
                    dr_pay[24] = dtFor.Value.ToString();
                    dr_pay[25] = Session["usersegid"].ToString();
                    dr_pay[26] = "1";
                    // The selected bank's account code is the cash/bank account for every line,
                    // and its display text is sent separately as @CashBankName.
                    dr_pay[27] = ddlBankName.SelectedItem.Value;
                    dr_pay[28] = "";
                    dr_pay[29] = "";
                    dr_pay[30] = txtLineNarration.Text;
                    dr_pay[31] = Session["userid"].ToString();
                    dr_pay[32] = "NA";
                    dr_pay[33] = "1900-01-01";
                    dt_pay.Rows.Add(dr_pay);
                }
            }




        }



        string xmldata = oconverter.ConvertDataTableToXML(dt_pay);
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            DataSet ds = new DataSet();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            cmd.CommandText = "xmlCashBankInsert";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@cashBankData", xmldata);
            cmd.Parameters.AddWithValue("@createuser", Session["userid"].ToString());
            cmd.Parameters.AddWithValue("@finyear", System.Web.HttpContext.Current.Session["LastFinYear"]);
            cmd.Parameters.AddWithValue("@compID", Session["LastCompany"].ToString());
            // The bank's display text, which includes the bracketed account number, is sent as
            // CashBankName.
            cmd.Parameters.AddWithValue("@CashBankName", ddlBankName.SelectedItem.Text);
            cmd.Parameters.AddWithValue("@TDate", Convert.ToDateTime(dtFor.Value));
            cmd.Parameters.AddWithValue("@BRS", "0");
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ds);
            // The AfterInsert client script is registered only after Fill returns without
            // throwing.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "JS", "AfterInsert();", true);
        }

    }
    /// <summary>
    /// Builds the report heading from the company name, a title with the chosen date, and two blank
    /// rows, plus a footer of two blank rows and an end marker. It then exports the grid table
    /// saved by othercalculation. Value "E" exports to Excel, "P" exports to PDF, and any other
    /// value exports nothing.
    /// </summary>
    protected void ddlExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtCompany = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString() + "'");
        DataTable Header = new DataTable();
        Header.Columns.Add(new DataColumn("Header", typeof(string)));
        DataRow dr = Header.NewRow();
        dr[0] = dtCompany.Rows[0][0].ToString();
        Header.Rows.Add(dr);

        dr = Header.NewRow();
        dr[0] = "Generate Payout For [" + oconverter.ArrangeDate2(dtFor.Value.ToString()) + "]";
        Header.Rows.Add(dr);

        dr = Header.NewRow();
        Header.Rows.Add(dr);

        dr = Header.NewRow();
        Header.Rows.Add(dr);
        DataTable Footer = new DataTable();
        Footer.Columns.Add(new DataColumn("Footer", typeof(string)));
        dr = Footer.NewRow();
        Footer.Rows.Add(dr);

        dr = Footer.NewRow();
        Footer.Rows.Add(dr);
        dr = Footer.NewRow();
        dr[0] = "* * *  End Of Report * * *   ";
        Footer.Rows.Add(dr);
        DataTable FinalDtGrid = (DataTable)ViewState["DtGrid"];
        // The customer ID and the numeric payout column are removed so that the export shows only
        // name, ucc, balances and the formatted payout.
        FinalDtGrid.Columns.Remove("customerid");
        FinalDtGrid.Columns.Remove("NetPayable1");
        FinalDtGrid.AcceptChanges();




        if (ddlExport.SelectedItem.Value == "E")
        {
            objExcel.ExportToExcelforExcel(FinalDtGrid, "Generate Payout For NSE-FO", "Closing Balance", Header, Footer);
        }
        else if (ddlExport.SelectedItem.Value == "P")
        {
            objExcel.ExportToPDF(FinalDtGrid, "Generate Payout For NSE-FO", "Closing Balance", Header, Footer);
        }

    }
}
