using System;
using System.Data;

/// <summary>Writes a table to an Excel file in a folder and sends it to the browser.</summary>
public class GenericExcelExport
{
    public void ExportToExcel(string[] dataTypes, string[] dataTypeFormats, string[] widths, DataTable table, string folder, string excelVersion, string fileName, string[] header, string[] footer)
    {
        throw new NotImplementedException("The Excel writer comes with the report page that exports.");
    }
}
