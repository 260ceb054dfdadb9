// Stand-in for Microsoft.Reporting.WinForms (the ReportViewer control, not served for net48 here):
// the local report's definition (rdlc, an embedded resource of the calling assembly) is read for its
// parameters, data sets and first table; the viewer shows the report's text boxes as a title and the
// table as a grid: its header row and one line per row of the data source, each cell the parameter or
// field its expression names. No other expressions, layout, paging, printing or export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    /// <summary>
    /// Only Percent exists here, while the library also has whole-page and page-width zoom modes.
    /// </summary>
    public enum ZoomMode { Percent }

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
        private string recurso;
        private Assembly assembly;
        private XDocument definicao;

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public string ReportEmbeddedResource
        {
            get { return recurso; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                recurso = value;
                assembly = Assembly.GetCallingAssembly();
                definicao = null;
            }
        }

        internal XDocument Definicao()
        {
            if (definicao == null)
            {
                using (var stream = assembly?.GetManifestResourceStream(recurso ?? ""))
                {
                    if (stream == null)
                        throw new InvalidOperationException("The report definition for report '" + recurso + "' has not been specified");
                    definicao = XDocument.Load(stream);
                }
            }
            return definicao;
        }

        internal static IEnumerable<XElement> Elementos(XContainer pai, string nome)
        {
            return pai.Descendants().Where(e => e.Name.LocalName == nome);
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            var declarados = Elementos(Definicao(), "ReportParameter").Select(e => (string)e.Attribute("Name")).ToList();
            foreach (ReportParameter p in parameters)
            {
                if (!declarados.Contains(p.Name))
                    throw new ArgumentException("An attempt was made to set a report parameter '" + p.Name + "' that is not defined in this report.");
                Parametros.RemoveAll(x => x.Name == p.Name);
                Parametros.Add(p);
            }
        }

        /// <summary>
        /// Does nothing here, while the library's Refresh renders the report again with its current
        /// data; here only RefreshReport rebuilds the view.
        /// </summary>
        public void Refresh() { }

        /// <summary>The value of "=Parameters!x.Value" or "=Fields!x.Value" (as the field's member name); other text as it stands.</summary>
        internal string Valor(string expressao, out string campo)
        {
            campo = null;
            Match m = Regex.Match(expressao ?? "", @"^=\s*(Parameters|Fields)!(\w+)\.Value\s*$");
            // Any other expression that begins with = shows as empty text here, where the library
            // would evaluate it.
            if (!m.Success)
                return (expressao ?? "").StartsWith("=") ? "" : expressao;
            if (m.Groups[1].Value == "Fields")
            {
                campo = m.Groups[2].Value;
                return null;
            }
            return Parametros.FirstOrDefault(p => p.Name == m.Groups[2].Value)?.Values.FirstOrDefault() ?? "";
        }
    }

    public sealed class ServerReport
    {
        public string BearerToken { get; set; }
    }

    public class ReportViewer : UserControl
    {
        private readonly Label titulo = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 48 };
        private readonly DataGridView tabela = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };

        public ReportViewer()
        {
            Controls.Add(tabela);
            Controls.Add(titulo);
        }

        public LocalReport LocalReport { get; private set; } = new LocalReport();
        public ServerReport ServerReport { get; } = new ServerReport();
        public DisplayMode DisplayMode { get; private set; }
        public ZoomMode ZoomMode { get; set; }
        /// <summary>
        /// Only stored here, and the view is never zoomed.
        /// </summary>
        public int ZoomPercent { get; set; } = 100;

        public void Reset()
        {
            LocalReport = new LocalReport();
            titulo.Text = "";
            tabela.DataSource = null;
            tabela.Columns.Clear();
        }

        /// <summary>
        /// Only stores the mode, while the library switches the viewer to a print preview of the
        /// pages.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode) { DisplayMode = mode; }

        public void RefreshReport()
        {
            tabela.DataSource = null;
            tabela.Columns.Clear();
            try
            {
                XDocument rdl = LocalReport.Definicao();
                string campo;
                var textos = LocalReport.Elementos(rdl, "Textbox").Where(t => !t.Ancestors().Any(a => a.Name.LocalName == "Tablix"));
                titulo.Text = string.Join(Environment.NewLine, textos.Select(t => LocalReport.Valor(Expressao(t), out campo)).Where(v => !string.IsNullOrEmpty(v)));

                XElement tablix = LocalReport.Elementos(rdl, "Tablix").FirstOrDefault();
                if (tablix == null)
                    return;
                string dataSet = (string)LocalReport.Elementos(tablix, "DataSetName").First();
                ReportDataSource fonte = LocalReport.DataSources.FirstOrDefault(d => d.Name == dataSet);
                if (fonte == null)
                    throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + dataSet + "'.");
                var campos = LocalReport.Elementos(rdl, "DataSet").First(d => (string)d.Attribute("Name") == dataSet).Descendants()
                    .Where(e => e.Name.LocalName == "Field").ToDictionary(f => (string)f.Attribute("Name"), f => (string)f.Elements().First(e => e.Name.LocalName == "DataField"));

                var larguras = LocalReport.Elementos(tablix, "TablixColumn").Select(c => Pixels(c.Elements().First(e => e.Name.LocalName == "Width").Value)).ToList();
                var linhas = LocalReport.Elementos(tablix, "TablixRow").Select(r => LocalReport.Elementos(r, "Textbox").Select(Expressao).ToList()).ToList();
                List<string> detalhe = linhas.FirstOrDefault(l => l.Any(e => e.Contains("Fields!"))) ?? new List<string>();
                List<string> cabecalho = linhas.FirstOrDefault(l => l != detalhe);
                for (int i = 0; i < detalhe.Count; i++)
                {
                    LocalReport.Valor(detalhe[i], out campo);
                    tabela.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        HeaderText = cabecalho != null && i < cabecalho.Count ? LocalReport.Valor(cabecalho[i], out _) : campo,
                        DataPropertyName = campo != null && campos.ContainsKey(campo) ? campos[campo] : null,
                        Width = i < larguras.Count ? larguras[i] : 100
                    });
                }
                tabela.DataSource = new BindingSource { DataSource = fonte.Value as IEnumerable };
            }
            catch (Exception ex)
            {
                titulo.Text = ex.Message;
            }
        }

        /// <summary>An rdlc size ("1.5in", "2cm", "20mm", "72pt") in pixels at 96 per inch.</summary>
        private static int Pixels(string tamanho)
        {
            // A size in any other unit (such as pc) or written in another form fails here, which
            // ends RefreshReport with the error message in the title.
            Match m = Regex.Match(tamanho, @"^\s*([\d.]+)\s*(in|cm|mm|pt)\s*$");
            double valor = double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            return (int)(valor * 96 / new Dictionary<string, double> { { "in", 1 }, { "cm", 2.54 }, { "mm", 25.4 }, { "pt", 72 } }[m.Groups[2].Value]);
        }

        private static string Expressao(XElement textbox)
        {
            return string.Concat(LocalReport.Elementos(textbox, "Value").Select(v => v.Value));
        }
    }
}
