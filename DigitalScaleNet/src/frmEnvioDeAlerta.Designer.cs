namespace DigitalScaleNet
{
    partial class frmEnvioDeAlerta
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEnvioDeAlerta));
            this.GroupBox3 = new System.Windows.Forms.GroupBox();
            this.txtEmpresa = new System.Windows.Forms.TextBox();
            this.Label5 = new System.Windows.Forms.Label();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPegarReferencias = new System.Windows.Forms.Button();
            this.txtPesoMaxSecao = new System.Windows.Forms.TextBox();
            this.txtDerivacaoInstantania = new System.Windows.Forms.TextBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.txtDerivacaoMaxima = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.chkEnviarEmailDeAlerta = new System.Windows.Forms.CheckBox();
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.txtEmailPara = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.btnTestar = new System.Windows.Forms.Button();
            this.chkEnableSsl = new System.Windows.Forms.CheckBox();
            this.txtPortaSmtp = new System.Windows.Forms.TextBox();
            this.txtMailSenha = new System.Windows.Forms.TextBox();
            this.txtMailUsuario = new System.Windows.Forms.TextBox();
            this.txtMailSmtp = new System.Windows.Forms.TextBox();
            this.Label25 = new System.Windows.Forms.Label();
            this.Label27 = new System.Windows.Forms.Label();
            this.Label29 = new System.Windows.Forms.Label();
            this.Label31 = new System.Windows.Forms.Label();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.btnSalvar = new System.Windows.Forms.Button();
            this.GroupBox3.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox3
            // 
            this.GroupBox3.AccessibleDescription = null;
            this.GroupBox3.AccessibleName = null;
            resources.ApplyResources(this.GroupBox3, "GroupBox3");
            this.GroupBox3.BackgroundImage = null;
            this.GroupBox3.Controls.Add(this.txtEmpresa);
            this.GroupBox3.Controls.Add(this.Label5);
            this.GroupBox3.Controls.Add(this.GroupBox1);
            this.GroupBox3.Controls.Add(this.chkEnviarEmailDeAlerta);
            this.GroupBox3.Controls.Add(this.GroupBox2);
            this.GroupBox3.Font = null;
            this.GroupBox3.Name = "GroupBox3";
            this.GroupBox3.TabStop = false;
            // 
            // txtEmpresa
            // 
            this.txtEmpresa.AcceptsReturn = true;
            this.txtEmpresa.AccessibleDescription = null;
            this.txtEmpresa.AccessibleName = null;
            resources.ApplyResources(this.txtEmpresa, "txtEmpresa");
            this.txtEmpresa.BackColor = System.Drawing.SystemColors.Window;
            this.txtEmpresa.BackgroundImage = null;
            this.txtEmpresa.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtEmpresa.Font = null;
            this.txtEmpresa.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtEmpresa.Name = "txtEmpresa";
            // 
            // Label5
            // 
            this.Label5.AccessibleDescription = null;
            this.Label5.AccessibleName = null;
            resources.ApplyResources(this.Label5, "Label5");
            this.Label5.BackColor = System.Drawing.SystemColors.Control;
            this.Label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label5.Font = null;
            this.Label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label5.Name = "Label5";
            // 
            // GroupBox1
            // 
            this.GroupBox1.AccessibleDescription = null;
            this.GroupBox1.AccessibleName = null;
            resources.ApplyResources(this.GroupBox1, "GroupBox1");
            this.GroupBox1.BackgroundImage = null;
            this.GroupBox1.Controls.Add(this.btnPegarReferencias);
            this.GroupBox1.Controls.Add(this.txtPesoMaxSecao);
            this.GroupBox1.Controls.Add(this.txtDerivacaoInstantania);
            this.GroupBox1.Controls.Add(this.Label3);
            this.GroupBox1.Controls.Add(this.Label4);
            this.GroupBox1.Controls.Add(this.txtDerivacaoMaxima);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.TabStop = false;
            // 
            // btnPegarReferencias
            // 
            this.btnPegarReferencias.AccessibleDescription = null;
            this.btnPegarReferencias.AccessibleName = null;
            resources.ApplyResources(this.btnPegarReferencias, "btnPegarReferencias");
            this.btnPegarReferencias.BackgroundImage = null;
            this.btnPegarReferencias.Name = "btnPegarReferencias";
            this.btnPegarReferencias.UseVisualStyleBackColor = true;
            this.btnPegarReferencias.Click += new System.EventHandler(this.btnPegarReferencias_Click);
            // 
            // txtPesoMaxSecao
            // 
            this.txtPesoMaxSecao.AcceptsReturn = true;
            this.txtPesoMaxSecao.AccessibleDescription = null;
            this.txtPesoMaxSecao.AccessibleName = null;
            resources.ApplyResources(this.txtPesoMaxSecao, "txtPesoMaxSecao");
            this.txtPesoMaxSecao.BackColor = System.Drawing.SystemColors.Window;
            this.txtPesoMaxSecao.BackgroundImage = null;
            this.txtPesoMaxSecao.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtPesoMaxSecao.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPesoMaxSecao.Name = "txtPesoMaxSecao";
            // 
            // txtDerivacaoInstantania
            // 
            this.txtDerivacaoInstantania.AcceptsReturn = true;
            this.txtDerivacaoInstantania.AccessibleDescription = null;
            this.txtDerivacaoInstantania.AccessibleName = null;
            resources.ApplyResources(this.txtDerivacaoInstantania, "txtDerivacaoInstantania");
            this.txtDerivacaoInstantania.BackColor = System.Drawing.SystemColors.Window;
            this.txtDerivacaoInstantania.BackgroundImage = null;
            this.txtDerivacaoInstantania.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDerivacaoInstantania.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDerivacaoInstantania.Name = "txtDerivacaoInstantania";
            // 
            // Label3
            // 
            this.Label3.AccessibleDescription = null;
            this.Label3.AccessibleName = null;
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.BackColor = System.Drawing.SystemColors.Control;
            this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label3.Name = "Label3";
            // 
            // Label4
            // 
            this.Label4.AccessibleDescription = null;
            this.Label4.AccessibleName = null;
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.BackColor = System.Drawing.SystemColors.Control;
            this.Label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label4.Name = "Label4";
            this.Label4.Click += new System.EventHandler(this.Label4_Click);
            // 
            // txtDerivacaoMaxima
            // 
            this.txtDerivacaoMaxima.AcceptsReturn = true;
            this.txtDerivacaoMaxima.AccessibleDescription = null;
            this.txtDerivacaoMaxima.AccessibleName = null;
            resources.ApplyResources(this.txtDerivacaoMaxima, "txtDerivacaoMaxima");
            this.txtDerivacaoMaxima.BackColor = System.Drawing.SystemColors.Window;
            this.txtDerivacaoMaxima.BackgroundImage = null;
            this.txtDerivacaoMaxima.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDerivacaoMaxima.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDerivacaoMaxima.Name = "txtDerivacaoMaxima";
            // 
            // Label1
            // 
            this.Label1.AccessibleDescription = null;
            this.Label1.AccessibleName = null;
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.BackColor = System.Drawing.SystemColors.Control;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Name = "Label1";
            // 
            // chkEnviarEmailDeAlerta
            // 
            this.chkEnviarEmailDeAlerta.AccessibleDescription = null;
            this.chkEnviarEmailDeAlerta.AccessibleName = null;
            resources.ApplyResources(this.chkEnviarEmailDeAlerta, "chkEnviarEmailDeAlerta");
            this.chkEnviarEmailDeAlerta.BackgroundImage = null;
            this.chkEnviarEmailDeAlerta.Font = null;
            this.chkEnviarEmailDeAlerta.Name = "chkEnviarEmailDeAlerta";
            this.chkEnviarEmailDeAlerta.UseVisualStyleBackColor = true;
            // 
            // GroupBox2
            // 
            this.GroupBox2.AccessibleDescription = null;
            this.GroupBox2.AccessibleName = null;
            resources.ApplyResources(this.GroupBox2, "GroupBox2");
            this.GroupBox2.BackgroundImage = null;
            this.GroupBox2.Controls.Add(this.txtEmailPara);
            this.GroupBox2.Controls.Add(this.Label2);
            this.GroupBox2.Controls.Add(this.btnTestar);
            this.GroupBox2.Controls.Add(this.chkEnableSsl);
            this.GroupBox2.Controls.Add(this.txtPortaSmtp);
            this.GroupBox2.Controls.Add(this.txtMailSenha);
            this.GroupBox2.Controls.Add(this.txtMailUsuario);
            this.GroupBox2.Controls.Add(this.txtMailSmtp);
            this.GroupBox2.Controls.Add(this.Label25);
            this.GroupBox2.Controls.Add(this.Label27);
            this.GroupBox2.Controls.Add(this.Label29);
            this.GroupBox2.Controls.Add(this.Label31);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.TabStop = false;
            // 
            // txtEmailPara
            // 
            this.txtEmailPara.AcceptsReturn = true;
            this.txtEmailPara.AccessibleDescription = null;
            this.txtEmailPara.AccessibleName = null;
            resources.ApplyResources(this.txtEmailPara, "txtEmailPara");
            this.txtEmailPara.BackColor = System.Drawing.SystemColors.Window;
            this.txtEmailPara.BackgroundImage = null;
            this.txtEmailPara.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtEmailPara.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtEmailPara.Name = "txtEmailPara";
            // 
            // Label2
            // 
            this.Label2.AccessibleDescription = null;
            this.Label2.AccessibleName = null;
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.BackColor = System.Drawing.SystemColors.Control;
            this.Label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label2.Name = "Label2";
            // 
            // btnTestar
            // 
            this.btnTestar.AccessibleDescription = null;
            this.btnTestar.AccessibleName = null;
            resources.ApplyResources(this.btnTestar, "btnTestar");
            this.btnTestar.BackColor = System.Drawing.SystemColors.Control;
            this.btnTestar.BackgroundImage = null;
            this.btnTestar.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnTestar.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnTestar.Name = "btnTestar";
            this.btnTestar.UseVisualStyleBackColor = false;
            this.btnTestar.Click += new System.EventHandler(this.btnTestar_Click);
            // 
            // chkEnableSsl
            // 
            this.chkEnableSsl.AccessibleDescription = null;
            this.chkEnableSsl.AccessibleName = null;
            resources.ApplyResources(this.chkEnableSsl, "chkEnableSsl");
            this.chkEnableSsl.BackColor = System.Drawing.SystemColors.Control;
            this.chkEnableSsl.BackgroundImage = null;
            this.chkEnableSsl.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkEnableSsl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnableSsl.Name = "chkEnableSsl";
            this.chkEnableSsl.UseVisualStyleBackColor = false;
            // 
            // txtPortaSmtp
            // 
            this.txtPortaSmtp.AcceptsReturn = true;
            this.txtPortaSmtp.AccessibleDescription = null;
            this.txtPortaSmtp.AccessibleName = null;
            resources.ApplyResources(this.txtPortaSmtp, "txtPortaSmtp");
            this.txtPortaSmtp.BackColor = System.Drawing.SystemColors.Window;
            this.txtPortaSmtp.BackgroundImage = null;
            this.txtPortaSmtp.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtPortaSmtp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPortaSmtp.Name = "txtPortaSmtp";
            // 
            // txtMailSenha
            // 
            this.txtMailSenha.AcceptsReturn = true;
            this.txtMailSenha.AccessibleDescription = null;
            this.txtMailSenha.AccessibleName = null;
            resources.ApplyResources(this.txtMailSenha, "txtMailSenha");
            this.txtMailSenha.BackColor = System.Drawing.SystemColors.Window;
            this.txtMailSenha.BackgroundImage = null;
            this.txtMailSenha.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtMailSenha.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMailSenha.Name = "txtMailSenha";
            // 
            // txtMailUsuario
            // 
            this.txtMailUsuario.AcceptsReturn = true;
            this.txtMailUsuario.AccessibleDescription = null;
            this.txtMailUsuario.AccessibleName = null;
            resources.ApplyResources(this.txtMailUsuario, "txtMailUsuario");
            this.txtMailUsuario.BackColor = System.Drawing.SystemColors.Window;
            this.txtMailUsuario.BackgroundImage = null;
            this.txtMailUsuario.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtMailUsuario.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMailUsuario.Name = "txtMailUsuario";
            // 
            // txtMailSmtp
            // 
            this.txtMailSmtp.AcceptsReturn = true;
            this.txtMailSmtp.AccessibleDescription = null;
            this.txtMailSmtp.AccessibleName = null;
            resources.ApplyResources(this.txtMailSmtp, "txtMailSmtp");
            this.txtMailSmtp.BackColor = System.Drawing.SystemColors.Window;
            this.txtMailSmtp.BackgroundImage = null;
            this.txtMailSmtp.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtMailSmtp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMailSmtp.Name = "txtMailSmtp";
            // 
            // Label25
            // 
            this.Label25.AccessibleDescription = null;
            this.Label25.AccessibleName = null;
            resources.ApplyResources(this.Label25, "Label25");
            this.Label25.BackColor = System.Drawing.SystemColors.Control;
            this.Label25.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label25.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label25.Name = "Label25";
            // 
            // Label27
            // 
            this.Label27.AccessibleDescription = null;
            this.Label27.AccessibleName = null;
            resources.ApplyResources(this.Label27, "Label27");
            this.Label27.BackColor = System.Drawing.SystemColors.Control;
            this.Label27.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label27.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label27.Name = "Label27";
            // 
            // Label29
            // 
            this.Label29.AccessibleDescription = null;
            this.Label29.AccessibleName = null;
            resources.ApplyResources(this.Label29, "Label29");
            this.Label29.BackColor = System.Drawing.SystemColors.Control;
            this.Label29.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label29.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label29.Name = "Label29";
            // 
            // Label31
            // 
            this.Label31.AccessibleDescription = null;
            this.Label31.AccessibleName = null;
            resources.ApplyResources(this.Label31, "Label31");
            this.Label31.BackColor = System.Drawing.SystemColors.Control;
            this.Label31.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label31.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label31.Name = "Label31";
            // 
            // btnCancelar
            // 
            this.btnCancelar.AccessibleDescription = null;
            this.btnCancelar.AccessibleName = null;
            resources.ApplyResources(this.btnCancelar, "btnCancelar");
            this.btnCancelar.BackgroundImage = null;
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Font = null;
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnSalvar
            // 
            this.btnSalvar.AccessibleDescription = null;
            this.btnSalvar.AccessibleName = null;
            resources.ApplyResources(this.btnSalvar, "btnSalvar");
            this.btnSalvar.BackgroundImage = null;
            this.btnSalvar.Font = null;
            this.btnSalvar.Name = "btnSalvar";
            this.btnSalvar.UseVisualStyleBackColor = true;
            this.btnSalvar.Click += new System.EventHandler(this.btnSalvar_Click);
            // 
            // frmEnvioDeAlerta
            // 
            this.AcceptButton = this.btnSalvar;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancelar;
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnSalvar);
            this.Controls.Add(this.GroupBox3);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEnvioDeAlerta";
            this.Load += new System.EventHandler(this.frmEnvioDeAlerta_Load);
            this.GroupBox3.ResumeLayout(false);
            this.GroupBox3.PerformLayout();
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.GroupBox2.ResumeLayout(false);
            this.GroupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        internal System.Windows.Forms.GroupBox GroupBox3;
        internal System.Windows.Forms.CheckBox chkEnviarEmailDeAlerta;
        internal System.Windows.Forms.GroupBox GroupBox2;
        public System.Windows.Forms.Button btnTestar;
        public System.Windows.Forms.CheckBox chkEnableSsl;
        public System.Windows.Forms.TextBox txtPortaSmtp;
        public System.Windows.Forms.TextBox txtMailSenha;
        public System.Windows.Forms.TextBox txtMailUsuario;
        public System.Windows.Forms.TextBox txtMailSmtp;
        public System.Windows.Forms.Label Label25;
        public System.Windows.Forms.Label Label27;
        public System.Windows.Forms.Label Label29;
        public System.Windows.Forms.Label Label31;
        internal System.Windows.Forms.GroupBox GroupBox1;
        public System.Windows.Forms.TextBox txtPesoMaxSecao;
        public System.Windows.Forms.TextBox txtDerivacaoInstantania;
        public System.Windows.Forms.Label Label3;
        public System.Windows.Forms.Label Label4;
        public System.Windows.Forms.TextBox txtDerivacaoMaxima;
        public System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Button btnCancelar;
        internal System.Windows.Forms.Button btnSalvar;
        internal System.Windows.Forms.Button btnPegarReferencias;
        public System.Windows.Forms.TextBox txtEmailPara;
        public System.Windows.Forms.Label Label2;
        public System.Windows.Forms.TextBox txtEmpresa;
        public System.Windows.Forms.Label Label5;
    }
}
