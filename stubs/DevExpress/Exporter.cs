// Stand-in for DevExpress's grid exporter (not the vendor's library): writes the visible rows and
// columns of the grid named by GridViewID to the response as a PDF, XLS, RTF or CSV download.
using System.Data;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }

        public void WritePdfToResponse() { Write("pdf", "application/pdf", TableFile.Pdf(Table())); }
        public void WriteXlsToResponse() { Write("xls", "application/vnd.ms-excel", TableFile.Xls(Table())); }
        public void WriteRtfToResponse() { Write("rtf", "application/rtf", TableFile.Rtf(Table())); }
        public void WriteCsvToResponse() { Write("csv", "text/csv", TableFile.Csv(Table())); }

        private DataTable Table()
        {
            DataTable table = ((ASPxGridView)NamingContainer.FindControl(GridViewID)).ExportTable();
            table.TableName = FileName ?? GridViewID;
            return table;
        }

        private void Write(string extension, string contentType, byte[] content)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=" + (FileName ?? GridViewID) + "." + extension);
            response.BinaryWrite(content);
            response.End();
        }
    }
}
