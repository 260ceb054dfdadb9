/*
 * A borderless splash picture shown at startup that closes itself about two seconds after it
 * appears. The Shown event starts tmrFechar, so the 2000 ms interval counts from display rather
 * than from construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenneRix
{
    /// <summary>
    /// Tela de abertura, mostrada de forma modal no início; fecha sozinha quando tmrFechar dispara.
    /// </summary>
    class frmAbertura : Form
    {
        /// <summary>
        /// The container owns tmrFechar, so Dispose releases the timer along with it.
        /// </summary>
        private IContainer components;
        internal PictureBox picAbertura;
        internal Timer tmrFechar;

        public frmAbertura()
        {
            InitializeComponent();
        }

        private void FrmAbertura_Shown(object sender, EventArgs e)
        {
            tmrFechar.Enabled = true;
        }

        private void TmrFechar_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before Close so that no second tick fires while the form
            // closes.
            tmrFechar.Enabled = false;
            Close();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            picAbertura = new PictureBox();
            tmrFechar = new Timer(components);
            ((ISupportInitialize)picAbertura).BeginInit();
            SuspendLayout();

            // picAbertura
            picAbertura.Dock = DockStyle.Fill;
            picAbertura.Image = Properties.Resources.abertura;
            picAbertura.Name = "picAbertura";
            picAbertura.SizeMode = PictureBoxSizeMode.StretchImage;

            // tmrFechar
            tmrFechar.Interval = 2000;
            tmrFechar.Tick += TmrFechar_Tick;

            // frmAbertura
            ClientSize = new Size(400, 250);
            Controls.Add(picAbertura);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmAbertura";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Application.ProductName;
            Shown += FrmAbertura_Shown;
            ((ISupportInitialize)picAbertura).EndInit();
            ResumeLayout(false);
        }
    }
}
