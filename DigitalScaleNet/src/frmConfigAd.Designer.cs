namespace DigitalScaleNet
{
    partial class frmConfigAd
    {
        private System.ComponentModel.IContainer components;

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
            this.grpAd = new System.Windows.Forms.GroupBox();
            this.grpSerial = new System.Windows.Forms.GroupBox();
            this.chkRtsEnabled = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lblParity = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbDataBits = new System.Windows.Forms.ComboBox();
            this.cmbParity = new System.Windows.Forms.ComboBox();
            this.grpEthernet = new System.Windows.Forms.GroupBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.txtPortaTcp = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.cmbTipoComunicacao = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.cmbTipoAd = new System.Windows.Forms.ComboBox();
            this.lblTipoAdTit = new System.Windows.Forms.Label();
            this.btnCancela = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpAd.SuspendLayout();
            this.grpSerial.SuspendLayout();
            this.grpEthernet.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpAd
            // 
            this.grpAd.Controls.Add(this.grpSerial);
            this.grpAd.Controls.Add(this.grpEthernet);
            this.grpAd.Controls.Add(this.cmbTipoComunicacao);
            this.grpAd.Controls.Add(this.Label1);
            this.grpAd.Controls.Add(this.cmbTipoAd);
            this.grpAd.Controls.Add(this.lblTipoAdTit);
            this.grpAd.Location = new System.Drawing.Point(12, 12);
            this.grpAd.Name = "grpAd";
            this.grpAd.Size = new System.Drawing.Size(498, 265);
            this.grpAd.TabIndex = 0;
            this.grpAd.TabStop = false;
            // 
            // grpSerial
            // 
            this.grpSerial.Controls.Add(this.chkRtsEnabled);
            this.grpSerial.Controls.Add(this.label5);
            this.grpSerial.Controls.Add(this.cmbStopBits);
            this.grpSerial.Controls.Add(this.cmbBaudRate);
            this.grpSerial.Controls.Add(this.lblBaudRate);
            this.grpSerial.Controls.Add(this.lblParity);
            this.grpSerial.Controls.Add(this.label4);
            this.grpSerial.Controls.Add(this.cmbDataBits);
            this.grpSerial.Controls.Add(this.cmbParity);
            this.grpSerial.Location = new System.Drawing.Point(254, 86);
            this.grpSerial.Name = "grpSerial";
            this.grpSerial.Size = new System.Drawing.Size(205, 164);
            this.grpSerial.TabIndex = 252;
            this.grpSerial.TabStop = false;
            this.grpSerial.Visible = false;
            // 
            // chkRtsEnabled
            // 
            this.chkRtsEnabled.BackColor = System.Drawing.Color.Transparent;
            this.chkRtsEnabled.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRtsEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRtsEnabled.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkRtsEnabled.Location = new System.Drawing.Point(29, 138);
            this.chkRtsEnabled.Name = "chkRtsEnabled";
            this.chkRtsEnabled.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRtsEnabled.Size = new System.Drawing.Size(118, 20);
            this.chkRtsEnabled.TabIndex = 4;
            this.chkRtsEnabled.Text = "RS-485 de 2 fios";
            this.chkRtsEnabled.UseVisualStyleBackColor = false;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(19, 109);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label5.Size = new System.Drawing.Size(57, 17);
            this.label5.TabIndex = 42;
            this.label5.Text = "Stop bits";
            // 
            // cmbStopBits
            // 
            this.cmbStopBits.BackColor = System.Drawing.SystemColors.Window;
            this.cmbStopBits.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStopBits.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbStopBits.Location = new System.Drawing.Point(82, 105);
            this.cmbStopBits.Name = "cmbStopBits";
            this.cmbStopBits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbStopBits.Size = new System.Drawing.Size(65, 21);
            this.cmbStopBits.TabIndex = 3;
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.BackColor = System.Drawing.SystemColors.Window;
            this.cmbBaudRate.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbBaudRate.Location = new System.Drawing.Point(82, 24);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbBaudRate.Size = new System.Drawing.Size(65, 21);
            this.cmbBaudRate.TabIndex = 0;
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.BackColor = System.Drawing.Color.Transparent;
            this.lblBaudRate.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBaudRate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBaudRate.Location = new System.Drawing.Point(19, 28);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBaudRate.Size = new System.Drawing.Size(57, 17);
            this.lblBaudRate.TabIndex = 37;
            this.lblBaudRate.Text = "Baudrate";
            // 
            // lblParity
            // 
            this.lblParity.AutoSize = true;
            this.lblParity.BackColor = System.Drawing.Color.Transparent;
            this.lblParity.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParity.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblParity.Location = new System.Drawing.Point(19, 84);
            this.lblParity.Name = "lblParity";
            this.lblParity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParity.Size = new System.Drawing.Size(33, 13);
            this.lblParity.TabIndex = 36;
            this.lblParity.Text = "Parity";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(19, 57);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label4.Size = new System.Drawing.Size(47, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "DataBits";
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.BackColor = System.Drawing.SystemColors.Window;
            this.cmbDataBits.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataBits.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbDataBits.Location = new System.Drawing.Point(82, 51);
            this.cmbDataBits.Name = "cmbDataBits";
            this.cmbDataBits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbDataBits.Size = new System.Drawing.Size(65, 21);
            this.cmbDataBits.TabIndex = 1;
            this.cmbDataBits.SelectionChangeCommitted += new System.EventHandler(this.cmbDataBits_SelectionChangeCommitted);
            // 
            // cmbParity
            // 
            this.cmbParity.BackColor = System.Drawing.SystemColors.Window;
            this.cmbParity.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParity.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbParity.Location = new System.Drawing.Point(82, 78);
            this.cmbParity.Name = "cmbParity";
            this.cmbParity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbParity.Size = new System.Drawing.Size(65, 21);
            this.cmbParity.TabIndex = 2;
            // 
            // grpEthernet
            // 
            this.grpEthernet.Controls.Add(this.Label3);
            this.grpEthernet.Controls.Add(this.txtIp);
            this.grpEthernet.Controls.Add(this.txtPortaTcp);
            this.grpEthernet.Controls.Add(this.Label2);
            this.grpEthernet.Location = new System.Drawing.Point(25, 86);
            this.grpEthernet.Name = "grpEthernet";
            this.grpEthernet.Size = new System.Drawing.Size(205, 74);
            this.grpEthernet.TabIndex = 45;
            this.grpEthernet.TabStop = false;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(35, 46);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(56, 13);
            this.Label3.TabIndex = 4;
            this.Label3.Text = "Porta TCP";
            // 
            // txtIp
            // 
            this.txtIp.Location = new System.Drawing.Point(97, 16);
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(100, 20);
            this.txtIp.TabIndex = 0;
            // 
            // txtPortaTcp
            // 
            this.txtPortaTcp.Location = new System.Drawing.Point(97, 42);
            this.txtPortaTcp.Name = "txtPortaTcp";
            this.txtPortaTcp.Size = new System.Drawing.Size(100, 20);
            this.txtPortaTcp.TabIndex = 1;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(35, 19);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(17, 13);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "IP";
            // 
            // cmbTipoComunicacao
            // 
            this.cmbTipoComunicacao.BackColor = System.Drawing.SystemColors.Window;
            this.cmbTipoComunicacao.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbTipoComunicacao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoComunicacao.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbTipoComunicacao.Location = new System.Drawing.Point(138, 46);
            this.cmbTipoComunicacao.Name = "cmbTipoComunicacao";
            this.cmbTipoComunicacao.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbTipoComunicacao.Size = new System.Drawing.Size(92, 21);
            this.cmbTipoComunicacao.TabIndex = 1;
            this.cmbTipoComunicacao.SelectionChangeCommitted += new System.EventHandler(this.cmbTipoComunicacao_SelectionChangeCommitted);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Location = new System.Drawing.Point(22, 51);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Label1.Size = new System.Drawing.Size(110, 13);
            this.Label1.TabIndex = 44;
            this.Label1.Text = "Tipo de comunicação";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbTipoAd
            // 
            this.cmbTipoAd.BackColor = System.Drawing.SystemColors.Window;
            this.cmbTipoAd.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbTipoAd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoAd.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbTipoAd.Location = new System.Drawing.Point(138, 19);
            this.cmbTipoAd.Name = "cmbTipoAd";
            this.cmbTipoAd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbTipoAd.Size = new System.Drawing.Size(92, 21);
            this.cmbTipoAd.TabIndex = 0;
            this.cmbTipoAd.SelectionChangeCommitted += new System.EventHandler(this.cmbTipoAd_SelectionChangeCommitted);
            // 
            // lblTipoAdTit
            // 
            this.lblTipoAdTit.AutoSize = true;
            this.lblTipoAdTit.BackColor = System.Drawing.Color.Transparent;
            this.lblTipoAdTit.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTipoAdTit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTipoAdTit.Location = new System.Drawing.Point(22, 24);
            this.lblTipoAdTit.Name = "lblTipoAdTit";
            this.lblTipoAdTit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTipoAdTit.Size = new System.Drawing.Size(61, 13);
            this.lblTipoAdTit.TabIndex = 42;
            this.lblTipoAdTit.Text = "Tipo de AD";
            this.lblTipoAdTit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancela
            // 
            this.btnCancela.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancela.Location = new System.Drawing.Point(178, 293);
            this.btnCancela.Name = "btnCancela";
            this.btnCancela.Size = new System.Drawing.Size(83, 22);
            this.btnCancela.TabIndex = 2;
            this.btnCancela.Text = "Cancela";
            this.btnCancela.UseVisualStyleBackColor = true;
            this.btnCancela.Click += new System.EventHandler(this.btnCancela_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(89, 293);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(83, 22);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmConfigAd
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancela;
            this.ClientSize = new System.Drawing.Size(533, 326);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancela);
            this.Controls.Add(this.grpAd);
            this.Name = "frmConfigAd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configurar AD";
            this.Load += new System.EventHandler(this.frmConfigAd_Load);
            this.grpAd.ResumeLayout(false);
            this.grpAd.PerformLayout();
            this.grpSerial.ResumeLayout(false);
            this.grpSerial.PerformLayout();
            this.grpEthernet.ResumeLayout(false);
            this.grpEthernet.PerformLayout();
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.GroupBox grpAd;
        public System.Windows.Forms.ComboBox cmbTipoAd;
        public System.Windows.Forms.Label lblTipoAdTit;
        internal System.Windows.Forms.GroupBox grpEthernet;
        public System.Windows.Forms.ComboBox cmbTipoComunicacao;
        public System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.TextBox txtIp;
        internal System.Windows.Forms.TextBox txtPortaTcp;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.Button btnCancela;
        internal System.Windows.Forms.Button btnOk;
        internal System.Windows.Forms.GroupBox grpSerial;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.ComboBox cmbStopBits;
        public System.Windows.Forms.Label lblBaudRate;
        public System.Windows.Forms.ComboBox cmbBaudRate;
        public System.Windows.Forms.Label lblParity;
        public System.Windows.Forms.ComboBox cmbParity;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbDataBits;
        public System.Windows.Forms.CheckBox chkRtsEnabled;
    }
}
