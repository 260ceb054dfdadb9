/*
 * Small modal menu that only records which monitoring screen was picked and closes with OK. The
 * caller opens it, checks for OK and reads formSelecionado. Cancel leaves formSelecionado at
 * Nenhum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet.Tela.Monitoramento
{
    /// <summary>
    /// Escolhe a tela de monitoramento: histórico, configuração do envio de alertas ou nuvem.
    /// </summary>
    internal class frmMonitoramento : Form
    {
        /// <summary>
        /// Nenhum is the value kept when the dialog is cancelled. The other three match the three
        /// option buttons.
        /// </summary>
        public enum formEscolhido
        {
            Nenhum,
            Historico,
            ConfigEnvio,
            Nuvem
        }

        /// <summary>
        /// Read by the caller after the dialog closes. It is set only by Escolher.
        /// </summary>
        public formEscolhido formSelecionado = formEscolhido.Nenhum;

        private readonly DigitalScale lDados;
        internal Button btnHistorico;
        internal Button btnConfigEnvio;
        internal Button btnNuvem;
        internal Button btnCancela;

        public frmMonitoramento(DigitalScale aDados, Icon icon)
        {
            lDados = aDados;
            Icon = icon;
            btnHistorico = new Button { Text = "Histórico", Location = new Point(12, 12), Size = new Size(260, 32) };
            btnConfigEnvio = new Button { Text = "Configurar envio de alertas", Location = new Point(12, 50), Size = new Size(260, 32) };
            btnNuvem = new Button { Text = "Nuvem", Location = new Point(12, 88), Size = new Size(260, 32) };
            btnCancela = new Button { Text = "Cancelar", Location = new Point(12, 134), Size = new Size(260, 28), DialogResult = DialogResult.Cancel };
            btnHistorico.Click += (s, e) => Escolher(formEscolhido.Historico);
            btnConfigEnvio.Click += (s, e) => Escolher(formEscolhido.ConfigEnvio);
            btnNuvem.Click += (s, e) => Escolher(formEscolhido.Nuvem);
            Controls.AddRange(new Control[] { btnHistorico, btnConfigEnvio, btnNuvem, btnCancela });
            CancelButton = btnCancela;
            ClientSize = new Size(284, 174);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Monitoramento - " + lDados.pStrTitulo;
        }

        /// <summary>
        /// Setting DialogResult to OK closes the modal dialog. formSelecionado is assigned first,
        /// so it is already set when ShowDialog returns.
        /// </summary>
        private void Escolher(formEscolhido form)
        {
            formSelecionado = form;
            DialogResult = DialogResult.OK;
        }
    }
}
