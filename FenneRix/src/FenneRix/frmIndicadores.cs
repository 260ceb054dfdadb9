/*
 * Maintains the list of indicators (a numeric code and a name) held in the shared record set
 * Auxiliar.Balancas.rscmdIndicadores. On Load, Exibir makes the form visible, centers it on its
 * owner, reloads the data and binds the grid. Adicionar and Alterar both go through Alterar, which
 * validates and writes through the record set, while Remover deletes its current record. Fechar,
 * reached from Voltar, may save a screenshot, then unbinds the grid and calls AbrirIndicadores
 * before closing. The tray icon and Ctrl+M call MostrarTodos.
 */
using System;
using System.Windows.Forms;

namespace FenneRix
{
	public class frmIndicadores
		: System.Windows.Forms.Form
	{
		public frmIndicadores()
		{
			InitializeComponent();
		}

		public DigitalScaleNet.Modelo.Indicador[] indicadores
		{
			// Reads and writes the shared list in Auxiliar.Balancas, not a copy owned by this
			// form.
			get {return Auxiliar.Balancas.listaDeIndicadores; }
			set { Auxiliar.Balancas.listaDeIndicadores = value; }
		}

		//Dispose para limpar o form.Dispose()
		[System.Diagnostics.DebuggerNonUserCode()]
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


		/// <summary>
		/// Owns the timers, tray icon and context menu created in InitializeComponent, and Dispose
		/// releases them.
		/// </summary>
		private System.ComponentModel.IContainer components;
		//deve ser fealse inicialmente
		//Quando chamar FrmIndicadores_Activated  muda para verdadeiro
		private bool lBlnEvento = false;

		internal System.Windows.Forms.Button btnVoltar;
		internal System.Windows.Forms.Button btnAlterar;
		internal System.Windows.Forms.Label lblNome;
		internal System.Windows.Forms.Button btnRemover;
		internal System.Windows.Forms.TextBox txtNome;
		internal System.Windows.Forms.Button btnAdicionar;
		internal System.Windows.Forms.DataGridView dtgCadastro;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox txtCodigo;
		internal System.Windows.Forms.Timer tmrFecha;

		/// <summary>
		/// Set true after a successful add, edit or delete, then read and cleared by Fechar.
		/// </summary>
		bool lBlnHouveAlteracao = false;

		internal System.Windows.Forms.Timer tmrFinalizar;
		internal System.Windows.Forms.NotifyIcon oNotifyIcon;
		internal System.Windows.Forms.ContextMenuStrip oContextMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem MostrarToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem FecharToolStripMenuItem;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;

		/// <summary>
		/// Event handlers are attached after layout. Load runs Exibir, and Activated later enables
		/// the grid's selection handler.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIndicadores));
			this.btnVoltar = new System.Windows.Forms.Button();
			this.btnAlterar = new System.Windows.Forms.Button();
			this.lblNome = new System.Windows.Forms.Label();
			this.btnRemover = new System.Windows.Forms.Button();
			this.txtNome = new System.Windows.Forms.TextBox();
			this.btnAdicionar = new System.Windows.Forms.Button();
			this.dtgCadastro = new System.Windows.Forms.DataGridView();
			this.Label1 = new System.Windows.Forms.Label();
			this.txtCodigo = new System.Windows.Forms.TextBox();
			this.tmrFecha = new System.Windows.Forms.Timer(this.components);
			this.tmrFinalizar = new System.Windows.Forms.Timer(this.components);
			this.oNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.oContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MostrarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FecharToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)this.dtgCadastro).BeginInit();
			this.SuspendLayout();
			//
			//btnVoltar
			//
			this.btnVoltar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnVoltar.Location = new System.Drawing.Point(276, 277);
			this.btnVoltar.Name = "btnVoltar";
			this.btnVoltar.Size = new System.Drawing.Size(82, 28);
			this.btnVoltar.TabIndex = 5;
			this.btnVoltar.Text = "Voltar";
			this.btnVoltar.UseVisualStyleBackColor = true;
			//
			//btnAlterar
			//
			this.btnAlterar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnAlterar.Location = new System.Drawing.Point(100, 279);
			this.btnAlterar.Name = "btnAlterar";
			this.btnAlterar.Size = new System.Drawing.Size(82, 28);
			this.btnAlterar.TabIndex = 4;
			this.btnAlterar.Text = "Alterar";
			this.btnAlterar.UseVisualStyleBackColor = true;
			//
			//lblNome
			//
			this.lblNome.AutoSize = true;
			this.lblNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblNome.Location = new System.Drawing.Point(141, 14);
			this.lblNome.Name = "lblNome";
			this.lblNome.Size = new System.Drawing.Size(35, 13);
			this.lblNome.TabIndex = 33;
			this.lblNome.Text = "Nome";
			//
			//btnRemover
			//
			this.btnRemover.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnRemover.Location = new System.Drawing.Point(188, 277);
			this.btnRemover.Name = "btnRemover";
			this.btnRemover.Size = new System.Drawing.Size(82, 30);
			this.btnRemover.TabIndex = 3;
			this.btnRemover.Text = "Remover";
			this.btnRemover.UseVisualStyleBackColor = true;
			//
			//txtNome
			//
			this.txtNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtNome.Location = new System.Drawing.Point(198, 11);
			this.txtNome.Name = "txtNome";
			this.txtNome.Size = new System.Drawing.Size(160, 20);
			this.txtNome.TabIndex = 1;
			this.txtNome.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			//btnAdicionar
			//
			this.btnAdicionar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAdicionar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnAdicionar.Location = new System.Drawing.Point(12, 278);
			this.btnAdicionar.Name = "btnAdicionar";
			this.btnAdicionar.Size = new System.Drawing.Size(82, 29);
			this.btnAdicionar.TabIndex = 2;
			this.btnAdicionar.Text = "Adicionar";
			this.btnAdicionar.UseVisualStyleBackColor = true;
			//
			//dtgCadastro
			//
			this.dtgCadastro.AllowUserToAddRows = false;
			this.dtgCadastro.AllowUserToDeleteRows = false;
			this.dtgCadastro.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtgCadastro.Location = new System.Drawing.Point(12, 43);
			this.dtgCadastro.MultiSelect = false;
			this.dtgCadastro.Name = "dtgCadastro";
			this.dtgCadastro.ReadOnly = true;
			this.dtgCadastro.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dtgCadastro.Size = new System.Drawing.Size(346, 214);
			this.dtgCadastro.TabIndex = 32;
			//
			//Label1
			//
			this.Label1.AutoSize = true;
			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Label1.Location = new System.Drawing.Point(8, 14);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(40, 13);
			this.Label1.TabIndex = 35;
			this.Label1.Text = "Código";
			//
			//txtCodigo
			//
			this.txtCodigo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtCodigo.Location = new System.Drawing.Point(77, 11);
			this.txtCodigo.Name = "txtCodigo";
			this.txtCodigo.Size = new System.Drawing.Size(58, 20);
			this.txtCodigo.TabIndex = 0;
			this.txtCodigo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			//oNotifyIcon
			//
			this.oNotifyIcon.ContextMenuStrip = this.oContextMenuStrip;
			this.oNotifyIcon.Text = "oNotifyIcon";
			this.oNotifyIcon.Visible = true;
			//
			//oContextMenuStrip
			//
			this.oContextMenuStrip.Name = "oContextMenuStrip";
			this.oContextMenuStrip.Size = new System.Drawing.Size(61, 4);
			//
			//MostrarToolStripMenuItem
			//
			this.MostrarToolStripMenuItem.Name = "MostrarToolStripMenuItem";
			this.MostrarToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
			this.MostrarToolStripMenuItem.Text = "Mostrar";
			//
			//FecharToolStripMenuItem
			//
			this.FecharToolStripMenuItem.Name = "FecharToolStripMenuItem";
			this.FecharToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.FecharToolStripMenuItem.Text = "Fechar";
			//
			//ToolStripSeparator1
			//
			this.ToolStripSeparator1.Name = "ToolStripSeparator1";
			this.ToolStripSeparator1.Size = new System.Drawing.Size(149, 6);
			//
			//frmIndicadores
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 317);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.txtCodigo);
			this.Controls.Add(this.btnVoltar);
			this.Controls.Add(this.btnAlterar);
			this.Controls.Add(this.lblNome);
			this.Controls.Add(this.btnRemover);
			this.Controls.Add(this.txtNome);
			this.Controls.Add(this.btnAdicionar);
			this.Controls.Add(this.dtgCadastro);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmIndicadores";
			this.Opacity = 0.0d;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FenneRix - Cadastro de indicadores";
			((System.ComponentModel.ISupportInitialize)this.dtgCadastro).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			this.Activated += new System.EventHandler(this.FrmIndicadores_Activated);
			this.Load += new System.EventHandler(this.FrmMenuIndicadores_Load);
			this.btnAdicionar.Click += new System.EventHandler(this.BtnAdicionar_Click);
			this.btnRemover.Click += new System.EventHandler(this.BtnRemover_Click);
			this.btnAlterar.Click += new System.EventHandler(this.BtnAlterar_Click);
			this.dtgCadastro.CurrentCellChanged += new System.EventHandler(this.DtgCadastro_CurrentCellChanged);
			this.btnVoltar.Click += new System.EventHandler(this.BtnVoltar_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmIndicadores_FormClosing);
			this.tmrFecha.Tick += new System.EventHandler(this.tmrFecha_Tick);
			this.tmrFinalizar.Tick += new System.EventHandler(this.tmrFinalizar_Tick);
			this.MostrarToolStripMenuItem.Click += new System.EventHandler(this.MostrarToolStripMenuItem_Click);
			this.FecharToolStripMenuItem.Click += new System.EventHandler(this.FecharToolStripMenuItem_Click);
			this.oNotifyIcon.DoubleClick += new System.EventHandler(this.oNotifyIcon_DoubleClick);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmIndicadores_KeyDown);
			this.oNotifyIcon.BalloonTipClicked += new System.EventHandler(this.oNotifyIcon_BalloonTipClicked);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmIndicadores_FormClosed);
			this.dtgCadastro.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgCadastro_DataError);
		}

		/// <summary>
		/// Activated follows Load, so the grid binding done in Exibir has already raised
		/// CurrentCellChanged while the flag was still false.
		/// </summary>
		private void FrmIndicadores_Activated(object sender, System.EventArgs e)
		{
			lBlnEvento = true;
		}

		private void FrmMenuIndicadores_Load(object sender, System.EventArgs e)
		{
			Exibir();
		}

		public void Exibir()
		{
			// The designer starts the form fully transparent, and it only becomes visible here.
			Opacity = 1;
			var lParent = (System.Windows.Forms.Form)this.Owner;
			// Centers on the owner, so the form must be shown with an Owner form. Example: owner
			// Left 100 and Width 800 with a 370-wide form gives 100 + 400 - 185 = 315.
			Left = lParent.Left + (System.Convert.ToInt32(lParent.Width / 2.0d) - System.Convert.ToInt32(Width / 2.0d));
			Top = lParent.Top + (System.Convert.ToInt32(lParent.Height / 2.0d) - System.Convert.ToInt32(Height / 2.0d));

			// The indicator data is closed and reloaded through DadosDosIndicadores before the
			// grid binds to rscmdIndicadores.DataSource().
			Auxiliar.Balancas.FecharIndicadores();
			Focus();
			Auxiliar.Balancas.DadosDosIndicadores();
			dtgCadastro.DataSource = Auxiliar.Balancas.rscmdIndicadores.DataSource();
			// Assumes column 0 is the code and column 1 the name, so the data source needs at
			// least two columns.
			dtgCadastro.Columns[0].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			dtgCadastro.Columns[0].HeaderCell.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			dtgCadastro.Columns[0].Width = 70;
			dtgCadastro.Columns[1].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			dtgCadastro.Columns[1].HeaderCell.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			dtgCadastro.Columns[1].Width = 300;
		}

		private void Menu_Click(object sender, System.EventArgs e)
		{
			// A menu item whose Tag is not numeric does nothing.
			if (Fncbase.Funcoes.IsNumeric(((System.Windows.Forms.ToolStripMenuItem)sender).Tag))
			{
				// The menu item's Tag holds an index into lOFrmFenneRix.
				var Index = System.Convert.ToInt32(((System.Windows.Forms.ToolStripMenuItem)sender).Tag);
				Auxiliar.Balancas.lOFrmFenneRix[Index].Mostrar();
			}
		}

		/// <summary>
		/// With aBlnNovo true, a new record is appended. With false, the record set's current
		/// record is overwritten. The checks run in order and the first match stops the save. On
		/// add, a duplicate code blocks it and then a duplicate name. On edit, a changed code
		/// blocks it. In both cases, a name found in any row blocks it. Example: on edit, row
		/// Codigo "5" and typed "05" convert to "5", so the code is unchanged. Single quotes in the
		/// name are doubled for the filter, so O'Brien is searched as 'O''Brien'.
		/// </summary>
		private void Alterar(bool aBlnNovo)
		{
			var lOExibeErro = new Fncbase.ExibeErro(this.ProductName);
			var lStrCodigoAnterior = txtCodigo.Text;

			var lOindicadoresDao = Auxiliar.Balancas.rscmdIndicadores;
			// Assumes the binding returned by DataSource() wraps a DataTable.
			var lOrstBalancas = (System.Data.DataTable)lOindicadoresDao.DataSource().DataSource;
			if (lOrstBalancas.Rows.Count > 0)
			{
				// With rows present, the previous code comes from the selected grid row, not from
				// the textbox.
				lStrCodigoAnterior = ((System.Data.DataRowView)dtgCadastro.CurrentRow.DataBoundItem)["Codigo"].ToString();
			}

			// A non-numeric code shows a message and reselects the text, and nothing is written.
			if (!Fncbase.Funcoes.IsNumeric(txtCodigo.Text))
			{
				MessageBox.Show(Fennerix.Localization.Strings.String144);
				txtCodigo.Select();
				txtCodigo.SelectAll();
				return;
			}
			// This is outside the try below, so a conversion failure here escapes this method.
			var lIntCodigoConvertido = System.Convert.ToInt32(txtCodigo.Text);
			string lStrNome = txtNome.Text;
			try
			{
				// Filters compare Codigo as text built from the parsed integer, so leading zeros
				// are dropped: typing "007" searches for '7'. Duplicate code or name only blocks
				// when adding.
				if ((lOrstBalancas.Select("Codigo = '" + lIntCodigoConvertido.ToString() + "'").Length != 0) & aBlnNovo)
				{
					MessageBox.Show(Fennerix.Localization.Strings.String145, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if ((lOrstBalancas.Select("Nome = '" + lStrNome.Replace("'", "''") + "'").Length != 0) & aBlnNovo)
				{
					MessageBox.Show(Fennerix.Localization.Strings.String146, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if ((lStrCodigoAnterior != lIntCodigoConvertido.ToString()) && !aBlnNovo)
				{
					MessageBox.Show(Fennerix.Localization.Strings.String147, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					// Restores the selected row's code, discarding the typed change.
					txtCodigo.Text = ((System.Data.DataRowView)dtgCadastro.CurrentRow.DataBoundItem)["Codigo"].ToString();
				}
				else if (lOrstBalancas.Select("Nome = '" + lStrNome.Replace("'", "''") + "'").Length != 0)
				{
					MessageBox.Show(Fennerix.Localization.Strings.String146, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					try
					{
						lOExibeErro.Acao = "";
						if (aBlnNovo)
						{
							// Only a new entry appends a record. Editing writes the fields into
							// the current record.
							lOindicadoresDao.AddNew();
						}
						// The code is stored as the text of the parsed integer.
						lOindicadoresDao.SetFields("Codigo", lIntCodigoConvertido.ToString());
						lOindicadoresDao.SetFields("Nome", lStrNome);
						lOindicadoresDao.Update();
						// Set only after Update succeeds. Fechar uses it to decide whether to save
						// a screenshot.
						lBlnHouveAlteracao = true;
					}
					catch (Exception exc)
					{
						lOExibeErro.Exibir(exc);
					}
				}
			}
			catch (Exception et)
			{
                // Catches failures from the Select filter expressions above.
                MessageBox.Show("Error actualizing scale list\n" + et.Message);
			}
		}

		private void BtnAdicionar_Click(object sender, System.EventArgs e)
		{
			Alterar(true);
		}

		private void BtnRemover_Click(object sender, System.EventArgs e)
		{
			// The name in the prompt comes from the record set's current record.
			var lStrBalancas = Fennerix.Localization.Strings.TemCertesaDeQueDesejaApagarABalança_ + Auxiliar.Balancas.rscmdIndicadores.GetString("Nome") + "?\n" + Fennerix.Localization.Strings.String148 + "\n" + "(" + Fennerix.Localization.Strings.String149 + ")\n";
			var lOExibeErro = new Fncbase.ExibeErro(this.ProductName);
			if (MessageBox.Show(lStrBalancas, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					lOExibeErro.Acao = Fennerix.Localization.Strings.ErroAoApagarRegistro;
					// Delete and then Update both have to succeed before the change flag is set.
					Auxiliar.Balancas.rscmdIndicadores.Delete();
					Auxiliar.Balancas.rscmdIndicadores.Update();
					lBlnHouveAlteracao = true;
				}
				catch (Exception exc)
				{
					lOExibeErro.Exibir(exc);
				}
			}
		}

		private void BtnAlterar_Click(object sender, System.EventArgs e)
		{
			Alterar(false);
		}

		private void DtgCadastro_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Setting the grid's DataSource during Load raises this event before the form is
			// activated. Until Activated sets lBlnEvento, those early calls leave the text boxes
			// untouched.
			if (!lBlnEvento)
			{
				return;
			}
			try
			{
				// If CurrentRow is null, this throws and the empty catch swallows it, leaving the
				// text boxes as they were.
				if (dtgCadastro.CurrentRow.Index >= 0)
				{
					// Reads the record set's current record, not the grid row's cells.
					txtCodigo.Text = Auxiliar.Balancas.rscmdIndicadores.Fields("Codigo").ToString();
					txtNome.Text = Auxiliar.Balancas.rscmdIndicadores.Fields("Nome").ToString();
				}
			}
			catch (Exception)
			{
			}
		}

		private void BtnVoltar_Click(object sender, System.EventArgs e)
		{
			Fechar();
		}

		private void FrmIndicadores_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}
		/// <summary>
		/// The screenshot is taken while the form still shows its contents. The grid is unbound
		/// before AbrirIndicadores runs, and Close then triggers FormClosed, which closes
		/// rscmdIndicadores.
		/// </summary>
		private void Fechar()
		{
			if (lBlnHouveAlteracao)
			{
				Constantes.V.arquivoPrintScreen = DigitalScaleNet.Auxiliar.Funcs.SalvaPrintDaTela(this, Constantes.V.pastaProgramData, "", "", "Indicadores");
			}
			// Cleared whether or not a screenshot was taken, so a later close does not save again.
			lBlnHouveAlteracao = false;

			// Unbinding first keeps the grid from holding the data source while AbrirIndicadores
			// runs.
			dtgCadastro.DataSource = null;
			Auxiliar.Balancas.AbrirIndicadores();
			Close();
		}

		private void tmrFecha_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped first so the tick does not fire again while closing.
			tmrFecha.Enabled = false;
			Close();
		}
		private void tmrFinalizar_Tick(object sender, System.EventArgs e)
		{
		}
		private void MostrarToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The tray menu's Mostrar item, the tray double-click and the balloon click all call
			// MostrarTodos.
			Auxiliar.Balancas.MostrarTodos();
		}
		private void FecharToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Hands shutdown to Auxiliar.Balancas.Finalizar.
			Auxiliar.Balancas.Finalizar();
		}
		private void oNotifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			Auxiliar.Balancas.MostrarTodos();
		}
		private void frmIndicadores_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+M reaches the form from any child control because KeyPreview is true.
			if (e.KeyCode == System.Windows.Forms.Keys.M)
			{
				if (e.Control)
				{
					Auxiliar.Balancas.MostrarTodos();
				}
			}
		}
		private void oNotifyIcon_BalloonTipClicked(object sender, System.EventArgs e)
		{
			Auxiliar.Balancas.MostrarTodos();
		}
		/// <summary>
		/// Runs on every close of this form, whether it came from Fechar, tmrFecha or the window's
		/// close box.
		/// </summary>
		private void frmIndicadores_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				// Errors while closing the indicator data are ignored so closing the form always
				// completes.
				Auxiliar.Balancas.rscmdIndicadores.Close();
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// An empty handler keeps the DataGridView from showing its default error dialog.
		/// </summary>
		private void dtgCadastro_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
		{
		}


	}
}
