/*
 * Shows a report viewer that fills the window. On load it refreshes the report, then switches to
 * print layout at a fixed 100% zoom.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Windows.Forms;

namespace DigitalScaleNet
{
    public partial class FrmExibeRelatorio : Form
    {
        public FrmExibeRelatorio()
        {
            InitializeComponent();
        }

        private void frmExibeRelatorio_Load(object sender, EventArgs e)
        {
            this.ReportViewer1.RefreshReport();
            this.ReportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            // ZoomPercent applies only while ZoomMode is Percent, so the mode is set before the
            // percentage.
            this.ReportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            this.ReportViewer1.ZoomPercent = 100;
        }
    }
}
