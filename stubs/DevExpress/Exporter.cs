// Stand-in for DevExpress's grid exporter (not the vendor's library): writes the visible rows and
// columns of the grid named by GridViewID to the response as a PDF, XLS, RTF or CSV download.
using System;
using System.Data;
using System.Web.UI;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }

        public void WritePdfToResponse() { Write("pdf", "application/pdf", table => TableFile.Pdf(table.TableName, table)); }
        public void WriteXlsToResponse() { Write("xls", "application/vnd.ms-excel", table => TableFile.Xls(table)); }
        public void WriteRtfToResponse() { Write("rtf", "application/rtf", TableFile.Rtf); }
        public void WriteCsvToResponse() { Write("csv", "text/csv", TableFile.Csv); }

        private void Write(string extension, string contentType, Func<DataTable, byte[]> writer)
        {
            DataTable table = ((ASPxGridView)NamingContainer.FindControl(GridViewID)).ExportTable();
            table.TableName = FileName ?? GridViewID;
            TableFile.Send(table.TableName + "." + extension, contentType, writer(table));
        }
    }
}
