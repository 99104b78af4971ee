/*
 * Checks the F&O obligation statement print. Each Print call uses a new signed-in browser, posts
 * the given choices with btnPrint, and returns the PDF text or null. The page's answer is passed
 * out so that alert scripts can be checked when no PDF comes back. The tests cover a single date,
 * a date range, all clients, a missing branch choice, and a missing logo file.
 */
using UglyToad.PdfPig;

namespace Site.Tests;

public class ObligationStatementTests
{
    /// <summary>Prints for the choices; the PDF's text, or null when the answer is no PDF.</summary>
    static string Print(Dictionary<string, string> choices, out WebPage answer)
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/ObligationStatementFO.aspx");
        choices["btnPrint"] = "Print";
        answer = browser.PostBack(page, choices);
        // Any non-PDF answer, such as a page carrying an alert, returns null and leaves the caller
        // to inspect answer.Html.
        if (answer.ContentType != "application/pdf") return null;
        using var pdf = PdfDocument.Open(answer.Body);
        // Page texts are joined with newlines, so a value can be searched for across the whole
        // document.
        return string.Join("\n", pdf.GetPages().Select(p => p.Text));
    }

    [Fact]
    public void PrintsOneClientsNetAmountAndMarginExcessOnADate()
    {
        var text = Print(new() { ["dtfor"] = "2026-12-11", ["Scope"] = "rdbClients", ["HiddenField_Chosen"] = "CL00000001" }, out _);
        Assert.Contains("resulttxtCr: Net Amount Payable To You :", text);
        Assert.Contains("resultCr: 58768.40", text);
        Assert.Contains("excess: 10,000.00", text);
        Assert.DoesNotContain("Vikram", text);
    }

    [Fact]
    public void ARangeTakesTheRangesBalances()
    {
        // With ddldate at 1 the from and to dates are used instead of dtfor, and the range gives
        // its own fund and result amounts.
        var text = Print(new() { ["ddldate"] = "1", ["dtfrom"] = "2026-12-01", ["dtto"] = "2026-12-11", ["Scope"] = "rdbClients", ["HiddenField_Chosen"] = "CL00000001" }, out _);
        Assert.Contains("fundCr: 2500.00", text);
        Assert.Contains("resultCr: 31268.40", text);
    }

    [Fact]
    public void PrintsClientsWithDifferentCountsOfAssignmentRows()
    {
        var text = Print(new() { ["dtfor"] = "2026-12-11" }, out _);
        Assert.Contains("clientname: Anita Das", text);
        Assert.Contains("shortage: 15,000.00", text);
        Assert.Contains("adjustshortageDr: 39,652.10", text);
        // Only the text after the last "asnexc" marker is counted. Split length minus one is the
        // number of times an id appears, e.g. "a X b X" split on X gives 3 parts, so 2.
        var assignments = text[text.LastIndexOf("asnexc")..];
        Assert.Equal(1, assignments.Split("CL00000001").Length - 1);
        Assert.Equal(2, assignments.Split("CL00000002").Length - 1);
    }

    [Fact]
    public void NothingChosenOrAMissingLogoIsAnAlertAndNoPdf()
    {
        // Choosing the branch scope with no branch returns an alert instead of a PDF.
        Assert.Null(Print(new() { ["Scope"] = "rdbBranches" }, out var answer));
        Assert.Contains("alert('Choose the branches first.');", answer.Html);
        string logo = Path.Combine(Environment.GetEnvironmentVariable("SITE_ROOT") ?? "../../../../../src", "images", "logo.jpg");
        // Moves the logo away, and the finally block puts it back even when an assertion fails, so
        // later prints still find it.
        File.Move(logo, logo + ".away");
        try
        {
            Assert.Null(Print(new() { ["dtfor"] = "2026-12-11" }, out answer));
            Assert.Contains("alert('Logo not Found.');", answer.Html);
        }
        finally
        {
            File.Move(logo + ".away", logo);
        }
    }
}
