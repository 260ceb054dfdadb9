namespace WTButtonNet
{
    partial class WTButtonNet
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // These are our timers
        internal System.Windows.Forms.Timer tmrReseta;

        internal System.Windows.Forms.Timer tmrClick;

        internal System.Windows.Forms.PictureBox button;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Diagnostics.DebuggerNonUserCode]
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tmrReseta = new System.Windows.Forms.Timer(components);
            tmrClick = new System.Windows.Forms.Timer(components);
            button = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)button).BeginInit();
            SuspendLayout();
            // 
            // tmrClick
            // 
            tmrClick.Interval = 10;
            tmrClick.Tick += new System.EventHandler(tmrClick_Tick);
            // 
            // button
            // 
            button.BackColor = System.Drawing.Color.Transparent;
            button.Image = global::WTButtonNet.Properties.Resources.zerar1;
            button.Location = new System.Drawing.Point(0, 0);
            button.Name = "button";
            button.Size = new System.Drawing.Size(94, 94);
            button.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            button.TabIndex = 5;
            button.TabStop = false;
            button.Click += new System.EventHandler(this.button_Click);
            button.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pctOver_MouseDown);
            button.MouseEnter += new System.EventHandler(this.pctNormal_MouseEnter);
            button.MouseLeave += new System.EventHandler(this.pctOver_MouseLeave);
            button.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pctOver_MouseUp);
            // 
            // WTButtonNet
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ActiveBorder;
            Controls.Add(button);
            Name = "WTButtonNet";
            Size = new System.Drawing.Size(132, 116);
            Load += new System.EventHandler(this.WTButtonNet_Load);
            EnabledChanged += new System.EventHandler(this.WTButtonNet_EnabledChanged);
            SizeChanged += new System.EventHandler(this.WTButtonNet_SizeChanged);
            Leave += new System.EventHandler(this.WTButtonNet_Leave);
            ((System.ComponentModel.ISupportInitialize)button).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
