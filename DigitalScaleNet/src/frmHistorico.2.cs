/*
 * Lets the user filter a history report and opens it in a report viewer. On load, the indicator
 * list is read from the settings database into cmbIndicador, in row order, and cell numbers are
 * added to cmbCelula. Every checkbox in the three event groups is then wired to one handler, which
 * keeps each group's master box (Tag -1) in step with its children. The report button builds a SQL
 * query over Historico from the dates, the indicator, the cell and the checked event codes, opens
 * it through historicoDao and shows the rows in a new viewer window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;

namespace DigitalScaleNet
{
    public partial class frmHistorico : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opened in frmRelatorios_Load. Row i matches item i of cmbIndicador, so montaSql and
        /// exibe use cmbIndicador.SelectedIndex as the row index.
        /// </summary>
        clsBanco.clsBanco lRSIndicadores;
        clsDigitalScale lDados;
        /// <summary>
        /// False until loading ends, and cleared while determinaCheckState runs. Its own CheckState
        /// and Checked changes raise CheckedChanged again, and this flag makes those calls return
        /// at once.
        /// </summary>
        bool lBlnEvento;

        public frmHistorico(clsDigitalScale aDados, System.Drawing.Icon aIcon)
        {

            // InitializeComponent sets Icon to null, so aIcon must be assigned after it.
            InitializeComponent();

            lDados = aDados;
            this.Icon = aIcon;
        }

        /// <summary>
        /// Every Tag is parsed as an int. -1 marks the group's master box, and any other value is
        /// an event type code. If a child changed, the group's children are scanned: all checked
        /// gives Checked, none gives Unchecked, a mix gives Indeterminate. For example, 2 of the 4
        /// calibration children checked makes chkCalibracao Indeterminate. If the master changed,
        /// its Checked value is copied to every child.
        /// </summary>
        void determinaCheckState(CheckBox aChkAlterado)
        {
            bool lBlnTodos, lBlnNenhum;
            CheckBox lChk = null;
            GroupBox lGroup = (GroupBox)aChkAlterado.Parent;
            CheckBox chkPai = aChkAlterado;
            if (!lBlnEvento)
            {
                return;
            }

            lBlnEvento = false;
            if (Int32.Parse(Conversions.ToString(aChkAlterado.Tag)) != -1)
            {
                lBlnTodos = true;
                lBlnNenhum = true;

                foreach (Control oControl in lGroup.Controls)
                {
                    if (oControl is CheckBox)
                    {
                        lChk = (CheckBox)oControl;
                        if (Int32.Parse(lChk.Tag.ToString()) != -1)
                        {
                            if (lChk.Checked)
                            {
                                lBlnNenhum = false;
                            }
                            else
                            {
                                lBlnTodos = false;
                            }
                        }
                        else
                        {
                            // The sibling with Tag -1 becomes the box whose state is derived from
                            // the children.
                            chkPai = lChk;
                        }
                    }
                }

                if (lBlnTodos)
                {
                    chkPai.CheckState = CheckState.Checked;
                }
                else if (lBlnNenhum)
                {
                    chkPai.CheckState = CheckState.Unchecked;
                }
                else
                {
                    chkPai.CheckState = CheckState.Indeterminate;
                }
            }
            else
            {
                // Checked is also true for an Indeterminate master, so children are then all
                // checked.
                foreach (Control oControl in lGroup.Controls)
                {
                    if (oControl is CheckBox)
                    {
                        lChk = (CheckBox)oControl;
                        if (Int32.Parse(lChk.Tag.ToString()) != -1)
                        {
                            lChk.Checked = chkPai.Checked;
                        }
                    }
                }
            }

            lBlnEvento = true;

        }

        private void frmRelatorios_Load(System.Object sender, System.EventArgs e)
        {
            int lIntExiste;
            // Indicator rows come from the Access settings connection held by lDados.
            lRSIndicadores = new clsBanco.clsBanco(clsBanco.ConnectionManager.TiposDeBanco.Access);
            lRSIndicadores.ActiveConnection = lDados.cnnSettings;
            lIntExiste = 0;
            try {

                lRSIndicadores.Open("SELECT * FROM Indicadores");
                // Item text is the codigo, plus ": " and the name when the name is not empty;
                // codigo "12" with name "A" gives "12: A". lIntExiste keeps the row whose codigo
                // equals lDados.pStrCodigo, and stays 0 if none matches.
                for (int lIntIndice = 0; lIntIndice < lRSIndicadores.RecordCount; lIntIndice ++)
                {
                    String lStrTexto = lRSIndicadores.GetStringP("codigo", lIntIndice);

                    if (lRSIndicadores.GetStringP("nome", lIntIndice, "") != "")
                    {
                        lStrTexto += ": " + lRSIndicadores.GetStringP("Nome", lIntIndice, "");
                    }
                    cmbIndicador.Items.Add(lStrTexto);
                    if (lRSIndicadores.GetStringP("codigo", lIntIndice) == lDados.pStrCodigo)
                    {
                        lIntExiste = lIntIndice;
                    }
                }

                // Any exception in this block, for example from selecting index 0 in an empty
                // list, is shown in a message box and loading carries on.
                cmbIndicador.SelectedIndex = lIntExiste;


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            // Cells are listed from 1 to pIntCelQtde; a count of zero adds no items.
            for (int lIntIndice = 0; lIntIndice < lDados.pIntCelQtde; lIntIndice++)
            {
                cmbCelula.Items.Add(lIntIndice + 1);
            }
            // Handlers are attached and the flag is set only after the lists are filled.
            inicializaEventos();
            lBlnEvento = true;
        }

        void inicializaEventos()
        {
            inicializaEventos(grpCalibracao);
            inicializaEventos(grpConfiguracao);
            inicializaEventos(grpAlertas);
        }

        /// <summary>
        /// Only checkboxes directly inside the group are wired, masters included.
        /// </summary>
        void inicializaEventos(GroupBox aGrpTipoEvento)
        {
            for (int lIntIndice = 0; lIntIndice < aGrpTipoEvento.Controls.Count; lIntIndice++)
            {
                if (aGrpTipoEvento.Controls[lIntIndice] is CheckBox)
                {
                    ((CheckBox)aGrpTipoEvento.Controls[lIntIndice]).CheckedChanged += new System.EventHandler(checkedChanged);
                }
            }
        }

        void checkedChanged(object sender, System.EventArgs e)
        {
            determinaCheckState((CheckBox)sender);
        }

        /// <summary>
        /// The date range covers whole days, from 00:00:00 on the start date to 23:59:59 on the end
        /// date. Dates use the current culture's short format inside Access CDATE. The indicator
        /// code is inserted unquoted, and the cell filter is added only when the text parses as an
        /// int. Example result: "SELECT * FROM Historico h WHERE (h.data BETWEEN ...) AND adr = 3
        /// ORDER BY ...".
        /// </summary>
        string montaSql()
        {
            StringBuilder lBldSql = new StringBuilder("");
            StringBuilder lBldSqlWhere = new StringBuilder("");
            String lStrDataDe;
            String lStrDataAte;
            String lStrSqlCheckBoxes;
            lStrDataDe = dtpDataI.Value.ToShortDateString();
            lStrDataAte = dtpDataF.Value.ToShortDateString();
            lBldSqlWhere.Append("WHERE ");
            lBldSqlWhere.Append("(h.data BETWEEN CDATE('" + lStrDataDe + " 00:00:00') AND CDATE('" + lStrDataAte + " 23:59:59')) ");
            if (string.IsNullOrEmpty(cmbIndicador.Text.Trim()) == false)
            {
                lBldSqlWhere.Append("AND codigo = " + lRSIndicadores.GetStringP("codigo", cmbIndicador.SelectedIndex) + " ");
            }
            if (string.IsNullOrEmpty(cmbCelula.Text.Trim()) == false)
            {
                int lIntCelula;
                if (int.TryParse(cmbCelula.Text.Trim(), out lIntCelula))
                {
                    lBldSqlWhere.Append("AND adr = " + lIntCelula + " ");
                }
            }
            // An empty result means no box is checked, and then no event-type filter is added.
            lStrSqlCheckBoxes = pegaSqlDosCheckBoxes(this);
            if (string.IsNullOrEmpty(lStrSqlCheckBoxes) == false)
            {
                lBldSqlWhere.Append("AND (" + lStrSqlCheckBoxes + ")");
            }
            lBldSql.Append("SELECT * FROM Historico h " + lBldSqlWhere + " ");
            lBldSql.Append("ORDER BY data, codigo, tipoEvento, adr");
            return lBldSql.ToString();
        }

        /// <summary>
        /// Walks the control tree recursively. Each checked box with a numeric Tag of 0 or more
        /// adds "TipoEvento = n ", and these are joined with "OR ". Masters (Tag -1) are skipped.
        /// Order follows each Controls collection; checking Zero (1) and Span (2) gives "TipoEvento
        /// = 2 OR TipoEvento = 1 ".
        /// </summary>
        private string pegaSqlDosCheckBoxes(Control aControl)
        {
            StringBuilder lBldSql = new StringBuilder("");
            foreach (Control oControl in aControl.Controls)
            {
                if (oControl is CheckBox)
                {
                    if (Simulate.IsNumeric(oControl.Tag))
                    {
                        if (Convert.ToInt32(oControl.Tag) >= 0)
                        {
                            if (((CheckBox)oControl).Checked == true)
                            {
                                if (lBldSql.Length > 0)
                                {
                                    lBldSql.Append("OR ");
                                }
                                lBldSql.Append("TipoEvento = " + Convert.ToInt32(oControl.Tag) + " ");
                            }
                        }
                    }
                }
                else if (oControl.Controls.Count > 0)
                {
                    string lStrSql = pegaSqlDosCheckBoxes(oControl);
                    if (string.IsNullOrEmpty(lStrSql) == false)
                    {
                        if (lBldSql.Length > 0)
                        {
                            lBldSql.Append("OR ");
                        }
                        lBldSql.Append(lStrSql);
                    }
                }
            }
            return lBldSql.ToString();
        }

        private void btnMostrarRelatorio_Click(System.Object sender, System.EventArgs e)
        {
            exibe();
        }

        /// <summary>
        /// Builds the query and stops with a message when it returns no rows. Otherwise it fills
        /// the report parameters with localized labels and opens the report. The rdlc is loaded as
        /// an embedded resource named after this form's namespace.
        /// </summary>
        void exibe()
        {
            string namespaceName = this.GetType().Namespace;
            string lStrRelatorio = namespaceName + ".Relatorio.rptHistorico.rdlc";
            string lStrSql;
            string lStrBalança;
            string lStrSerieDaBalanca;
            List<ReportParameter> lLstParametros;
            historicoDao HistoricoDao;

            HistoricoDao = new historicoDao(lDados.cnnSettings, clsBanco.ConnectionManager.TiposDeBanco.Access, lDados.pStrTitulo);
            lStrSql = montaSql();
            HistoricoDao.Open(lStrSql);

            if (HistoricoDao.RecordCount == 0)
            {
                MessageBox.Show(Strings.NenhumDadoEncontradoParaOsCriteriosEscolhidos);
                return;
            }
            lLstParametros = new List<ReportParameter>();

            lStrBalança = "";
            // With an indicator chosen, the header reads "<Balanca> nº<serial> (<name>)". The
            // serial is looked up from the selected row's codigo.
            if (string.IsNullOrEmpty(cmbIndicador.Text.Trim()) == false)
            {
                lStrSerieDaBalanca = lRSIndicadores.GetStringP("codigo", cmbIndicador.SelectedIndex);
                lStrBalança = Strings.Balanca + " nº" + pegaNumeroDeSerie(lStrSerieDaBalanca);
                lStrBalança += " (" + lRSIndicadores.GetStringP("nome", cmbIndicador.SelectedIndex) + ")";
            }

            lLstParametros.Add(new ReportParameter("balanca", lStrBalança));
            lLstParametros.Add(new ReportParameter("relatorio", Strings.HistoricoDasCelulasDeCarga));
            lLstParametros.Add(new ReportParameter("data", Strings.Data));
            lLstParametros.Add(new ReportParameter("celula", Strings.Celula));
            lLstParametros.Add(new ReportParameter("count", Strings.Count));
            lLstParametros.Add(new ReportParameter("peso", Strings.Peso));
            lLstParametros.Add(new ReportParameter("evento", Strings.Evento));
            // "FenneRixDataSet" must match the data set name the rdlc expects.
            reportShow(lStrRelatorio, lLstParametros, HistoricoDao.getLista(), "FenneRixDataSet");
        }

        /// <summary>
        /// A new viewer form is made on each call and shown without blocking this form. Reset
        /// clears the viewer before the data source, the embedded report and the parameters are
        /// set.
        /// </summary>
        void reportShow(string oRptMovimento, List<ReportParameter> rptParams, System.Collections.IEnumerable dados, string dataSetName)
        {
            frmExibeRelatorio lFrmExibeRelatorio;
            ReportDataSource lDataSource;
            ReportViewer lReportViewer;

            lFrmExibeRelatorio = new frmExibeRelatorio();

            lDataSource = new ReportDataSource(dataSetName, dados);

            lReportViewer = lFrmExibeRelatorio.ReportViewer1;
            lReportViewer.Reset();
            lReportViewer.LocalReport.DataSources.Add(lDataSource);
            lReportViewer.LocalReport.ReportEmbeddedResource = oRptMovimento;
            lReportViewer.LocalReport.SetParameters(rptParams);
            lReportViewer.LocalReport.Refresh();


            lFrmExibeRelatorio.Show();
        }

        /// <summary>
        /// Linear search of lDados.listaDeIndicadores by Codigo. Returns "" when no entry matches.
        /// </summary>
        private string pegaNumeroDeSerie(string strCodigo)
        {
            int lIntIndice = 0;
            for (lIntIndice = 0; lIntIndice < lDados.listaDeIndicadores.Length; lIntIndice++)
            {
                if (lDados.listaDeIndicadores[lIntIndice].Codigo == strCodigo)
                {
                    return lDados.listaDeIndicadores[lIntIndice].NumeroDeSerie;
                }
            }
            return "";
        }
    }
}
