/*
 * Serves a page that prints an obligation statement for clients as a PDF through a Crystal report.
 * A client callback strips each picked item down to its id and echoes the list back. On print,
 * btnPrint_Click checks that a selection exists for the chosen mode, and ChosenClients turns it
 * into parameterized SQL limited to the user's branch hierarchy. The resulting client table
 * reaches bind_Print through ViewState, which runs a stored procedure for three result sets, adds
 * per-client balance, deposit and margin figures from further oDBEngine lookups, formats numeric
 * cells as text and exports the report into the response.
 */
using System;

public partial class management_ObligationStatementFO : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Built from the DBConnectionDefault app setting, the same setting ChosenClients and
    /// bind_Print use for their own SqlConnection objects.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter oconverter = new Converter();
    /// <summary>
    /// Used only by bind_Print. It holds the procedure's result sets and is reset before each fill,
    /// so tables 0 to 2 come from the current call.
    /// </summary>
    System.Data.DataSet ds = new System.Data.DataSet();
    /// <summary>
    /// Set by bind_Print from ViewState. It holds the one-column table of client ids that
    /// ChosenClients returned.
    /// </summary>
    System.Data.DataTable dtgroup = new System.Data.DataTable();
    /// <summary>
    /// Carries the callback answer from RaiseCallbackEvent to GetCallbackResult. ASP.NET calls the
    /// two in that order on the same page instance within one callback request.
    /// </summary>
    string data;

    /// <summary>
    /// Takes "prefix~item,item,..." where each item may carry extra text after a ';', and keeps
    /// only the part before the first ';'. For example "clients~CL01;Alpha,CL02;Beta" gives
    /// "clients~CL01,CL02". Only the first two '~' parts are read, and an argument with no '~'
    /// throws IndexOutOfRangeException at typearr[1].
    /// </summary>
    void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        string[] typearr = eventArgument.Split('~');
        string ids = "";
        foreach (string item in typearr[1].Split(','))
        {
            // Commas are added only between ids. An empty typearr[1] therefore leaves ids empty,
            // and the answer ends in a bare '~'.
            ids = (ids == "" ? "" : ids + ",") + item.Split(';')[0];
        }
        data = typearr[0] + "~" + ids;
    }

    /// <summary>
    /// Returns whatever RaiseCallbackEvent stored, or null if that method has not run on this
    /// instance.
    /// </summary>
    string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
    {
        return data;
    }

    /// <summary>
    /// Runs before controls load. On the first request only, it hands the full request URL, query
    /// string included, to oDBEngine.Call_CheckPageaccessebility.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            oDBEngine.Call_CheckPageaccessebility(System.Web.HttpContext.Current.Request.Url.ToString());
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            // When the session has no user id, a startup script calls the browser's SignOff
            // function. The method does not return here, so the callback script and date seeding
            // below still run on this request.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // GetCallbackEventReference yields a script call that posts arg to RaiseCallbackEvent and
        // hands the GetCallbackResult string, with context, to the browser's ReceiveServerData.
        // Wrapping it in CallServer gives page script one fixed entry point.
        string cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", "function CallServer(arg, context){ " + cbReference + ";}", true);
        if (!IsPostBack)
        {
            // Runs only on first load, so dates the user picked survive postbacks. All three start
            // at the date part of oDBEngine.GetDate(), with the time dropped.
            dtfor.Value = dtfrom.Value = dtto.Value = oDBEngine.GetDate().Date;
        }
    }

    /// <summary>
    /// Checks the selection, resolves it to client ids and prints. When none of the three radio
    /// buttons is checked, list is null and no selection is needed, so ChosenClients returns every
    /// client in the user's branch hierarchy.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        string list = rdbClients.Checked ? "clients" : rdbBranches.Checked ? "branches" : rdbGroups.Checked ? "groups" : null;
        if (list != null && HiddenField_Chosen.Value == "")
        {
            // Names the missing list and stops before any query runs, so an empty
            // HiddenField_Chosen never reaches the IN clauses in ChosenClients.
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "Choose", "alert('Choose the " + list + " first.');", true);
            return;
        }
        // bind_Print reads the client table back from ViewState rather than taking it as an
        // argument, so this store must come before that call.
        ViewState["groupclients"] = ChosenClients();
        bind_Print();
    }

    /// <summary>The ids of the chosen clients, branches or groups are those that the callback put into HiddenField_Chosen.</summary>
    private System.Data.DataTable ChosenClients()
    {
        // One command collects every parameter, so Parameters numbers the placeholders across all
        // the IN lists without name clashes.
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // The base filter keeps internal ids beginning with CL whose branch is in the
        // comma-separated list in Session["userbranchHierarchy"]. A missing session value throws
        // NullReferenceException here.
        string sql = "select cnt_internalid from tbl_master_contact where cnt_internalId like 'CL%' and cnt_branchid in ("
            + Parameters(cmd, Session["userbranchHierarchy"].ToString()) + ")";
        // Each checked option narrows the base filter with one more AND clause: by client id, by
        // branch, or by membership of the chosen groups in tbl_trans_group.
        if (rdbClients.Checked)
        {
            sql += " and cnt_internalid in (" + Parameters(cmd, HiddenField_Chosen.Value) + ")";
        }
        if (rdbBranches.Checked)
        {
            sql += " and cnt_branchid in (" + Parameters(cmd, HiddenField_Chosen.Value) + ")";
        }
        if (rdbGroups.Checked)
        {
            sql += " and cnt_internalid in (select grp_contactId from tbl_trans_group where grp_groupMaster in (" + Parameters(cmd, HiddenField_Chosen.Value) + "))";
        }
        // The connection is not opened here. SqlDataAdapter.Fill opens a closed connection and
        // closes it again, and the using block then disposes it.
        using (cmd.Connection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            // Ordering by id fixes the order of ids in the quoted list that bind_Print builds from
            // this table.
            cmd.CommandText = sql + " order by cnt_internalid";
            System.Data.DataTable clients = new System.Data.DataTable();
            new System.Data.SqlClient.SqlDataAdapter(cmd).Fill(clients);
            return clients;
        }
    }

    private static string Parameters(System.Data.SqlClient.SqlCommand cmd, string ids)
    {
        string list = "";
        foreach (string id in ids.Split(','))
        {
            string name = "@p" + cmd.Parameters.Count;
            // Each id is trimmed and bound as a string value, so spaces after commas do not
            // matter. An empty piece, as from a trailing comma, becomes a parameter holding an
            // empty string.
            cmd.Parameters.AddWithValue(name, id.Trim());
            list += (list == "" ? "" : ",") + name;
        }
        return list;
    }

    #region ObligationStatementFO shows

    /// <summary>
    /// Runs Sp_ObligationStatementFO_CRYSTAL for the chosen clients, adds per-client figures,
    /// formats numbers as text and streams the result as a PDF. The three result sets feed the main
    /// report and its prm and asnexc subreports, so the procedure must return at least three
    /// tables.
    /// </summary>
    private void bind_Print()
    {
        using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            string clientids = null;
            // This is the table btnPrint_Click placed in ViewState. Without that store the cast
            // yields null and dtgroup.Rows throws.
            dtgroup = (System.Data.DataTable)ViewState["groupclients"];
            // Builds a quoted, comma-joined id list for @ClientsID; rows CL01 and CL02 give
            // 'CL01','CL02'. With no rows clientids stays null, and ADO.NET does not send a
            // parameter whose value is null.
            for (int i = 0; i < dtgroup.Rows.Count; i++)
            {
                if (clientids == null)
                {
                    clientids = "'" + dtgroup.Rows[i]["cnt_internalid"].ToString() + "'";
                }
                else
                {
                    clientids = clientids + "," + "'" + dtgroup.Rows[i]["cnt_internalid"].ToString() + "'";
                }
            }

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = con;
            cmd.CommandText = "[Sp_ObligationStatementFO_CRYSTAL]";
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // A selected value of "0" means a single date: dtfor goes in @fromdate and @todate
            // gets the text "NA". Any other value sends the dtfrom to dtto range. The same test
            // picks the dates for every lookup in the row loop below.
            if (ddldate.SelectedItem.Value == "0")
            {
                cmd.Parameters.AddWithValue("@fromdate", dtfor.Value);
                cmd.Parameters.AddWithValue("@todate", "NA");
            }
            else
            {
                cmd.Parameters.AddWithValue("@fromdate", dtfrom.Value);
                cmd.Parameters.AddWithValue("@todate", dtto.Value);
            }
            // The segment is parsed to an int from Session["usersegid"]. A non-numeric value
            // throws FormatException before the query runs.
            cmd.Parameters.AddWithValue("@segment", Convert.ToInt32(Session["usersegid"].ToString()));
            cmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString());
            cmd.Parameters.AddWithValue("@MasterSegment", System.Web.HttpContext.Current.Session["ExchangeSegmentID"].ToString());
            cmd.Parameters.AddWithValue("@ClientsID", clientids);
            cmd.Parameters.AddWithValue("@Finyear", System.Web.HttpContext.Current.Session["LastFinYear"]);
            System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
            adap.SelectCommand = cmd;
            // A timeout of 0 lets the procedure run with no time limit.
            cmd.CommandTimeout = 0;
            // Reset drops the tables and schema of any earlier fill, so the results land in
            // Tables[0], [1] and [2] rather than beside old ones.
            ds.Reset();
            // Fill opens and closes con itself, and a procedure that returns several result sets
            // yields one table per set, in order.
            adap.Fill(ds);
            adap.Dispose();
            // These display columns are filled in the loop below. The first six are typed decimal
            // and the rest string, and the loop assigns converter output to all of them.
            ds.Tables[0].Columns.Add("openingbalanceDr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("openingbalanceCr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("fundDr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("fundCr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("resultDr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("resultCr", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add("resulttxtDr", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("resulttxtCr", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("cashdep", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("totaldeposit", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("shortage", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("excess", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("adjustshortageDr", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("adjustshortageCr", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("adjustshortagetxtDr", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("adjustshortagetxtCr", System.Type.GetType("System.String"));
            // These hold running figures for the current client. fundbal and cashdeposit are reset
            // on each pass because only some branches set them, while openbal, netresult and
            // totalshortage are assigned on every pass.
            decimal openbal = 0;
            decimal fundbal = 0;
            decimal netresult = 0;
            decimal cashdeposit = 0;
            decimal totalshortage = 0;
            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
            {
                fundbal = 0;
                cashdeposit = 0;
                // clientids is reused for the single client on this row, read from the clientsid
                // column the procedure returns.
                clientids = ds.Tables[0].Rows[k]["clientsid"].ToString();
                System.Data.DataTable dtOpening;
                // For a single date both date arguments are dtfor, and for a range they are dtfrom
                // and dtto. The quoted first argument is passed unchanged.
                if (ddldate.SelectedItem.Value == "0")
                {
                    dtOpening = oDBEngine.OpeningBalanceOnlyJournal("'SYSTM00001'", clientids, Convert.ToDateTime(dtfor.Value), Session["usersegid"].ToString()
                   , Session["LastCompany"].ToString(), Convert.ToDateTime(dtfor.Value));
                }
                else
                {
                    dtOpening = oDBEngine.OpeningBalanceOnlyJournal("'SYSTM00001'", clientids, Convert.ToDateTime(dtfrom.Value), Session["usersegid"].ToString()
                  , Session["LastCompany"].ToString(), Convert.ToDateTime(dtto.Value));
                }
                // Reads the second column of the first row, so the lookup must return at least one
                // row. The value goes through its text form before parsing.
                openbal = Convert.ToDecimal(dtOpening.Rows[0][1].ToString());
                // A negative balance is shown as its absolute value in the Dr column, and anything
                // else, zero included, in the Cr column. The other column of the pair stays null.
                if (openbal < 0)
                {
                    ds.Tables[0].Rows[k]["openingbalanceDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(openbal));
                }
                else
                {
                    ds.Tables[0].Rows[k]["openingbalanceCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(openbal);
                }
                // Each lookup table is cleared and disposed once its value has been read, since a
                // new one comes back for every client.
                dtOpening.Clear();
                dtOpening.Dispose();
                System.Data.DataTable dtFund;
                // NetFundAdjustment takes one date in single-date mode and both range dates
                // otherwise.
                if (ddldate.SelectedItem.Value == "0")
                {
                    dtFund = oDBEngine.NetFundAdjustment("'SYSTM00001'", clientids, Session["usersegid"].ToString()
                  , Session["LastCompany"].ToString(), Convert.ToDateTime(dtfor.Value));
                }
                else
                {
                    dtFund = oDBEngine.NetFundAdjustment("'SYSTM00001'", clientids, Session["usersegid"].ToString()
                  , Session["LastCompany"].ToString(), Convert.ToDateTime(dtfrom.Value), Convert.ToDateTime(dtto.Value));
                }
                // With no rows, fundbal keeps the 0 set at the top of the pass and neither fund
                // column is filled.
                if (dtFund.Rows.Count > 0)
                {
                    fundbal = Convert.ToDecimal(dtFund.Rows[0][0].ToString());
                    if (fundbal < 0)
                    {
                        ds.Tables[0].Rows[k]["fundDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(fundbal));
                    }
                    else
                    {
                        ds.Tables[0].Rows[k]["fundCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(fundbal);
                    }
                }
                dtFund.Clear();
                dtFund.Dispose();
                // netbill must be non-null here, since Convert.ToDecimal throws on DBNull. For
                // example, netbill -500, opening 200 and fund 100 give -200, shown as 200 under
                // resultDr with the receivable text. A total of zero or more goes to resultCr with
                // the payable text.
                netresult = Convert.ToDecimal(ds.Tables[0].Rows[k]["netbill"]) + openbal + fundbal;
                if (netresult < 0)
                {
                    ds.Tables[0].Rows[k]["resultDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(netresult));
                    ds.Tables[0].Rows[k]["resulttxtDr"] = "Net Amount Receivable By Us:";
                }
                else
                {
                    ds.Tables[0].Rows[k]["resultCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(netresult);
                    ds.Tables[0].Rows[k]["resulttxtCr"] = "Net Amount Payable To You :";
                }
                System.Data.DataTable dtCashDeposit;
                if (ddldate.SelectedItem.Value == "0")
                {
                    // This is the same journal lookup as the opening balance, but with a two-item
                    // quoted list. The first column of its first row is the cash figure.
                    dtCashDeposit = oDBEngine.OpeningBalanceOnlyJournal("'SYSTM00002','SYSTM00003'", clientids, Convert.ToDateTime(dtfor.Value), Session["usersegid"].ToString()
                   , Session["LastCompany"].ToString(), Convert.ToDateTime(dtfor.Value));
                }
                else
                {
                    dtCashDeposit = oDBEngine.OpeningBalanceOnlyJournal("'SYSTM00002','SYSTM00003'", clientids, Convert.ToDateTime(dtfrom.Value), Session["usersegid"].ToString()
                   , Session["LastCompany"].ToString(), Convert.ToDateTime(dtto.Value));
                }
                // With no rows, "cashdep" stays empty and the total deposit is the collateral
                // alone.
                if (dtCashDeposit.Rows.Count > 0)
                {
                    ds.Tables[0].Rows[k]["cashdep"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(dtCashDeposit.Rows[0][0].ToString()));
                    // coleteral is still the procedure's raw value here. The formatting loop below
                    // overwrites it only after these sums are done.
                    if (ds.Tables[0].Rows[k]["coleteral"] != System.DBNull.Value)
                    {
                        cashdeposit = Convert.ToDecimal(dtCashDeposit.Rows[0][0].ToString()) + Convert.ToDecimal(ds.Tables[0].Rows[k]["coleteral"]);
                    }
                    else
                    {
                        cashdeposit = Convert.ToDecimal(dtCashDeposit.Rows[0][0].ToString());
                    }
                }
                else if (ds.Tables[0].Rows[k]["coleteral"] != System.DBNull.Value)
                {
                    cashdeposit = Convert.ToDecimal(ds.Tables[0].Rows[k]["coleteral"]);
                }
                dtCashDeposit.Clear();
                dtCashDeposit.Dispose();
                ds.Tables[0].Rows[k]["totaldeposit"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(cashdeposit);
            
                // For example, a deposit of 800 against an ApplicableMargin of 1,000 gives -200,
                // shown as shortage 200, while a deposit of 1,200 gives 200 under excess. A null
                // margin counts as zero, so the whole deposit is excess.
                if (ds.Tables[0].Rows[k]["ApplicableMargin"] != System.DBNull.Value)
                {
                    totalshortage = cashdeposit - Convert.ToDecimal(ds.Tables[0].Rows[k]["ApplicableMargin"]);
                }
                else
                {
                    totalshortage = cashdeposit;
                }
                if (totalshortage < 0)
                {
                    ds.Tables[0].Rows[k]["shortage"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(totalshortage));
                }
                else
                {
                    ds.Tables[0].Rows[k]["excess"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(totalshortage);
                }
                // Only a shortage changes the net figure. Netresult 1,000 with shortage -300 gives
                // 700 payable under adjustshortageCr, while netresult 200 with shortage -500 gives
                // -300, shown as 300 receivable under adjustshortageDr. A sum of exactly zero
                // falls to the Dr side.
                if(totalshortage < 0)
                {
                    if(netresult+totalshortage > 0)
                    {
                        ds.Tables[0].Rows[k]["adjustshortageCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(netresult + totalshortage));
                        ds.Tables[0].Rows[k]["adjustshortagetxtCr"] = "Net Amount Payable  After Adjusting Margin Shortage :";
                    }
                    else
                    {
                        ds.Tables[0].Rows[k]["adjustshortageDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(netresult + totalshortage));
                        ds.Tables[0].Rows[k]["adjustshortagetxtDr"] = "Net Amount Receivable By Us After Adjusting Margin Shortage :";
                    }
                }
                else
                {
                    // With no shortage, an excess is not added and netresult is shown as it is.
                    // Zero goes to the Dr side here, although the result columns above put zero on
                    // the Cr side.
                    if (netresult> 0)
                    {
                        ds.Tables[0].Rows[k]["adjustshortageCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(netresult));
                        ds.Tables[0].Rows[k]["adjustshortagetxtCr"] = "Net Amount Payable  After Adjusting Margin Shortage :";
                    }
                    else
                    {
                        ds.Tables[0].Rows[k]["adjustshortageDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Math.Abs(netresult));
                        ds.Tables[0].Rows[k]["adjustshortagetxtDr"] = "Net Amount Receivable By Us After Adjusting Margin Shortage :";
                    }
                }
            }

            // Every row gets the same logo bytes so the report can print the logo from the main
            // table.
            ds.Tables[0].Columns.Add("Image", System.Type.GetType("System.Byte[]"));
            byte[] Imagebyte = null;
            // getLogoImage must return 1 and fill Imagebyte. Any other return shows an alert and
            // leaves without exporting, so no PDF is sent.
            if (oconverter.getLogoImage(System.Web.HttpContext.Current.Server.MapPath("..\\images\\logo.jpg"), ref Imagebyte) != 1)
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, System.Web.HttpContext.Current.GetType(), "logo", "alert('Logo not Found.');", true);
                return;
            }

            // This second pass over the main table replaces each non-null numeric cell with the
            // converter's text. It must run after the balance loop, because that loop still reads
            // coleteral and ApplicableMargin as numbers.
            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
            {
                ds.Tables[0].Rows[k]["Image"] = Imagebyte;
                // Quantity columns go through getFormattedvalueWithounDecimalPlaceOriginalSign,
                // and null cells are left null. Each value is turned to text and parsed back with
                // Convert.ToDecimal before formatting.
                if (ds.Tables[0].Rows[k]["BFQuantityDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["BFQuantityDr"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["BFQuantityDr"])));
                }

                if (ds.Tables[0].Rows[k]["BFQuantityCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["BFQuantityCr"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["BFQuantityCr"])));
                }

                if (ds.Tables[0].Rows[k]["CFQuantityDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["CFQuantityDr"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["CFQuantityDr"])));
                }

                if (ds.Tables[0].Rows[k]["CFQuantityCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["CFQuantityCr"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["CFQuantityCr"])));
                }

                // Value columns use getFormattedvaluewithoriginalsign instead.
                if (ds.Tables[0].Rows[k]["BFValueDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["BFValueDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["BFValueDr"])));
                }

                if (ds.Tables[0].Rows[k]["BFValueCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["BFValueCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["BFValueCr"])));
                }

                if (ds.Tables[0].Rows[k]["CFValueDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["CFValueDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["CFValueDr"])));
                }

                if (ds.Tables[0].Rows[k]["CFValueCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["CFValueCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["CFValueCr"])));
                }

                // Prices, rates and brokerage use getFormattedvaluecheckorginaldecimaltwoorfour,
                // the same formatter as the computed balance columns.
                if (ds.Tables[0].Rows[k]["OpenPrice"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["OpenPrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["OpenPrice"])));
                }

                if (ds.Tables[0].Rows[k]["SettPrice"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["SettPrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["SettPrice"])));
                }

                if (ds.Tables[0].Rows[k]["MTMBUYQUANTITY"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMBUYQUANTITY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMBUYQUANTITY"])));
                }

                if (ds.Tables[0].Rows[k]["MTMSELLQUANTITY"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMSELLQUANTITY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMSELLQUANTITY"])));
                }

                if (ds.Tables[0].Rows[k]["MktRate"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MktRate"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MktRate"])));
                }

                if (ds.Tables[0].Rows[k]["MTMBrkg"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMBrkg"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMBrkg"])));
                }

                if (ds.Tables[0].Rows[k]["MTMNetRatePerUnit"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMNetRatePerUnit"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMNetRatePerUnit"])));
                }

                if (ds.Tables[0].Rows[k]["MTMAMOUNTDR"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMAMOUNTDR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMAMOUNTDR"])));
                }

                if (ds.Tables[0].Rows[k]["MTMAMOUNTCR"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["MTMAMOUNTCR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["MTMAMOUNTCR"])));
                }

                if (ds.Tables[0].Rows[k]["StrikePrice"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["StrikePrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["StrikePrice"])));
                }

                // The summtm columns come in Dr/Cr pairs, and all of them use the value formatter.
                if (ds.Tables[0].Rows[k]["summtmDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmDr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmCr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmfinsetDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmfinsetDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmfinsetDr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmfinsetCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmfinsetCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmfinsetCr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmmtmsetDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmmtmsetDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmmtmsetDr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmmtmsetCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmmtmsetCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmmtmsetCr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmallDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmallDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmallDr"])));
                }

                if (ds.Tables[0].Rows[k]["summtmallCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["summtmallCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[0].Rows[k]["summtmallCr"])));
                }


                // Margin, charge, tax, obligation and net bill cells from here on use the decimal
                // formatter. netbill itself is left untouched; only its Dr and Cr columns are
                // formatted.
                if (ds.Tables[0].Rows[k]["SpanMargin"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["SpanMargin"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["SpanMargin"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["BuyPremium"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["BuyPremium"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["BuyPremium"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["ExposureMargin"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["ExposureMargin"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["ExposureMargin"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["TotalMargin"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["TotalMargin"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["TotalMargin"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["ApplicableMargin"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["ApplicableMargin"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["ApplicableMargin"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["coleteral"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["coleteral"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["coleteral"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["Servicetaxonbrkg"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["Servicetaxonbrkg"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["Servicetaxonbrkg"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["trancharge"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["trancharge"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["trancharge"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["STaxOnTrnCharges"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["STaxOnTrnCharges"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["STaxOnTrnCharges"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["Stamp"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["Stamp"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["Stamp"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["Sttax"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["Sttax"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["Sttax"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["TotalObligationDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["TotalObligationDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["TotalObligationDr"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["TotalObligationCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["TotalObligationCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["TotalObligationCr"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["totalcharges"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["totalcharges"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["totalcharges"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["netbillDr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["netbillDr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["netbillDr"].ToString()));
                }
                if (ds.Tables[0].Rows[k]["netbillCr"] != System.DBNull.Value)
                {
                    ds.Tables[0].Rows[k]["netbillCr"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(ds.Tables[0].Rows[k]["netbillCr"].ToString()));
                }

            }

            // The second result set, bound to the prm subreport, gets the same treatment:
            // quantities without decimals, rates with the decimal formatter and amounts with the
            // value formatter.
            for (int k = 0; k < ds.Tables[1].Rows.Count; k++)
            {
                if (ds.Tables[1].Rows[k]["PRMBUYQUANTITY"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMBUYQUANTITY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMBUYQUANTITY"])));
                }
                if (ds.Tables[1].Rows[k]["PRMSELLQUANTITY"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMSELLQUANTITY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMSELLQUANTITY"])));
                }
                if (ds.Tables[1].Rows[k]["StrikePrice"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["StrikePrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["StrikePrice"])));
                }
                if (ds.Tables[1].Rows[k]["PRMBrkg"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMBrkg"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMBrkg"])));
                }
                if (ds.Tables[1].Rows[k]["PRMNetRatePerUnit"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMNetRatePerUnit"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMNetRatePerUnit"])));
                }
                if (ds.Tables[1].Rows[k]["PRMAMOUNTDR"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMAMOUNTDR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMAMOUNTDR"])));
                }
                if (ds.Tables[1].Rows[k]["PRMAMOUNTCR"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["PRMAMOUNTCR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["PRMAMOUNTCR"])));
                }
                if (ds.Tables[1].Rows[k]["productprmDr"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["productprmDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["productprmDr"])));
                }
                if (ds.Tables[1].Rows[k]["productprmCr"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["productprmCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["productprmCr"])));
                }
                if (ds.Tables[1].Rows[k]["netprmDr"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["netprmDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["netprmDr"])));
                }
                if (ds.Tables[1].Rows[k]["netprmCr"] != System.DBNull.Value)
                {
                    ds.Tables[1].Rows[k]["netprmCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[k]["netprmCr"])));
                }
            }

            // The third result set, bound to the asnexc subreport, follows the same pattern.
            for (int k = 0; k < ds.Tables[2].Rows.Count; k++)
            {
                if (ds.Tables[2].Rows[k]["ASNEXCQUANTITY"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCQUANTITY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCQUANTITY"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCSettPrice"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCSettPrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCSettPrice"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCUnitPrice"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCUnitPrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCUnitPrice"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCStrikePrice"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCStrikePrice"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCStrikePrice"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCBrkg"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCBrkg"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCBrkg"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCNetRatePerUnit"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCNetRatePerUnit"] = oconverter.getFormattedvaluecheckorginaldecimaltwoorfour(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCNetRatePerUnit"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCAMOUNTDR"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCAMOUNTDR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCAMOUNTDR"])));
                }
                if (ds.Tables[2].Rows[k]["ASNEXCAMOUNTCR"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["ASNEXCAMOUNTCR"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["ASNEXCAMOUNTCR"])));
                }
                if (ds.Tables[2].Rows[k]["netasnexcDr"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["netasnexcDr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["netasnexcDr"])));
                }
                if (ds.Tables[2].Rows[k]["netasnexcCr"] != System.DBNull.Value)
                {
                    ds.Tables[2].Rows[k]["netasnexcCr"] = oconverter.getFormattedvaluewithoriginalsign(Convert.ToDecimal(Convert.ToString(ds.Tables[2].Rows[k]["netasnexcCr"])));
                }
            }
            CrystalDecisions.CrystalReports.Engine.ReportDocument rptDoc;
            {
                // The path is resolved from the current request: one folder up, then into
                // management.
                string reportPath = System.Web.HttpContext.Current.Server.MapPath("..\\management\\ObligationFoReport.rpt"); 
                rptDoc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                rptDoc.Load(reportPath);
                // The subreport names "prm" and "asnexc" must exist in the report file, and the
                // main table must carry every column the report binds, including the ones added
                // above.
                rptDoc.SetDataSource(ds.Tables[0]);
                rptDoc.Subreports["prm"].SetDataSource(ds.Tables[1]);
                rptDoc.Subreports["asnexc"].SetDataSource(ds.Tables[2]);
                // Writes the PDF straight into the response as a download named "Bill Printing"
                // and ends the response, so nothing after this call runs but the finally block.
                try
                {
                    rptDoc.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, System.Web.HttpContext.Current.Response, true, "Bill Printing");
                }
                finally
                {
                    // The report document holds engine resources, so it is disposed once the
                    // export ends, followed by a forced collection.
                    rptDoc.Dispose();
                    System.GC.Collect();
                }
            }
        }
    }
    #endregion ObligationStatementFO shows  
}
