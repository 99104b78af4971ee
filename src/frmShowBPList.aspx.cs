/*
 * Page code-behind that checks page access from the request URL on the first request and signals
 * client-side sign-off when the session has no userid. It also lets grid callbacks turn on the
 * filter row or clear the grid's filter.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxEditors;

using DevExpress.Web.ASPxGridView;
using System.Data.OleDb;


public partial class management_frmShowBPList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    DBEngine oDBEngine = new DBEngine(string.Empty);
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Only the initial request runs the access check, and postbacks skip it.
        if (!IsPostBack)
        {
            string Currenturlname = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(Currenturlname);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
         this.Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");
    }
    protected void gridProduct_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Parameters other than "s" and "All" leave the grid unchanged, and "All" clears only the
        // filter expression, not the filter row setting.
        if (e.Parameters == "s")
        {
                gridProduct.Settings.ShowFilterRow = true;
        }
        if (e.Parameters == "All")
        {
            gridProduct.FilterExpression = string.Empty;
        }
    }

}
