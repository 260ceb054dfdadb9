/*
 * Lets the user filter the load-cell history by date range, indicator, cell number and event type,
 * then shows the matching rows as a local report. Event-type checkboxes sit in three group boxes,
 * each with one header box tagged -1 and children tagged with an event number. Load fills both
 * combo boxes, then hooks every grouped checkbox to one handler that keeps each header and its
 * children in step. Clicking the report button builds a query from the controls, loads it through
 * HistoricoDao and opens the result in a new viewer window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using clsBanco;
using DigitalScaleNet.Dao;
using DigitalScaleNet.Modelo;
using Fennerix.Localization;

namespace DigitalScaleNet {
  public partial class FrmHistorico : Form {
    
    /// <summary>
    /// Re-entry guard: stays false until Load finishes, and is cleared while determinaCheckState
    /// changes boxes itself, so the CheckedChanged events those changes raise return at once.
    /// </summary>
    private bool lBlnEvento;
    /// <summary>
    /// Rows stay open after Load; montaSql and exibe read them by cmbIndicador.SelectedIndex, which
    /// works because combo items were added in row order.
    /// </summary>
    private clsBanco.clsBanco lRSIndicadores;
    private DigitalScale lDados;
    private List<Indicador> listaDeIndicadores;

    public FrmHistorico(DigitalScale aDados, Icon aIcon) {

      InitializeComponent();
      lDados = aDados;
      this.Icon = aIcon;
    }

    /// <summary>
    /// Keeps a header box and its children in the same group box in agreement. Example: with two of
    /// the four calibration children checked, the header becomes Indeterminate; checking the header
    /// checks all four.
    /// </summary>
    private void determinaCheckState(CheckBox aChkAlterado) {

      bool blnTudoMarcado;
      bool blnTudoDesmarcado;
      CheckBox chkCheckBox;
      CheckBox chkPai;

      GroupBox grpGroupBox;

      grpGroupBox = (GroupBox)aChkAlterado.Parent;
      // Starts as the changed box and is replaced by the group's -1 box when the loop meets it.
      chkPai = aChkAlterado;

      if (!lBlnEvento)
        return;

      lBlnEvento = false;

      // A child changed: count checked and unchecked children to pick the header's state.
      if (Convert.ToInt32(aChkAlterado.Tag) != -1) {
        blnTudoMarcado = true;
        blnTudoDesmarcado = true;

        foreach (Control c in grpGroupBox.Controls) {
          if (c is CheckBox) {
            chkCheckBox = (CheckBox)c;
            if (Convert.ToInt32(chkCheckBox.Tag) != -1) {
              if (chkCheckBox.Checked)
                blnTudoDesmarcado = false;
              else
                blnTudoMarcado = false;
            }
            else
              chkPai = chkCheckBox;
          }
        }

        if (blnTudoMarcado)
          chkPai.CheckState = CheckState.Checked;
        else if (blnTudoDesmarcado)
          chkPai.CheckState = CheckState.Unchecked;
        else
          chkPai.CheckState = CheckState.Indeterminate;


      }
      else {
        // The header changed: copy its Checked value to every child.
        foreach (Control c in grpGroupBox.Controls) {
          if (c is CheckBox) {
            chkCheckBox = (CheckBox)c;
            if (Convert.ToInt32(chkCheckBox.Tag) != -1)
              chkCheckBox.Checked = chkPai.Checked;
          }
        }
      }

      lBlnEvento = true;
    }

    private void frmRelatorios_Load(object sender, EventArgs e) {
      lRSIndicadores = new clsBanco.clsBanco(0);
      lRSIndicadores.ActiveConnection = lDados.cnnSettings;
      //Popula o combobox de indicadores
      int z = 0;
      listaDeIndicadores = new List<Indicador>();
      try {
        lRSIndicadores.Open("SELECT * FROM Indicadores");
        // z stays 0 when no code matches pStrCodigo, so the first indicator is chosen; with no
        // rows, setting SelectedIndex to 0 throws and the message box shows the error.
        for (int i = 0; i < lRSIndicadores.RecordCount; i++) {
          var indicador = new Indicador {
            Codigo = lRSIndicadores.GetStringP("codigo", i),
            Nome = lRSIndicadores.GetStringP("nome", i, "")
          };

          listaDeIndicadores.Add(indicador);

          var text = indicador.Codigo;

          if (indicador.Nome != "")
            text += ": " + indicador.Nome;

          cmbIndicador.Items.Add(text);

          if (indicador.Codigo == lDados.pStrCodigo)
            z = i;
        }
        cmbIndicador.SelectedIndex = z;
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message);
      }

      //Popula o combobox de célula
      for (int y = 0; y < lDados.celQtde; y++) {
        // Cells are listed as 1 to celQtde; montaSql parses the text back into the adr filter.
        cmbCelula.Items.Add(y + 1);
      }

      // Handlers are attached only after the combos are filled, and the guard is raised last.
      inicializaEventos();
      lBlnEvento = true;

    }

    private void inicializaEventos() {
      inicializaEventos(grpCalibracao);
      inicializaEventos(grpConfiguracao);
      inicializaEventos(grpAlertas);
    }

    private void inicializaEventos(GroupBox aGrpTipoEvento) {
      for (int i = 0; i < aGrpTipoEvento.Controls.Count; i++) {
        if (aGrpTipoEvento.Controls[i] is CheckBox) {
          ((CheckBox)aGrpTipoEvento.Controls[i]).CheckedChanged += checkedChanged;
        }
      }
    }

    private void checkedChanged(Object sender, System.EventArgs e) {
      determinaCheckState((CheckBox)(sender));
    }

    /// <summary>
    /// Dates go in as short-date strings inside CDATE, from 00:00:00 on the first day to 23:59:59
    /// on the last, so picking the same day for both covers that whole day.
    /// </summary>
    private string montaSql() {
      StringBuilder strSql = new StringBuilder("");
      StringBuilder strWhere = new StringBuilder("");

      string dataInicio = dtpDataI.Value.ToShortDateString();
      string dataFim = dtpDataF.Value.ToShortDateString();

      strWhere.Append("WHERE ");
      strWhere.Append("(h.data BETWEEN CDATE('" + dataInicio + " 00:00:00') AND " +
                      "CDATE('" + dataFim + " 23:59:59')) ");

      if (!string.IsNullOrEmpty(cmbIndicador.Text.Trim())) {
        // Uses the code from the recordset row at the selected index, not the combo's display
        // text.
        strWhere.Append("AND codigo = " + lRSIndicadores.GetStringP("codigo", cmbIndicador.SelectedIndex) + " ");
      }

      if (!string.IsNullOrEmpty(cmbCelula.Text.Trim())) {
        int celula;
        // Text that is not a whole number adds no cell filter.
        if (int.TryParse(cmbCelula.Text.Trim(), out celula))
          strWhere.Append("AND adr = " + celula.ToString() + " ");
      }

      string checkBoxes = pegaSqlDosCheckBoxes(this);
      // The OR chain is wrapped in parentheses so it does not mix with the ANDs; with nothing
      // checked, all event types are returned.
      if (!string.IsNullOrEmpty(checkBoxes))
        strWhere.Append("AND (" + checkBoxes + ")");

      strSql.Append("SELECT * FROM Historico h " + strWhere.ToString() + " ");
      strSql.Append("ORDER BY data, codigo, tipoEvento, adr");
      return strSql.ToString();
    }

    /// <summary>
    /// Walks controls recursively, adding "TipoEvento = n" for each checked box whose Tag is a
    /// number of at least 0, so -1 headers add nothing. Order follows each Controls collection:
    /// checking Span (2) and Zero (1) gives "TipoEvento = 2 OR TipoEvento = 1 ".
    /// </summary>
    private string pegaSqlDosCheckBoxes(Control aControl) {
      StringBuilder strSql = new StringBuilder("");

      foreach (Control c in aControl.Controls) {
        if (c is CheckBox) {
          if (Simulate.IsNumeric(c.Tag) && Convert.ToInt32(c.Tag) >= 0 && ((CheckBox)c).Checked) {
            if (strSql.Length > 0) {
              strSql.Append("OR ");
            }
            strSql.Append("TipoEvento = " + Convert.ToInt32(c.Tag).ToString() + " ");
          }
        }
        else if (c.Controls.Count > 0) {
          string chkNoGrp = pegaSqlDosCheckBoxes(c);
          if (!string.IsNullOrEmpty(chkNoGrp)) {
            if (strSql.Length > 0) {
              strSql.Append("OR ");
            }
            strSql.Append(chkNoGrp);
          }
        }
      }
      return strSql.ToString();
    }

    private void btnMostrarRelatorio_Click(object sender, EventArgs e) {
      exibe();
    }

    private void exibe() {
      string report = this.GetType().Namespace + ".Relatorio.rptHistorico.rdlc";

      HistoricoDao lista = new HistoricoDao(lDados.cnnSettings, 0, lDados.pStrTitulo);
      lista.Open(montaSql());

      // An empty result shows a message and opens no report.
      if (lista.RecordCount == 0) {
        MessageBox.Show(Strings.NenhumDadoEncontradoParaOsCriteriosEscolhidos);
        return;
      }

      List<ReportParameter> parametros = new List<ReportParameter>();

      string strDescricaoBalanca = "";

      // The report header text stays empty when no indicator is chosen.
      if (!string.IsNullOrEmpty(cmbIndicador.Text.Trim())) {
        var strCodigoBalanca = lRSIndicadores.GetStringP("codigo", cmbIndicador.SelectedIndex);
        strDescricaoBalanca = Strings.Balanca + " nº" + strCodigoBalanca;
        strDescricaoBalanca += " (" + lRSIndicadores.GetStringP("nome", cmbIndicador.SelectedIndex) + ")";
      }

      parametros.Add(new ReportParameter("balanca", strDescricaoBalanca));
      parametros.Add(new ReportParameter("relatorio", Strings.HistoricoDasCelulasDeCarga));
      parametros.Add(new ReportParameter("data", Strings.Data));
      parametros.Add(new ReportParameter("celula", Strings.Celula));
      parametros.Add(new ReportParameter("count", Strings.Count));
      parametros.Add(new ReportParameter("peso", Strings.Peso));
      parametros.Add(new ReportParameter("evento", Strings.Evento));

      // The data set name has to match the one the report definition uses.
      reportShow(report, parametros, lista.getLista(), "FenneRixDataSet");

      try {
        lista.Close();
      }
      catch (Exception) {
        throw;
      }

    }

    /// <summary>
    /// Resets the viewer before adding the data source; parameters are set after the embedded
    /// report is named because they belong to that definition. The window opens modeless, so each
    /// click opens another one.
    /// </summary>
    private void reportShow(string oRptMovimento,
                            List<ReportParameter> rptParams,
                            IEnumerable dados,
                            string dataSetName) {

      FrmExibeRelatorio frmExibeRelatorio = new FrmExibeRelatorio();

      ReportDataSource reportDataSource = new ReportDataSource(dataSetName, dados);

      ReportViewer reportViewer = frmExibeRelatorio.ReportViewer1;
      reportViewer.Reset();
      reportViewer.LocalReport.DataSources.Add(reportDataSource);
      reportViewer.LocalReport.ReportEmbeddedResource = oRptMovimento;
      reportViewer.LocalReport.SetParameters(rptParams);
      reportViewer.LocalReport.Refresh();

      frmExibeRelatorio.Show();

    }
  }

}
