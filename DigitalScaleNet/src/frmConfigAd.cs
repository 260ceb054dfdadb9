/*
 * Edits the connection settings of a DigitalScale, held in lDados, and writes them back only when
 * Ok is accepted. Load fills the type lists and selects the scale's current values. ConfigurarTela
 * then shows either the serial or the Ethernet group. For serial, PreeencherCombos builds the
 * option lists from the ParametrosAd of the chosen model, and PreeencherParidade narrows parity to
 * what the selected data bits allow. lBlnPodeEvento stays false until Load ends and is cleared
 * around every programmatic fill, so the change handlers do nothing while the code itself moves
 * selections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DigitalScaleNet.Auxiliar;
using Fennerix.Localization;

namespace DigitalScaleNet
{
    public partial class frmConfigAd : Form
    {
        private DigitalScale lDados;
        /// <summary>
        /// Each fill method saves this flag, clears it and restores it, so nested fills leave it as
        /// they found it.
        /// </summary>
        private bool lBlnPodeEvento;
        /// <summary>
        /// Widths in Designer font units, scaled in Load; they make the form narrower than its
        /// Designer size.
        /// </summary>
        private const int FORM_WIDTH = 294;
        private const int GROUP_WIDTH = 249;
        private ParametrosAd parametrosAd;
        /// <summary>
        /// Parallel to the items of cmbDataBits: entry i is the data-bits code for item i, and the
        /// code shown is code + 7.
        /// </summary>
        private List<int> listaDedatabits;
        private List<int> listaDeParidade;
        /// <summary>
        /// Order none, odd, even matches the values 0, 1 and 2 of System.IO.Ports.Parity, so a
        /// parity code indexes this array.
        /// </summary>
        string[] paridadeNome;

        public frmConfigAd(DigitalScale aDados, System.Drawing.Icon aIcon)
        {
            InitializeComponent();
            lDados = aDados;
            this.Icon = aIcon;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Index 1 is Ethernet and 0 is Serial, the order the items are added in Load.
            if (cmbTipoComunicacao.SelectedIndex == 1) // ethernet
            {
                if (String.IsNullOrEmpty(txtIp.Text.Trim()))
                {
                    MessageBox.Show("Por favor preencha o campo do endereço IP no formato x.x.x.x" + Environment.NewLine + "Exemplo: 192.168.1.100");
                    txtIp.Focus();
                    return;
                }

                if (!Simulate.IsNumeric(txtPortaTcp.Text))
                {
                    MessageBox.Show("Por favor preencha o campo do Porta TCP com um valor numérico");
                    txtPortaTcp.Focus();
                    return;
                }

                lDados.ipDoAd = txtIp.Text;
                lDados.portaTcpDoAd = Convert.ToInt32(txtPortaTcp.Text);
            }
            else
            {
                // campos da serial
                lDados.BaudRate = Convert.ToInt32(cmbBaudRate.Text);
                // The lists store codes, not counts: code 1 becomes 8 data bits, as shown in the
                // combo.
                lDados.DataBits = this.listaDedatabits[this.cmbDataBits.SelectedIndex] + 7;
                lDados.Paridade = (System.IO.Ports.Parity)this.listaDeParidade[this.cmbParity.SelectedIndex];
                lDados.StopBits = Convert.ToInt32(cmbStopBits.Text);
                lDados.RtsEnabled = chkRtsEnabled.Checked;
                SalvarSerialSettings();
            }

            // The selected index and the enum value are treated as the same number here and in
            // Load, so the item order in Load must follow the TipoAD and TipoComunicacao enums.
            lDados.tipoAd = (DigitalScale.TipoAD)cmbTipoAd.SelectedIndex;
            lDados.tipoComunicacaoAd = (DigitalScale.TipoComunicacao)cmbTipoComunicacao.SelectedIndex;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Packs the serial choices into one int, from the high bits down: baud-rate index, two
        /// bits of parity, one of data bits, one of stop bits, one of RTS. For example, baud index
        /// 2, parity 1, data code 1, stop 0 and RTS on give 2&lt;&lt;2=8, |1=9, &lt;&lt;1=18,
        /// |1=19, &lt;&lt;1=38, &lt;&lt;1=76, |1=77.
        /// </summary>
        private void SalvarSerialSettings()
        {
            int res = this.cmbBaudRate.SelectedIndex;
            res = res << 2;
            res = res | this.listaDeParidade[this.cmbParity.SelectedIndex];
            res = res << 1;
            res = res | this.listaDedatabits[this.cmbDataBits.SelectedIndex];
            res = res << 1;
            res = res | this.parametrosAd.StopBitsRange[this.cmbStopBits.SelectedIndex];
            res = res << 1;
            res = res | (chkRtsEnabled.Checked ? 1 : 0);
            lDados.SerialSettings = res;
        }

        /// <summary>
        /// Returns true only for four dot-separated parts that each pass Simulate.IsNumeric; it
        /// does not check the range of each part.
        /// </summary>
        private bool isIpOk(string ip)
        {
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
                return false;

            for (int i = 0; i < parts.Length; i++)
            {
                if (!Simulate.IsNumeric(parts[i]))
                    return false;
            }
            return true;
        }

        private void btnCancela_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmConfigAd_Load(object sender, EventArgs e)
        {
            // The widths are for the Designer's 6x13 font; the controls were scaled to the current one.
            float escala = CurrentAutoScaleDimensions.Width / 6F;
            Width = (int)(FORM_WIDTH * escala);
            grpAd.Width = (int)(GROUP_WIDTH * escala);

            grpSerial.Location = grpEthernet.Location;
            lblBaudRate.Text = Strings.String16;
            lblParity.Text = Strings.String77;
            paridadeNome = new string[3] { "none", "odd", "even" };

            cmbTipoComunicacao.Items.Add("Serial");
            cmbTipoComunicacao.Items.Add("Ethernet");
            cmbTipoAd.Items.Add("PDCC-M");
            cmbTipoAd.Items.Add("PDCC");
            cmbTipoAd.Items.Add("DHS");
            cmbTipoAd.Items.Add("DSC");
            cmbTipoAd.Items.Add("HBM");
            cmbTipoAd.Items.Add("iQube2");
            cmbTipoAd.Items.Add("CLM8");
            cmbTipoAd.Items.Add("SDS");
            cmbTipoAd.Items.Add("MPRP-D");
            cmbTipoAd.Items.Add("Zemic");

            // A stored value beyond the list makes the SelectedIndex setter throw, and the first
            // item is used instead.
            try
            {
                cmbTipoComunicacao.SelectedIndex = (int)lDados.tipoComunicacaoAd;
            }
            catch (Exception)
            {
                cmbTipoComunicacao.SelectedIndex = 0;
            }

            try
            {
                cmbTipoAd.SelectedIndex = (int)lDados.tipoAd;
            }
            catch (Exception)
            {
                cmbTipoAd.SelectedIndex = 0;
            }

            // Must run before the saved serial values are applied, because it fills the serial
            // combos those values are selected from.
            ConfigurarTela();

            if (lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
            {
                txtIp.Text = lDados.ipDoAd;
                txtPortaTcp.Text = Convert.ToString(lDados.portaTcpDoAd);
            }
            else
            {
                try
                {
                    cmbBaudRate.Text = lDados.BaudRate.ToString();
                    cmbDataBits.Text = lDados.DataBits.ToString();
                    // Run again because the parity list depends on the data bits just selected.
                    PreeencherParidade();
                    // Parity values above 2 have no name in paridadeNome; that throw, like any
                    // other here, is swallowed and leaves the fields already set as they are.
                    cmbParity.Text = this.paridadeNome[(int)lDados.Paridade];
                    cmbStopBits.Text = lDados.StopBits.ToString();
                }
                catch (Exception) { }
            }

            chkRtsEnabled.Checked = lDados.RtsEnabled;

            lBlnPodeEvento = true;
        }

        private void cmbTipoComunicacao_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
                return;
            ConfigurarTela();
        }

        /// <summary>
        /// Shows the serial group for index 0 and the Ethernet group otherwise; only the serial
        /// case rebuilds the combos for the current model.
        /// </summary>
        private void ConfigurarTela()
        {
            bool periodoEvento = lBlnPodeEvento;
            lBlnPodeEvento = false;

            if (cmbTipoComunicacao.SelectedIndex == 0) // serial
            {
                grpSerial.Visible = true;
                this.PreeencherCombos();
            }
            grpEthernet.Visible = (cmbTipoComunicacao.SelectedIndex == 1);
            grpSerial.Visible = !grpEthernet.Visible;
            lBlnPodeEvento = periodoEvento;
        }

        /// <summary>
        /// Rebuilds every serial combo from the selected model's ranges and preselects that model's
        /// defaults, which discards any earlier serial choice.
        /// </summary>
        private void PreeencherCombos()
        {
            bool podeEvento = lBlnPodeEvento;
            lBlnPodeEvento = false;
            DigitalScale.TipoAD modelo = (DigitalScale.TipoAD)this.cmbTipoAd.SelectedIndex;
            this.parametrosAd = new ParametrosAd(modelo);

            this.cmbBaudRate.Items.Clear();
            foreach (int valor in this.parametrosAd.BaudRateRange)
            {
                this.cmbBaudRate.Items.Add(valor.ToString());
            }
            ColocarValorNoCombo(this.cmbBaudRate, this.parametrosAd.BaudRate.ToString());

            this.cmbDataBits.Items.Clear();
            this.listaDedatabits = new List<int>();
            // DatabitParidadeRange has one row per allowed (data bits, parity) pair. Only repeats
            // in consecutive rows are skipped, so rows {0,0},{0,1},{1,0},{1,2} give the codes
            // [0,1], shown as "7" and "8".
            int ultimaDateBits = -1;
            for (int i = 0; i < this.parametrosAd.DatabitParidadeRange.GetLength(0); i++)
            {
                int databit = this.parametrosAd.DatabitParidadeRange[i, 0];
                if (databit == ultimaDateBits)
                    continue;

                ultimaDateBits = databit;
                this.listaDedatabits.Add(databit);
                this.cmbDataBits.Items.Add((databit + 7).ToString());
            }
            ColocarValorNoCombo(this.cmbDataBits, this.parametrosAd.DataBits.ToString());

            this.PreeencherParidade();

            this.cmbStopBits.Items.Clear();
            foreach (int valor in parametrosAd.StopBitsRange)
            {
                // Stop-bit codes are shown plus one, so code 0 appears as 1 and
                // SalvarSerialSettings stores the code, not the shown number.
                this.cmbStopBits.Items.Add(valor + 1);
            }
            ColocarValorNoCombo(this.cmbStopBits, this.parametrosAd.StopBits.ToString());

            lBlnPodeEvento = podeEvento;
        }

        /// <summary>
        /// Needs listaDedatabits filled and a data-bits item selected, since it looks up the
        /// selected code.
        /// </summary>
        private void PreeencherParidade()
        {
            bool podeEvento = lBlnPodeEvento;
            lBlnPodeEvento = false;
            this.cmbParity.Items.Clear();
            this.listaDeParidade = new List<int>();

            // Collects, in listaDeParidade, the parity codes of every row whose data-bits code
            // matches the selection.
            int dbIndex = this.listaDedatabits[this.cmbDataBits.SelectedIndex];
            for (int i = 0; i < this.parametrosAd.DatabitParidadeRange.GetLength(0); i++)
            {
                if (this.parametrosAd.DatabitParidadeRange[i, 0] == dbIndex)
                {
                    this.listaDeParidade.Add(this.parametrosAd.DatabitParidadeRange[i, 1]);
                    this.cmbParity.Items.Add(this.paridadeNome[this.parametrosAd.DatabitParidadeRange[i, 1]]);
                }
            }

            // Preselects the model's default parity; if that parity is not allowed for these data
            // bits, the check at the end of ColocarValorNoCombo picks the first one.
            this.ColocarValorNoCombo(this.cmbParity, this.paridadeNome[(int)this.parametrosAd.Paridade]);
            lBlnPodeEvento = podeEvento;
        }

        private void cmbDataBits_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
                return;
            this.PreeencherParidade();
        }

        private void cmbTipoAd_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!lBlnPodeEvento)
                return;
            ConfigurarTela();
        }

        /// <summary>
        /// Selects the item whose text equals valor.
        /// </summary>
        private void ColocarValorNoCombo(System.Windows.Forms.ComboBox combo, string valor)
        {
            try
            {
                combo.Text = valor;
            }
            catch (Exception)
            {
                combo.SelectedIndex = 0;
            }
            // If the value is not in the list, the first item is selected, when there is one.
            if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
            {
                combo.SelectedIndex = 0;
            }
        }

    }
}
