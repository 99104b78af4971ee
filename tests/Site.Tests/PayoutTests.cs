using System.Net.Http.Json;

namespace Site.Tests;

public class PayoutTests
{
    static (Browser, WebPage) Show()
    {
        var browser = new Browser();
        browser.SignIn("admin", "admin123");
        return (browser, browser.PostBack(browser.Get("management/GeneratePayout_FO.aspx"), new Dictionary<string, string> { ["btn_show"] = "Show" }));
    }

    [Fact]
    public void ShowListsTheClientWithAPayoutAndItsNetPayable()
    {
        var (_, page) = Show();
        Assert.Matches("<td>Anita Das</td><td>AD1001</td><td>30,000.00</td><td>40,000.00</td><td>30,000.00</td>", page.Html);
        Assert.DoesNotContain("<td>Vikram Mehta</td>", page.Html);
    }

    [Fact]
    public void GenerateStoresAPaymentVoucherOfTheAmountAndChequeTyped()
    {
        var (browser, page) = Show();
        page = browser.PostBack(page, new Dictionary<string, string>
        {
            ["grdBilling$ctl02$ChkDelivery"] = "on", ["grdBilling$ctl02$txtStock"] = "25000", ["grdBilling$ctl02$txtChqNo"] = "778899", ["btnGenerate"] = "Generate"
        });
        Assert.Contains("AfterInsert();", page.Html);
        Assert.Equal("CL00000001 BNK0000001 C 25000.00", Database.Scalar(
            "select string_agg(cbv_subAccount || ' ' || cbv_cashBankAccount || ' ' || cbv_instrumentType || ' ' || cbv_withdrawal, ';') from trans_cashbankvouchers where cbv_instrumentNumber = $1", "778899"));
    }

    [Fact]
    public void GetContactNameAnswersTheClientsFormattedBalance()
    {
        using var http = new HttpClient { BaseAddress = Browser.Site };
        var answer = http.PostAsJsonAsync("management/GeneratePayout_FO.aspx/GetContactName", new { custid = "2026-12-13~CL00000001~COR0000001~2" }).Result;
        Assert.Equal("{\"d\":\"52,500.00\"}", answer.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void ExportsTheListToExcel()
    {
        var (browser, page) = Show();
        var xls = System.Text.Encoding.Latin1.GetString(browser.PostBack(page, new Dictionary<string, string> { ["ddlExport"] = "E" }, "ddlExport").Body);
        Assert.Contains("Generate Payout For [", xls);
        Assert.Matches("Anita Das.*30,000.00", xls);
    }
}
