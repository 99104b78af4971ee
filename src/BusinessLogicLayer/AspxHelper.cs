/*
 * Shows the first table of a data set in a DevExpress grid.
 */
using System.Data;
using DevExpress.Web.ASPxGridView;

public class AspxHelper
{
    public void BindGrid(ASPxGridView grid, DataSet ds)
    {
        grid.DataSource = ds.Tables[0];
        grid.DataBind();
    }
}
