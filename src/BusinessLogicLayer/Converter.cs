/*
 * Formats amounts, dates and tables as text, and loads a logo file as bytes. Amounts use either
 * invariant grouping in threes or an Indian grouping kept in one static format, built once from
 * the invariant culture and shared by every amount method except formatmoneyinUs.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;

public class Converter
{
    /// <summary>Indian digit grouping (12,34,567.89), the house style for amounts.</summary>
    private static readonly NumberFormatInfo Indian = IndianFormat();

    /// <summary>
    /// The invariant culture's format is read-only, so it is cloned before the group sizes change.
    /// Sizes {3, 2} group the last three digits and then every two, so 1234567.891 with N2 gives
    /// 12,34,567.89.
    /// </summary>
    private static NumberFormatInfo IndianFormat()
    {
        NumberFormatInfo format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        format.NumberGroupSizes = new int[] { 3, 2 };
        return format;
    }

    public string GetDateFormat(string kind)
    {
        // Any kind other than "Date" gets the pattern with hours and minutes.
        return kind == "Date" ? "dd-MM-yyyy" : "dd-MM-yyyy HH:mm";
    }

    public string formatmoneyinUs(decimal value)
    {
        // Groups in threes: 1234567.5 gives 1,234,567.50.
        return value.ToString("N2", CultureInfo.InvariantCulture);
    }

    public string getFormattedvalue(decimal value)
    {
        return value.ToString("N2", Indian);
    }

    public string getFormattedvaluewithoriginalsign(decimal value)
    {
        return getFormattedvalue(value);
    }

    public string getFormattedvalueWithounDecimalPlaceOriginalSign(decimal value)
    {
        return value.ToString("N0", Indian);
    }

    public string getFormattedvaluecheckorginaldecimaltwoorfour(decimal value)
    {
        // Four places are shown only when the value has digits past the second: 12.5 gives 12.50,
        // 12.3456 gives 12.3456, and 1.23456 rounds to 1.2346.
        return value.ToString(Math.Round(value, 2) == value ? "N2" : "N4", Indian);
    }

    public string ArrangeDate(string date)
    {
        // Parsing uses the current culture, so the same string can read as a different date under
        // another culture; text that does not parse throws.
        return Convert.ToDateTime(date).ToString("yyyy-MM-dd");
    }

    public string ArrangeDate2(string date)
    {
        return Convert.ToDateTime(date).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
    }

    public string ConvertDataTableToXML(DataTable table)
    {
        DataSet ds = new DataSet("NewDataSet");
        // A table already in a data set cannot join another, so a copy is added, which also leaves
        // the caller's table name untouched; an unnamed copy gets "Table1" as its element name.
        DataTable copy = table.Copy();
        if (string.IsNullOrEmpty(copy.TableName))
        {
            copy.TableName = "Table1";
        }
        ds.Tables.Add(copy);
        return ds.GetXml();
    }

    public int getLogoImage(string path, ref byte[] image)
    {
        // A missing file returns 0 and leaves image as it was; a found one returns 1 with the
        // file's bytes.
        if (!File.Exists(path))
        {
            return 0;
        }
        image = File.ReadAllBytes(path);
        return 1;
    }
}
