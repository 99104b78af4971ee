using System;
using System.Data;

/// <summary>Small helpers that the report pages share.</summary>
public class GenericMethod
{
    /// <summary>
    /// True when the object holds data to use: for "DS" a data set with at least one table.
    /// </summary>
    public bool isObjNull(string kind, object value)
    {
        if (value == null) return false;
        if (kind == "DS") return ((DataSet)value).Tables.Count > 0;
        return true;
    }

    /// <summary>The database's current date in a SQL Server style: 113 is "dd Mon yyyy hh:mi:ss:mmm".</summary>
    public string GetDate(int style)
    {
        if (style != 113) throw new ArgumentOutOfRangeException("style");
        return new DBEngine(string.Empty).GetDate().ToString("dd MMM yyyy HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture);
    }
}
