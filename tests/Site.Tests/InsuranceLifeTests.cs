/*
 * Checks the life-insurance product grid. The tests cover adding and editing products through the
 * grid's edit form, listing and deleting a product's documents in the nested AssetsGrid, and
 * exporting the grid in four formats. Each test signs in through Open. Form posts use the
 * edit-form prefix declared at the top. The tests read results from the returned HTML, the field
 * values or the exported bytes.
 */
using UglyToad.PdfPig;

namespace Site.Tests;

public class InsuranceLifeTests
{
    const string Form = "InsuranceRiderGrid$ef$";

    static WebPage Open(Browser browser)
    {
        browser.SignIn("admin", "admin123");
        return browser.Get("management/InsuranceLife.aspx");
    }

    [Fact]
    public void AddingAProductStoresItThroughInsuLifeInsert()
    {
        using var browser = new Browser();
        // NEW must come first. The edit-form fields only exist on the page it returns.
        var page = browser.PostBack(Open(browser), null, "InsuranceRiderGrid", "NEW");
        page = browser.PostBack(page, new Dictionary<string, string>
        {
            [Form + "Description"] = "Child Future", [Form + "NameOfCompany"] = "Bharat Life Assurance",
            [Form + "IPlanType"] = "Money Back", [Form + "Tilldate"] = "2031-01-15"
        }, "InsuranceRiderGrid", "UPD");
        Assert.Contains("Detail has been updated!", page.Html);
        // After the insert, the CB|Cancel callback closes the form and returns the grid with the
        // new row. The date posted as yyyy-MM-dd is shown as month/day/year.
        Assert.Contains("cpInsert: \"Y\"", page.Html);

        page = browser.PostBack(page, null, "InsuranceRiderGrid", "CB|Cancel");
        Assert.Contains("<td>Child Future</td><td>Bharat Life Assurance</td><td>Money Back</td><td></td><td></td><td>1/15/2031</td>", page.Html);
    }

    [Fact]
    public void EditingAProductSavesTheChangedField()
    {
        using var browser = new Browser();
        var page = browser.PostBack(Open(browser), null, "InsuranceRiderGrid", "EDIT|2");
        // Fields reads the edit form's current values, so these checks show that EDIT|2 loaded the
        // stored product.
        Assert.Equal("Term Shield", page.Fields()[Form + "Description"]);
        Assert.Equal("2028-12-31", page.Fields()[Form + "Tilldate"]);

        page = browser.PostBack(page, new Dictionary<string, string> { [Form + "IRDAUIN"] = "133N0299" }, "InsuranceRiderGrid", "UPD");
        // The edit form is gone after a successful UPD, so no control with the form prefix is left
        // on the page.
        Assert.DoesNotContain(Form, page.Html);
        Assert.Contains("<td>Term Shield</td><td>Bharat Life Assurance</td><td>Term</td><td>133N0299</td><td></td><td>12/31/2028</td>", page.Html);
    }

    [Fact]
    public void EditFormListsTheDocumentsWithTheirPlaceAndDeletesOne()
    {
        using var browser = new Browser();
        var page = browser.PostBack(Open(browser), null, "InsuranceRiderGrid", "EDIT|1");
        // Each document row shows its name, path and a storage place built from building, floor,
        // room, cabinet and file. A document without a place shows N/A.
        Assert.Contains("<td>Jeevan Suraksha wording.pdf</td><td>Documents/js-wording.pdf</td><td>Building-  Park Street House / Floor No : 3 / Room No-304 / Cabinet No-C2 / File No-F17</td>", page.Html);
        Assert.Contains("<td>Jeevan Suraksha brochure.pdf</td><td>Documents/js-brochure.pdf</td><td>N/A</td>", page.Html);

        // The delete is sent to the nested AssetsGrid. The CB|s callback that follows re-renders
        // the grid so the removal can be seen.
        page = browser.PostBack(page, null, Form + "AssetsGrid", "DEL|1");
        page = browser.PostBack(page, null, "InsuranceRiderGrid", "CB|s");
        Assert.DoesNotContain("wording.pdf", page.Html);
        Assert.Contains("<td>Jeevan Suraksha brochure.pdf</td>", page.Html);
    }

    [Fact]
    public void ExportsTheRowsAsPdfXlsRtfAndCsv()
    {
        using var browser = new Browser();
        var page = Open(browser);
        // Each cmbExport value returns one file. Value 1 is read as PDF; 2, 3 and 4 are decoded as
        // Latin-1, ASCII and UTF-8 text.
        byte[] Export(string format) => browser.PostBack(page, new Dictionary<string, string> { ["cmbExport"] = format }, "cmbExport").Body;

        using var pdf = PdfDocument.Open(Export("1"));
        foreach (var file in new[] { string.Concat(pdf.GetPages().Select(p => p.Text)), System.Text.Encoding.Latin1.GetString(Export("2")), System.Text.Encoding.ASCII.GetString(Export("3")), System.Text.Encoding.UTF8.GetString(Export("4")) })
        {
            Assert.Contains("Jeevan Suraksha", file);
            Assert.Contains("Term Shield", file);
        }
    }
}
