/*
 * Shows a password prompt that decides whether configuration is allowed. The OK handler checks the
 * typed text against the calibration password held by the shared DigitalScale object, or asks that
 * object whether the text is a provisional password, and writes the result to its pBlnPermConfig
 * flag. Only the constructor that takes a DigitalScale sets lDados. Button and label captions are
 * replaced with localized strings when the form loads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalScaleNet
{
	internal class frmPassWord : Form
	{
		private IContainer components;

		public ToolTip ToolTip1;

		public TextBox txtSenha;

		public Button btnOk;

		public Button btncancela;

		public Label lblDigiteASenha;

		private DigitalScale lDados;

		[DebuggerNonUserCode]
		public frmPassWord()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPassWord));
			ToolTip1 = new System.Windows.Forms.ToolTip(components);
			txtSenha = new System.Windows.Forms.TextBox();
			btnOk = new System.Windows.Forms.Button();
			btncancela = new System.Windows.Forms.Button();
			lblDigiteASenha = new System.Windows.Forms.Label();
			SuspendLayout();
			txtSenha.AcceptsReturn = true;
			txtSenha.BackColor = System.Drawing.SystemColors.Window;
			txtSenha.Cursor = System.Windows.Forms.Cursors.IBeam;
			txtSenha.ForeColor = System.Drawing.SystemColors.WindowText;
			txtSenha.ImeMode = System.Windows.Forms.ImeMode.Disable;
			txtSenha.Location = new System.Drawing.Point(16, 32);
			txtSenha.MaxLength = 0;
			txtSenha.Name = "txtSenha";
			txtSenha.PasswordChar = '*';
			txtSenha.RightToLeft = System.Windows.Forms.RightToLeft.No;
			txtSenha.Size = new System.Drawing.Size(137, 20);
			txtSenha.TabIndex = 0;
			btnOk.BackColor = System.Drawing.SystemColors.Control;
			btnOk.Cursor = System.Windows.Forms.Cursors.Default;
			btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOk.ForeColor = System.Drawing.SystemColors.ControlText;
			btnOk.Location = new System.Drawing.Point(16, 72);
			btnOk.Name = "btnOk";
			btnOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
			btnOk.Size = new System.Drawing.Size(65, 25);
			btnOk.TabIndex = 1;
			btnOk.Text = "Ok";
			btnOk.UseVisualStyleBackColor = false;
			btncancela.BackColor = System.Drawing.SystemColors.Control;
			btncancela.Cursor = System.Windows.Forms.Cursors.Default;
			btncancela.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btncancela.ForeColor = System.Drawing.SystemColors.ControlText;
			btncancela.Location = new System.Drawing.Point(88, 72);
			btncancela.Name = "btncancela";
			btncancela.RightToLeft = System.Windows.Forms.RightToLeft.No;
			btncancela.Size = new System.Drawing.Size(65, 25);
			btncancela.TabIndex = 2;
			btncancela.Text = "Cancela";
			btncancela.UseVisualStyleBackColor = false;
			lblDigiteASenha.AutoSize = true;
			lblDigiteASenha.BackColor = System.Drawing.Color.Transparent;
			lblDigiteASenha.Cursor = System.Windows.Forms.Cursors.Default;
			lblDigiteASenha.ForeColor = System.Drawing.SystemColors.ControlText;
			lblDigiteASenha.Location = new System.Drawing.Point(16, 8);
			lblDigiteASenha.Name = "lblDigiteASenha";
			lblDigiteASenha.RightToLeft = System.Windows.Forms.RightToLeft.No;
			lblDigiteASenha.Size = new System.Drawing.Size(75, 13);
			lblDigiteASenha.TabIndex = 3;
			lblDigiteASenha.Text = "Digite a senha";
			AcceptButton = btnOk;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Control;
			CancelButton = btncancela;
			ClientSize = new System.Drawing.Size(164, 110);
			Controls.Add(txtSenha);
			Controls.Add(btnOk);
			Controls.Add(btncancela);
			Controls.Add(lblDigiteASenha);
			Cursor = System.Windows.Forms.Cursors.Default;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Location = new System.Drawing.Point(3, 22);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmPassWord";
			RightToLeft = System.Windows.Forms.RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "FenneRix";
			ResumeLayout(false);
			PerformLayout();
			btncancela.Click += new System.EventHandler(btncancela_Click);
			btnOk.Click += new System.EventHandler(btnOk_Click);
			Load += new System.EventHandler(frmPassWord_Load);
		}

		public frmPassWord(DigitalScale aDados)
		{
			InitializeComponent();
			lDados = aDados;
		}

		private void btncancela_Click(object eventSender, EventArgs eventArgs)
		{
			// Cancelling always revokes configuration permission.
			lDados.pBlnPermConfig = false;
			Close();
		}

		private void btnOk_Click(object eventSender, EventArgs eventArgs)
		{
			if (txtSenha.Text == lDados.pStrSenhaCalibracao || lDados.IsSenhaProvisoria(txtSenha.Text))
			{
				lDados.pBlnPermConfig = true;
				Close();
				return;
			}
			lDados.pBlnPermConfig = false;
			// The rejection message depends on whether the stored calibration password equals a
			// fixed literal.
			if (lDados.pStrSenhaCalibracao == "wtprog")
			{
				MessageBox.Show(Fennerix.Localization.Strings.String102, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show(lDados.pStrMsgNorverio, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			// Selects all the typed text so that new input replaces it.
			txtSenha.SelectionStart = 0;
			txtSenha.SelectionLength = txtSenha.Text.Length;
		}

		private void carregaTitulos()
		{
			lblDigiteASenha.Text = Fennerix.Localization.Strings.String35;
			btnOk.Text = Fennerix.Localization.Strings.String74;
			btncancela.Text = Fennerix.Localization.Strings.String22;
		}

		private void frmPassWord_Load(object sender, EventArgs e)
		{
			carregaTitulos();
		}
	}
}
