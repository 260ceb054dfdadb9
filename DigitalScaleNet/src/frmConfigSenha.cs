/*
 * Dialog that only collects a new calibration password and a message. It checks nothing and saves
 * nothing. OK and Cancel close it through the buttons' DialogResult, and the caller reads the
 * public text boxes after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet
{
    /// <summary>
    /// Nova senha de calibração e a mensagem mostrada a quem não a tem. Quem abre lê os campos
    /// quando o retorno é OK.
    /// </summary>
    public class frmConfigSenha : Form
    {
        /// <summary>
        /// Public so the caller can read the typed password after OK. The text is masked while it
        /// is typed.
        /// </summary>
        public TextBox txtNovaSenha;
        /// <summary>
        /// Multiline message text. Public for the same reason as the password field.
        /// </summary>
        public TextBox txtMsgNorverio;
        internal Button btnOk;
        internal Button btnCancela;

        public frmConfigSenha()
        {
            var lblNovaSenha = new Label { Text = "Nova senha:", Location = new Point(12, 15), AutoSize = true };
            txtNovaSenha = new TextBox { Location = new Point(120, 12), Size = new Size(252, 20), UseSystemPasswordChar = true };
            var lblMsg = new Label { Text = "Mensagem:", Location = new Point(12, 44), AutoSize = true };
            txtMsgNorverio = new TextBox { Location = new Point(120, 41), Size = new Size(252, 60), Multiline = true };
            // Closes with OK directly, with no check on the fields, so any validation is left to
            // the caller.
            btnOk = new Button { Text = "OK", Location = new Point(216, 112), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            btnCancela = new Button { Text = "Cancelar", Location = new Point(297, 112), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblNovaSenha, txtNovaSenha, lblMsg, txtMsgNorverio, btnOk, btnCancela });
            AcceptButton = btnOk;
            CancelButton = btnCancela;
            ClientSize = new Size(384, 149);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Senha de calibração";
        }
    }
}
