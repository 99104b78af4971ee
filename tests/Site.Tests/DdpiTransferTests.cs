/*
 * Checks the DDPI transfer screen. The tests cover branch, client and account-type screening, the
 * ISIN filter, generating transfers into trans_ddpitransfers, and the Excel and PDF exports.
 * Screening always posts BtnScreen with the chosen fields. Results are read from the digit the
 * page passes to RecordDisplay and from the client-name cells. Choice callbacks are sent to
 * "__Page" before a screen, and their answers can be replayed through the page's own script.
 */
using System.Text.RegularExpressions;
using UglyToad.PdfPig;

namespace Site.Tests;

public class DdpiTransferTests
{
    /// <summary>
    /// The two client ids, quoted and comma-separated, are the form the client hidden field carries
    /// for a multi-client screen.
    /// </summary>
    const string Both = "'CL00000001','CL00000002'";

    static (Browser, WebPage) Open()
    {
        var browser = new Browser();
        browser.SignIn("admin", "admin123");
        return (browser, browser.Get("management/DDPITransferForSale.aspx"));
    }

    static WebPage Screen(Browser browser, WebPage page, Dictionary<string, string> choices)
    {
        // Adds the screen button to the caller's dictionary, so the dictionary passed in is
        // changed.
        choices["BtnScreen"] = "Screen";
        return browser.PostBack(page, choices);
    }

    /// <summary>
    /// Returns the single digit given to RecordDisplay, or "" when the page calls no RecordDisplay.
    /// </summary>
    static string Message(WebPage page) => Regex.Match(page.Html, @"RecordDisplay\('(\d)'\)").Groups[1].Value;

    /// <summary>
    /// Lists the name cells of the two seeded clients in page order. A client can appear once per
    /// holding row.
    /// </summary>
    static string[] Clients(WebPage page) => Regex.Matches(page.Html, "<td>(Anita Das|Vikram Mehta)</td>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void ScreeningSelectedBranchesAsksForABranchThenListsOnlyTheChosenBranchsHoldings()
    {
        var (browser, page) = Open();
        // Selecting branches with no branch id gives a different message code from the screen with
        // a branch below.
        Assert.Equal("4", Message(Screen(browser, page, new() { ["Branch"] = "rdbranchSelected" })));

        Assert.Equal("0|Branch~2", browser.Callback(page, "__Page", "Branch~2;Kolkata"));
        page = Screen(browser, page, new() { ["Branch"] = "rdbranchSelected", ["HiddenField_Branch"] = "2" });
        Assert.Equal("2", Message(page));
        Assert.Equal(["Anita Das"], Clients(page));
        Assert.Contains("<td>RELIANCE</td>", page.Html);

        Assert.Equal("0|Branch~3", browser.Callback(page, "__Page", "Branch~3;Mumbai"));
        // Runs the page's ReceiveServerData with the callback answer. The form fields it sets
        // become the screen choices, so no hidden field is filled by hand.
        Assert.Equal(["Vikram Mehta"], Clients(Screen(browser, page, page.Run("ReceiveServerData('Branch~3')"))));
    }

    [Fact]
    public void PageWithoutASignInSendsTheUserToSignIn()
    {
        using var browser = new Browser();
        var page = browser.Get("management/DDPITransferForSale.aspx");
        // Without a sign-in the page still answers 200 and sends the SignOff script rather than an
        // HTTP redirect.
        Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
        Assert.Contains("SignOff();", page.Html);
    }

    [Fact]
    public void PoolListsOnlyThePoolHoldings()
    {
        var (browser, page) = Open();
        var html = Screen(browser, page, new() { ["HiddenField_Client"] = Both, ["ddlAccType"] = "POOL" }).Html;
        // Of the three seeded symbols, only one is held in the pool account.
        Assert.Equal(["TCS"], Regex.Matches(html, "<td>(RELIANCE|TCS|INFOSYS)</td>").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void FilterNarrowsTheRowsAndAllBringsThemBack()
    {
        var (browser, page) = Open();
        page = Screen(browser, page, new() { ["HiddenField_Client"] = Both });
        Assert.Equal(["Anita Das", "Vikram Mehta"], Clients(page));
        // ISINs starting "INE009" keep only one client's rows; All brings back the unfiltered
        // rows.
        page = browser.PostBack(page, new Dictionary<string, string> { ["txtIsIn"] = "INE009", ["btnSearch"] = "Search" });
        Assert.Equal(["Vikram Mehta"], Clients(page));
        Assert.Equal(["Anita Das", "Vikram Mehta"], Clients(browser.PostBack(page, new Dictionary<string, string> { ["btnAll"] = "All" })));
    }

    [Fact]
    public void GenerateStoresTheSelectedRowsTransferAndRefusesAQuantityOfNothing()
    {
        var (browser, page) = Open();
        page = Screen(browser, page, new() { ["HiddenField_Client"] = Both });
        // ctl02 is the first data row of the grid. Its checkbox, quantity and the slip number are
        // posted with the Generate button.
        var row = new Dictionary<string, string> { ["GrdPoaAcPayin$ctl02$chkSelected"] = "on", ["GrdPoaAcPayin$ctl02$TxtDeliver"] = "0", ["txtSlipNo"] = "S-1001", ["btnGenerate1"] = "Generate" };
        Assert.Equal("7", Message(browser.PostBack(page, row)));
        // A zero quantity is refused with message 7, and nothing is stored under the slip.
        Assert.Equal(0L, Database.Scalar("select count(*) from trans_ddpitransfers where dtr_slipNo = $1", "S-1001"));

        row["GrdPoaAcPayin$ctl02$TxtDeliver"] = "15";
        Assert.Equal("3", Message(browser.PostBack(page, row)));
        // With 15 the stored row carries the client, ISIN, quantity to three decimals and target
        // account.
        Assert.Equal("CL00000001 INE002A01018 15.000 2", Database.Scalar(
            "select string_agg(dtr_cntId || ' ' || dtr_isin || ' ' || dtr_qty || ' ' || dtr_targetAc, ';') from trans_ddpitransfers where dtr_slipNo = $1", "S-1001"));
    }

    [Fact]
    public void ExportsTheRowsToExcelAndPdf()
    {
        var (browser, page) = Open();
        page = Screen(browser, page, new() { ["HiddenField_Client"] = Both });
        // The export dropdown is the event target, so choosing E or P returns the file body
        // directly.
        WebPage Export(string format) => browser.PostBack(page, new Dictionary<string, string> { ["ddlExport"] = format }, "ddlExport");

        var xls = System.Text.Encoding.Latin1.GetString(Export("E").Body);
        Assert.Contains("Eastern Stock Broking Ltd", xls);
        Assert.Contains("IN30021410000003", xls);
        using var pdf = PdfDocument.Open(Export("P").Body);
        var text = string.Concat(pdf.GetPages().Select(p => p.Text));
        Assert.Contains("Anita Das", text);
        Assert.Contains("End Of Report", text);
    }
}
