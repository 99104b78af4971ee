/*
 * Checks the F&O payout generation page. Show signs in and posts btn_show so a test starts from
 * the listed clients. Generate writes cash-bank vouchers, which are read back from the database.
 * Choices made through "__Page" callbacks belong to the browser's own session. The GetContactName
 * page method answers only after sign-in, and an Excel export checks the file text.
 */
namespace Site.Tests;

public class PayoutTests
{
    static (Browser, WebPage) Show()
    {
        var browser = new Browser();
        browser.SignIn("admin", "admin123");
        // Loads the page and posts Show on it. The caller owns the returned browser.
        return (browser, browser.PostBack(browser.Get("management/GeneratePayout_FO.aspx"), new Dictionary<string, string> { ["btn_show"] = "Show" }));
    }

    [Fact]
    public void ShowListsTheClientWithAPayoutAndItsNetPayable()
    {
        var (_, page) = Show();
        // The row carries the client, code and three amounts. A client without a payout does not
        // appear.
        Assert.Matches("<td>Anita Das</td><td>AD1001</td><td>30,000.00</td><td>40,000.00</td><td>30,000.00</td>", page.Html);
        Assert.DoesNotContain("<td>Vikram Mehta</td>", page.Html);
    }

    [Fact]
    public void GenerateStoresAPaymentVoucherOfTheAmountAndChequeTyped()
    {
        var (browser, page) = Show();
        // Ticks the first data row (ctl02), types the amount and cheque number, and presses
        // Generate in one postback.
        page = browser.PostBack(page, new Dictionary<string, string>
        {
            ["grdBilling$ctl02$ChkDelivery"] = "on", ["grdBilling$ctl02$txtStock"] = "25000", ["grdBilling$ctl02$txtChqNo"] = "778899", ["btnGenerate"] = "Generate"
        });
        Assert.Contains("AfterInsert();", page.Html);
        // The voucher stores the client as sub-account, the bank account, instrument type C and
        // the typed amount as the withdrawal.
        Assert.Equal("CL00000001 BNK0000001 C 25000.00", Database.Scalar(
            "select string_agg(cbv_subAccount || ' ' || cbv_cashBankAccount || ' ' || cbv_instrumentType || ' ' || cbv_withdrawal, ';') from trans_cashbankvouchers where cbv_instrumentNumber = $1", "778899"));
    }

    [Fact]
    public void ChoicesAreTheUsersOwnAndEachShowOfAllClientsStartsAnew()
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/GeneratePayout_FO.aspx");
        browser.Callback(page, "__Page", "Clients~CL00000001;Anita Das [AD1001]");
        // A second user opening the same page in between must not replace this browser's chosen
        // client.
        using (var other = new Browser())
        {
            other.SignIn("clerk", "clerk123");
            other.Get("management/GeneratePayout_FO.aspx");
        }
        Assert.Contains("<td>Anita Das</td>", browser.PostBack(page, new Dictionary<string, string> { ["Client"] = "rdbClientSelected", ["btn_show"] = "Show" }).Html);

        var byGroup = new Dictionary<string, string> { ["ddlGroup"] = "1", ["Group"] = "rdddlgrouptypeSelected", ["btn_show"] = "Show" };
        // Each group callback replaces the earlier group choice. The same postback then shows the
        // client for one group and not for the other.
        browser.Callback(page, "__Page", "Group~1;Premium (Family)");
        Assert.Contains("<td>Anita Das</td>", browser.PostBack(page, byGroup).Html);
        browser.Callback(page, "__Page", "Group~2;Retail (Family)");
        Assert.DoesNotContain("<td>Anita Das</td>", browser.PostBack(page, byGroup).Html);
    }

    [Fact]
    public void GetContactNameAnswersTheClientsFormattedBalanceToASignedInUserOnly()
    {
        using var browser = new Browser();
        const string Method = "management/GeneratePayout_FO.aspx/GetContactName";
        // The custid value is four parts joined with "~". It is sent as the JSON body of the page
        // method.
        var custid = new { custid = "2026-12-13~CL00000001~COR0000001~2" };
        Assert.DoesNotContain("52,500.00", browser.PageMethod(Method, custid));
        browser.SignIn("admin", "admin123");
        // Signed in, the method answers with ASP.NET's JSON wrapper, the formatted balance under
        // "d".
        Assert.Equal("{\"d\":\"52,500.00\"}", browser.PageMethod(Method, custid));
    }

    [Fact]
    public void ExportsTheListToExcel()
    {
        var (browser, page) = Show();
        // The export dropdown is the event target, and the Excel body is read as Latin-1 text.
        var xls = System.Text.Encoding.Latin1.GetString(browser.PostBack(page, new Dictionary<string, string> { ["ddlExport"] = "E" }, "ddlExport").Body);
        Assert.Contains("Generate Payout For [", xls);
        Assert.Matches("Anita Das.*30,000.00", xls);
    }
}
