using System;
using System.Data;

/// <summary>
/// Writes a report table, with its header and footer lines, to the response as an Excel or PDF
/// download.
/// </summary>
public class ExcelFile
{
    public void ExportToExcelforExcel(DataTable table, string title, string totalColumn, DataTable header, DataTable footer)
    {
        throw new NotImplementedException("The Excel writer comes with the pages that export.");
    }

    public void ExportToPDF(DataTable table, string title, string totalColumn, DataTable header, DataTable footer)
    {
        throw new NotImplementedException("The PDF writer comes with the pages that export.");
    }
}
