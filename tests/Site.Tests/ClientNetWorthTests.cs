/*
 * Checks the client net-worth report, all through the report grid's "CB|Show" callback. The tests
 * cover the client-choice callback, filters by client, branch, group type and segment, and the
 * Excel export. Each test opens its own signed-in browser. Helpers post the chosen form fields
 * along with the callback and read the rows back out of the returned HTML.
 */
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace Site.Tests;

public class ClientNetWorthTests
{
    /// <summary>
    /// Signs in and loads the report. The caller owns the returned browser and does not dispose it.
    /// </summary>
    static (Browser, WebPage) Open()
    {
        var browser = new Browser();
        browser.SignIn("admin", "admin123");
        return (browser, browser.Get("Reports/ClientNetWorth.aspx"));
    }

    /// <summary>Each row's client and net worth, as "name=amount".</summary>
    static string[] NetWorths(Browser browser, WebPage page, Dictionary<string, string> choices = null) =>
        Regex.Matches(browser.PostBack(page, choices, "GridCntNetWrth", "CB|Show").Html, @"<tr>\s*<td>([^<]*)</td>(?:<td>[^<]*</td>){7}<td>([^<]*)</td>")
            .Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();

    [Fact]
    public void ChoiceCallbackAnswersTheIds()
    {
        var (browser, page) = Open();
        // The choice callback answers with the list kind and the ids only, dropping the text after
        // each ";".
        Assert.Equal("0|Clients~C1,C2", browser.Callback(page, "__Page", "Clients~C1;A,C2;B"));
    }

    [Fact]
    public void ShowsTheNetWorthsOfAllClientsOfAChosenClientAndOfABranch()
    {
        var (browser, page) = Open();
        Assert.Equal(["Anita Das=214500.00", "Vikram Mehta=16000.00"], NetWorths(browser, page));
        // Choosing a single client needs both the radio value and the hidden id. The radio value
        // alone would not say which client.
        Assert.Equal(["Vikram Mehta=16000.00"], NetWorths(browser, page, new() { ["Client"] = "rdbClientSelected", ["HiddenField_Client"] = "CL00000002" }));
        Assert.Equal(["Anita Das=214500.00"], NetWorths(browser, page, new() { ["Branch"] = "rdbranchSelected", ["HiddenField_Branch"] = "2" }));
    }

    [Fact]
    public void AllGroupsOfATypeAndAChosenSegmentKeepOnlyTheirClientsAndLedger()
    {
        var (browser, page) = Open();
        // Sets the group first with a plain postback. The following shows then vary only the group
        // type and segment on that page state.
        page = browser.PostBack(page, new Dictionary<string, string> { ["ddlGroup"] = "1", ["btnhide"] = "" });
        Assert.Equal(["Vikram Mehta=16000.00"], NetWorths(browser, page, new() { ["ddlgrouptype"] = "Channel" }));
        var html = browser.PostBack(page, new Dictionary<string, string> { ["ddlgrouptype"] = "Family", ["Segment"] = "rdbSegmentSelected", ["HiddenField_Segment"] = "1" }, "GridCntNetWrth", "CB|Show").Html;
        // The third and fifth amount cells both hold -15000.00 while the fourth is 0.00, so the
        // segment choice keeps only that segment's ledger amounts.
        Assert.Contains("<td>Vikram Mehta</td><td>VM2002</td><td>-15000.00</td><td>0.00</td><td>-15000.00</td>", html);
    }

    [Fact]
    public void ExcelExportsAWorkbookOfTheRowsUnderTheHeader()
    {
        var (browser, page) = Open();
        // The Excel callback only marks the page to continue; the file itself comes from the
        // btnExport postback that follows.
        page = browser.PostBack(page, null, "GridCntNetWrth", "CB|Excel");
        Assert.Contains("cpExcel: \"Continue\"", page.Html);
        var file = browser.PostBack(page, new Dictionary<string, string> { ["btnExport"] = "" });
        using var workbook = new ZipArchive(new MemoryStream(file.Body));
        string Part(string name) => new StreamReader(workbook.GetEntry(name).Open()).ReadToEnd();
        // The workbook is read as a zip. Its shared strings come out in the order the workbook
        // lists them.
        var strings = Regex.Matches(Part("xl/sharedStrings.xml"), "<t[^>]*>([^<]*)</t>").Select(m => m.Groups[1].Value).ToList();
        Assert.StartsWith("Clients Net Worth Report For Date (", strings[0]);
        // Indexes 1 and 9 are the first and last header cells. Indexes 10 and 12 are the client
        // names of the two data rows.
        Assert.Equal(["ClientName", "NetWorth", "Anita Das", "Vikram Mehta"], new[] { strings[1], strings[9], strings[10], strings[12] });
        // Row 1 is the title and row 2 the header, so data starts at row 3. Net worth is stored as
        // a plain number (214500), not the grid's "214500.00" text.
        Assert.Matches("<row r=\"3\">.*<v>214500</v></c></row><row r=\"4\">.*<v>16000</v></c></row>", Part("xl/worksheets/sheet1.xml"));
    }
}
