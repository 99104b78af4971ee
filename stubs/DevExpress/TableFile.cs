// Part of the DevExpress stand-in (not the vendor's library): writes tables of text as files,
// PDF through PdfSharpCore, XLS through NPOI, RTF and CSV as plain text.
using System.Data;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace DevExpress.Web.ASPxGridView.Export
{
    public static class TableFile
    {
        /// <summary>The text of a header (row -1) or data cell.</summary>
        private static string Cell(DataTable table, int row, int column)
        {
            return row < 0 ? table.Columns[column].ColumnName : table.Rows[row][column].ToString();
        }

        /// <summary>Each table under its name, its header first, on landscape A4 pages.</summary>
        public static byte[] Pdf(params DataTable[] tables)
        {
            PdfDocument document = new PdfDocument();
            XFont font = new XFont("DejaVu Sans", 8);
            XGraphics graphics = null;
            double y = 1000;
            foreach (DataTable table in tables)
            {
                for (int r = -2; r < table.Rows.Count; r++, y += 14)
                {
                    if (y > 540)
                    {
                        PdfPage page = document.AddPage();
                        page.Orientation = PdfSharpCore.PageOrientation.Landscape;
                        graphics = XGraphics.FromPdfPage(page);
                        y = 40;
                    }
                    double width = 780.0 / table.Columns.Count;
                    for (int c = 0; c < (r < -1 ? 1 : table.Columns.Count); c++)
                    {
                        string text = r < -1 ? table.TableName : Cell(table, r, c);
                        while (r > -2 && text.Length > 1 && graphics.MeasureString(text, font).Width > width - 4) text = text.Substring(0, text.Length - 1);
                        graphics.DrawString(text, font, XBrushes.Black, 30 + c * width, y);
                    }
                }
            }
            MemoryStream stream = new MemoryStream();
            document.Save(stream, false);
            return stream.ToArray();
        }

        /// <summary>An Excel 97-2003 workbook of one sheet, the header in its first row.</summary>
        public static byte[] Xls(DataTable table)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            for (int r = -1; r < table.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++) row.CreateCell(c).SetCellValue(Cell(table, r, c));
            }
            MemoryStream stream = new MemoryStream();
            workbook.Write(stream);
            return stream.ToArray();
        }

        public static byte[] Rtf(DataTable table)
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\fs18");
            for (int r = -1; r < table.Rows.Count; r++)
            {
                rtf.Append(@"\trowd");
                for (int c = 1; c <= table.Columns.Count; c++) rtf.Append(@"\cellx").Append(c * 9000 / table.Columns.Count);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    rtf.Append(@"\pard\intbl ");
                    foreach (char ch in Cell(table, r, c))
                        rtf.Append(ch > 127 ? @"\u" + (int)ch + "?" : ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch.ToString());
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
                for (int c = 0; c < table.Columns.Count; c++)
                    csv.Append('"').Append(Cell(table, r, c).Replace("\"", "\"\"")).Append(c + 1 < table.Columns.Count ? "\"," : "\"\r\n");
            return new UTF8Encoding(false).GetBytes(csv.ToString());
        }
    }
}
