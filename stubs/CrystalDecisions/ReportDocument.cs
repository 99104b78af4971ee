// Stand-in for the Crystal Reports runtime (not the vendor's library): a report document that is
// loaded from an existing .rpt file, bound to data tables and exported to the HTTP response as a
// PDF through the site's table writer (src/BusinessLogicLayer/TableFile.cs, compiled in).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class SubreportCollection
    {
        private readonly Dictionary<string, ReportDocument> reports = new Dictionary<string, ReportDocument>(StringComparer.OrdinalIgnoreCase);

        public ReportDocument this[string name]
        {
            get
            {
                ReportDocument report;
                if (!reports.TryGetValue(name, out report))
                {
                    report = new ReportDocument();
                    report.Name = name;
                    reports[name] = report;
                }
                return report;
            }
        }

        internal IEnumerable<ReportDocument> All { get { return reports.Values; } }
    }

    public class ReportDocument : IDisposable
    {
        private readonly SubreportCollection subreports = new SubreportCollection();

        public string Name { get; internal set; }
        public DataTable DataSource { get; private set; }
        public SubreportCollection Subreports { get { return subreports; } }

        public void Load(string filename)
        {
            if (!File.Exists(filename)) throw new FileNotFoundException("Report file not found.", filename);
            Name = Path.GetFileNameWithoutExtension(filename);
        }

        public void SetDataSource(DataTable table)
        {
            DataSource = table;
        }

        /// <summary>
        /// Sends a PDF download named <paramref name="attachedFileName"/>: each row of the report's
        /// table as "column: value" lines (blank values and images left out), then each subreport's
        /// table under its name.
        /// </summary>
        public void ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType format, HttpResponse response, bool asAttachment, string attachedFileName)
        {
            List<object> parts = new List<object>();
            foreach (DataRow row in DataSource.Rows)
            {
                parts.Add(Name);
                foreach (DataColumn column in DataSource.Columns)
                    if (!(row[column] is byte[]) && row[column].ToString() != "") parts.Add(column.ColumnName + ": " + row[column]);
                parts.Add("");
            }
            foreach (ReportDocument subreport in subreports.All)
            {
                parts.Add(subreport.Name);
                parts.Add(subreport.DataSource);
            }
            TableFile.Send(attachedFileName + ".pdf", "application/pdf", TableFile.Pdf(parts.ToArray()));
        }

        public void Dispose()
        {
            DataSource = null;
        }
    }
}
