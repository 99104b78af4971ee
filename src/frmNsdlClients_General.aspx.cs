/*
 * Loads one beneficiary account's general details into read-only display controls when the page
 * loads. The account id comes from the "Id" query string parameter and is passed as the only
 * parameter to a stored procedure through three parallel name/type/value arrays. The first
 * returned row fills the text boxes and memo fields, and the id is also saved in session state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using DevExpress.Web.ASPxEditors;

public partial class management_frmNsdlClients_General : System.Web.UI.Page
{
    /// <summary>
    /// Parallel arrays indexed together: slot i holds one parameter's name, type code and value for
    /// the stored procedure call.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resets the parameter arrays before slot 0 is filled, so only the entries written below
        // are meant to be passed.
        ClearArr();
        InputName[0] = "ben_acc_id";
        InputType[0] = "V";
        // If the query string has no "Id", the indexer returns null and ToString throws a
        // NullReferenceException before any query runs.
        InputValue[0] = Request.QueryString["Id"].ToString();
        // Stored under this session key so later requests in the same session can read the current
        // account id.
        Session["KeyVal_InternalID"] = Request.QueryString["Id"].ToString();

        DataTable dt = SQLProcedures.SelectProcedureArr("sp_ShowNsdlClients_General", InputName, InputType, InputValue);
        // Only the first row is read; with no rows, every control keeps its markup value.
        if (dt.Rows.Count > 0)
        {
            txtID.Text = Request.QueryString["Id"].ToString();
            // A DBNull column turns into an empty string through ToString.
            txtActivationDate.Text = dt.Rows[0]["NsdlClients_ActivationDateTime"].ToString();
            txtPAN.Text = dt.Rows[0]["NsdlClients_FirstHolderPAN"].ToString();
            txtAcStatus.Text = dt.Rows[0]["BeneficiaryStatus"].ToString();
            txtMapinId.Text = dt.Rows[0]["NsdlClients_FirstHolderMapin"].ToString();
            MemoStatusChangeReason.Text = dt.Rows[0]["NsdlClients_StatusChangeReason"].ToString();
            txtStandingInstruction.Text = dt.Rows[0]["StandingInstructionIndicator"].ToString();
            txtAcClosureDate.Text = dt.Rows[0]["NsdlClients_AccountClosureDate"].ToString();
            txtSEBIRegn.Text = dt.Rows[0]["NsdlClients_BenSEBIRegn"].ToString();
            txtAcCat.Text = dt.Rows[0]["BenAccCategory"].ToString();
            txtTaxDeductionStatus.Text = dt.Rows[0]["NsdlClients_BenTaxDeductionStatus"].ToString();
            txtAcType.Text = dt.Rows[0]["BenType"].ToString();
            MemoEmailID.Text = dt.Rows[0]["NsdlClients_FirstHolderEmail"].ToString();
            txtSubType.Text = dt.Rows[0]["BenSubType"].ToString();
            MemoMobile.Text = dt.Rows[0]["NsdlClients_FirstHolderMobile"].ToString();
            txtBPID.Text = dt.Rows[0]["NsdlClients_CorrespondingBPID"].ToString();
            txtSMSFacility.Text = dt.Rows[0]["NsdlClients_FirstHolderSMSFlag"].ToString();
            txtShortName.Text = dt.Rows[0]["NsdlClients_ShortName"].ToString();
            txtPOAFacility.Text = dt.Rows[0]["NsdlClients_FirstHolderPOAFlag"].ToString();
            txtDOB.Text = dt.Rows[0]["NsdlClients_FirstHolderDOB"].ToString();
            MemoFirstHolderName.Text = dt.Rows[0]["NsdlClients_BenFirstHolderName"].ToString();
            txtAddressPreference.Text = dt.Rows[0]["NsdlClients_AddPreferenceFlag"].ToString();
            MemoAddress.Text = dt.Rows[0]["Address"].ToString();
            txtOccupation.Text = dt.Rows[0]["NsdlClients_BenOccupation"].ToString();
            MemoFatherHusbandName.Text = dt.Rows[0]["NsdlClients_FirstHolderFatherHusbandName"].ToString();
            MemoPhone.Text = dt.Rows[0]["NsdlClients_FirstHolderPhone"].ToString();
            txtEConsent.Text = dt.Rows[0]["NsdlClients_ReceiveEStatement"].ToString();
            txtFax.Text = dt.Rows[0]["NsdlClients_FirstHolderFax"].ToString();
        }
    }

    public void ClearArr()
    {
        // The length argument is Length - 1, so each call clears indexes 0 to 18 of the 20 slots.
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
}
