/*
 * Edits a scale's identification data (serial number, year of manufacture, model, ordinance and
 * authorized-service fields) in a dialog that reads from and writes back to the DigitalScale
 * object passed to its constructor. Load copies the object's values into the text boxes and clears
 * its change flag. Salvar checks the serial number and year, copies every field back, then saves a
 * screenshot, records a calibration event and writes the sealing record before closing with OK.
 * Export and import move the model, ordinance and authorized-service fields through an .xmlcustom
 * file and remember the chosen path in application settings. Other handlers copy *.bgcustom files
 * into the startup folder and, through a hidden key sequence, edit the calibration password.
 */
namespace DigitalScaleNet
{

	using global::DigitalScaleNet.Auxiliar;
	using global::DigitalScaleNet.Properties;
	using global::Fennerix.Constantes;
	using global::Fennerix.Localization;
	public class frmNumeroDeSerie : System.Windows.Forms.Form
	{

		/// <summary>
		/// Shared scale object: read on Load, and written on a valid Salvar or when the password
		/// dialog returns OK.
		/// </summary>
		private DigitalScale lDados;
		/// <summary>
		/// A new password dialog is created each time the key sequence completes.
		/// </summary>
		private frmConfigSenha lFrmConfigSenha;

		/// <summary>
		/// Current step reached in the key sequence: 0 none, 1 and 2 partial, 3 done.
		/// </summary>
		int frmNumeroDeSerie_KeyDown_intLevel = 0;
		/// <summary>
		/// Holds the text of recent key presses. It is cleared before the next append once its
		/// length reaches 3, so a KeyData text such as "S, Control, Alt" is replaced by the
		/// following key's text.
		/// </summary>
		string frmNumeroDeSerie_KeyDown_strCombinacao = "";
		/// <summary>
		/// Three-step hidden sequence that opens the calibration-password setup: Ctrl+Alt+S, then
		/// Ctrl+Shift+E, then Ctrl+Alt+N. It works while a text box has focus because KeyPreview is
		/// set on the form.
		/// </summary>
		private void frmNumeroDeSerie_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The clearing happens before the append, so the string is never empty right after
			// this handler runs.
			if (this.frmNumeroDeSerie_KeyDown_strCombinacao.Length >= 3)
				this.frmNumeroDeSerie_KeyDown_strCombinacao = "";
			this.frmNumeroDeSerie_KeyDown_strCombinacao = this.frmNumeroDeSerie_KeyDown_strCombinacao + e.KeyData.ToString();
			// Ctrl+Alt+S always restarts the sequence at level 1, whatever the current level. Keys
			// that match no step leave the level unchanged, so other keys may come between the
			// steps.
			if (e.Control && e.Alt && e.KeyCode == System.Windows.Forms.Keys.S)
			{ // Ctrl + Alt + S
				// The level is set directly rather than incremented, so pressing Ctrl+Alt+S twice
				// still leaves it at 1.
				this.frmNumeroDeSerie_KeyDown_intLevel = 1;
				e.Handled = true;
			}
			else if (e.Control && e.Shift && e.KeyCode == System.Windows.Forms.Keys.E && this.frmNumeroDeSerie_KeyDown_intLevel == 1)
			{ // Ctrl + Shift + E
				this.frmNumeroDeSerie_KeyDown_intLevel++;
				e.Handled = true;
			}
			else if (e.Control && e.Alt && e.KeyCode == System.Windows.Forms.Keys.N && this.frmNumeroDeSerie_KeyDown_intLevel == 2)
			{ // Ctrl + Alt + N
				// The level becomes 3, which matches neither the second nor the third step, so the
				// sequence must start again from Ctrl+Alt+S to reopen the dialog.
				this.frmNumeroDeSerie_KeyDown_intLevel++;
				e.Handled = true;
				this.lFrmConfigSenha = new frmConfigSenha();
				this.lFrmConfigSenha.Icon = this.Icon;
				// Only the message is prefilled from lDados; the new-password box starts as the
				// dialog leaves it.
				this.lFrmConfigSenha.txtMsgNorverio.Text = this.lDados.pStrMsgNorverio;
				// The password and message are written back only on OK; cancelling leaves both
				// unchanged.
				if (this.lFrmConfigSenha.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					this.lDados.pStrSenhaCalibracao = this.lFrmConfigSenha.txtNovaSenha.Text;
					this.lDados.pStrMsgNorverio = this.lFrmConfigSenha.txtMsgNorverio.Text;
				}
			}
		}

		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here. The password dialog and lDados are not
			// released by this form.
			try
			{
				if (disposing && this.components != null)
					this.components.Dispose();
			}
			finally
			{
				// base.Dispose runs even if disposing the components throws.
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNumeroDeSerie));
			this.lblNumeroDeSerie = new System.Windows.Forms.Label();
			this.txtNumeroDeSerie = new System.Windows.Forms.TextBox();
			this.txtAno = new System.Windows.Forms.TextBox();
			this.lblAno = new System.Windows.Forms.Label();
			this.lblNum = new System.Windows.Forms.Label();
			this.btnSalvar = new System.Windows.Forms.Button();
			this.btnCancelar = new System.Windows.Forms.Button();
			this.txtModelo = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.txtPortaria = new System.Windows.Forms.TextBox();
			this.Label3 = new System.Windows.Forms.Label();
			this.txtDadosAutorizada = new System.Windows.Forms.TextBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.txtMarcaAutorizada = new System.Windows.Forms.TextBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSelecionarPasta = new System.Windows.Forms.Button();
			this.Label5 = new System.Windows.Forms.Label();
			this.btnImportar = new System.Windows.Forms.Button();
			this.btnExportar = new System.Windows.Forms.Button();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.GroupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			//lblNumeroDeSerie
			//
			this.lblNumeroDeSerie.AccessibleDescription = null;
			this.lblNumeroDeSerie.AccessibleName = null;
			resources.ApplyResources(this.lblNumeroDeSerie, "lblNumeroDeSerie");
			this.lblNumeroDeSerie.Font = null;
			this.lblNumeroDeSerie.Name = "lblNumeroDeSerie";
			this.ToolTip1.SetToolTip(this.lblNumeroDeSerie, resources.GetString("lblNumeroDeSerie.ToolTip"));
			//
			//txtNumeroDeSerie
			//
			this.txtNumeroDeSerie.AccessibleDescription = null;
			this.txtNumeroDeSerie.AccessibleName = null;
			resources.ApplyResources(this.txtNumeroDeSerie, "txtNumeroDeSerie");
			this.txtNumeroDeSerie.BackgroundImage = null;
			this.txtNumeroDeSerie.Font = null;
			this.txtNumeroDeSerie.Name = "txtNumeroDeSerie";
			this.ToolTip1.SetToolTip(this.txtNumeroDeSerie, resources.GetString("txtNumeroDeSerie.ToolTip"));
			//
			//txtAno
			//
			this.txtAno.AccessibleDescription = null;
			this.txtAno.AccessibleName = null;
			resources.ApplyResources(this.txtAno, "txtAno");
			this.txtAno.BackgroundImage = null;
			this.txtAno.Font = null;
			this.txtAno.Name = "txtAno";
			this.ToolTip1.SetToolTip(this.txtAno, resources.GetString("txtAno.ToolTip"));
			//
			//lblAno
			//
			this.lblAno.AccessibleDescription = null;
			this.lblAno.AccessibleName = null;
			resources.ApplyResources(this.lblAno, "lblAno");
			this.lblAno.Font = null;
			this.lblAno.Name = "lblAno";
			this.ToolTip1.SetToolTip(this.lblAno, resources.GetString("lblAno.ToolTip"));
			//
			//lblNum
			//
			this.lblNum.AccessibleDescription = null;
			this.lblNum.AccessibleName = null;
			resources.ApplyResources(this.lblNum, "lblNum");
			this.lblNum.Font = null;
			this.lblNum.Name = "lblNum";
			this.ToolTip1.SetToolTip(this.lblNum, resources.GetString("lblNum.ToolTip"));
			//
			//btnSalvar
			//
			this.btnSalvar.AccessibleDescription = null;
			this.btnSalvar.AccessibleName = null;
			resources.ApplyResources(this.btnSalvar, "btnSalvar");
			this.btnSalvar.BackgroundImage = null;
			this.btnSalvar.Font = null;
			this.btnSalvar.Name = "btnSalvar";
			this.ToolTip1.SetToolTip(this.btnSalvar, resources.GetString("btnSalvar.ToolTip"));
			this.btnSalvar.UseVisualStyleBackColor = true;
			//
			//btnCancelar
			//
			this.btnCancelar.AccessibleDescription = null;
			this.btnCancelar.AccessibleName = null;
			resources.ApplyResources(this.btnCancelar, "btnCancelar");
			this.btnCancelar.BackgroundImage = null;
			this.btnCancelar.Font = null;
			this.btnCancelar.Name = "btnCancelar";
			this.ToolTip1.SetToolTip(this.btnCancelar, resources.GetString("btnCancelar.ToolTip"));
			this.btnCancelar.UseVisualStyleBackColor = true;
			//
			//txtModelo
			//
			this.txtModelo.AccessibleDescription = null;
			this.txtModelo.AccessibleName = null;
			resources.ApplyResources(this.txtModelo, "txtModelo");
			this.txtModelo.BackgroundImage = null;
			this.txtModelo.Font = null;
			this.txtModelo.Name = "txtModelo";
			this.ToolTip1.SetToolTip(this.txtModelo, resources.GetString("txtModelo.ToolTip"));
			//
			//Label2
			//
			this.Label2.AccessibleDescription = null;
			this.Label2.AccessibleName = null;
			resources.ApplyResources(this.Label2, "Label2");
			this.Label2.Font = null;
			this.Label2.Name = "Label2";
			this.ToolTip1.SetToolTip(this.Label2, resources.GetString("Label2.ToolTip"));
			//
			//txtPortaria
			//
			this.txtPortaria.AccessibleDescription = null;
			this.txtPortaria.AccessibleName = null;
			resources.ApplyResources(this.txtPortaria, "txtPortaria");
			this.txtPortaria.BackgroundImage = null;
			this.txtPortaria.Font = null;
			this.txtPortaria.Name = "txtPortaria";
			this.ToolTip1.SetToolTip(this.txtPortaria, resources.GetString("txtPortaria.ToolTip"));
			//
			//Label3
			//
			this.Label3.AccessibleDescription = null;
			this.Label3.AccessibleName = null;
			resources.ApplyResources(this.Label3, "Label3");
			this.Label3.Font = null;
			this.Label3.Name = "Label3";
			this.ToolTip1.SetToolTip(this.Label3, resources.GetString("Label3.ToolTip"));
			//
			//txtDadosAutorizada
			//
			this.txtDadosAutorizada.AccessibleDescription = null;
			this.txtDadosAutorizada.AccessibleName = null;
			resources.ApplyResources(this.txtDadosAutorizada, "txtDadosAutorizada");
			this.txtDadosAutorizada.BackgroundImage = null;
			this.txtDadosAutorizada.Font = null;
			this.txtDadosAutorizada.Name = "txtDadosAutorizada";
			this.ToolTip1.SetToolTip(this.txtDadosAutorizada, resources.GetString("txtDadosAutorizada.ToolTip"));
			//
			//Label1
			//
			this.Label1.AccessibleDescription = null;
			this.Label1.AccessibleName = null;
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Font = null;
			this.Label1.Name = "Label1";
			this.ToolTip1.SetToolTip(this.Label1, resources.GetString("Label1.ToolTip"));
			//
			//txtMarcaAutorizada
			//
			this.txtMarcaAutorizada.AccessibleDescription = null;
			this.txtMarcaAutorizada.AccessibleName = null;
			resources.ApplyResources(this.txtMarcaAutorizada, "txtMarcaAutorizada");
			this.txtMarcaAutorizada.BackgroundImage = null;
			this.txtMarcaAutorizada.Font = null;
			this.txtMarcaAutorizada.Name = "txtMarcaAutorizada";
			this.ToolTip1.SetToolTip(this.txtMarcaAutorizada, resources.GetString("txtMarcaAutorizada.ToolTip"));
			//
			//Label4
			//
			this.Label4.AccessibleDescription = null;
			this.Label4.AccessibleName = null;
			resources.ApplyResources(this.Label4, "Label4");
			this.Label4.Font = null;
			this.Label4.Name = "Label4";
			this.ToolTip1.SetToolTip(this.Label4, resources.GetString("Label4.ToolTip"));
			//
			//GroupBox1
			//
			this.GroupBox1.AccessibleDescription = null;
			this.GroupBox1.AccessibleName = null;
			resources.ApplyResources(this.GroupBox1, "GroupBox1");
			this.GroupBox1.BackgroundImage = null;
			this.GroupBox1.Controls.Add(this.btnSelecionarPasta);
			this.GroupBox1.Controls.Add(this.Label5);
			this.GroupBox1.Font = null;
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.TabStop = false;
			this.ToolTip1.SetToolTip(this.GroupBox1, resources.GetString("GroupBox1.ToolTip"));
			//
			//btnSelecionarPasta
			//
			this.btnSelecionarPasta.AccessibleDescription = null;
			this.btnSelecionarPasta.AccessibleName = null;
			resources.ApplyResources(this.btnSelecionarPasta, "btnSelecionarPasta");
			this.btnSelecionarPasta.BackgroundImage = null;
			this.btnSelecionarPasta.Font = null;
			this.btnSelecionarPasta.Name = "btnSelecionarPasta";
			this.ToolTip1.SetToolTip(this.btnSelecionarPasta, resources.GetString("btnSelecionarPasta.ToolTip"));
			this.btnSelecionarPasta.UseVisualStyleBackColor = true;
			//
			//Label5
			//
			this.Label5.AccessibleDescription = null;
			this.Label5.AccessibleName = null;
			resources.ApplyResources(this.Label5, "Label5");
			this.Label5.Font = null;
			this.Label5.Name = "Label5";
			this.ToolTip1.SetToolTip(this.Label5, resources.GetString("Label5.ToolTip"));
			//
			//btnImportar
			//
			this.btnImportar.AccessibleDescription = null;
			this.btnImportar.AccessibleName = null;
			resources.ApplyResources(this.btnImportar, "btnImportar");
			this.btnImportar.BackgroundImage = null;
			this.btnImportar.Font = null;
			this.btnImportar.Name = "btnImportar";
			this.ToolTip1.SetToolTip(this.btnImportar, resources.GetString("btnImportar.ToolTip"));
			this.btnImportar.UseVisualStyleBackColor = true;
			//
			//btnExportar
			//
			this.btnExportar.AccessibleDescription = null;
			this.btnExportar.AccessibleName = null;
			resources.ApplyResources(this.btnExportar, "btnExportar");
			this.btnExportar.BackgroundImage = null;
			this.btnExportar.Font = null;
			this.btnExportar.Name = "btnExportar";
			this.ToolTip1.SetToolTip(this.btnExportar, resources.GetString("btnExportar.ToolTip"));
			this.btnExportar.UseVisualStyleBackColor = true;
			//
			//frmNumeroDeSerie
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.btnExportar);
			this.Controls.Add(this.btnImportar);
			this.Controls.Add(this.GroupBox1);
			this.Controls.Add(this.txtMarcaAutorizada);
			this.Controls.Add(this.Label4);
			this.Controls.Add(this.txtDadosAutorizada);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.txtPortaria);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.txtModelo);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.btnCancelar);
			this.Controls.Add(this.btnSalvar);
			this.Controls.Add(this.lblNum);
			this.Controls.Add(this.txtAno);
			this.Controls.Add(this.lblAno);
			this.Controls.Add(this.txtNumeroDeSerie);
			this.Controls.Add(this.lblNumeroDeSerie);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNumeroDeSerie";
			this.ToolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.GroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
			this.Load += new System.EventHandler(this.frmNumeroDeSerie_Load);
			this.txtNumeroDeSerie.TextChanged += new System.EventHandler(this.txtNumeroDeSerie_TextChanged);
			this.btnSalvar.Click += new System.EventHandler(this.btnSalvar_Click);
			this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
			this.btnSelecionarPasta.Click += new System.EventHandler(this.btnSelecionarPasta_Click);
			this.btnExportar.Click += new System.EventHandler(this.btnExportar_Click);
			this.btnImportar.Click += new System.EventHandler(this.btnImportar_Click);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNumeroDeSerie_KeyDown);


		}
		/// <summary>
		/// Designer-created controls. They are internal, so other classes in the same assembly can
		/// reach them directly.
		/// </summary>
		internal System.Windows.Forms.Label lblNumeroDeSerie;
		internal System.Windows.Forms.TextBox txtNumeroDeSerie;
		internal System.Windows.Forms.TextBox txtAno;
		internal System.Windows.Forms.Label lblAno;
		internal System.Windows.Forms.Label lblNum;
		internal System.Windows.Forms.Button btnSalvar;
		internal System.Windows.Forms.Button btnCancelar;
		internal System.Windows.Forms.TextBox txtModelo;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.TextBox txtPortaria;
		internal System.Windows.Forms.Label Label3;
		internal System.Windows.Forms.TextBox txtDadosAutorizada;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox txtMarcaAutorizada;
		internal System.Windows.Forms.Label Label4;
		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.Label Label5;
		internal System.Windows.Forms.Button btnSelecionarPasta;
		internal System.Windows.Forms.Button btnImportar;
		internal System.Windows.Forms.Button btnExportar;
		internal System.Windows.Forms.ToolTip ToolTip1;
		/// <summary>
		/// aDados is dereferenced on Load and on save, so it must not be null. Edits are written
		/// straight into this object.
		/// </summary>
		public frmNumeroDeSerie(DigitalScale aDados)
		{
			// Controls must exist before Load fills them. Load runs when the form is shown, after
			// lDados has been set.
			this.InitializeComponent();
			this.lDados = aDados;
		}
		/// <summary>
		/// Sets four captions from the localized Strings resources, replacing whatever the resource
		/// file applied in InitializeComponent.
		/// </summary>
		private void carregaTitulos()
		{
			this.lblNumeroDeSerie.Text = Strings.String136;
			this.lblAno.Text = Strings.AnoDeFabricacao;
			this.btnSalvar.Text = Strings.String100;
			this.btnCancelar.Text = Strings.String22;
		}

		private void frmNumeroDeSerie_Load(object sender, System.EventArgs e)
		{
			// The title bar shows the application's product name rather than a resource caption.
			this.Text = System.Windows.Forms.Application.ProductName;
			this.txtNumeroDeSerie.Text = this.lDados.numeroDeSerie;
			// The integer year is shown as text. For example, 2009 becomes "2009", and it is
			// parsed back with Convert.ToInt32 on save.
			this.txtAno.Text = this.lDados.pIntAno.ToString();
			this.txtModelo.Text = this.lDados.pStrModelo;
			this.txtPortaria.Text = this.lDados.pStrPortaria;
			this.txtMarcaAutorizada.Text = this.lDados.pStrMarcaAutorizada;
			this.txtDadosAutorizada.Text = this.lDados.pStrDadosAutorizada;
			// Cleared on every load and set only by a successful save, so the caller can tell
			// whether this dialog saved.
			this.lDados.pBlnAlterouNumSerie = false;
		}

		/// <summary>
		/// Shows the serial number's character count as it is typed.
		/// </summary>
		private void txtNumeroDeSerie_TextChanged(object sender, System.EventArgs e)
		{
			// Counts characters, not digits. For example, "AB-123" shows 6.
			this.lblNum.Text = this.txtNumeroDeSerie.Text.Length.ToString();
		}

		private void btnSalvar_Click(object sender, System.EventArgs e)
		{
			// The serial number is checked before the year. When both are invalid, only the
			// serial-number message is shown.
			if (!string.IsNullOrEmpty(this.txtNumeroDeSerie.Text) && Simulate.IsNumeric(this.txtAno.Text))
			{
				// All fields are copied before salvarDados, so the screenshot name and the
				// calibration record use the new serial number.
				this.lDados.numeroDeSerie = this.txtNumeroDeSerie.Text;
				// This line is reached only after Simulate.IsNumeric accepted the year text.
				this.lDados.pIntAno = System.Convert.ToInt32(this.txtAno.Text);
				this.lDados.pStrModelo = this.txtModelo.Text;
				this.lDados.pStrPortaria = this.txtPortaria.Text;
				this.lDados.pStrMarcaAutorizada = this.txtMarcaAutorizada.Text;
				this.lDados.pStrDadosAutorizada = this.txtDadosAutorizada.Text;
				// Marks the change for the caller. Load reset it to false, so it stays false
				// unless this branch runs.
				this.lDados.pBlnAlterouNumSerie = true;
				this.salvarDados();
				// Setting DialogResult closes the modal dialog, so it comes after salvarDados. The
				// screenshot is taken while the form is still on screen.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			else if (string.IsNullOrEmpty(this.txtNumeroDeSerie.Text))
			{
				// Focus returns to the empty serial-number box, and the dialog stays open.
				System.Windows.Forms.MessageBox.Show(Strings.String70 + "\n" + Strings.String84, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				this.txtNumeroDeSerie.Select();
			}
			else if (!Simulate.IsNumeric(this.txtAno.Text))
			{
				// This branch is reached only with a non-empty serial number. SelectAll highlights
				// the rejected year so that typing replaces it.
				System.Windows.Forms.MessageBox.Show(Strings.String71 + "\n" + Strings.String83, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				this.txtAno.Select();
				this.txtAno.SelectAll();
			}
		}
		/// <summary>
		/// Order matters: screenshot, then the calibration event of type IdentificacaoBalanca, then
		/// the sealing record.
		/// </summary>
		private void salvarDados()
		{
			// The screenshot is saved under the scale's ProgramData folder using its name, the new
			// serial number and the tag "DadosFabricante". The returned file path is stored on
			// lDados.
			this.lDados.pStrArquivoPrintScreen = Funcs.SalvaPrintDaTela(this, this.lDados.pStrPastaProgramData, this.lDados.pStrNome, this.lDados.numeroDeSerie, "DadosFabricante");
			this.lDados.RegistraCalibracao(TipoEvento.IdentificacaoBalanca);
			this.lDados.GravarSealingBox();
		}

		private void btnCancelar_Click(object sender, System.EventArgs e)
		{
			// Closing a modal form this way gives DialogResult.Cancel, and lDados keeps its loaded
			// values with pBlnAlterouNumSerie false.
			this.Close();
		}

		private void btnSelecionarPasta_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog lFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			bool lblnCopiou = false;
			bool lblnErro = false;
			lFolderBrowserDialog.Description = "Selecionar a pasta";
			lFolderBrowserDialog.ShowNewFolderButton = false;
			// Browsing starts at My Computer, and no new folder can be created, so only an
			// existing folder can be picked.
			lFolderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			if (!(lFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK))
			{
				// Cancelling the folder dialog copies nothing and shows no message.
				return;
			}
			// Only *.bgcustom files directly in the chosen folder are copied, and they overwrite
			// same-named files in the startup folder. An empty folder copies nothing.
			foreach (string tmp in System.IO.Directory.GetFiles(lFolderBrowserDialog.SelectedPath, "*.bgcustom", System.IO.SearchOption.TopDirectoryOnly))
			{
				// A failure is reported per file and the loop moves on to the next file.
				try
				{
					// FileInfo.Name drops the directory. For example, C:\x\a.bgcustom gives
					// a.bgcustom.
					string lStrNome = new System.IO.FileInfo(tmp).Name;
					// The third argument, true, overwrites an existing file of the same name in
					// the startup folder.
					System.IO.File.Copy(tmp, System.Windows.Forms.Application.StartupPath + "\\" + lStrNome, true);
					lblnCopiou = true;
				}
				catch (System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Erro ao copiar o arquivo\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					lblnErro = true;
				}
			}
			// Success is reported only if at least one file copied and none failed. An empty
			// folder shows no message at all.
			if (lblnCopiou && !lblnErro)
			{
				System.Windows.Forms.MessageBox.Show("Os arquivos foram copiados com sucesso", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		private void btnExportar_Click(object sender, System.EventArgs e)
		{
			// The last exported path, kept separately from the import path.
			string lstrPath = Settings.Default.pathExportar;
			System.Windows.Forms.SaveFileDialog lSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			// An empty setting falls back to the user's Documents folder.
			lSaveFileDialog.InitialDirectory = (lstrPath != "") ? lstrPath : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			lSaveFileDialog.Filter = "Arquivo do fennerix|*.xmlcustom";
			lSaveFileDialog.Title = "Salvar Arquivo";
			// Suggests "Fennerix" as the file name, and the filter adds the .xmlcustom extension.
			lSaveFileDialog.FileName = "Fennerix";
			if (!(lSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK))
			{
				return;
			}
			try
			{
				string lFileName = lSaveFileDialog.FileName;
				// The full chosen file name is stored and later used as the dialog's
				// InitialDirectory. Settings are saved only when it changes.
				if (lFileName != lstrPath)
				{
					Settings.Default.pathExportar = lFileName;
					Settings.Default.Save();
				}
				// Only model, ordinance and authorized-service fields are exported; serial number
				// and year are not.
				WTSettings lWTSettings = new WTSettings(lSaveFileDialog.FileName);
				lWTSettings.setParametro("Modelo", this.txtModelo.Text);
				lWTSettings.setParametro("Portaria", this.txtPortaria.Text);
				lWTSettings.setParametro("MarcaAutorizada", this.txtMarcaAutorizada.Text);
				lWTSettings.setParametro("DadosAutorizada", this.txtDadosAutorizada.Text);
				// Writes the four parameters to the chosen file.
				lWTSettings.Save();
			}
			catch (System.Exception ex)
			{
				// One handler covers both the settings save and the file write. The box has an
				// empty caption, unlike the other messages, which use the product name.
				System.Windows.Forms.MessageBox.Show("Erro ao salvar os dados \n" + ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}

		}

		private void btnImportar_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog lSaveFileDialog = new System.Windows.Forms.OpenFileDialog();
			// Import remembers its own path in pathImportar, independent of the export path.
			string lstrPath = Settings.Default.pathImportar;
			lSaveFileDialog.InitialDirectory = (lstrPath != "") ? lstrPath : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			lSaveFileDialog.Filter = "Arquivo do fennerix|*.xmlcustom";
			lSaveFileDialog.Title = "Selecionar Arquivo";
			lSaveFileDialog.FileName = "Fennerix";
			if (!(lSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK))
			{
				return;
			}
			try
			{
				string lFileName = lSaveFileDialog.FileName;
				// As in export, the settings are saved only when the chosen file differs from the
				// stored one.
				if (lFileName != lstrPath)
				{
					Settings.Default.pathImportar = lFileName;
					Settings.Default.Save();
				}
				WTSettings lWTSettings = new WTSettings(lSaveFileDialog.FileName);
				// Defaults are passed for missing keys, e.g. "Fennerix" for Modelo. Import only
				// fills the text boxes; nothing reaches lDados until Salvar.
				this.txtModelo.Text = lWTSettings.getParametro("Modelo", "Fennerix", WTSettings.TipoDado.AlfaNumerico);
				this.txtPortaria.Text = lWTSettings.getParametro("Portaria", "88145/2009", WTSettings.TipoDado.AlfaNumerico);
				this.txtMarcaAutorizada.Text = lWTSettings.getParametro("MarcaAutorizada", "", WTSettings.TipoDado.AlfaNumerico);
				this.txtDadosAutorizada.Text = lWTSettings.getParametro("DadosAutorizada", "", WTSettings.TipoDado.AlfaNumerico);
				lWTSettings.Save();
			}
			catch (System.Exception ex)
			{
				// The import error uses the same text as the export error.
				System.Windows.Forms.MessageBox.Show("Erro ao salvar os dados \n" + ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}

	}
}
