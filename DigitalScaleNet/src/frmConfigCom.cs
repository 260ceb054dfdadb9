/*
 * Asks for the Sealing Box COM port number and saves it as a serial connection. If the input is
 * invalid, focus returns to the field and the dialog stays open. The dialog returns OK only after
 * the port has been saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fncbase;

namespace DigitalScaleNet
{
    /// <summary>
    /// Porta serial da Sealing Box, pedida quando ela ainda não foi lida. No OK a porta é gravada
    /// e quem abriu reabre a comunicação nela.
    /// </summary>
    internal class frmConfigCom : Form
    {
        /// <summary>
        /// Scale data that receives the new port and the serial communication type.
        /// </summary>
        private readonly DigitalScale lDados;
        public TextBox txtPortaBal;
        internal Button btnOk;
        internal Button btnCancela;

        public frmConfigCom(DigitalScale aDados, Icon icon)
        {
            lDados = aDados;
            Icon = icon;
            var lblPortaBal = new Label { Text = "Porta da Sealing Box (COM):", Location = new Point(12, 15), AutoSize = true };
            txtPortaBal = new TextBox { Location = new Point(190, 12), Size = new Size(60, 20) };
            btnOk = new Button { Text = "OK", Location = new Point(94, 46), Size = new Size(75, 25) };
            btnCancela = new Button { Text = "Cancelar", Location = new Point(175, 46), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnOk.Click += (s, e) => Salvar();
            Controls.AddRange(new Control[] { lblPortaBal, txtPortaBal, btnOk, btnCancela });
            AcceptButton = btnOk;
            CancelButton = btnCancela;
            ClientSize = new Size(262, 83);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = lDados.pStrTitulo;
        }

        private void Salvar()
        {
            // Accepts only text that Simulate.IsNumeric takes as a number and that is at most 255.
            if (!Simulate.IsNumeric(txtPortaBal.Text) || Convert.ToInt32(txtPortaBal.Text) > 255)
            {
                txtPortaBal.Focus();
                return;
            }
            lDados.portaBal = txtPortaBal.Text;
            lDados.tipoComunicacaoBal = DigitalScale.TipoComunicacao.serial;
            // Saves the serial type and port while passing the current IP and TCP port unchanged,
            // so those settings are kept.
            lDados.SalvarPortaBal(DigitalScale.TipoComunicacao.serial, lDados.portaBal, lDados.ipBal, lDados.portaTcpBal);
            DialogResult = DialogResult.OK;
        }
    }
}
