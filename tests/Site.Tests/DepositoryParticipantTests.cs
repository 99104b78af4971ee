/*
 * Checks the depository-participant grid and its nested address, phone and email grids inside the
 * edit form. Each test opens a signed-in browser, as admin or as a view-only clerk. It drives the
 * grids through postbacks such as NEW, EDIT|id, UPD and CB|Delete~id. It then reads the edit-form
 * error text, dropdown options or database counts. Nested grids are addressed by the control
 * prefixes declared at the top.
 */
using System.Text.RegularExpressions;

namespace Site.Tests;

public class DepositoryParticipantTests
{
    /// <summary>
    /// Control names of the nested grids inside the participant grid's edit form ("ef"). Their own
    /// edit fields append "$ef$" plus the field name.
    /// </summary>
    const string Address = "DepositoryGrid$ef$AddressGrid", Phone = "DepositoryGrid$ef$PhoneGrid", Email = "DepositoryGrid$ef$EmailGrid";

    static (Browser, WebPage) Open(string user = "admin", string password = "admin123")
    {
        var browser = new Browser();
        browser.SignIn(user, password);
        return (browser, browser.Get("management/depPerticipent.aspx"));
    }

    /// <summary>
    /// The table and column are spliced into the SQL text and only the value is a parameter.
    /// count(*) comes back as a long, hence the cast.
    /// </summary>
    static long Count(string table, string column, string contact) =>
        (long)Database.Scalar("select count(*) from " + table + " where " + column + " = $1", contact);

    /// <summary>
    /// Returns the edit-form error text, or "" when the page shows none.
    /// </summary>
    static string RowError(WebPage page) => Regex.Match(page.Html, "dxgvEditFormError\">([^<]*)").Groups[1].Value;

    /// <summary>
    /// Finds the select whose id ends in "_" plus the field name and joins its option texts with
    /// commas, e.g. "Mumbai,Pune".
    /// </summary>
    static string Options(WebPage page, string field) =>
        string.Join(",", Regex.Matches(Regex.Match(page.Html, "<select id=\"[^\"]*_" + field + "\".*?</select>").Value, ">([^<]+)</option>").Select(m => m.Groups[1].Value));

    [Fact]
    public void DeleteIsRefusedWithoutTheRightOrWhileClientsUseTheDpAndOtherwiseRemovesItsContacts()
    {
        var (clerk, view) = Open("clerk", "clerk123");
        // The clerk's delete callback must leave the participant row in place.
        clerk.PostBack(view, null, "DepositoryGrid", "CB|Delete~DPT0000002");
        Assert.Equal(1, Count("tbl_master_depositoryparticipants", "dp_cntId", "DPT0000002"));

        var (browser, page) = Open();
        page = browser.PostBack(page, null, "DepositoryGrid", "CB|Delete~DPT0000001");
        // This participant is still used by clients. The delete sets cpHeight to "N" and keeps the
        // row.
        Assert.Contains("cpHeight: \"N\"", page.Html);
        Assert.Equal(1, Count("tbl_master_depositoryparticipants", "dp_cntId", "DPT0000001"));

        page = browser.PostBack(page, null, "DepositoryGrid", "CB|Delete~DPT0000002");
        // An unused participant is removed together with its address, phone and email rows, so all
        // four counts sum to zero.
        Assert.Contains("cpHeight: \"B\"", page.Html);
        Assert.DoesNotContain("Hooghly", page.Html);
        Assert.Equal(0, Count("tbl_master_depositoryparticipants", "dp_cntId", "DPT0000002") + Count("tbl_master_address", "add_cntId", "DPT0000002")
            + Count("tbl_master_phonefax", "phf_cntId", "DPT0000002") + Count("tbl_master_email", "eml_cntId", "DPT0000002"));
    }

    [Fact]
    public void DpIdThatAnotherDpHasIsRefusedOnAddAndOnEdit()
    {
        var (browser, list) = Open();
        var page = browser.PostBack(list, null, "DepositoryGrid", "NEW");
        // A new participant reusing another's DP ID fails at UPD with the grid's row error.
        page = browser.PostBack(page, new Dictionary<string, string> { ["DepositoryGrid$ef$dp_dpId"] = "IN301127", ["DepositoryGrid$ef$dp_name"] = "Copy", ["DepositoryGrid$ef$dp_depository"] = "NSDL" }, "DepositoryGrid", "UPD");
        Assert.Equal("Dp ID Already Exists!..", RowError(page));

        // Editing another participant to the same DP ID is refused the same way. The count stays
        // at one row for that ID.
        page = browser.PostBack(browser.PostBack(page, null, "DepositoryGrid", "EDIT|DPT0000001"), new Dictionary<string, string> { ["DepositoryGrid$ef$dp_dpId"] = "IN301127" }, "DepositoryGrid", "UPD");
        Assert.Equal("Dp ID Already Exists!..", RowError(page));
        Assert.Equal(1, Count("tbl_master_depositoryparticipants", "dp_dpId", "IN301127"));
    }

    [Fact]
    public void EmptyDpIdIsRefusedWithItsErrorText()
    {
        var (browser, list) = Open();
        var page = browser.PostBack(browser.PostBack(list, null, "DepositoryGrid", "NEW"),
            new Dictionary<string, string> { ["DepositoryGrid$ef$dp_name"] = "No Id Capital", ["DepositoryGrid$ef$dp_depository"] = "NSDL" }, "DepositoryGrid", "UPD");
        Assert.Equal("Enter the DP ID.", RowError(page));
        Assert.Equal(0, Count("tbl_master_depositoryparticipants", "dp_name", "No Id Capital"));
    }

    [Fact]
    public void EmailsOfOtherContactsAndShortMobileNumbersAreRefused()
    {
        var (browser, page) = Open();
        // Opens a participant for edit and then a new row in its nested email grid. The email grid
        // exists only inside that edit form.
        page = browser.PostBack(browser.PostBack(page, null, "DepositoryGrid", "EDIT|DPT0000001"), null, Email, "NEW");
        page = browser.PostBack(page, new Dictionary<string, string> { [Email + "$ef$eml_email"] = "dp@western.example.com" }, Email, "UPD");
        Assert.Equal("Email Id Already Exists", RowError(page));

        // The email row is cancelled before the phone grid's new row is opened.
        page = browser.PostBack(browser.PostBack(page, null, Email, "CANCEL"), null, Phone, "NEW");
        page = browser.PostBack(page, new Dictionary<string, string> { [Phone + "$ef$phf_type"] = "Mobile", [Phone + "$ef$phf_phoneNumber"] = "98300" }, Phone, "UPD");
        Assert.Equal("Enter Valid Mobile Number", RowError(page));
        // The refused short mobile leaves the participant with its one existing phone row.
        Assert.Equal(1, Count("tbl_master_phonefax", "phf_cntId", "DPT0000001"));
    }

    [Fact]
    public void StateListFollowsTheCountryAndCityListTheState()
    {
        var (browser, page) = Open();
        page = browser.PostBack(browser.PostBack(page, null, "DepositoryGrid", "EDIT|DPT0000003"), null, Address, "NEW");
        Assert.Equal("Maharashtra,West Bengal", Options(page, "State"));
        Assert.Equal("Howrah,Kolkata", Options(page, "City"));
        // The postback names the state list as its target with the country posted. The state
        // options stay as they were for that country.
        page = browser.PostBack(page, new Dictionary<string, string> { [Address + "$ef$Country"] = "1" }, Address + "$ef$State", "1");
        Assert.Equal("Maharashtra,West Bengal", Options(page, "State"));

        page = browser.PostBack(page, new Dictionary<string, string> { [Address + "$ef$State"] = "2" }, Address + "$ef$City", "2");
        // Choosing state "2" narrows the cities to that state's own two, while the state list
        // keeps both states.
        Assert.Equal("Mumbai,Pune", Options(page, "City"));
        Assert.Equal("Maharashtra,West Bengal", Options(page, "State"));
    }

    [Fact]
    public void DeleteLinkIsDisabledForAUserWhoMayOnlyView()
    {
        Assert.Contains(">Delete</a>", Open().Item2.Html);
        // For the clerk the Delete text is still rendered but carries no href, so it cannot be
        // followed.
        Assert.DoesNotMatch("href=[^>]*>Delete<", Open("clerk", "clerk123").Item2.Html);
    }
}
