// Stand-in for the Crystal Reports runtime (not the vendor's library): a report document that is
// loaded from an existing .rpt file, bound to data tables and exported to the HTTP response.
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
        public string FilePath { get; private set; }
        public DataTable DataSource { get; private set; }
        public SubreportCollection Subreports { get { return subreports; } }

        public void Load(string filename)
        {
            if (!File.Exists(filename)) throw new FileNotFoundException("Report file not found.", filename);
            FilePath = filename;
            Name = Path.GetFileNameWithoutExtension(filename);
        }

        public void SetDataSource(DataTable table)
        {
            DataSource = table;
        }

        public void ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType format, HttpResponse response, bool asAttachment, string attachedFileName)
        {
            throw new NotImplementedException("The PDF export comes with the page that prints the report.");
        }

        public void Dispose()
        {
            DataSource = null;
        }
    }
}
