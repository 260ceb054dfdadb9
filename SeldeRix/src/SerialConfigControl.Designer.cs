using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SeldeRix
{
    partial class SerialConfigControl
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.ComboBox cmbIndicador;
        internal System.Windows.Forms.ComboBox cmbTipoComunicacao;
        internal System.Windows.Forms.Label lblIndicador;
        internal System.Windows.Forms.Label lblTipoComunicacao;
        internal System.Windows.Forms.TextBox txtIP;
        internal System.Windows.Forms.TextBox txtPortaTcp;
        internal System.Windows.Forms.Label lblIp;
        internal System.Windows.Forms.Label lblPortaTcp;
        internal System.Windows.Forms.Label lblPortaCom;
        internal System.Windows.Forms.Label lblParidade;
        internal System.Windows.Forms.Label lblDataBits;
        internal System.Windows.Forms.Label lblStopBits;
        internal System.Windows.Forms.ComboBox cmbBaudRate;
        internal System.Windows.Forms.ComboBox cmbDataBits;
        internal System.Windows.Forms.ComboBox cmbParidade;
        internal System.Windows.Forms.Label lblBaudRate;
        internal System.Windows.Forms.ComboBox cmbStopBits;
        internal System.Windows.Forms.ComboBox cmbPortaCom;
        private System.Windows.Forms.Panel pnlSerial;
        private System.Windows.Forms.Panel pnlTcp;
        internal System.Windows.Forms.Label lblSerial;
        internal Label lblTcp;
        private System.Windows.Forms.GroupBox grpTcp;
        private System.Windows.Forms.GroupBox grpSerial;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialConfigControl));
            this.cmbIndicador = new System.Windows.Forms.ComboBox();
            this.cmbTipoComunicacao = new System.Windows.Forms.ComboBox();
            this.lblIndicador = new System.Windows.Forms.Label();
            this.lblTipoComunicacao = new System.Windows.Forms.Label();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.txtPortaTcp = new System.Windows.Forms.TextBox();
            this.lblIp = new System.Windows.Forms.Label();
            this.lblPortaTcp = new System.Windows.Forms.Label();
            this.lblPortaCom = new System.Windows.Forms.Label();
            this.lblParidade = new System.Windows.Forms.Label();
            this.lblDataBits = new System.Windows.Forms.Label();
            this.lblStopBits = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.cmbDataBits = new System.Windows.Forms.ComboBox();
            this.cmbParidade = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.cmbPortaCom = new System.Windows.Forms.ComboBox();
            this.pnlSerial = new System.Windows.Forms.Panel();
            this.pnlTcp = new System.Windows.Forms.Panel();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblTcp = new System.Windows.Forms.Label();
            this.grpTcp = new System.Windows.Forms.GroupBox();
            this.grpSerial = new System.Windows.Forms.GroupBox();
            this.pnlSerial.SuspendLayout();
            this.pnlTcp.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbIndicador
            // 
            this.cmbIndicador.BackColor = System.Drawing.Color.White;
            this.cmbIndicador.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbIndicador, "cmbIndicador");
            this.cmbIndicador.ForeColor = System.Drawing.Color.Black;
            this.cmbIndicador.FormattingEnabled = true;
            this.cmbIndicador.Name = "cmbIndicador";
            // 
            // cmbTipoComunicacao
            // 
            this.cmbTipoComunicacao.BackColor = System.Drawing.Color.White;
            this.cmbTipoComunicacao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTipoComunicacao, "cmbTipoComunicacao");
            this.cmbTipoComunicacao.ForeColor = System.Drawing.Color.Black;
            this.cmbTipoComunicacao.FormattingEnabled = true;
            this.cmbTipoComunicacao.Name = "cmbTipoComunicacao";
            this.cmbTipoComunicacao.SelectedIndexChanged += new System.EventHandler(this.cmbTipoComunicacao_SelectedIndexChanged);
            // 
            // lblIndicador
            // 
            resources.ApplyResources(this.lblIndicador, "lblIndicador");
            this.lblIndicador.ForeColor = System.Drawing.Color.White;
            this.lblIndicador.Name = "lblIndicador";
            // 
            // lblTipoComunicacao
            // 
            resources.ApplyResources(this.lblTipoComunicacao, "lblTipoComunicacao");
            this.lblTipoComunicacao.ForeColor = System.Drawing.Color.White;
            this.lblTipoComunicacao.Name = "lblTipoComunicacao";
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.BackColor = System.Drawing.Color.White;
            this.txtIP.ForeColor = System.Drawing.Color.Black;
            this.txtIP.Name = "txtIP";
            // 
            // txtPortaTcp
            // 
            this.txtPortaTcp.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtPortaTcp, "txtPortaTcp");
            this.txtPortaTcp.ForeColor = System.Drawing.Color.Black;
            this.txtPortaTcp.Name = "txtPortaTcp";
            // 
            // lblIp
            // 
            resources.ApplyResources(this.lblIp, "lblIp");
            this.lblIp.ForeColor = System.Drawing.Color.White;
            this.lblIp.Name = "lblIp";
            // 
            // lblPortaTcp
            // 
            resources.ApplyResources(this.lblPortaTcp, "lblPortaTcp");
            this.lblPortaTcp.ForeColor = System.Drawing.Color.White;
            this.lblPortaTcp.Name = "lblPortaTcp";
            // 
            // lblPortaCom
            // 
            resources.ApplyResources(this.lblPortaCom, "lblPortaCom");
            this.lblPortaCom.ForeColor = System.Drawing.Color.White;
            this.lblPortaCom.Name = "lblPortaCom";
            // 
            // lblParidade
            // 
            resources.ApplyResources(this.lblParidade, "lblParidade");
            this.lblParidade.ForeColor = System.Drawing.Color.White;
            this.lblParidade.Name = "lblParidade";
            // 
            // lblDataBits
            // 
            resources.ApplyResources(this.lblDataBits, "lblDataBits");
            this.lblDataBits.ForeColor = System.Drawing.Color.White;
            this.lblDataBits.Name = "lblDataBits";
            // 
            // lblStopBits
            // 
            resources.ApplyResources(this.lblStopBits, "lblStopBits");
            this.lblStopBits.ForeColor = System.Drawing.Color.White;
            this.lblStopBits.Name = "lblStopBits";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.BackColor = System.Drawing.Color.White;
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbBaudRate, "cmbBaudRate");
            this.cmbBaudRate.ForeColor = System.Drawing.Color.Black;
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Name = "cmbBaudRate";
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.BackColor = System.Drawing.Color.White;
            this.cmbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbDataBits, "cmbDataBits");
            this.cmbDataBits.ForeColor = System.Drawing.Color.Black;
            this.cmbDataBits.FormattingEnabled = true;
            this.cmbDataBits.Name = "cmbDataBits";
            // 
            // cmbParidade
            // 
            this.cmbParidade.BackColor = System.Drawing.Color.White;
            this.cmbParidade.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbParidade, "cmbParidade");
            this.cmbParidade.ForeColor = System.Drawing.Color.Black;
            this.cmbParidade.FormattingEnabled = true;
            this.cmbParidade.Name = "cmbParidade";
            // 
            // lblBaudRate
            // 
            resources.ApplyResources(this.lblBaudRate, "lblBaudRate");
            this.lblBaudRate.ForeColor = System.Drawing.Color.White;
            this.lblBaudRate.Name = "lblBaudRate";
            // 
            // cmbStopBits
            // 
            this.cmbStopBits.BackColor = System.Drawing.Color.White;
            this.cmbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbStopBits, "cmbStopBits");
            this.cmbStopBits.ForeColor = System.Drawing.Color.Black;
            this.cmbStopBits.FormattingEnabled = true;
            this.cmbStopBits.Name = "cmbStopBits";
            // 
            // cmbPortaCom
            // 
            this.cmbPortaCom.BackColor = System.Drawing.Color.White;
            this.cmbPortaCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbPortaCom, "cmbPortaCom");
            this.cmbPortaCom.ForeColor = System.Drawing.Color.Black;
            this.cmbPortaCom.FormattingEnabled = true;
            this.cmbPortaCom.Name = "cmbPortaCom";
            // 
            // pnlSerial
            // 
            this.pnlSerial.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pnlSerial.Controls.Add(this.cmbPortaCom);
            this.pnlSerial.Controls.Add(this.cmbStopBits);
            this.pnlSerial.Controls.Add(this.lblParidade);
            this.pnlSerial.Controls.Add(this.lblBaudRate);
            this.pnlSerial.Controls.Add(this.lblDataBits);
            this.pnlSerial.Controls.Add(this.cmbParidade);
            this.pnlSerial.Controls.Add(this.lblStopBits);
            this.pnlSerial.Controls.Add(this.cmbDataBits);
            this.pnlSerial.Controls.Add(this.cmbBaudRate);
            this.pnlSerial.Controls.Add(this.lblPortaCom);
            resources.ApplyResources(this.pnlSerial, "pnlSerial");
            this.pnlSerial.Name = "pnlSerial";
            // 
            // pnlTcp
            // 
            this.pnlTcp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pnlTcp.Controls.Add(this.txtIP);
            this.pnlTcp.Controls.Add(this.lblPortaTcp);
            this.pnlTcp.Controls.Add(this.txtPortaTcp);
            this.pnlTcp.Controls.Add(this.lblIp);
            resources.ApplyResources(this.pnlTcp, "pnlTcp");
            this.pnlTcp.Name = "pnlTcp";
            // 
            // lblSerial
            // 
            resources.ApplyResources(this.lblSerial, "lblSerial");
            this.lblSerial.ForeColor = System.Drawing.Color.White;
            this.lblSerial.Name = "lblSerial";
            // 
            // lblTcp
            // 
            resources.ApplyResources(this.lblTcp, "lblTcp");
            this.lblTcp.ForeColor = System.Drawing.Color.White;
            this.lblTcp.Name = "lblTcp";
            // 
            // grpTcp
            // 
            this.grpTcp.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.grpTcp, "grpTcp");
            this.grpTcp.Name = "grpTcp";
            this.grpTcp.TabStop = false;
            // 
            // grpSerial
            // 
            this.grpSerial.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.grpSerial, "grpSerial");
            this.grpSerial.Name = "grpSerial";
            this.grpSerial.TabStop = false;
            // 
            // SerialConfigControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.Controls.Add(this.cmbIndicador);
            this.Controls.Add(this.cmbTipoComunicacao);
            this.Controls.Add(this.lblIndicador);
            this.Controls.Add(this.lblTipoComunicacao);
            this.Controls.Add(this.pnlSerial);
            this.Controls.Add(this.pnlTcp);
            this.Controls.Add(this.grpTcp);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.lblTcp);
            this.Controls.Add(this.grpSerial);
            this.Name = "SerialConfigControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SerialConfigControl_Load);
            this.Resize += new System.EventHandler(this.SerialConfigControl_Resize);
            this.pnlSerial.ResumeLayout(false);
            this.pnlSerial.PerformLayout();
            this.pnlTcp.ResumeLayout(false);
            this.pnlTcp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
