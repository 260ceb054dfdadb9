namespace DigitalScaleNet.Tela.SealingBoxV2
{
    partial class SealingBoxV2Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SealingBoxV2Form));
            this.grpSbv2 = new System.Windows.Forms.GroupBox();
            this.grpComunicacao = new System.Windows.Forms.GroupBox();
            this.lblObs = new System.Windows.Forms.Label();
            this.grpWifi = new System.Windows.Forms.GroupBox();
            this.chkOcultar = new System.Windows.Forms.CheckBox();
            this.cmbTipoCriptografia = new System.Windows.Forms.ComboBox();
            this.cmbTipoSeguranca = new System.Windows.Forms.ComboBox();
            this.btnProcurar = new System.Windows.Forms.Button();
            this.txtSenha = new System.Windows.Forms.TextBox();
            this.lblSenha = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblNomeDaRede = new System.Windows.Forms.Label();
            this.txtNomeDaRede = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.grpSerial = new System.Windows.Forms.GroupBox();
            this.txtPortaBal = new System.Windows.Forms.TextBox();
            this.lblPortaBal = new System.Windows.Forms.Label();
            this.grpEthernet = new System.Windows.Forms.GroupBox();
            this.txtGatewayPadrao = new System.Windows.Forms.TextBox();
            this.lblGatewayPadrao = new System.Windows.Forms.Label();
            this.txtMascara = new System.Windows.Forms.TextBox();
            this.lblMascara = new System.Windows.Forms.Label();
            this.lblPortaTcp = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.txtPortaTcp = new System.Windows.Forms.TextBox();
            this.lblIp = new System.Windows.Forms.Label();
            this.cmbTipoComunicacao = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancela = new System.Windows.Forms.Button();
            this.grpSbv2.SuspendLayout();
            this.grpComunicacao.SuspendLayout();
            this.grpWifi.SuspendLayout();
            this.grpSerial.SuspendLayout();
            this.grpEthernet.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSbv2
            // 
            this.grpSbv2.Controls.Add(this.grpComunicacao);
            this.grpSbv2.Controls.Add(this.cmbTipoComunicacao);
            this.grpSbv2.Controls.Add(this.Label1);
            resources.ApplyResources(this.grpSbv2, "grpSbv2");
            this.grpSbv2.Name = "grpSbv2";
            this.grpSbv2.TabStop = false;
            // 
            // grpComunicacao
            // 
            this.grpComunicacao.Controls.Add(this.lblObs);
            this.grpComunicacao.Controls.Add(this.grpWifi);
            this.grpComunicacao.Controls.Add(this.grpSerial);
            this.grpComunicacao.Controls.Add(this.grpEthernet);
            resources.ApplyResources(this.grpComunicacao, "grpComunicacao");
            this.grpComunicacao.Name = "grpComunicacao";
            this.grpComunicacao.TabStop = false;
            // 
            // lblObs
            // 
            resources.ApplyResources(this.lblObs, "lblObs");
            this.lblObs.Name = "lblObs";
            // 
            // grpWifi
            // 
            this.grpWifi.Controls.Add(this.chkOcultar);
            this.grpWifi.Controls.Add(this.cmbTipoCriptografia);
            this.grpWifi.Controls.Add(this.cmbTipoSeguranca);
            this.grpWifi.Controls.Add(this.btnProcurar);
            this.grpWifi.Controls.Add(this.txtSenha);
            this.grpWifi.Controls.Add(this.lblSenha);
            this.grpWifi.Controls.Add(this.label7);
            this.grpWifi.Controls.Add(this.lblNomeDaRede);
            this.grpWifi.Controls.Add(this.txtNomeDaRede);
            this.grpWifi.Controls.Add(this.label9);
            resources.ApplyResources(this.grpWifi, "grpWifi");
            this.grpWifi.Name = "grpWifi";
            this.grpWifi.TabStop = false;
            // 
            // chkOcultar
            // 
            resources.ApplyResources(this.chkOcultar, "chkOcultar");
            this.chkOcultar.Name = "chkOcultar";
            this.chkOcultar.UseVisualStyleBackColor = true;
            this.chkOcultar.CheckedChanged += new System.EventHandler(this.chkOcultar_CheckedChanged);
            // 
            // cmbTipoCriptografia
            // 
            this.cmbTipoCriptografia.BackColor = System.Drawing.SystemColors.Window;
            this.cmbTipoCriptografia.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbTipoCriptografia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTipoCriptografia, "cmbTipoCriptografia");
            this.cmbTipoCriptografia.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbTipoCriptografia.Name = "cmbTipoCriptografia";
            // 
            // cmbTipoSeguranca
            // 
            this.cmbTipoSeguranca.BackColor = System.Drawing.SystemColors.Window;
            this.cmbTipoSeguranca.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbTipoSeguranca.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTipoSeguranca, "cmbTipoSeguranca");
            this.cmbTipoSeguranca.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbTipoSeguranca.Name = "cmbTipoSeguranca";
            this.cmbTipoSeguranca.SelectedIndexChanged += new System.EventHandler(this.cmbTipoSeguranca_SelectedIndexChanged);
            // 
            // btnProcurar
            // 
            resources.ApplyResources(this.btnProcurar, "btnProcurar");
            this.btnProcurar.Name = "btnProcurar";
            this.btnProcurar.UseVisualStyleBackColor = true;
            this.btnProcurar.Click += new System.EventHandler(this.btnProcurar_Click);
            // 
            // txtSenha
            // 
            resources.ApplyResources(this.txtSenha, "txtSenha");
            this.txtSenha.Name = "txtSenha";
            this.txtSenha.UseSystemPasswordChar = true;
            // 
            // lblSenha
            // 
            resources.ApplyResources(this.lblSenha, "lblSenha");
            this.lblSenha.Name = "lblSenha";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblNomeDaRede
            // 
            resources.ApplyResources(this.lblNomeDaRede, "lblNomeDaRede");
            this.lblNomeDaRede.Name = "lblNomeDaRede";
            // 
            // txtNomeDaRede
            // 
            resources.ApplyResources(this.txtNomeDaRede, "txtNomeDaRede");
            this.txtNomeDaRede.Name = "txtNomeDaRede";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // grpSerial
            // 
            this.grpSerial.Controls.Add(this.txtPortaBal);
            this.grpSerial.Controls.Add(this.lblPortaBal);
            resources.ApplyResources(this.grpSerial, "grpSerial");
            this.grpSerial.Name = "grpSerial";
            this.grpSerial.TabStop = false;
            // 
            // txtPortaBal
            // 
            this.txtPortaBal.AcceptsReturn = true;
            this.txtPortaBal.BackColor = System.Drawing.SystemColors.Window;
            this.txtPortaBal.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.txtPortaBal, "txtPortaBal");
            this.txtPortaBal.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPortaBal.Name = "txtPortaBal";
            // 
            // lblPortaBal
            // 
            resources.ApplyResources(this.lblPortaBal, "lblPortaBal");
            this.lblPortaBal.BackColor = System.Drawing.Color.Transparent;
            this.lblPortaBal.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPortaBal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPortaBal.Name = "lblPortaBal";
            // 
            // grpEthernet
            // 
            this.grpEthernet.Controls.Add(this.txtGatewayPadrao);
            this.grpEthernet.Controls.Add(this.lblGatewayPadrao);
            this.grpEthernet.Controls.Add(this.txtMascara);
            this.grpEthernet.Controls.Add(this.lblMascara);
            this.grpEthernet.Controls.Add(this.lblPortaTcp);
            this.grpEthernet.Controls.Add(this.txtIp);
            this.grpEthernet.Controls.Add(this.txtPortaTcp);
            this.grpEthernet.Controls.Add(this.lblIp);
            resources.ApplyResources(this.grpEthernet, "grpEthernet");
            this.grpEthernet.Name = "grpEthernet";
            this.grpEthernet.TabStop = false;
            // 
            // txtGatewayPadrao
            // 
            this.txtGatewayPadrao.AcceptsReturn = true;
            resources.ApplyResources(this.txtGatewayPadrao, "txtGatewayPadrao");
            this.txtGatewayPadrao.Name = "txtGatewayPadrao";
            // 
            // lblGatewayPadrao
            // 
            resources.ApplyResources(this.lblGatewayPadrao, "lblGatewayPadrao");
            this.lblGatewayPadrao.Name = "lblGatewayPadrao";
            // 
            // txtMascara
            // 
            resources.ApplyResources(this.txtMascara, "txtMascara");
            this.txtMascara.Name = "txtMascara";
            // 
            // lblMascara
            // 
            resources.ApplyResources(this.lblMascara, "lblMascara");
            this.lblMascara.Name = "lblMascara";
            // 
            // lblPortaTcp
            // 
            resources.ApplyResources(this.lblPortaTcp, "lblPortaTcp");
            this.lblPortaTcp.Name = "lblPortaTcp";
            // 
            // txtIp
            // 
            resources.ApplyResources(this.txtIp, "txtIp");
            this.txtIp.Name = "txtIp";
            // 
            // txtPortaTcp
            // 
            resources.ApplyResources(this.txtPortaTcp, "txtPortaTcp");
            this.txtPortaTcp.Name = "txtPortaTcp";
            // 
            // lblIp
            // 
            resources.ApplyResources(this.lblIp, "lblIp");
            this.lblIp.Name = "lblIp";
            // 
            // cmbTipoComunicacao
            // 
            this.cmbTipoComunicacao.BackColor = System.Drawing.SystemColors.Window;
            this.cmbTipoComunicacao.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbTipoComunicacao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoComunicacao.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.cmbTipoComunicacao, "cmbTipoComunicacao");
            this.cmbTipoComunicacao.Name = "cmbTipoComunicacao";
            this.cmbTipoComunicacao.SelectedIndexChanged += new System.EventHandler(this.cmbTipoComunicacao_SelectedIndexChanged);
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Name = "Label1";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancela
            // 
            this.btnCancela.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancela, "btnCancela");
            this.btnCancela.Name = "btnCancela";
            this.btnCancela.UseVisualStyleBackColor = true;
            this.btnCancela.Click += new System.EventHandler(this.btnCancela_Click);
            // 
            // SealingBoxV2Form
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancela;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpSbv2);
            this.Controls.Add(this.btnCancela);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SealingBoxV2Form";
            this.Load += new System.EventHandler(this.SealingBoxV2Form_Load);
            this.grpSbv2.ResumeLayout(false);
            this.grpSbv2.PerformLayout();
            this.grpComunicacao.ResumeLayout(false);
            this.grpWifi.ResumeLayout(false);
            this.grpWifi.PerformLayout();
            this.grpSerial.ResumeLayout(false);
            this.grpSerial.PerformLayout();
            this.grpEthernet.ResumeLayout(false);
            this.grpEthernet.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpSbv2;
        internal System.Windows.Forms.GroupBox grpEthernet;
        internal System.Windows.Forms.Label lblPortaTcp;
        internal System.Windows.Forms.TextBox txtIp;
        internal System.Windows.Forms.TextBox txtPortaTcp;
        internal System.Windows.Forms.Label lblIp;
        public System.Windows.Forms.ComboBox cmbTipoComunicacao;
        public System.Windows.Forms.Label Label1;
        public System.Windows.Forms.TextBox txtPortaBal;
        public System.Windows.Forms.Label lblPortaBal;
        internal System.Windows.Forms.GroupBox grpSerial;
        internal System.Windows.Forms.TextBox txtMascara;
        internal System.Windows.Forms.Label lblMascara;
        internal System.Windows.Forms.TextBox txtGatewayPadrao;
        internal System.Windows.Forms.Label lblGatewayPadrao;
        private System.Windows.Forms.GroupBox grpComunicacao;
        internal System.Windows.Forms.GroupBox grpWifi;
        internal System.Windows.Forms.TextBox txtSenha;
        internal System.Windows.Forms.Label lblSenha;
        internal System.Windows.Forms.Label label7;
        internal System.Windows.Forms.Label lblNomeDaRede;
        internal System.Windows.Forms.TextBox txtNomeDaRede;
        internal System.Windows.Forms.Label label9;
        internal System.Windows.Forms.Button btnOk;
        internal System.Windows.Forms.Button btnCancela;
        private System.Windows.Forms.Label lblObs;
        private System.Windows.Forms.Button btnProcurar;
        public System.Windows.Forms.ComboBox cmbTipoCriptografia;
        public System.Windows.Forms.ComboBox cmbTipoSeguranca;
        private System.Windows.Forms.CheckBox chkOcultar;
    }
}
