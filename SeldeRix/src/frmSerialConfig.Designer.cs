using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace SeldeRix
{
    [DesignerGenerated]
    public class frmSerialConfig : Form
    {
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this._components != null)
                {
                    this._components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this._components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSerialConfig));
            this.btnSalvar = new Button();
            this.btnVoltar = new Button();
            this.ToolTip1 = new ToolTip(this._components);
            this.groupBox1 = new GroupBox();
            this.serialConfigControl = new SerialConfigControl();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.btnSalvar.BackColor = Color.FromArgb(115, 115, 115);
            this.btnSalvar.FlatAppearance.BorderColor = Color.FromArgb(115, 115, 115);
            resources.ApplyResources(this.btnSalvar, "btnSalvar");
            this.btnSalvar.Name = "btnSalvar";
            this.btnSalvar.UseVisualStyleBackColor = false;
            this.btnSalvar.Click += new EventHandler(this.btnSalvar_Click);
            this.btnVoltar.BackColor = Color.FromArgb(115, 115, 115);
            this.btnVoltar.FlatAppearance.BorderColor = Color.FromArgb(115, 115, 115);
            resources.ApplyResources(this.btnVoltar, "btnVoltar");
            this.btnVoltar.Name = "btnVoltar";
            this.btnVoltar.UseVisualStyleBackColor = false;
            this.btnVoltar.Click += new EventHandler(this.btnVoltar_Click);
            this.groupBox1.BackColor = Color.FromArgb(90, 90, 90);
            this.groupBox1.Controls.Add(this.serialConfigControl);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.serialConfigControl.BackColor = Color.FromArgb(90, 90, 90);
            resources.ApplyResources(this.serialConfigControl, "serialConfigControl");
            this.serialConfigControl.Name = "serialConfigControl";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(90, 90, 90);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSalvar);
            this.Controls.Add(this.btnVoltar);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSerialConfig";
            this.Load += new EventHandler(this.frmSerialConfig_Load);
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private IContainer _components;
        internal Button btnSalvar;
        internal Button btnVoltar;
        internal ToolTip ToolTip1;

        private GroupBox groupBox1;

        private SerialConfigControl serialConfigControl;

        private SerialConfig lSerialConfig;

        public frmSerialConfig(SerialConfig aSerialConfig)
        {
            this.lSerialConfig = aSerialConfig;
            this.InitializeComponent();
        }

        private void frmSerialConfig_Load(object sender, EventArgs e)
        {
            this.serialConfigControl.Inicializar(this.lSerialConfig);
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.btnSalvar.Enabled = false;
            this.lSerialConfig = this.serialConfigControl.GetConfiguracao();
            try
            {
                this.lSerialConfig.salvaConfiguracao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.ErroAoSalvarDados + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            this.btnSalvar.Enabled = true;
            this.Cursor = Cursors.Default;
            this.Close();
        }

        private void btnVoltar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
