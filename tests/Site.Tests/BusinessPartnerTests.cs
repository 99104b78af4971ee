/*
 * Checks the business-partner list page as a signed-in user, one step after another on the same
 * page state. The list first shows its four seeded rows with no filter row. A grid callback then
 * brings up the filter inputs. A filter posted on the third column narrows the rows, and a second
 * callback clears it.
 */
namespace Site.Tests;

public class BusinessPartnerTests
{
    /// <summary>
    /// Counts data rows by their cells that hold "IN" and exactly six digits. For example, a page
    /// with four such cells gives 4.
    /// </summary>
    static int Rows(WebPage page) => System.Text.RegularExpressions.Regex.Matches(page.Html, "<td>IN\\d{6}</td>").Count;

    [Fact]
    public void ListShowsFiltersAndClearsTheFilter()
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/frmShowBPList.aspx");
        Assert.Equal(4, Rows(page));
        Assert.DoesNotContain("gridProduct$F1", page.Html);

        // The filter inputs exist only after this callback, so the filter postback below depends
        // on it running first.
        page = browser.PostBack(page, eventTarget: "gridProduct", eventArgument: "CB|s");
        Assert.Contains("name=\"gridProduct$F1\"", page.Html);

        page = browser.PostBack(page, new Dictionary<string, string> { ["gridProduct$F3"] = "mum" }, "gridProduct", "F");
        Assert.Equal(2, Rows(page));
        Assert.Contains("Western Capital Services", page.Html);
        Assert.DoesNotContain("Eastern Securities Ltd", page.Html);

        // This callback both restores all four rows and empties the third filter box, so the
        // filter is cleared as well as undone.
        page = browser.PostBack(page, eventTarget: "gridProduct", eventArgument: "CB|All");
        Assert.Equal(4, Rows(page));
        Assert.Contains("name=\"gridProduct$F3\" value=\"\"", page.Html);
    }
}
