// Sign-in stand-in (not a real sign-in service): see the README.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public partial class Login : System.Web.UI.Page
{
    /// <summary>
    /// On a first request, a message stored in Session under LoginMessage is shown once and then
    /// removed, so a refresh does not show it again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Session["LoginMessage"] != null)
        {
            lblMessage.Text = Session["LoginMessage"].ToString();
            Session.Remove("LoginMessage");
        }
        // The page list is shown whenever a user id is in Session, so it stays visible on later
        // postbacks after sign-in.
        pnlPages.Visible = Session["userid"] != null;
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataTable user = new DataTable();
        DataTable branches = new DataTable();
        // Each SqlDataAdapter.Fill opens the still-closed connection and closes it again, so no
        // explicit Open is needed.
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand cmd = new SqlCommand("select * from tbl_master_user where user_id = @id and user_password = @password", con);
            cmd.Parameters.AddWithValue("@id", txtUserId.Text.Trim());
            cmd.Parameters.AddWithValue("@password", txtPassword.Text);
            new SqlDataAdapter(cmd).Fill(user);
            new SqlDataAdapter("select branch_id, branch_parentid from tbl_master_branch", con).Fill(branches);
        }
        // With no matching row the whole Session is cleared, so a failed attempt also drops any
        // user signed in before.
        if (user.Rows.Count == 0)
        {
            Session.Clear();
            pnlPages.Visible = false;
            lblMessage.Text = "Wrong user id or password.";
            return;
        }
        DataRow row = user.Rows[0];
        Session["userid"] = row["user_id"].ToString();
        Session["LastCompany"] = row["user_lastcompany"].ToString();
        Session["LastFinYear"] = row["user_lastfinyear"].ToString();
        Session["userlastsegment"] = row["user_lastsegment"].ToString();
        Session["usersegid"] = row["user_segid"].ToString();
        Session["ExchangeSegmentID"] = row["user_exchangesegmentid"].ToString();
        Session["LastSettNo"] = row["user_lastsettno"].ToString();
        Session["userbranchHierarchy"] = BranchHierarchy(branches, row["user_branchid"].ToString());
        lblMessage.Text = "Signed in as " + row["user_name"] + ".";
        pnlPages.Visible = true;
    }

    /// <summary>
    /// Walks the branch tree breadth-first: ids grows while it is scanned, so each added child is
    /// later scanned for its own children. With rows (2, parent 1), (3, parent 2), (4, parent 1)
    /// and branchId "1", the result is "1,2,4,3". Ids are compared as strings.
    /// </summary>
    private static string BranchHierarchy(DataTable branches, string branchId)
    {
        List<string> ids = new List<string> { branchId };
        for (int i = 0; i < ids.Count; i++)
        {
            foreach (DataRow branch in branches.Rows)
            {
                if (branch["branch_parentid"].ToString() == ids[i])
                {
                    ids.Add(branch["branch_id"].ToString());
                }
            }
        }
        return string.Join(",", ids);
    }
}
