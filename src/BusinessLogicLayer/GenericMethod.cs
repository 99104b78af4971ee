/*
 * Small helpers: a presence check for objects and data sets, and the database server's time as
 * text.
 */
using System;
using System.Data;

public class GenericMethod
{
    /// <summary>
    /// Returns true for any non-null value except a data set with no tables.
    /// </summary>
    public bool isObjNull(string kind, object value)
    {
        if (value == null)
        {
            return false;
        }
        if (kind == "DS")
        {
            return ((DataSet)value).Tables.Count > 0;
        }
        return true;
    }

    public string GetDate(int style)
    {
        if (style != 113)
        {
            // Only style 113 is accepted; any other throws.
            throw new ArgumentOutOfRangeException("style");
        }
        return new DBEngine(string.Empty).GetDate().ToString("dd MMM yyyy HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture);
    }
}
