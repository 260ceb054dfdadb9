/*
 * A layout-only dialog for the text-file output settings: a checkbox, an update-mode list, and
 * path, prefix and suffix boxes. It has no logic of its own; other code fills and reads the
 * internal controls. The list is a DropDownList that starts empty, so a value can only be picked
 * from items the caller adds. OK, or Enter through AcceptButton, closes it with DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenneRix
{
    /// <summary>
    /// Arquivo texto com o peso: criar ou não, forma de atualização (itens postos por quem chama,
    /// na ordem gravada em forma_atualizacao), caminho, prefixo e sufixo. FrmConfiguracao lê e
    /// grava os campos; a janela de pesagem escreve o arquivo.
    /// </summary>
    class frmArquivoTexto : Form
    {
        private IContainer components;
        internal CheckBox chkCriarArquivoTexto;
        internal Label lblFormaDeAtualizacao;
        internal ComboBox cmbFormaDeAtualizacao;
        internal Label lblArquivo;
        internal TextBox txtArquivo;
        internal Label lblPrefixo;
        internal TextBox txtPrefixo;
        internal Label lblSufixo;
        internal TextBox txtSufixo;
        internal Button btnOk;

        /// <summary>
        /// The icon comes from the caller because InitializeComponent sets none.
        /// </summary>
        public frmArquivoTexto(Icon aIcon)
        {
            InitializeComponent();
            Icon = aIcon;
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
            chkCriarArquivoTexto = new CheckBox();
            lblFormaDeAtualizacao = new Label();
            cmbFormaDeAtualizacao = new ComboBox();
            lblArquivo = new Label();
            txtArquivo = new TextBox();
            lblPrefixo = new Label();
            txtPrefixo = new TextBox();
            lblSufixo = new Label();
            txtSufixo = new TextBox();
            btnOk = new Button();
            SuspendLayout();

            chkCriarArquivoTexto.Location = new Point(12, 12);
            chkCriarArquivoTexto.Name = "chkCriarArquivoTexto";
            chkCriarArquivoTexto.Size = new Size(360, 24);
            chkCriarArquivoTexto.Text = "Criar arquivo texto com o peso";

            lblFormaDeAtualizacao.Location = new Point(12, 44);
            lblFormaDeAtualizacao.Name = "lblFormaDeAtualizacao";
            lblFormaDeAtualizacao.Size = new Size(360, 18);
            lblFormaDeAtualizacao.Text = "Forma de atualização";
            cmbFormaDeAtualizacao.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFormaDeAtualizacao.Location = new Point(12, 64);
            cmbFormaDeAtualizacao.Name = "cmbFormaDeAtualizacao";
            cmbFormaDeAtualizacao.Size = new Size(360, 21);

            lblArquivo.Location = new Point(12, 96);
            lblArquivo.Name = "lblArquivo";
            lblArquivo.Size = new Size(360, 18);
            lblArquivo.Text = "Arquivo";
            txtArquivo.Location = new Point(12, 116);
            txtArquivo.Name = "txtArquivo";
            txtArquivo.Size = new Size(360, 20);

            lblPrefixo.Location = new Point(12, 148);
            lblPrefixo.Name = "lblPrefixo";
            lblPrefixo.Size = new Size(170, 18);
            lblPrefixo.Text = "Prefixo";
            txtPrefixo.Location = new Point(12, 168);
            txtPrefixo.Name = "txtPrefixo";
            txtPrefixo.Size = new Size(170, 20);

            lblSufixo.Location = new Point(202, 148);
            lblSufixo.Name = "lblSufixo";
            lblSufixo.Size = new Size(170, 18);
            lblSufixo.Text = "Sufixo";
            txtSufixo.Location = new Point(202, 168);
            txtSufixo.Name = "txtSufixo";
            txtSufixo.Size = new Size(170, 20);

            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(290, 204);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(82, 28);
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;

            AcceptButton = btnOk;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(384, 244);
            Controls.Add(chkCriarArquivoTexto);
            Controls.Add(lblFormaDeAtualizacao);
            Controls.Add(cmbFormaDeAtualizacao);
            Controls.Add(lblArquivo);
            Controls.Add(txtArquivo);
            Controls.Add(lblPrefixo);
            Controls.Add(txtPrefixo);
            Controls.Add(lblSufixo);
            Controls.Add(txtSufixo);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmArquivoTexto";
            StartPosition = FormStartPosition.CenterParent;
            Text = "FenneRix - Arquivo texto";
            ResumeLayout(false);
        }
    }
}
