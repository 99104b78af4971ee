/*
 * Checks the closing-rates CSV import page. Each import signs in, opens the page and uploads the
 * given bytes under the ProductFile field with the Import button. The tests then read the stored
 * rates straight from the database, or compare the page's alert text. They also check that
 * re-importing does not duplicate rows and that a blank file leaves the copy folder from
 * web.config untouched.
 */
namespace Site.Tests;

public class ClosingRatesImportTests
{
    /// <summary>
    /// Packs the row count, the rate total and the last modifying user for one date into a single
    /// string. One equality check then covers all three, e.g. "3 16148.2500 admin".
    /// </summary>
    const string Rates = "select count(*) || ' ' || sum(ncr_closingrate) || ' ' || max(ncr_modifyuser) from trans_nmceclosingrates where ncr_date = $1";
    static readonly DateTime TradeDate = new(2010, 3, 15);

    static WebPage Import(Browser browser, byte[] file)
    {
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/frmImportNMCEClosingRates.aspx");
        return browser.Upload(page, new Dictionary<string, string> { ["BtnSave"] = "Import" }, "ProductFile", "rates.csv", file);
    }

    [Fact]
    public void ImportStoresTheRatesOfTheFilesDateOnce()
    {
        using var browser = new Browser();
        var file = File.ReadAllBytes("data/NMCEClosingRates.csv");
        // The second import of the same file must leave count and sum unchanged. That shows rows
        // for the date are not added twice.
        Assert.Contains("alert('Import Successfully')", Import(browser, file).Html);
        Assert.Equal("3 16148.2500 admin", Database.Scalar(Rates, TradeDate));
        Assert.Equal(412.5m, Database.Scalar("select ncr_closingrate from trans_nmceclosingrates where ncr_symbol = $1", "RBDPMOLEIN"));

        Assert.Contains("alert('Import Successfully')", Import(browser, file).Html);
        Assert.Equal("3 16148.2500 admin", Database.Scalar(Rates, TradeDate));
    }

    [Fact]
    public void FileWithoutItsRatesLinesSaysTheImportFailed()
    {
        using var browser = new Browser();
        // Keeping only the first four lines leaves a file with no rate lines. It is joined with
        // "\n" and sent as ASCII.
        var file = File.ReadAllLines("data/NMCEClosingRates.csv").Take(4).ToArray();
        Assert.Contains("alert('Import Failed!')", Import(browser, System.Text.Encoding.ASCII.GetBytes(string.Join("\n", file))).Html);
    }

    [Fact]
    public void EmptyFileIsRefusedAndLeavesNoCopyForTheDatabase()
    {
        using var browser = new Browser();
        // Finds the folder named by the SaveCSVsql setting in web.config. The file count taken
        // before and after the upload shows whether a copy was written.
        var config = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SITE_ROOT") ?? "../../../../../src", "web.config"));
        var folder = System.Text.RegularExpressions.Regex.Match(config, "SaveCSVsql\" value=\"([^\"]*)").Groups[1].Value;
        int copies = Directory.GetFiles(folder).Length;
        Assert.Contains("alert('Selected File Cannot Be Blank!')", Import(browser, []).Html);
        Assert.Equal(copies, Directory.GetFiles(folder).Length);
    }
}
