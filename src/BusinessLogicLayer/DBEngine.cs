/*
 * Runs SQL Server queries, each call opening its own connection from the constructor's string or
 * the DBConnectionDefault app setting. The generic helpers build select and delete text from
 * caller fragments, and GetFieldValue and AddDataToDropDownList turn results into a string grid
 * and then list items. Call_CheckPageaccessebility looks up the session user's right to the
 * current page and sends users without one to the login page. The ledger methods share
 * LedgerFilter, which adds the client, segment, company and main-account parameters, and then sum
 * amounts over trans_accountsledger.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

public class DBEngine
{
    private readonly string connectionString;

    public DBEngine(string connection)
    {
        // A null or empty argument falls back to the DBConnectionDefault app setting.
        connectionString = string.IsNullOrEmpty(connection) ? ConfigurationManager.AppSettings["DBConnectionDefault"] : connection;
    }

    private DataTable Select(string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand(sql, con))
        {
            cmd.Parameters.AddRange(parameters);
            DataTable dt = new DataTable();
            // Fill opens and closes the connection by itself, so no Open call is needed.
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }
    }

    public DataTable GetDataTable(string table, string fields, string where)
    {
        return GetDataTable(table, fields, where, null);
    }

    public DataTable GetDataTable(string table, string fields, string where, string orderBy)
    {
        // The fragments go into the statement as given; an empty where or order-by is left out, so
        // GetDataTable("t", "a,b", "") reads every row.
        string sql = "select " + fields + " from " + table;
        if (!string.IsNullOrEmpty(where))
        {
            sql += " where " + where;
        }
        if (!string.IsNullOrEmpty(orderBy))
        {
            sql += " order by " + orderBy;
        }
        return Select(sql);
    }

    public string[,] GetFieldValue(string table, string fields, string where, int fieldCount)
    {
        DataTable dt = GetDataTable(table, fields, where);
        // No match gives a one-by-one grid holding "n" as a marker instead of an empty grid.
        if (dt.Rows.Count == 0)
        {
            return new string[,] { { "n" } };
        }
        string[,] values = new string[dt.Rows.Count, fieldCount];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            for (int j = 0; j < fieldCount; j++)
            {
                // Only the first fieldCount columns are copied, so fieldCount above the selected
                // column count throws; DBNull becomes an empty string.
                values[i, j] = dt.Rows[i][j].ToString();
            }
        }
        return values;
    }

    public int DeleteValue(string table, string where)
    {
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand("delete from " + table + " where " + where, con))
        {
            con.Open();
            return cmd.ExecuteNonQuery();
        }
    }

    public DateTime GetDate()
    {
        // Reads the database server's clock, not the web server's.
        return Convert.ToDateTime(Select("select getdate()").Rows[0][0]);
    }

    public void AddDataToDropDownList(string[,] items, DropDownList list)
    {
        for (int i = 0; i < items.GetLength(0); i++)
        {
            // Column 1 of each row is the shown text and column 0 the value; a one-column grid
            // such as the "n" marker throws here.
            list.Items.Add(new ListItem(items[i, 1], items[i, 0]));
        }
    }

    public void Call_CheckPageaccessebility(string url)
    {
        HttpContext context = HttpContext.Current;
        // Only the file name of the URL path is checked, case-insensitively, so
        // "/a/Report.aspx?x=1" is matched as "report.aspx".
        string page = System.IO.Path.GetFileName(new Uri(url).AbsolutePath);
        object user = context.Session["userid"];
        // With no userid in the session no query runs, and the empty table leads to the login
        // redirect.
        DataTable dt = user == null ? new DataTable() : Select(
            "select pga_access from tbl_trans_pageaccess where pga_userid = @user and lower(pga_page) = lower(@page)",
            new SqlParameter("@user", user.ToString()), new SqlParameter("@page", page));
        if (dt.Rows.Count == 0)
        {
            context.Session["LoginMessage"] = "You have no right to open " + page + ".";
            // Passing true ends the response, so PageAccess is never set for a refused page.
            context.Response.Redirect(VirtualPathUtility.ToAbsolute("~/Login.aspx"), true);
            return;
        }
        // The first matching row's pga_access, trimmed, is kept in the session as PageAccess.
        context.Session["PageAccess"] = dt.Rows[0][0].ToString().Trim();
    }

    /// <summary>Main accounts come as a quoted list such as "'SYSTM00002','SYSTM00003'".</summary>
    private static string LedgerFilter(string mainAccounts, string client, string segment, string company, List<SqlParameter> parameters)
    {
        // A null client is sent as DBNull, and under SQL Server's default null handling "= NULL"
        // matches no row, so such a call sums nothing.
        parameters.Add(new SqlParameter("@client", (object)client ?? DBNull.Value));
        parameters.Add(new SqlParameter("@segment", segment));
        parameters.Add(new SqlParameter("@company", company));
        string filter = "accountsledger_subaccountid = @client and accountsledger_exchangesegmentid = @segment and accountsledger_companyid = @company";
        // A null list leaves every main account in; an empty string still splits into one blank
        // entry and filters on that.
        if (mainAccounts == null)
        {
            return filter;
        }
        string[] accounts = mainAccounts.Split(',');
        string list = "";
        for (int i = 0; i < accounts.Length; i++)
        {
            list += (i == 0 ? "@acc" : ",@acc") + i;
            // Each quoted entry becomes its own parameter: "'A','B'" gives "in (@acc0,@acc1)" with
            // the values A and B.
            parameters.Add(new SqlParameter("@acc" + i, accounts[i].Trim().Trim('\'')));
        }
        return filter + " and accountsledger_mainaccountid in (" + list + ")";
    }

    public DataTable OpeningBalanceOnlyJournal(string mainAccounts, string client, DateTime fromDate, string segment, string company, DateTime toDate)
    {
        List<SqlParameter> parameters = new List<SqlParameter>();
        string filter = LedgerFilter(mainAccounts, client, segment, company, parameters);
        parameters.Add(new SqlParameter("@from", fromDate.Date));
        parameters.Add(new SqlParameter("@to", toDate.Date));
        // Only 'JV' rows count, as credit minus debit: closing takes rows up to and including @to,
        // opening takes rows before @from, and isnull turns an empty sum into 0. Both dates are
        // cut to midnight.
        return Select("select isnull(sum(case when accountsledger_transactiondate <= @to then accountsledger_amountcr - accountsledger_amountdr else 0 end), 0) as closingbalance,"
            + " isnull(sum(case when accountsledger_transactiondate < @from then accountsledger_amountcr - accountsledger_amountdr else 0 end), 0) as openingbalance"
            + " from trans_accountsledger where accountsledger_transactiontype = 'JV' and " + filter, parameters.ToArray());
    }

    public DataTable NetFundAdjustment(string mainAccounts, string client, string segment, string company, DateTime date)
    {
        // A one-day window, with the same date as both ends.
        return NetFundAdjustment(mainAccounts, client, segment, company, date, date);
    }

    public DataTable NetFundAdjustment(string mainAccounts, string client, string segment, string company, DateTime fromDate, DateTime toDate)
    {
        List<SqlParameter> parameters = new List<SqlParameter>();
        string filter = LedgerFilter(mainAccounts, client, segment, company, parameters);
        parameters.Add(new SqlParameter("@from", fromDate.Date));
        parameters.Add(new SqlParameter("@to", toDate.Date));
        // Sums 'FA' rows as credit minus debit; between includes both ends.
        return Select("select isnull(sum(accountsledger_amountcr - accountsledger_amountdr), 0) as netfund from trans_accountsledger"
            + " where accountsledger_transactiontype = 'FA' and accountsledger_transactiondate between @from and @to and " + filter, parameters.ToArray());
    }

    public DataTable OpeningBalance(string client, string mainAccounts, DateTime date, string segment, string company)
    {
        List<SqlParameter> parameters = new List<SqlParameter>();
        string filter = LedgerFilter(mainAccounts, client, segment, company, parameters);
        parameters.Add(new SqlParameter("@date", date.Date));
        // Unlike the journal and fund sums, this one is debit minus credit over every transaction
        // type before @date, so a mostly credited account comes out negative.
        return Select("select isnull(sum(accountsledger_amountdr - accountsledger_amountcr), 0) as balance from trans_accountsledger"
            + " where accountsledger_transactiondate < @date and " + filter, parameters.ToArray());
    }
}
