/*
 * Checks the NSDL client general-details page for an id given in the query string. Codes stored
 * for status, type, subtype and standing instruction appear as words in text boxes. Memo contents
 * are read with Text. An unknown id still answers 200 with every checked field empty.
 */
namespace Site.Tests;

public class NsdlClientTests
{
    [Fact]
    public void ShowsAClientsGeneralDetailsWithItsCodesSpeltOut()
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/frmNsdlClients_General.aspx?Id=IN30021410000002");
        var fields = page.Fields();
        Assert.Equal("IN30021410000002", fields["txtID"]);
        Assert.Equal("Suspended", fields["txtAcStatus"]);
        Assert.Equal("Corporate", fields["txtAcType"]);
        Assert.Equal("Private Limited", fields["txtSubType"]);
        Assert.Equal("No", fields["txtStandingInstruction"]);
        // Memo controls are read with Text rather than Fields, since their content is not an input
        // value.
        Assert.Equal("Pending KYC", page.Text("MemoStatusChangeReason"));
        Assert.Equal("4 Brabourne Road, Kolkata, 700001", page.Text("MemoAddress"));
    }

    [Fact]
    public void UnknownClientLeavesTheFieldsEmpty()
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/frmNsdlClients_General.aspx?Id=IN99999999999999");
        Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
        Assert.Equal("", page.Fields()["txtID"]);
        // The unknown id also leaves the address memo empty, so no stale or default address is
        // shown.
        Assert.Equal("", page.Text("MemoAddress"));
    }
}
