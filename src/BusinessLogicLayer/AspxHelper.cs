using System.Data;
using DevExpress.Web.ASPxGridView;

/// <summary>Binds DevExpress controls to data.</summary>
public class AspxHelper
{
    /// <summary>Shows the first table of the data set in the grid.</summary>
    public void BindGrid(ASPxGridView grid, DataSet ds)
    {
        grid.DataSource = ds.Tables[0];
        grid.DataBind();
    }
}
