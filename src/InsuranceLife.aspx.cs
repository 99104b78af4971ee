/*
 * Code-behind for a page with a master grid, InsuranceRiderGrid, whose new rows are inserted by a
 * stored procedure while the row is being validated. Its edit form nests a documents grid,
 * AssetsGrid. An insert stores the key returned by the procedure in Session["KeyVal"], and
 * BindGrid uses that key to load the linked documents, turning their storage columns into a
 * readable location. The hdUpdate flag reaches client script as cpInsert, and count stops
 * AssetsGrid from binding twice in one request.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.Data;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxTabControl;

public partial class management_InsuranceLife : System.Web.UI.Page
{
    #region ---------------Local Variable region-----------------------
    public string pageAccess = "";
    DBEngine oDBEngine = new DBEngine(string.Empty);
    #endregion
    /// <summary>
    /// Holds "n" or "Y" only within one request, because each request builds a new page object; on
    /// a postback it stays null unless set in the same request.
    /// </summary>
    string hdUpdate;
    /// <summary>
    /// Starts at 0 for every request; BindGrid sets it to 1 when it binds AssetsGrid.
    /// </summary>
    int count;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string url = System.Web.HttpContext.Current.Request.Url.ToString();
            // The access check runs only on the first load and is given the full request URL.
            oDBEngine.Call_CheckPageaccessebility(url);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // With no userid in session the client is told to sign off, but the rest of Page_Load
        // still runs.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");

        if (!IsPostBack)
        {
            // Clears the insert marker on the first load, so a fresh page never looks like it has
            // just inserted a row.
            Session["KeyVal_InternalID"] = "";
            hdUpdate = "n";
        }
    }
    protected void AssetsGrid_DataBinding(object sender, EventArgs e)
    {
        // BindGrid sets count to 1 and then calls assetsGrid.DataBind(), which raises this event
        // again; this check stops that nested call from reading the key and binding again.
        if (count == 0)
        {
            Session["KeyVal"] = (sender as ASPxGridView).GetMasterRowKeyValue();
            BindGrid();
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        InsuranceRiderGrid.Settings.ShowFilterRow = true;


    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The item value must be numeric, or int.Parse throws; 1 gives PDF, 2 XLS, 3 RTF, 4 CSV,
        // and any other number writes nothing.
        int i = int.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (i)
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
    protected void InsuranceRiderGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // The client sends "s" to show the filter row, "All" to clear the filter and "Cancel" to
        // close the edit form; any other parameter is ignored.
        if (e.Parameters == "s")
        {
            InsuranceRiderGrid.Settings.ShowFilterRow = true;
        }
        if (e.Parameters == "All")
        {
            InsuranceRiderGrid.FilterExpression = string.Empty;
        }
        if (e.Parameters == "Cancel")
        {
            InsuranceRiderGrid.CancelEdit();
            InsuranceRiderGrid.DataBind();
            hdUpdate = "n";
        }

    }

    /// <summary>
    /// The insert runs here rather than in an inserting handler, so it happens during validation of
    /// a new row; edits to existing rows only clear the insert marker.
    /// </summary>
    protected void InsuranceRiderGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        if (InsuranceRiderGrid.IsNewRowEditing)
        {

            using (SqlConnection objConn = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                objConn.Open();
                using (SqlCommand objCmd = new SqlCommand("InsuLifeInsert", objConn))
                {
                    objCmd.CommandType = CommandType.StoredProcedure;

                    // Description, NameOfCompany and IPlanType must be present, since ToString on
                    // a missing value throws.
                    objCmd.Parameters.Add("@Description", SqlDbType.VarChar).Value = e.NewValues["Description"].ToString().Trim();
                    objCmd.Parameters.Add("@NameOfCompany", SqlDbType.VarChar).Value = e.NewValues["NameOfCompany"].ToString().Trim();
                    objCmd.Parameters.Add("@IPlanType", SqlDbType.VarChar).Value = e.NewValues["IPlanType"].ToString().Trim();
                    // Optional fields fall back to an empty string when the editor sent no value.
                    if (e.NewValues["IRDAUIN"] != null)
                    {
                        objCmd.Parameters.Add("@IRDAUIN", SqlDbType.VarChar).Value = e.NewValues["IRDAUIN"].ToString().Trim();
                    }
                    else
                    {
                        objCmd.Parameters.Add("@IRDAUIN", SqlDbType.VarChar).Value = string.Empty;
                    }
                    if (e.NewValues["OTillDate"] != null)
                    {
                        // Convert.ToDateTime parses the text with the server's current culture.
                        objCmd.Parameters.Add("@OTillDate", SqlDbType.DateTime).Value = Convert.ToDateTime(e.NewValues["OTillDate"].ToString().Trim());
                    }
                    else
                    {
                        objCmd.Parameters.Add("@OTillDate", SqlDbType.VarChar).Value = string.Empty;
                    }
                    if (e.NewValues["Tilldate"] != null)
                    {
                        objCmd.Parameters.Add("@Tilldate", SqlDbType.DateTime).Value = Convert.ToDateTime(e.NewValues["Tilldate"].ToString().Trim());
                    }
                    else
                    {
                        objCmd.Parameters.Add("@Tilldate", SqlDbType.VarChar).Value = string.Empty;
                    }
                    // Needs userid in session; without it this line throws before the procedure
                    // runs.
                    objCmd.Parameters.Add("@CreateUser", SqlDbType.VarChar).Value = HttpContext.Current.Session["userid"].ToString().Trim();
                    // The 50-character output value becomes Session["KeyVal"], which BindGrid then
                    // uses as the doc_contactId for the new record's documents.
                    SqlParameter param = new SqlParameter("@result", SqlDbType.VarChar, 50);
                    param.Direction = ParameterDirection.Output;
                    objCmd.Parameters.Add(param);
                    objCmd.ExecuteNonQuery();
                    objConn.Close();

                    Session["KeyVal"] = param.Value.ToString();
                    hdUpdate = "Y";
                    Session["KeyVal_InternalID"] = "I";

                    // A non-empty RowError makes the grid treat validation as failed, so the edit
                    // form stays open with this text instead of closing after the insert.
                    e.RowError = "Detail has been updated!";
                }
            }
        }
        else
        {
            Session["KeyVal_InternalID"] = "";
        }
    }
    protected void InsuranceRiderGrid_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // Sends the per-request flag to the client, where "Y" marks a row just inserted by
        // RowValidating.
        e.Properties["cpInsert"] = hdUpdate;
    }
    protected void AssetsGrid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {

        // Every custom callback from AssetsGrid rebinds it, whatever its parameter.
        BindGrid();
    }
    /// <summary>
    /// Loads documents for Session["KeyVal"] into a new five-column table and binds it to
    /// AssetsGrid inside the master grid's edit form; with no key it does nothing and count stays
    /// 0.
    /// </summary>
    public void BindGrid()
    {
        if (Session["KeyVal"] != null)
        {
            count = 1;
            DataTable dt = new DataTable();
            DataTable dtdoc;
            DataColumn Id = new DataColumn("Id");
            DataColumn Type = new DataColumn("Type");
            DataColumn FileName = new DataColumn("FileName");
            DataColumn Src = new DataColumn("Src");
            DataColumn FilePath = new DataColumn("FilePath");
            dt.Columns.Add(Id);
            dt.Columns.Add(Type);
            dt.Columns.Add(FileName);
            dt.Columns.Add(Src);
            dt.Columns.Add(FilePath);

            // Quotes in the key are doubled before being placed in the filter text; later code
            // reads the result by position, so index 4 must stay doc_buildingid and 5 to 8 the
            // floor, room, cabinet and file numbers.
            dtdoc = oDBEngine.GetDataTable("tbl_master_document INNER JOIN tbl_master_documentType ON tbl_master_document.doc_documentTypeId = tbl_master_documentType.dty_id",
          "tbl_master_document.doc_id AS Id, tbl_master_documentType.dty_documentType AS Type," +
         "tbl_master_document.doc_documentName AS FileName, tbl_master_document.doc_source AS Src,doc_buildingid,doc_Floor,doc_RoomNo,doc_CellNo,doc_FileNo",
         "doc_contactId='" + Session["KeyVal"].ToString().Replace("'", "''") + "'");

            if (dtdoc.Rows.Count != 0)
            {
                for (int d = 0; d < dtdoc.Rows.Count; d++)
                {
                    // A building id of "0" means no physical location, and FilePath is shown as
                    // "N/A".
                    if (dtdoc.Rows[d][4].ToString() == "0")
                    {

                        DataRow dr = dt.NewRow();
                        dr["Id"] = dtdoc.Rows[d][0].ToString();
                        dr["Type"] = dtdoc.Rows[d][1].ToString();
                        dr["FileName"] = dtdoc.Rows[d][2].ToString();
                        dr["Src"] = dtdoc.Rows[d][3].ToString();
                        if (dtdoc.Rows[d][4].ToString() == "0")
                        {
                            dr["FilePath"] = "N/A";
                        }

                        dt.Rows.Add(dr);
                    }
                    else
                    {
                        DataRow dr = dt.NewRow();
                        dr["Id"] = dtdoc.Rows[d][0].ToString();
                        dr["Type"] = dtdoc.Rows[d][1].ToString();
                        dr["FileName"] = dtdoc.Rows[d][2].ToString();
                        dr["Src"] = dtdoc.Rows[d][3].ToString();
                        string buildingName = "";
                        string[,] building = oDBEngine.GetFieldValue("tbl_master_building", "bui_name", " bui_id='" + dtdoc.Rows[d][4].ToString().Replace("'", "''") + "'", 1);
                        // GetFieldValue signals no match with "n" in the first cell, which leaves
                        // the building name empty.
                        if (building[0, 0] != "n")
                        {
                            buildingName = building[0, 0];
                        }

                        // For example, building A, floor 2, room 5, cabinet 3 and file 7 give
                        // "Building-  A / Floor No : 2 / Room No-5 / Cabinet No-3 / File No-7".
                        string location = "Building-  " + buildingName + " / Floor No : " + dtdoc.Rows[d][5].ToString() + " / Room No-" + dtdoc.Rows[d][6].ToString() + " / Cabinet No-" + dtdoc.Rows[d][7].ToString() + " / File No-" + dtdoc.Rows[d][8].ToString();
                        dr["FilePath"] = location;
                        dt.Rows.Add(dr);
                    }


                }
            }
            // Replaces the "I" insert marker with the key itself once documents have been bound.
            Session["KeyVal_InternalID"] = Session["KeyVal"].ToString();
            // Needs the master grid's edit form to be open, because outside the edit form the page
            // control is not found and the next line throws.
            ASPxPageControl control = InsuranceRiderGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
            ASPxGridView assetsGrid = control.FindControl("AssetsGrid") as ASPxGridView;
            assetsGrid.DataSource = dt.DefaultView;
            assetsGrid.DataBind();

        }
    }
    protected void AssetsGrid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        string docId = e.Keys[0].ToString();
        // Deletes the document row directly by key, then rebinds so the grid shows the remaining
        // rows.
        oDBEngine.DeleteValue("tbl_master_document", " doc_id='" + docId.Replace("'", "''") + "'");
        BindGrid();
        // Cancelling stops the grid from trying its own delete against the DataView, since the row
        // is already gone.
        e.Cancel = true;
    }
}
