/*
 * An About box that fills three labels from the assembly's product, version and company attributes
 * through the Application properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenneRix
{
    /// <summary>
    /// Sobre: nome do produto, empresa e versão (lblVersao).
    /// </summary>
    class frmVersao : Form
    {
        /// <summary>
        /// Nothing is added to this container here; it exists so that Dispose follows the same
        /// pattern as the other forms.
        /// </summary>
        private IContainer components;
        internal Label lblProduto;
        internal Label lblVersao;
        internal Label lblEmpresa;
        internal Button btnOk;

        public frmVersao()
        {
            InitializeComponent();
            // The texts are assigned after InitializeComponent because the labels exist only once
            // it has run.
            lblProduto.Text = Application.ProductName;
            lblVersao.Text = Application.ProductVersion;
            // Application.CompanyName reads the AssemblyCompany attribute, so changing that
            // attribute changes this label.
            lblEmpresa.Text = Application.CompanyName;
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
            lblProduto = new Label();
            lblVersao = new Label();
            lblEmpresa = new Label();
            btnOk = new Button();
            SuspendLayout();

            lblProduto.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            lblProduto.Location = new Point(12, 12);
            lblProduto.Name = "lblProduto";
            lblProduto.Size = new Size(260, 24);
            lblVersao.Location = new Point(12, 40);
            lblVersao.Name = "lblVersao";
            lblVersao.Size = new Size(260, 18);
            lblEmpresa.Location = new Point(12, 62);
            lblEmpresa.Name = "lblEmpresa";
            lblEmpresa.Size = new Size(260, 18);
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(197, 90);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 25);
            btnOk.Text = "OK";

            AcceptButton = btnOk;
            ClientSize = new Size(284, 127);
            Controls.Add(lblProduto);
            Controls.Add(lblVersao);
            Controls.Add(lblEmpresa);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmVersao";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Sobre";
            ResumeLayout(false);
        }
    }
}
