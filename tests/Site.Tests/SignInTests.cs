/*
 * Tests sign-in and page access: each test signs in through its own Browser, then checks the
 * resulting page's message, links, final URL or grid.
 */
namespace Site.Tests;

public class SignInTests
{
    [Fact]
    public void RightPasswordSignsInAndListsThePages()
    {
        using var browser = new Browser();
        var page = browser.SignIn("admin", "admin123");
        Assert.Equal("Signed in as Administrator.", page.Text("lblMessage"));
        Assert.Contains("href=\"management/frmShowBPList.aspx\"", page.Html);
    }

    [Fact]
    public void PageAccessLetsAUserWithTheRightIn()
    {
        using var browser = new Browser();
        browser.SignIn("admin", "admin123");
        var page = browser.Get("management/frmShowBPList.aspx");
        // The final path shows that no redirect away from the page happened.
        Assert.EndsWith("/management/frmShowBPList.aspx", page.Url.AbsolutePath);
        Assert.Contains("id=\"gridProduct\"", page.Html);
    }

    [Fact]
    public void PageAccessSendsAUserWithoutTheRightToSignIn()
    {
        using var browser = new Browser();
        browser.SignIn("clerk", "clerk123");
        var page = browser.Get("management/frmShowBPList.aspx");
        // A refused user ends on the sign-in page, whose message names the page.
        Assert.Equal("/Login.aspx", page.Url.AbsolutePath);
        Assert.Equal("You have no right to open frmShowBPList.aspx.", page.Text("lblMessage"));
    }
}
