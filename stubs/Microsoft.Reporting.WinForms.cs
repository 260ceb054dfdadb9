// Stand-in for Microsoft.Reporting.WinForms (the ReportViewer control, not served for net48 here):
// the viewer shows the local report's first data source as a table, under a title made of the
// report parameters' values; the rdlc layout, printing and export are not here.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public enum ZoomMode { FullPage, PageWidth, Percent }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values.Add(value);
        }

        public string Name { get; set; }
        public List<string> Values { get; } = new List<string>();
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class LocalReport
    {
        internal readonly List<ReportParameter> Parametros = new List<ReportParameter>();

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();
        public string ReportEmbeddedResource { get; set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters)
            {
                Parametros.RemoveAll(x => x.Name == p.Name);
                Parametros.Add(p);
            }
        }

        public void Refresh() { }
    }

    public sealed class ServerReport
    {
        public string BearerToken { get; set; }
    }

    public class ReportViewer : UserControl
    {
        private readonly Label titulo = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
        private readonly DataGridView tabela = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public ReportViewer()
        {
            Controls.Add(tabela);
            Controls.Add(titulo);
        }

        public LocalReport LocalReport { get; private set; } = new LocalReport();
        public ServerReport ServerReport { get; } = new ServerReport();
        public DisplayMode DisplayMode { get; private set; }
        public ZoomMode ZoomMode { get; set; }
        public int ZoomPercent { get; set; } = 100;

        public void Reset()
        {
            LocalReport = new LocalReport();
            titulo.Text = "";
            tabela.DataSource = null;
        }

        public void SetDisplayMode(DisplayMode mode) { DisplayMode = mode; }

        public void RefreshReport()
        {
            titulo.Text = string.Join("  ", LocalReport.Parametros.SelectMany(p => p.Values).Where(v => !string.IsNullOrEmpty(v)));
            tabela.DataSource = LocalReport.DataSources.FirstOrDefault()?.Value;
        }
    }
}
