/*
 * A small dialog that reports the progress of a parameter read or write. The caller drives it
 * entirely through its public members: it sets the message, switches to a red error line, advances
 * the progress bar and ends the dialog with a chosen result. The form has no event handlers of its
 * own. Its only built-in action is the Cancel button, which returns DialogResult.Cancel; with
 * ControlBox off, the title bar offers no close box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet
{
    /// <summary>
    /// Aviso mostrado enquanto os parâmetros são lidos ou gravados (pede o jumper ao gravar):
    /// mensagem, progresso e o botão que cancela.
    /// </summary>
    public class frmJumper : Form
    {
        public Label lblMsg;
        public Button btnCancela;
        public ProgressBar pbProgresso;

        public frmJumper()
        {
            lblMsg = new Label { Location = new Point(12, 9), Size = new Size(396, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // The bar stays hidden until MostrarProgresso1 first runs, so a plain message shows
            // without an empty bar.
            pbProgresso = new ProgressBar { Location = new Point(12, 52), Size = new Size(396, 18), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Visible = false };
            // A button with a DialogResult ends a modal ShowDialog by itself; CancelButton also
            // maps the Escape key to it.
            btnCancela = new Button { Text = "Cancelar", Location = new Point(333, 78), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblMsg, pbProgresso, btnCancela });
            CancelButton = btnCancela;
            ClientSize = new Size(420, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Application.ProductName;
        }

        public void Mostrar(string msg)
        {
            lblMsg.Text = msg;
        }

        /// <summary>
        /// The text becomes "comando: resposta", e.g. "ABC" and "timeout" give "ABC: timeout". The
        /// Cancel button is shown again in case OcultarBotao hid it. The red color is not reset by
        /// Mostrar, so later messages stay red.
        /// </summary>
        public void MostrarErro(string comando, string resposta)
        {
            lblMsg.Text = comando + ": " + resposta;
            lblMsg.ForeColor = Color.Red;
            btnCancela.Visible = true;
        }

        public void MostrarProgresso1(int indice, int total)
        {
            // Maximum is at least 1, so a total of 0 still gives a valid bar. Value is clamped
            // into [0, Maximum] because ProgressBar throws when Value falls outside that range:
            // indice 7 with total 5 gives 5, and indice -2 gives 0.
            pbProgresso.Maximum = Math.Max(total, 1);
            pbProgresso.Value = Math.Max(0, Math.Min(indice, pbProgresso.Maximum));
            pbProgresso.Visible = true;
        }

        public void OcultarBotao()
        {
            btnCancela.Visible = false;
        }

        /// <summary>
        /// When the dialog is modal, setting DialogResult alone ends ShowDialog. A modeless form
        /// shown with Show needs the explicit Close.
        /// </summary>
        public void Fechar(DialogResult resultado)
        {
            DialogResult = resultado;
            if (!Modal)
            {
                Close();
            }
        }
    }
}
