/*
 * Builds a client net worth report for one date, filtered by segment, branch or group, and client
 * or broker, then shows it in a grid or exports it to Excel. Page_Load registers a CallServer
 * script for lightweight callbacks; RaiseCallbackEvent turns the posted selection into a
 * comma-joined id list that GetCallbackResult returns. Chosen ids live in hidden fields between
 * requests, and fn_Segment, fn_grpbranch and date() fill or narrow them from the database. The
 * grid's custom callback runs GetData, which packs every filter into ten pipe-delimited strings
 * for the stored procedure ClientNetworth_INT. The result goes into Session["dtExport"], and
 * btnExport_Click reads it back from there to write an Excel file under ~/Documents/.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Rendering;
using System.Collections.Generic;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxClasses;

public partial class Reports_ClientNetWorth : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    Converter oconverter = new Converter();
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    DataSet ds = new DataSet();
    DataTable dtgroupcontactid = new DataTable();
    DataTable Distinctclient = new DataTable();
    ExcelFile objExcel = new ExcelFile();
    DataTable Distinctproduct = new DataTable();
    DataTable dtExport = new DataTable();
    GenericMethod oGenericMethod;
    /// <summary>
    /// Written by RaiseCallbackEvent and returned by GetCallbackResult; ASP.NET calls these two in
    /// that order within one callback request on the same page instance.
    /// </summary>
    string data;
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the session has no user id, the browser is told to run SignOff(), but the rest of
        // this method still runs on the server.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // CallServer(arg, context) posts arg back to RaiseCallbackEvent, and the browser's
        // ReceiveServerData gets the string from GetCallbackResult.
        String cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context){ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        if (!IsPostBack)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>Page_Load();</script>");
            // date() must run before fn_Segment: it stores the user's current segment id in
            // HiddenField_Segment, and fn_Segment then filters that value when "All" is not
            // checked.
            date();
            fn_Segment();
        }
    }

    void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        string[] typearr, arr;
        string branchid, branchstr;
        int i;

        // The argument has the form "Type~id;name,id;name". For "Branch~12;North,15;South" the
        // loop builds branchid "12,15" and branchstr "12;North,15;South". An argument with no '~',
        // or an item with no ';', throws IndexOutOfRangeException.
        typearr = eventArgument.Split('~');
        arr = typearr[1].Split(',');
        branchid = "";
        branchstr = "";
        for (i = 0; i < arr.Length; i++)
        {
            // Both branches build the same two strings, so the type does not change how the ids
            // are collected.
            if (typearr[0] != "Clients" && typearr[0] != "Broker")
            {
                string[] sr;
                sr = arr[i].Split(';');
                if (branchid == "")
                {
                    branchid = sr[0];
                    branchstr = sr[0] + ";" + sr[1];
                }
                else
                {
                    branchid = branchid + "," + sr[0];
                    branchstr = branchstr + "," + sr[0] + ";" + sr[1];
                }
            }
            else
            {
                string[] sr;
                sr = arr[i].Split(';');
                if (branchid == "")
                {
                    branchid = sr[0];
                    branchstr = sr[0] + ";" + sr[1];
                }
                else
                {
                    branchid = branchid + "," + sr[0];
                    branchstr = branchstr + "," + sr[0] + ";" + sr[1];
                }
            }
        }
        // Only the type and the ids go back to the browser; branchstr is not sent. An unlisted
        // type leaves data unset, so the callback result is null on a fresh page instance.
        if (typearr[0] == "Clients")
        {
            data = "Clients" + "~" + branchid;
        }
        else if (typearr[0] == "Broker")
        {
            data = "Broker" + "~" + branchid;
        }
        else if (typearr[0] == "BranchGroup")
        {
            data = "BranchGroup" + "~" + branchid;
        }
        else if (typearr[0] == "Group")
        {
            data = "Group" + "~" + branchid;
        }
        else if (typearr[0] == "Branch")
        {
            data = "Branch" + "~" + branchid;
        }
        else if (typearr[0] == "MAILEMPLOYEE")
        {
            data = "MAILEMPLOYEE" + "~" + branchid;
        }
        else if (typearr[0] == "Segment")
        {
            data = "Segment" + "~" + branchid;
        }
    }

    string ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }

    /// <summary>
    /// Fills the group type list with distinct gpm_Type values. The "Select GroupType" entry with
    /// value "0" goes at index 0 whether or not any rows come back.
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
            ddlgrouptype.Items.Insert(0, new ListItem("Select GroupType", "0"));
    }

    /// <summary>
    /// Keeps only letters, digits and commas, so "12, 15;x" becomes "12,15x". A null input comes
    /// back as null. The result is placed inside SQL "in(...)" lists.
    /// </summary>
    private string SafeIdList(string value)
    {
        if (value == null)
            return value;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char ch in value)
        {
            if (char.IsLetterOrDigit(ch) || ch == ',')
                sb.Append(ch);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Runs only when "Branch Group" is selected. It collects branch ids that lie inside the
    /// session's branch hierarchy and belong to any branch group, or only to the groups in
    /// HiddenField_BranchGroup. It writes them comma-joined into HiddenField_Branch, and keeps the
    /// earlier value when no row matches.
    /// </summary>
    private void fn_grpbranch()
    {
        if (ddlGroup.SelectedItem.Text == "Branch Group")
        {
            DataTable DT;
            string strbranch = null;
            if (rdbranchAll.Checked == true)
            {
                DT = oDBEngine.GetDataTable("tbl_master_branch", "branch_id", "branch_id in(" + Session["userbranchHierarchy"].ToString() + ") and branch_id in (select distinct branchgroupmembers_branchid from trans_branchgroupmembers)");
            }
            else
            {
                DT = oDBEngine.GetDataTable("tbl_master_branch", "branch_id", "branch_id in(" + Session["userbranchHierarchy"].ToString() + ") and branch_id in (select distinct branchgroupmembers_branchid from trans_branchgroupmembers where branchgroupmembers_branchgroupid in(" + SafeIdList(HiddenField_BranchGroup.Value) + "))");
            }
            if (DT.Rows.Count > 0)
            {
                for (int count = 0; count < DT.Rows.Count; count++)
                {
                    if (strbranch == null)
                    {
                        strbranch = DT.Rows[count][0].ToString();
                    }
                    else
                    {
                        strbranch = strbranch + "," + DT.Rows[count][0].ToString();
                    }
                }
            }
            if (strbranch != null)
            {
                HiddenField_Branch.Value = strbranch;
            }
        }
    }


    /// <summary>
    /// Narrows HiddenField_Segment to the last company's segments that are on the listed exchange
    /// ids with segment CM or FO, or have membership type NSDL or CDSL. With "All" checked, every
    /// such segment is taken. Otherwise the ids already in the hidden field are filtered. If
    /// nothing matches, the field keeps its previous value.
    /// </summary>
    private void fn_Segment()
    {
        string strClient = null;
        DataTable DT;
        if (rdbSegmentAll.Checked == true)
        {
            DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_internalId", "exch_compId='" + Session["LastCompany"].ToString() + "' AND ((exch_exchid in('EXN0000002','EXB0000001') and exch_segmentid in('CM','FO')) OR EXCH_MEMBERSHIPTYPE IN('NSDL','CDSL'))");
            if (DT.Rows.Count > 0)
            {
                for (int count = 0; count < DT.Rows.Count; count++)
                {
                    if (strClient == null)
                    {
                        strClient = DT.Rows[count][0].ToString();
                    }
                    else
                    {
                        strClient = strClient + "," + DT.Rows[count][0].ToString();
                    }
                }
            }
        }
        else
        {
            DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_internalId", "exch_compId='" + Session["LastCompany"].ToString() + "' and exch_internalId in(" + SafeIdList(HiddenField_Segment.Value) + ") AND ((exch_exchid in('EXN0000002','EXB0000001') and exch_segmentid in('CM','FO')) OR EXCH_MEMBERSHIPTYPE IN('NSDL','CDSL'))");
            if (DT.Rows.Count > 0)
            {
                for (int count = 0; count < DT.Rows.Count; count++)
                {
                    if (strClient == null)
                    {
                        strClient = DT.Rows[count][0].ToString();
                    }
                    else
                    {
                        strClient = strClient + "," + DT.Rows[count][0].ToString();
                    }
                }
            }
        }
        if (strClient != null)
        {
            HiddenField_Segment.Value = strClient;
        }
    }

    /// <summary>
    /// Sets the report date to the database's current date and finds the user's last-used segment
    /// for the current company.
    /// </summary>
    private void date()
    {
        ToDate.Date = oDBEngine.GetDate();
        // Each segment is named "exchange short name-segment id". When the exchange lookup is
        // null, the joined name is null and isnull falls back to the membership type. A row is
        // kept only when that name equals the seg_name for Session["userlastsegment"].
        DataTable DT = oDBEngine.GetDataTable("(select exch_internalId,isnull((select exh_shortName from tbl_master_Exchange where exh_cntId=tbl_master_companyExchange.exch_exchId)+'-'+exch_segmentId,exch_membershiptype) as Comp from tbl_master_companyExchange where exch_compid='" + Session["LastCompany"].ToString() + "') as D", "*", "Comp in(select seg_name from tbl_master_segment where seg_id=" + Session["userlastsegment"].ToString() + ")");
        if (DT.Rows.Count > 0)
        {
            // Only the first matching row is used: its name is shown in brackets and its id is
            // stored as the selected segment.
            litSegmentMain.InnerText = '[' + DT.Rows[0][1].ToString() + ']';
            HiddenField_Segment.Value = DT.Rows[0][0].ToString();
        }
    }

    /// <summary>
    /// Re-runs the segment narrowing, and loads group types when group filtering (value "1") is
    /// selected and no group has been picked yet.
    /// </summary>
    protected void btnhide_Click(object sender, EventArgs e)
    {
        fn_Segment();
        if (ddlGroup.SelectedItem.Value.ToString() == "1" && HiddenField_Group.Value.ToString().Trim() == "")
        {
            BindGroup();
        }
    }

    protected void GridCntNetWrth_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Cleared on every callback so the client sees "Continue" only after an Excel request
        // found data.
        GridCntNetWrth.JSProperties["cpExcel"] = null;
        string[] arrparms = e.Parameters.Split('~');

        // The first '~'-separated part picks the action: "Show" binds the grid, and "Excel" stores
        // the first result table for btnExport_Click and signals the client through cpExcel.
        string strRcType = arrparms[0];
        DataSet dataset = null;
        if (strRcType == "Show")
        {
            dataset = GetData();
            if (dataset != null)
            {
                // Stores the data set's table collection, not a single table.
                Session["dtExport"] = dataset.Tables;
                BindData(GridCntNetWrth, dataset);                
            }
        }
        if (strRcType == "Excel")
        {
            dataset = GetData();
            if (dataset != null)
            {
                Session["dtExport"] = dataset.Tables[0];
                GridCntNetWrth.JSProperties["cpExcel"] = "Continue";
            }
        }
    }

    /// <summary>
    /// Reads the filter controls and hidden fields, calls ClientNetworth_INT, and returns its data
    /// set, or null when the result check fails.
    /// </summary>
    private DataSet GetData()
    {
        string broker = string.Empty;
        string clientid = string.Empty;
        string branchid = string.Empty;
        string grouptype = string.Empty;
        string strSegment = string.Empty;
        // View "2" reports by broker (broker "BO"), and view "1" reports by client (broker "NA").
        // Any other value leaves broker and clientid as empty strings. Checking "All" sends the
        // literal "ALL" in place of an id list.
        if (ddlviewby.SelectedItem.Value == "2")
        {
            broker = "BO";
            if (rdbbrokerall.Checked == true)
            {
                clientid = "ALL";
            }
            else
            {
                clientid = HiddenField_Broker.Value;
            }
        }
        if (ddlviewby.SelectedItem.Value == "1")
        {
            broker = "NA";
            if (rdbClientALL.Checked == true)
                clientid = "ALL";
            else
            {
                clientid = HiddenField_Client.Value;
            }
        }
        // Group "0" means branch filtering. For group "1", grouptype holds the chosen group type,
        // and branchid either "ALL" or the chosen group ids.
        if (ddlGroup.SelectedItem.Value.ToString() == "0")
        {
            grouptype = "BRANCH";
            if (rdbranchAll.Checked == true)
            {
                branchid = "ALL";
            }
            else
            {
                branchid = HiddenField_Branch.Value;
            }
        }
        else if (ddlGroup.SelectedItem.Value.ToString() == "1")
        {
            grouptype = ddlgrouptype.SelectedItem.Text.ToString().Trim();
            if (rdddlgrouptypeAll.Checked == true)
            {
                branchid = "ALL";
            }
            else
            {
                branchid = HiddenField_Group.Value;
            }
        }
        else
        {
            grouptype = "BRANCH";
            if (rdddlgrouptypeAll.Checked == true)
            {
                branchid = "ALL";
            }
            else
            {
                branchid = HiddenField_Branch.Value;
            }
        }
        // Sends "ALL", or the comma-joined segment ids kept in HiddenField_Segment.
        if (rdbSegmentAll.Checked == true)
        {
            strSegment = "ALL";
        }
        else
        {
            strSegment = HiddenField_Segment.Value;
        }

        // Each entry is "name|db type|size|value|direction". Enum values concatenate as their
        // names, so an "All" segment gives "segment|Char|10|ALL|None".
        string[] spParaName;
        spParaName = new string[10];
        spParaName[0] = "Companyid" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "10" + "|" + Session["LastCompany"] + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[1] = "segment" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "10" + "|" + strSegment + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[2] = "FinYear" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "10" + "|" + Session["LastFinYear"] + "|" + GenericStoreProcedure.ParamType.None;
        // The picked date is sent as text in yyyy-MM-dd form, so the procedure does not depend on
        // the server culture.
        spParaName[3] = "ToDate" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "20" + "|" + Convert.ToDateTime(ToDate.Value).ToString("yyyy-MM-dd") + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[4] = "MasterSegment" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "20" + "|" + Session["ExchangeSegmentID"].ToString() + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[5] = "GroupType" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "200" + "|" + grouptype + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[6] = "GroupBranchId" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "500" + "|" + branchid + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[7] = "ClientsID" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "500" + "|" + clientid + "|" + GenericStoreProcedure.ParamType.None;
        spParaName[8] = "Broker" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "200" + "|" + broker + "|" + GenericStoreProcedure.ParamType.None;
        // Convert.ToString turns a missing session value into an empty string here, while the
        // earlier ToString() calls on session values throw when the value is null.
        spParaName[9] = "userbranchHierarchy" + "|" + GenericStoreProcedure.ParamDBType.Char + "|" + "200" + "|" + Convert.ToString(Session["userbranchHierarchy"]) + "|" + GenericStoreProcedure.ParamType.None;

        GenericStoreProcedure oproc = new GenericStoreProcedure();
        oGenericMethod = new GenericMethod();
        oproc.PrepareExecuteSpContent(spParaName, "ClientNetworth_INT");
        DataSet ds = oproc.Procedure_DataSet(spParaName, "ClientNetworth_INT");
        // The data set is returned only when this check returns true. A null return makes the grid
        // callback skip both binding and storing.
        if (oGenericMethod.isObjNull("DS", ds))
        {
            return ds;
        }
        else
        {
            return null;
        }
    }

    private void BindData(ASPxGridView Gv, DataSet ds)
    {
        AspxHelper ax = new AspxHelper();
        ax.BindGrid(Gv, ds);
    }

    /// <summary>
    /// Exports the table that the "Excel" grid callback stored in the session; nothing is queried
    /// again here.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        ExcelFile objArr = new ExcelFile();
        oGenericMethod = new GenericMethod();
        if (Session["dtExport"] != null)
        {
            DataTable dt = (DataTable)Session["dtExport"];
            GenericExcelExport oGenericExcelExport = new GenericExcelExport();
            string sFilePath = "";
            // The file name is "ClientsNetWorth_" followed by the server date text with its colons
            // and spaces removed.
            string strDate = oGenericMethod.GetDate(113).ToString();
            string strAfterReplace = strDate.Replace(":", "");
            strAfterReplace = strAfterReplace.Replace(" ", "");
            string strfile = "ClientsNetWorth_" + strAfterReplace;
            sFilePath = "~/Documents/";
            // A single title row that carries the report date in dd-MM-yyyy form.
            string[] strHeader = { "Clients Net Worth Report For Date (" + ToDate.Date.ToString("dd-MM-yyyy") + ")" };
            string strExcelflag = "2007";
            // Each of these three arrays has nine entries, one per column position. The first two
            // columns are text ("V") and the other seven are numeric ("N") with format "18,2".
            // Widths are 30 and 15 for the first two, then 15 for each numeric column.
            string[] datatype = { "V", "V", "N", "N", "N", "N", "N", "N", "N" };
            string[] DataTypeFormat = { "40", "15", "18,2","18,2","18,2","18,2","18,2","18,2","18,2" };
            string[] width = { "30", "15", "15", "15", "15", "15", "15", "15", "15" };
            oGenericExcelExport.ExportToExcel(datatype, DataTypeFormat, width, dt, Server.MapPath(sFilePath), strExcelflag, strfile, strHeader, null);            
        }
        else
            Page.ClientScript.RegisterStartupScript(this.GetType(), "JS", "<script language='JavaScript'>alert('No Data Found To Export!!!');</script>");
    }
}
