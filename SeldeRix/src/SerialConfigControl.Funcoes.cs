/*
 * Keeps one SerialConfig object and mirrors it into the combo boxes and text boxes. The
 * constructor fills the fixed option lists. Inicializar and ExibirConfiguracao push a config into
 * the controls, while GetConfiguracao and the property getters read the controls back into that
 * same serialConfig instance. Each property setter writes both the stored config and its control.
 * The communication-type combo decides which group, serial or TCP, is visible, and Resize
 * re-anchors the combos, groups and labels to the control's size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

namespace SeldeRix
{
    /// <summary>
    /// Componente sendo usado com o propósito de compartilhar as configurações da comunicação serial com a aplicação
    /// </summary>
    public partial class SerialConfigControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SerialConfigControl()
        {
            // serialConfig must exist before the last constructor line binds cmbIndicador to its
            // Indicadores list.
            serialConfig = new SerialConfig();
            InitializeComponent();
            InicializarGrupo();
            // usarGroupBox is still false here, so the inner controls start inside the panels.
            ExibiGrupo(usarGroupBox);
            ListaDePortas portas = new ListaDePortas();
            // Adds one entry per name that ListaDePortas reports, for indices 0 to Count-1.
            for (int j = 0; j < portas.Count; j++) {
                cmbPortaCom.Items.Add(portas.Nome(j));
            }
            // For i from 0 to 6 this gives 600, 1200, 2400, 4800, 9600, 19200 and 38400 (for
            // example, i=4 gives 600*16 = 9600). Math.Pow returns double, but the item text reads
            // as a whole number, which Convert.ToInt32 parses back later.
            for (int i = 0; i <= 6; i++) {
                cmbBaudRate.Items.Add(600 * Math.Pow(2, i));
            }
            cmbBaudRate.Items.Add(56000);
            cmbBaudRate.Items.Add(57600);
            cmbBaudRate.Items.Add(115200);
            // The order None, Odd, Even matches Parity values 0, 1 and 2, which lets SelectedIndex
            // be cast straight to Parity and back.
            cmbParidade.Items.Add(Parity.None.ToString());
            cmbParidade.Items.Add(Parity.Odd.ToString());
            cmbParidade.Items.Add(Parity.Even.ToString());
            cmbDataBits.Items.Add(7);
            cmbDataBits.Items.Add(8);
            // Item i is the number i, matching StopBits None, One and Two, so the getter can parse
            // the text while the setter sets SelectedIndex; OnePointFive has no item.
            cmbStopBits.Items.Add(0);
            cmbStopBits.Items.Add(1);
            cmbStopBits.Items.Add(2);
            // GetConfiguracao casts SelectedIndex directly to TipoDeComunicacao, and the selection
            // handler treats 0 as serial, 1 as TCP with IP and 2 as TCP without IP, so this order
            // is the one both rely on.
            cmbTipoComunicacao.Items.Add("Serial");
            cmbTipoComunicacao.Items.Add("TCP Client");
            cmbTipoComunicacao.Items.Add("TCP Server");
            // The list shown here is serialConfig.Indicadores, while selections are looked up in
            // the indicadores field; Inicializar points both at the same list.
            cmbIndicador.DataSource = serialConfig.Indicadores;
        }
        private void SerialConfigControl_Load(System.Object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Retorna as configurações da comunicação serial
        /// </summary>
        /// <returns>Retorna as configurações da comunicação serial</returns>
        public SerialConfig GetConfiguracao()
        {
            // Writes into the held serialConfig and returns that same object. Empty or non-numeric
            // text in the baud, data-bits or stop-bits combos makes Convert.ToInt32 throw out of
            // this method.
            serialConfig.Porta = cmbPortaCom.Text;
            serialConfig.BaudRate = Convert.ToInt32(cmbBaudRate.Text);
            serialConfig.Paridade = (Parity)cmbParidade.SelectedIndex;
            serialConfig.DataBits = Convert.ToInt32(cmbDataBits.Text);
            serialConfig.StopBits = (StopBits)Convert.ToInt32(cmbStopBits.Text);
            serialConfig.Indicador = indicadores[cmbIndicador.SelectedIndex].tipo;
            // A non-numeric TCP port is ignored, so PortaTcp keeps its previous value.
            try {
                serialConfig.PortaTcp = Convert.ToInt32(txtPortaTcp.Text);
            } catch (Exception ex) { }
            
            serialConfig.Ip = txtIP.Text;
            serialConfig.TipoComunicacao = (SerialConfig.TipoDeComunicacao)cmbTipoComunicacao.SelectedIndex;
            return serialConfig;
        }
        /// <summary>
        /// Inicializa o componente com as configurações passadas
        /// </summary>
        /// <param name="serialConfig">Configurações da comunicação serial</param>
        public void Inicializar(SerialConfig serialConfig)
        {
            // From here on, property reads and GetConfiguracao write into the caller's object.
            // When Indicadores is null, the current list and binding stay as they are.
            this.serialConfig = serialConfig;
            if (serialConfig.Indicadores != null)
            {
                indicadores = serialConfig.Indicadores;
                cmbIndicador.DataSource = serialConfig.Indicadores;
            }
            ExibirConfiguracao(serialConfig);
        }
        /// <summary>
        /// Exibe as configurações no tela
        /// </summary>
        /// <param name="lSerialConfig">Configurações serial</param>
        public void ExibirConfiguracao(SerialConfig lSerialConfig)
        {
            InicializarGrupo();
            // Indice is refreshed on the held serialConfig but read from lSerialConfig further
            // down; the two are the same object when called through Inicializar.
            serialConfig.AcharIndiceDoIndicador();
            cmbPortaCom.Text = lSerialConfig.Porta;
            // BaudRate 9600 becomes "9600", which matches the item of the same text and selects
            // it.
            cmbBaudRate.Text = lSerialConfig.BaudRate.ToString();
            cmbParidade.SelectedIndex = Convert.ToInt32(lSerialConfig.Paridade);
            cmbDataBits.Text = lSerialConfig.DataBits.ToString();
            cmbStopBits.Text = Convert.ToInt32(lSerialConfig.StopBits).ToString();
            txtPortaTcp.Text = lSerialConfig.PortaTcp.ToString();
            txtIP.Text = lSerialConfig.Ip;
            // If the index changes, SelectedIndexChanged runs and sets visibility; the switch
            // below then sets it again only for Serial and TCPClient.
            cmbTipoComunicacao.SelectedIndex = Convert.ToInt32(lSerialConfig.TipoComunicacao);
            switch (lSerialConfig.TipoComunicacao)
            {
                case SerialConfig.TipoDeComunicacao.Serial:
                    grupoSerial.Visible = true;
                    grupoTcp.Visible = false;
                    break;
                case SerialConfig.TipoDeComunicacao.TCPClient:
                    grupoSerial.Visible = false;
                    grupoTcp.Visible = true;
                    break;
            }
            // An index outside -1 to count-1 throws, and the first indicator is selected instead.
            try {
                cmbIndicador.SelectedIndex = lSerialConfig.Indice;
            } catch (Exception ex) {
                cmbIndicador.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Atribui ou obtém a porta de comunicação
        /// </summary>
        [Browsable(false)]
        public string Porta {
            // Reading also stores the value; empty combo text leaves the last stored port in
            // place.
            get {
                if (cmbPortaCom.Text != "")
                {
                    serialConfig.Porta = cmbPortaCom.Text;
                }
                return serialConfig.Porta;
            }
            set {
                serialConfig.Porta = value;
                cmbPortaCom.Text = value;
            }

        }
        /// <summary>
        /// Atribui ou obtém o baudrate da comunicação
        /// </summary>
        [Browsable(false)]
        public int BaudRate {
            // On a parse failure the stored baud rate is returned unchanged.
            get {
                try
                {
                    serialConfig.BaudRate = Convert.ToInt32(cmbBaudRate.Text);
                }
                catch (Exception e) { }
                return serialConfig.BaudRate;
            }
            set {
                serialConfig.BaudRate = value;
                try
                {
                    cmbBaudRate.Text = value.ToString();
                }
                catch (Exception e) { }
            }
        }
        /// <summary>
        /// Atribui ou obtém a paridade
        /// </summary>
        [Browsable(false)]
        public Parity Paridade {
            get {
                try
                {
                    serialConfig.Paridade = (Parity)cmbParidade.SelectedIndex;
                }
                catch (Exception e) { }
                return serialConfig.Paridade;
            }
            set {
                serialConfig.Paridade = value;
                try
                {
                    // Mark or Space has no item, so the exception is swallowed; serialConfig keeps
                    // the new value while the combo keeps its old selection.
                    cmbParidade.SelectedIndex = Convert.ToInt32(value);
                }
                catch (Exception e) { }
            }
        }
        /// <summary>
        /// Atribui ou obtém a quantidade de bits de dados
        /// </summary>
        [Browsable(false)]
        public int DataBits {
            get {
                try
                {
                    serialConfig.DataBits = Convert.ToInt32(cmbDataBits.Text);
                }
                catch (Exception e) { }
                return serialConfig.DataBits;
            }
            set {
                serialConfig.DataBits = value;
                // This setter has no guard; values other than 7 or 8 match no item.
                cmbDataBits.Text = value.ToString();
            }
        }
        /// <summary>
        /// Atribui ou obtém a quantidade de stop bits
        /// </summary>
        [Browsable(false)]
        public StopBits StopBits {
            get {
                try
                {
                    serialConfig.StopBits = (StopBits)Convert.ToInt32(cmbStopBits.Text);
                }
                catch (Exception e) { }
                return serialConfig.StopBits;
            }
            set {
                serialConfig.StopBits = value;
                try
                {

                    // Setting StopBits.Two selects index 2, whose text "2" the getter parses back
                    // to the same value.
                    cmbStopBits.SelectedIndex = Convert.ToInt32(value);
                }
                catch (Exception e) { }
            }
        }

        [Browsable(false)]
        public string Ip {
            get {
                // Same rule as Porta: empty text keeps the stored IP.
                if (txtIP.Text != "")
                {
                    serialConfig.Ip = txtIP.Text;
                }
                return serialConfig.Ip;
            }
            set { serialConfig.Ip = value; txtIP.Text = value; }

        }

        [Browsable(false)]
        public int PortaTcp {
            get {
                try
                {
                    serialConfig.PortaTcp = Convert.ToInt32(txtPortaTcp.Text);
                }
                catch (Exception e) { }
                return serialConfig.PortaTcp;
            }
            set { serialConfig.PortaTcp = value; txtPortaTcp.Text = value.ToString(); }
        }

        [Browsable(false)]
        public SerialConfig.TipoDeComunicacao TipoComunicacao {
            get {
                try
                {
                    serialConfig.TipoComunicacao = (SerialConfig.TipoDeComunicacao)cmbTipoComunicacao.SelectedIndex;
                }
                catch (Exception ex) { }
                return serialConfig.TipoComunicacao;
            }
            set {
                serialConfig.TipoComunicacao = value;
                // Changing the index raises SelectedIndexChanged, which updates the group
                // visibility.
                cmbTipoComunicacao.SelectedIndex = Convert.ToInt32(value);
            }
        }

        [Browsable(false)]
        public FormatoTransmissao.Indicadores Indicador {
            get {
                try
                {
                    serialConfig.Indicador = indicadores[cmbIndicador.SelectedIndex].tipo;
                }
                catch (Exception e) { }
                return serialConfig.Indicador;
            }
            set {
                serialConfig.Indicador = value;
                // Indice is recomputed from the new indicator before it is selected; an index out
                // of range falls back to the first item.
                serialConfig.AcharIndiceDoIndicador();
                try
                {
                    cmbIndicador.SelectedIndex = serialConfig.Indice;
                }
                catch (Exception e)
                {
                    cmbIndicador.SelectedIndex = 0;
                }
            }
        }
        private void cmbTipoComunicacao_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ensures grupoSerial and grupoTcp are not null before the cases below use them.
            InicializarGrupo();
            switch (cmbTipoComunicacao.SelectedIndex)
            {
                case 0:
                    // Separate header labels show only in panel mode, as ExibiGrupo also sets.
                    lblSerial.Visible = !usarGroupBox;
                    grupoSerial.Visible = true;
                    lblTcp.Visible = false;
                    grupoTcp.Visible = false;
                    break;
                case 1:                   
                    lblSerial.Visible = false;
                    grupoSerial.Visible = false;
                    lblTcp.Visible = !usarGroupBox;
                    lblIp.Visible = true;
                    grupoTcp.Visible = true;
                    txtIP.Visible = true;
                    break;
                // TCP server mode keeps the port field but hides the IP label and box.
                case 2:
                    lblSerial.Visible = false;
                    grupoSerial.Visible = false;
                    lblTcp.Visible = !usarGroupBox;
                    lblIp.Visible = false;
                    grupoTcp.Visible = true;
                    txtIP.Visible = false;
                    break;
                default:
                    break;
            }
        }

        private void SerialConfigControl_Resize(object sender, EventArgs e)
        {
            // OnPaint also calls Reposicionar, so the layout is redone after each paint as well.
            Reposicionar();
        }

        private void Reposicionar()
        {
            //Posiciona tipo com
            int left = this.Width - cmbTipoComunicacao.Width;
            // Right-aligns the type combo: a Width of 400 with a 150-wide combo gives Left 250.
            lblTipoComunicacao.Left = left;
            cmbTipoComunicacao.Left = left;

            //Posiciona indicador
            int widthIndicador = this.Width - cmbTipoComunicacao.Width - 20;
            // With the same numbers, the indicator combo is 400-150-20 = 230 wide.
            cmbIndicador.Width = widthIndicador;

            //Novo tamanho do painel usado pela comunicação serial
            pnlSerial.Width = this.Width;
            pnlTcp.Width = this.Width;

            // Group boxes are one pixel narrower and one pixel higher than the panels they
            // replace.
            grpSerial.Width = this.Width - 1;
            grpTcp.Width = this.Width - 1;

            //Novo top dos painéis
            int top = this.Height - pnlSerial.Height;
            // Bottom-aligns the groups: Height 300 with a 120-high panel gives Top 180.
            pnlSerial.Top = top;
            pnlTcp.Top = top;
            grpSerial.Top = top - 1;
            grpTcp.Top = top - 1;

            //Novo top da Label
            int topLabel = top - 2 - lblSerial.Height;
            // The labels sit 2 px above the groups: with a 20-high label, 180-2-20 = 158.
            lblSerial.Top = topLabel;
            lblTcp.Top = topLabel;
        }
    }
}
