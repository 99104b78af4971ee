// Stand-in for DevExpress's grid exporter (not the vendor's library): writes the rows of the grid
// named by GridViewID to the response; the formats come with the pages that export.
using System;
using System.Web.UI;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }

        public void WritePdfToResponse() { throw new NotImplementedException("PDF export comes with the pages that export."); }
        public void WriteXlsToResponse() { throw new NotImplementedException("XLS export comes with the pages that export."); }
        public void WriteRtfToResponse() { throw new NotImplementedException("RTF export comes with the pages that export."); }
        public void WriteCsvToResponse() { throw new NotImplementedException("CSV export comes with the pages that export."); }
    }
}
