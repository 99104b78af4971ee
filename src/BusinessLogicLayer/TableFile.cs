// The site's writer of tables of text as files: PDF through PdfSharpCore, XLS through NPOI, RTF
// and CSV as plain text, and their sending. The site's ExcelFile and GenericExcelExport use it; the
// DevExpress and Crystal Reports stand-ins compile this same file in for their exports.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

internal static class TableFile
{
    private static string Cell(DataTable table, int row, int column)
    {
        // Row -1 stands for the heading line and gives the column name, so loops that start at -1
        // write the column names first.
        return row < 0 ? table.Columns[column].ColumnName : table.Rows[row][column].ToString();
    }

    private static List<string[]> Lines(object[] parts)
    {
        // Any part that is not a table becomes a one-cell line through Convert.ToString, which
        // gives an empty string for null; each table becomes a column-name line followed by one
        // line per row.
        List<string[]> lines = new List<string[]>();
        foreach (object part in parts)
        {
            DataTable table = part as DataTable;
            if (table == null)
            {
                lines.Add(new[] { Convert.ToString(part) });
                continue;
            }
            for (int r = -1; r < table.Rows.Count; r++)
            {
                string[] cells = new string[table.Columns.Count];
                for (int c = 0; c < cells.Length; c++)
                {
                    cells[c] = Cell(table, r, c);
                }
                lines.Add(cells);
            }
        }
        return lines;
    }

    /// <summary>The parts (texts and tables) one under another on landscape A4 pages.</summary>
    public static byte[] Pdf(params object[] parts)
    {
        PdfDocument document = new PdfDocument();
        XFont font = new XFont("DejaVu Sans", 8);
        XGraphics graphics = null;
        // Starting past the limit makes the first line open the first page, so graphics is set
        // before any drawing.
        double y = 1000;
        foreach (string[] cells in Lines(parts))
        {
            // Landscape A4 is about 842 by 595 points; lines go at 40, 54, up to 530, so a page
            // holds 36 lines before y passes 540.
            if (y > 540)
            {
                PdfPage page = document.AddPage();
                page.Orientation = PdfSharpCore.PageOrientation.Landscape;
                graphics = XGraphics.FromPdfPage(page);
                y = 40;
            }
            // The 760 points are split equally among a line's cells: four cells give 190 points
            // each, starting at x = 30, 220, 410 and 600.
            double width = 760.0 / Math.Max(cells.Length, 1);
            for (int c = 0; c < cells.Length; c++)
            {
                string text = cells[c];
                // A cell loses one character at a time until it fits its column less a 4-point
                // gap; one-cell lines such as headings are never cut and may run across the page.
                while (cells.Length > 1 && text.Length > 1 && graphics.MeasureString(text, font).Width > width - 4)
                {
                    text = text.Substring(0, text.Length - 1);
                }
                graphics.DrawString(text, font, XBrushes.Black, 30 + c * width, y);
            }
            y += 14;
        }
        MemoryStream stream = new MemoryStream();
        // The false argument keeps Save from closing the stream.
        document.Save(stream, false);
        return stream.ToArray();
    }

    /// <summary>An Excel 97-2003 workbook of one sheet, a row for each line of the parts.</summary>
    public static byte[] Xls(params object[] parts)
    {
        HSSFWorkbook workbook = new HSSFWorkbook();
        ISheet sheet = workbook.CreateSheet("Sheet1");
        List<string[]> lines = Lines(parts);
        for (int r = 0; r < lines.Count; r++)
        {
            IRow row = sheet.CreateRow(r);
            for (int c = 0; c < lines[r].Length; c++)
            {
                // Every cell is written as text, so numbers arrive as strings.
                row.CreateCell(c).SetCellValue(lines[r][c]);
            }
        }
        MemoryStream stream = new MemoryStream();
        workbook.Write(stream);
        return stream.ToArray();
    }

    public static void Send(string fileName, string contentType, byte[] content)
    {
        HttpResponse response = HttpContext.Current.Response;
        // Clear drops output already buffered so only the file's bytes go out, and End stops the
        // request, so code after a Send call does not run.
        response.Clear();
        response.ContentType = contentType;
        // An attachment disposition makes the browser offer a download under fileName instead of
        // showing the content.
        response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
        response.BinaryWrite(content);
        response.End();
    }

    public static byte[] Rtf(DataTable table)
    {
        // \fs counts half-points, so 18 sets Arial at 9 points.
        StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\fs18");
        for (int r = -1; r < table.Rows.Count; r++)
        {
            rtf.Append(@"\trowd");
            for (int c = 1; c <= table.Columns.Count; c++)
            {
                // \cellx sets each cell's right edge in twips out of 9000: three columns end at
                // 3000, 6000 and 9000.
                rtf.Append(@"\cellx").Append(c * 9000 / table.Columns.Count);
            }
            for (int c = 0; c < table.Columns.Count; c++)
            {
                rtf.Append(@"\pard\intbl ");
                foreach (char ch in Cell(table, r, c))
                {
                    rtf.Append(ch > 127 ? @"\u" + (int)ch + "?" : ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch.ToString());
                }
                rtf.Append(@"\cell");
            }
            rtf.Append("\\row\n");
        }
        return Encoding.ASCII.GetBytes(rtf.Append('}').ToString());
    }

    public static byte[] Csv(DataTable table)
    {
        StringBuilder csv = new StringBuilder();
        for (int r = -1; r < table.Rows.Count; r++)
        {
            for (int c = 0; c < table.Columns.Count; c++)
            {
                // Every field is quoted with inner quotes doubled, commas between fields and CRLF
                // after the last: a"b becomes "a""b".
                csv.Append('"').Append(Cell(table, r, c).Replace("\"", "\"\"")).Append(c + 1 < table.Columns.Count ? "\"," : "\"\r\n");
            }
        }
        // UTF-8 without a byte-order mark.
        return new UTF8Encoding(false).GetBytes(csv.ToString());
    }
}
