/*
 * Writes a table to an .xlsx file in the given folder with NPOI, then sends the saved file to the
 * browser. Text lines from header and footer go above and below the column-name row and data rows.
 * Only columns whose type code is "N" hold numbers, with a grouped number format; all others hold
 * text.
 */
using System;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

public class GenericExcelExport
{
    public void ExportToExcel(string[] dataTypes, string[] dataTypeFormats, string[] widths, DataTable table, string folder, string excelVersion, string fileName, string[] header, string[] footer)
    {
        XSSFWorkbook workbook = new XSSFWorkbook();
        ISheet sheet = workbook.CreateSheet("Sheet1");
        int r = 0;
        foreach (string line in header ?? new string[0])
        {
            sheet.CreateRow(r++).CreateCell(0).SetCellValue(line);
        }
        IRow names = sheet.CreateRow(r++);
        for (int c = 0; c < table.Columns.Count; c++)
        {
            names.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            // Widths are given in characters and NPOI counts 1/256 of a character, so "12" gives
            // 3072; widths, dataTypes and dataTypeFormats each need an entry for every column.
            sheet.SetColumnWidth(c, int.Parse(widths[c]) * 256);
        }
        ICellStyle[] styles = new ICellStyle[table.Columns.Count];
        for (int c = 0; c < styles.Length; c++)
        {
            if (dataTypes[c] != "N")
            {
                continue;
            }
            // The decimal count is the second comma part: "18,2" gives "#,##0.00", while "18,0" or
            // "18" gives "#,##0".
            string[] digits = dataTypeFormats[c].Split(',');
            styles[c] = workbook.CreateCellStyle();
            styles[c].DataFormat = workbook.CreateDataFormat().GetFormat(digits.Length > 1 && digits[1] != "0" ? "#,##0." + new string('0', int.Parse(digits[1])) : "#,##0");
        }
        foreach (DataRow row in table.Rows)
        {
            IRow line = sheet.CreateRow(r++);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                ICell cell = line.CreateCell(c);
                // Non-numeric columns and nulls in numeric columns are written as text, so a null
                // becomes an empty cell rather than 0.
                if (styles[c] == null || row[c] == DBNull.Value)
                {
                    cell.SetCellValue(row[c].ToString());
                }
                else
                {
                    // Values pass through double, so digits past about fifteen significant ones
                    // are lost.
                    cell.SetCellValue(Convert.ToDouble(row[c]));
                    cell.CellStyle = styles[c];
                }
            }
        }
        foreach (string line in footer ?? new string[0])
        {
            sheet.CreateRow(r++).CreateCell(0).SetCellValue(line);
        }
        string path = Path.Combine(folder, fileName + ".xlsx");
        // File.Create overwrites any file of the same name, and the file stays in the folder after
        // it is sent.
        using (FileStream file = File.Create(path))
        {
            workbook.Write(file);
        }
        TableFile.Send(fileName + ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", File.ReadAllBytes(path));
    }
}
