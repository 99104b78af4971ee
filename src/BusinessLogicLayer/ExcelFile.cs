/*
 * Sends a table as an XLS or PDF download through TableFile. Each header row's first column
 * becomes a line above the table and each footer row's first column a line below it.
 */
using System.Collections.Generic;
using System.Data;

public class ExcelFile
{
    public void ExportToExcelforExcel(DataTable table, string title, string totalColumn, DataTable header, DataTable footer)
    {
        TableFile.Send(title + ".xls", "application/vnd.ms-excel", TableFile.Xls(Parts(table, header, footer)));
    }

    public void ExportToPDF(DataTable table, string title, string totalColumn, DataTable header, DataTable footer)
    {
        TableFile.Send(title + ".pdf", "application/pdf", TableFile.Pdf(Parts(table, header, footer)));
    }

    private static object[] Parts(DataTable table, DataTable header, DataTable footer)
    {
        // The order is header lines, then the table, which TableFile expands into a column-name
        // line and one line per row, then footer lines; a null header or footer throws.
        List<object> parts = new List<object>();
        foreach (DataRow row in header.Rows)
        {
            parts.Add(row[0]);
        }
        parts.Add(table);
        foreach (DataRow row in footer.Rows)
        {
            parts.Add(row[0]);
        }
        return parts.ToArray();
    }
}
