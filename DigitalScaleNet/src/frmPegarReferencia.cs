/*
 * Builds a fixed-size modal dialog entirely in code, holding a grid, an "all" checkbox and
 * OK/Cancel buttons. The grid is handed to RefTabHelper together with the shared DigitalScale
 * object once the form loads. After that, the checkbox forwards its state to marcarTodas, and
 * Salvar calls UpDate and then salvaReferencia.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DigitalScaleNet.Auxiliar;
using Fennerix.Localization;

namespace DigitalScaleNet
{
    /// <summary>
    /// Escolhe as células cuja contagem atual passa a ser a referência do monitoramento
    /// (alertas de derivação): a tabela é a do RefTabHelper; Salvar grava as marcadas.
    /// </summary>
    internal class frmPegarReferencia : Form
    {
        private readonly DigitalScale lDados;
        /// <summary>
        /// Stays null until Load runs, so the checkbox and Salvar handlers depend on Load having
        /// happened first.
        /// </summary>
        private RefTabHelper oRefTab;
        internal DataGridView tabCelulas;
        internal CheckBox chkTodas;
        internal Button btnSalvar;
        internal Button btnCancelar;

        public frmPegarReferencia(DigitalScale aDados, Icon aIcon)
        {
            lDados = aDados;
            tabCelulas = new DataGridView { Location = new Point(12, 12), Size = new Size(260, 220), RowHeadersVisible = false };
            chkTodas = new CheckBox { Text = "Todas", Location = new Point(12, 242), AutoSize = true };
            // Because the button carries DialogResult.OK, the modal dialog closes only after its
            // Click handler returns, so the save at the handler's end runs first.
            btnSalvar = new Button { Text = "Salvar", Location = new Point(116, 238), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            btnCancelar = new Button { Text = "Cancelar", Location = new Point(197, 238), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { tabCelulas, chkTodas, btnSalvar, btnCancelar });
            AcceptButton = btnSalvar;
            CancelButton = btnCancelar;
            ClientSize = new Size(284, 275);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Icon = aIcon;
            Text = Strings.PegarReferencia;
            // A tabela só gera as colunas depois que a tela existe
            Load += (s, e) => oRefTab = new RefTabHelper(tabCelulas, lDados);
            chkTodas.CheckedChanged += (s, e) => oRefTab.marcarTodas(chkTodas.Checked);
            // UpDate is called before salvaReferencia; keep that order.
            btnSalvar.Click += (s, e) =>
            {
                oRefTab.UpDate();
                oRefTab.salvaReferencia();
            };
        }
    }
}
