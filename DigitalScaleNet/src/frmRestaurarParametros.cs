/*
 * A modal choice between restoring the factory parameters and importing an exported parameter
 * file. Each choice button stores its option in tipoDeRestauracao and closes the dialog with OK.
 * Cancel leaves the field at nenhum, so the caller should read the field only after ShowDialog
 * returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet
{
    /// <summary>
    /// Pergunta como restaurar os parâmetros: os de fábrica ou os de um arquivo exportado.
    /// </summary>
    public class frmRestaurarParametros : Form
    {
        public enum tipoRestauracao
        {
            nenhum,
            padraoFabrica,
            importarParametros
        }

        /// <summary>
        /// Stays nenhum unless a choice button was clicked.
        /// </summary>
        public tipoRestauracao tipoDeRestauracao = tipoRestauracao.nenhum;

        internal Button btnPadraoFabrica;
        internal Button btnImportarParametros;
        internal Button btnCancela;

        public frmRestaurarParametros()
        {
            btnPadraoFabrica = new Button { Text = "Parâmetros de fábrica", Location = new Point(12, 12), Size = new Size(260, 32) };
            btnImportarParametros = new Button { Text = "Importar parâmetros (.xmlcustom)", Location = new Point(12, 50), Size = new Size(260, 32) };
            btnCancela = new Button { Text = "Cancelar", Location = new Point(12, 96), Size = new Size(260, 28), DialogResult = DialogResult.Cancel };
            // The two choice buttons have no DialogResult of their own, so their click handlers
            // set the result through Escolher.
            btnPadraoFabrica.Click += (s, e) => Escolher(tipoRestauracao.padraoFabrica);
            btnImportarParametros.Click += (s, e) => Escolher(tipoRestauracao.importarParametros);
            Controls.AddRange(new Control[] { btnPadraoFabrica, btnImportarParametros, btnCancela });
            CancelButton = btnCancela;
            ClientSize = new Size(284, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Restaurar parâmetros";
        }

        private void Escolher(tipoRestauracao tipo)
        {
            // The choice is stored before DialogResult is set, because setting it on a modal form
            // closes the dialog and returns control to the caller.
            tipoDeRestauracao = tipo;
            DialogResult = DialogResult.OK;
        }
    }
}
