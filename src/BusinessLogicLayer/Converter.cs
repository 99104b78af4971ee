using System;
using System.Data;
using System.Globalization;
using System.IO;

/// <summary>
/// Formats amounts, quantities and dates for the pages and reports, and turns tables into the XML
/// that the stored procedures read.
/// </summary>
public class Converter
{
    /// <summary>Indian digit grouping (12,34,567.89), the house style for amounts.</summary>
    private static readonly NumberFormatInfo Indian = IndianFormat();

    private static NumberFormatInfo IndianFormat()
    {
        NumberFormatInfo format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        format.NumberGroupSizes = new int[] { 3, 2 };
        return format;
    }

    /// <summary>The edit format of date editors.</summary>
    public string GetDateFormat(string kind)
    {
        return kind == "Date" ? "dd-MM-yyyy" : "dd-MM-yyyy HH:mm";
    }

    /// <summary>An amount with two decimals, grouped in thousands (1,234,567.00).</summary>
    public string formatmoneyinUs(decimal value)
    {
        return value.ToString("N2", CultureInfo.InvariantCulture);
    }

    /// <summary>An amount with two decimals in Indian grouping, its sign kept.</summary>
    public string getFormattedvalue(decimal value)
    {
        return value.ToString("N2", Indian);
    }

    public string getFormattedvaluewithoriginalsign(decimal value)
    {
        return getFormattedvalue(value);
    }

    /// <summary>A quantity without decimals in Indian grouping, its sign kept.</summary>
    public string getFormattedvalueWithounDecimalPlaceOriginalSign(decimal value)
    {
        return value.ToString("N0", Indian);
    }

    /// <summary>
    /// A rate or amount with two decimals, or four where the value has more than two
    /// (12.5 -> "12.50", 12.3456 -> "12.3456").
    /// </summary>
    public string getFormattedvaluecheckorginaldecimaltwoorfour(decimal value)
    {
        return value.ToString(Math.Round(value, 2) == value ? "N2" : "N4", Indian);
    }

    /// <summary>A date given in the site's culture, as yyyy-MM-dd.</summary>
    public string ArrangeDate(string date)
    {
        return Convert.ToDateTime(date).ToString("yyyy-MM-dd");
    }

    /// <summary>A date given in the site's culture, as shown in report headers (13-Dec-2026).</summary>
    public string ArrangeDate2(string date)
    {
        return Convert.ToDateTime(date).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>The rows as &lt;NewDataSet&gt;&lt;Table1&gt;&lt;Column&gt;value... XML.</summary>
    public string ConvertDataTableToXML(DataTable table)
    {
        DataSet ds = new DataSet("NewDataSet");
        DataTable copy = table.Copy();
        if (string.IsNullOrEmpty(copy.TableName)) copy.TableName = "Table1";
        ds.Tables.Add(copy);
        return ds.GetXml();
    }

    /// <summary>Reads the logo file into <paramref name="image"/>; 1 when it was read, 0 when it is missing.</summary>
    public int getLogoImage(string path, ref byte[] image)
    {
        if (!File.Exists(path)) return 0;
        image = File.ReadAllBytes(path);
        return 1;
    }
}
