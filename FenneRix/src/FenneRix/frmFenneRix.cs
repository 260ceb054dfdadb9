/*
 * The weighing window for one indicator. It hosts the sdgBal control and mirrors that control's
 * weight, status flags, message and metrological data on labels. Load reads this code's row in the
 * configuracoes table and starts tmrInicializar, which connects only once ProntoParaIniciar is
 * true. NovoPeso and DadosAtualizados from the control are marshalled to the UI thread with
 * BeginInvoke, while tmrMostrarPeso refreshes the status every 500 ms regardless. Closing from the
 * title bar only hides the window until FecharConexoes sets lBlnFechando.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using clsBanco;
using Fncbase;
using Fennerix.Constantes;
using FenneRix.Auxiliar;
using FenneRix.Constantes;

namespace FenneRix
{
    /// <summary>
    /// Janela de pesagem de um indicador (uma por linha da tabela indicadores). Hospeda o controle
    /// sdgBal, que lê a balança, e mostra o peso, o estado e os dados metrológicos que ele informa.
    /// </summary>
    partial class frmFenneRix : Form
    {
        public delegate void TerminouDeLerASealingBoxEventHandler(int aIntIndex);
        /// <summary>
        /// Avisa, com o Index da janela, que o controle terminou de ler a sealing box.
        /// </summary>
        public event TerminouDeLerASealingBoxEventHandler TerminouDeLerASealingBox;

        private IContainer components;
        internal DigitalScaleNet.DigitalScaleNet sdgBal;
        internal Timer tmrInicializar;
        internal Timer tmrMostrarPeso;
        internal Label lblPeso;
        internal Label lblEstavel;
        internal Label lblZero;
        internal Label lblLiquido;
        internal Label lblSobrecarga;
        internal Label lblMensagem;
        internal Label lblMax;
        internal Label lblMin;
        internal Label lblE;
        internal Label lblN;
        internal Label lblPortaria;
        internal Label lblModelo;
        internal Button btnZerar;
        internal Button btnTarar;
        internal Button btnConfigurar;
        internal Button btnConfiguracao;
        internal Button btnFechar;

        /// <summary>
        /// The code is fixed at construction and is the key of this window's row in configuracoes.
        /// </summary>
        private readonly string lStrCodigo;
        private readonly string lStrNome;
        private int lIntIndex;
        private bool lBlnProntoParaIniciar;
        private int lIntTopSalvo;
        private int lIntLeftSalvo;
        /// <summary>
        /// Verdadeiro depois de FecharConexoes: só então a janela fecha de fato; antes disso o
        /// botão fechar da barra de título apenas a esconde (o ícone da bandeja a mostra de novo).
        /// </summary>
        private bool lBlnFechando;

        public frmFenneRix(string aStrCodigo, string aStrNome, int aIntLeft, int aIntTop)
        {
            InitializeComponent();
            lStrCodigo = aStrCodigo;
            lStrNome = aStrNome;

            // Código "0" sem nome mantém o título simples; código "3" com nome "A" dá
            // "FenneRix (<String126> 3-A)".
            Text = Application.ProductName;
            if (lStrCodigo != "0" || !string.IsNullOrEmpty(lStrNome))
            {
                Text = Text + " (" + Fennerix.Localization.Strings.String126 + " " + lStrCodigo;
                if (!string.IsNullOrEmpty(lStrNome))
                {
                    Text = Text + "-" + lStrNome;
                }
                Text = Text + ")";
            }

            // Manual placement is needed so the given Location is honored. Seeding the saved
            // position keeps TopSalvo and LeftSalvo valid before the window ever moves.
            StartPosition = FormStartPosition.Manual;
            Location = new Point(aIntLeft, aIntTop);
            lIntLeftSalvo = aIntLeft;
            lIntTopSalvo = aIntTop;

            // The control gets the identity and title before Load runs, so they are in place
            // before tmrInicializar can connect.
            sdgBal.CodBal = lStrCodigo;
            sdgBal.NomeBal = lStrNome;
            sdgBal.Titulo = Text;
            // The two-letter code of the UI culture, e.g. "pt" for pt-BR.
            sdgBal.Idioma = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            sdgBal.PastaProgramData = V.pastaProgramData;
            sdgBal.FennerixIcon = V.icon;
            sdgBal.VersaoFennerix = Application.ProductVersion;
            sdgBal.Indicadores = Balancas.listaDeIndicadores;
        }

        #region Propriedades
        public string Codigo
        {
            get { return lStrCodigo; }
        }

        public string Nome
        {
            get { return lStrNome; }
        }

        /// <summary>
        /// Posição da janela nos vetores de Balancas.
        /// </summary>
        public int Index
        {
            get { return lIntIndex; }
            set
            {
                // The index is forwarded so that the window and its control refer to the same
                // position.
                lIntIndex = value;
                sdgBal.IndicadorIndex = value;
            }
        }

        public bool ReconhecerPortaBal
        {
            get { return sdgBal.ReconhecerPortaBal; }
            set { sdgBal.ReconhecerPortaBal = value; }
        }

        /// <summary>
        /// tmrInicializar só conecta a balança quando este valor é verdadeiro.
        /// </summary>
        public bool ProntoParaIniciar
        {
            get { return lBlnProntoParaIniciar; }
            set { lBlnProntoParaIniciar = value; }
        }

        public IDbConnection DataConnection
        {
            get { return sdgBal.DataConnection; }
            set { sdgBal.DataConnection = value; }
        }

        public string NumeroDeSerie
        {
            get { return sdgBal.NumeroDeSerie; }
        }

        /// <summary>
        /// Última posição da janela em estado normal (minimizada ela não conta).
        /// </summary>
        public int TopSalvo
        {
            get { return lIntTopSalvo; }
        }

        public int LeftSalvo
        {
            get { return lIntLeftSalvo; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Traz a janela para a frente, restaurando-a se estiver escondida ou minimizada.
        /// </summary>
        public void Mostrar()
        {
            // Show is needed first because a window closed from the title bar was only hidden.
            // Activate then brings it to the front.
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        public void FecharConexoes()
        {
            // The flag is set first so that any close after this call passes FormClosing instead
            // of turning into Hide. The timer is stopped so a pending tick cannot reconnect after
            // FecharConexao.
            lBlnFechando = true;
            tmrInicializar.Enabled = false;
            sdgBal.FecharConexao();
            FecharSaidas();
        }

        /// <summary>
        /// Lê a linha de configuracoes deste indicador, criando-a quando não existe, e habilita os
        /// botões Zerar, Tarar e Fechar conforme ela (um campo vazio habilita).
        /// </summary>
        public void CarregaConfiguracoes()
        {
            ExibeErro lExibeErro = new ExibeErro(Application.ProductName);
            int lIntLinha = -1;
            // Reloading clears the closing flag, so a title-bar close goes back to hiding the
            // window.
            lBlnFechando = false;
            try
            {
                lExibeErro.Acao = Fennerix.Localization.Strings.ErroAoAbrirAtabela_ + "'Configuracoes'";
                ConfiguracoesDao rscmdConfiguracoes = new ConfiguracoesDao(DataConnection, ConnectionManager.TiposDeBanco.SQLite);
                rscmdConfiguracoes.Open("SELECT * FROM configuracoes");
                // If codes repeat, the last matching row wins; with no match lIntLinha stays -1.
                for (int i = 0; i < rscmdConfiguracoes.RecordCount; i++)
                {
                    if (rscmdConfiguracoes.GetStringP("codigo", i) == lStrCodigo)
                    {
                        lIntLinha = i;
                    }
                }
                if (lIntLinha < 0)
                {
                    // The new row carries only codigo and is taken to be the last record, e.g. 3
                    // rows before the insert give index 3. Its empty fields then enable every
                    // button.
                    rscmdConfiguracoes.AddNew();
                    rscmdConfiguracoes.SetFields("codigo", lStrCodigo);
                    rscmdConfiguracoes.Update();
                    lIntLinha = rscmdConfiguracoes.RecordCount - 1;
                }

                lExibeErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Configuracoes'";
                btnZerar.Enabled = rscmdConfiguracoes.GetBooleanP("HabilitaZero", lIntLinha, true);
                btnTarar.Enabled = rscmdConfiguracoes.GetBooleanP("HabilitaTara", lIntLinha, true);
                btnFechar.Enabled = rscmdConfiguracoes.GetBooleanP("HabilitaFechar", lIntLinha, true);
                CarregaSaidas(rscmdConfiguracoes, lIntLinha);
                rscmdConfiguracoes.Close();
            }
            catch (Exception e)
            {
                // The message uses the last Acao set, so it tells whether opening the table or
                // reading it failed.
                lExibeErro.Exibir(e);
            }
        }

        public void RegistraCalibracao(TipoEvento aTipoEvento, string aStrArquivoPrintScreen)
        {
            sdgBal.RegistraCalibracao(aTipoEvento, aStrArquivoPrintScreen);
        }

        /// <summary>
        /// Peso e estado, na thread da janela. Chamado a cada novo peso do controle.
        /// </summary>
        private void MostrarPeso()
        {
            // The shutdown request is checked here, on the UI thread, before the display is
            // updated.
            if (sdgBal.DeveFecharPrograma)
            {
                Balancas.Finalizar();
            }
            MostrarEstado();
            EnviarPeso();
        }

        /// <summary>
        /// Peso, estado e mensagem do controle. Também a cada tmrMostrarPeso: quando a última célula
        /// ou a sealing box não responde, nenhuma rodada termina e NovoPeso não vem.
        /// </summary>
        private void MostrarEstado()
        {
            // Overload ("OL") or a weight that is not ok shows dashes. PesoOk true with Status
            // "ST" and PesoFormatado "12.5" gives "12.5 kg" with lblEstavel lit.
            lblPeso.Text = sdgBal.PesoOk && sdgBal.Status != "OL" ? sdgBal.PesoFormatado + " kg" : "-----";
            lblEstavel.Enabled = sdgBal.PesoOk && sdgBal.Status == "ST";
            // An enabled label reads as lit, so each flag maps straight onto Enabled.
            lblSobrecarga.Enabled = sdgBal.Status == "OL";
            lblZero.Enabled = sdgBal.InZero;
            lblLiquido.Text = sdgBal.IsLiquido ? "Líquido" : "Bruto";
            lblMensagem.Text = sdgBal.CellsError;
        }

        /// <summary>
        /// Dados metrológicos lidos da sealing box.
        /// </summary>
        private void MostrarDadosLegais()
        {
            lblMax.Text = "Max: " + sdgBal.Max;
            lblMin.Text = "Min: " + sdgBal.Min;
            lblE.Text = "e = " + sdgBal.E;
            lblN.Text = "n = " + sdgBal.N;
            lblPortaria.Text = sdgBal.Portaria;
            lblModelo.Text = sdgBal.Modelo;
            lblMensagem.Text = sdgBal.CellsError;
        }

        /// <summary>
        /// Ponto de entrada da configuração do usuário (FrmConfiguracao).
        /// </summary>
        partial void AbrirConfiguracaoDoUsuario();
        #endregion

        #region Eventos
        private void TmrInicializar_Tick(object sender, EventArgs e)
        {
            // The timer keeps ticking every 500 ms until the window is ready. It then disables
            // itself, so each enabling of the timer leads to at most one connection attempt.
            if (!lBlnProntoParaIniciar)
            {
                return;
            }
            tmrInicializar.Enabled = false;
            // Balancas.AbrirConexoes conecta antes de religar este timer.
            if (!sdgBal.IsConectado())
            {
                // The control is connected only if it is not already connected.
                sdgBal.Conectar();
            }
            // Shows the control's error right away rather than waiting for the next refresh.
            lblMensagem.Text = sdgBal.CellsError;
        }

        private void FrmFenneRix_Load(object sender, EventArgs e)
        {
            // The configuration loads before the timer starts, so the button states are set before
            // the connection exists.
            CarregaConfiguracoes();
            tmrInicializar.Enabled = true;
        }

        private void FrmFenneRix_LocationChanged(object sender, EventArgs e)
        {
            // Only positions in the normal state are saved, so minimized or maximized coordinates
            // never overwrite TopSalvo and LeftSalvo.
            if (WindowState == FormWindowState.Normal)
            {
                lIntTopSalvo = Top;
                lIntLeftSalvo = Left;
            }
        }

        private void FrmFenneRix_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closes are intercepted; closes for other reasons, such as Windows shutting
            // down or an application exit, go through.
            if (e.CloseReason == CloseReason.UserClosing && !lBlnFechando)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void TmrMostrarPeso_Tick(object sender, EventArgs e)
        {
            MostrarEstado();
        }

        private void SdgBal_NovoPeso(object sender, EventArgs e)
        {
            // NovoPeso vem de uma thread do pool.
            if (IsHandleCreated)
            {
                // BeginInvoke does not wait, so the sending thread is not blocked. The
                // IsHandleCreated check avoids an exception when no window handle exists yet.
                BeginInvoke((MethodInvoker)MostrarPeso);
            }
        }

        private void SdgBal_DadosAtualizados(object sender, EventArgs args)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)MostrarDadosLegais);
            }
        }

        private void SdgBal_LeituraDaSealingBoxFinalizada()
        {
            // The event is raised only if someone subscribed, and it passes Index so the listener
            // knows which window finished.
            TerminouDeLerASealingBox?.Invoke(lIntIndex);
        }

        private void BtnZerar_Click(object sender, EventArgs e)
        {
            // Zerar, Tarar and Configurar act on the scale only through the control; the window
            // keeps no state for them.
            sdgBal.Zerar();
        }

        private void BtnTarar_Click(object sender, EventArgs e)
        {
            sdgBal.Tarar();
        }

        private void BtnConfigurar_Click(object sender, EventArgs e)
        {
            sdgBal.Configurar();
        }

        private void BtnConfiguracao_Click(object sender, EventArgs e)
        {
            AbrirConfiguracaoDoUsuario();
        }

        private void BtnFechar_Click(object sender, EventArgs e)
        {
            // This button does not close just this window: it calls Balancas.Finalizar, the same
            // call MostrarPeso makes when the control asks to end.
            Balancas.Finalizar();
        }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // components owns both timers, which were created with it, so disposing it stops
                // and releases them.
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
            components = new Container();
            sdgBal = new DigitalScaleNet.DigitalScaleNet();
            tmrInicializar = new Timer(components);
            tmrMostrarPeso = new Timer(components);
            lblPeso = new Label();
            lblEstavel = new Label();
            lblZero = new Label();
            lblLiquido = new Label();
            lblSobrecarga = new Label();
            lblMensagem = new Label();
            lblMax = new Label();
            lblMin = new Label();
            lblE = new Label();
            lblN = new Label();
            lblPortaria = new Label();
            lblModelo = new Label();
            btnZerar = new Button();
            btnTarar = new Button();
            btnConfigurar = new Button();
            btnConfiguracao = new Button();
            btnFechar = new Button();
            SuspendLayout();

            // lblPeso
            lblPeso.BackColor = Color.Black;
            lblPeso.ForeColor = Color.Lime;
            lblPeso.Font = new Font("Microsoft Sans Serif", 36F, FontStyle.Bold);
            lblPeso.Location = new Point(12, 12);
            lblPeso.Name = "lblPeso";
            lblPeso.Size = new Size(400, 64);
            lblPeso.Text = "-----";
            lblPeso.TextAlign = ContentAlignment.MiddleRight;

            // lblEstavel, lblZero, lblLiquido, lblSobrecarga: habilitado = aceso
            lblEstavel.Enabled = false;
            lblEstavel.Location = new Point(12, 82);
            lblEstavel.Name = "lblEstavel";
            lblEstavel.Size = new Size(100, 18);
            lblEstavel.Text = "Estável";
            lblZero.Enabled = false;
            lblZero.Location = new Point(112, 82);
            lblZero.Name = "lblZero";
            lblZero.Size = new Size(100, 18);
            lblZero.Text = "Zero";
            lblLiquido.Location = new Point(212, 82);
            lblLiquido.Name = "lblLiquido";
            lblLiquido.Size = new Size(100, 18);
            lblLiquido.Text = "Bruto";
            lblSobrecarga.Enabled = false;
            lblSobrecarga.Location = new Point(312, 82);
            lblSobrecarga.Name = "lblSobrecarga";
            lblSobrecarga.Size = new Size(100, 18);
            lblSobrecarga.Text = "Sobrecarga";

            // lblMensagem
            lblMensagem.ForeColor = Color.DarkRed;
            lblMensagem.Location = new Point(12, 102);
            lblMensagem.Name = "lblMensagem";
            lblMensagem.Size = new Size(400, 18);

            // Dados metrológicos
            lblMax.Location = new Point(12, 124);
            lblMax.Name = "lblMax";
            lblMax.Size = new Size(100, 18);
            lblMax.Text = "Max:";
            lblMin.Location = new Point(112, 124);
            lblMin.Name = "lblMin";
            lblMin.Size = new Size(100, 18);
            lblMin.Text = "Min:";
            lblE.Location = new Point(212, 124);
            lblE.Name = "lblE";
            lblE.Size = new Size(100, 18);
            lblE.Text = "e =";
            lblN.Location = new Point(312, 124);
            lblN.Name = "lblN";
            lblN.Size = new Size(100, 18);
            lblN.Text = "n =";
            lblPortaria.Location = new Point(12, 144);
            lblPortaria.Name = "lblPortaria";
            lblPortaria.Size = new Size(200, 18);
            lblModelo.Location = new Point(212, 144);
            lblModelo.Name = "lblModelo";
            lblModelo.Size = new Size(200, 18);

            // sdgBal
            sdgBal.Location = new Point(12, 168);
            sdgBal.Name = "sdgBal";
            sdgBal.Size = new Size(80, 65);
            sdgBal.NovoPeso += SdgBal_NovoPeso;
            sdgBal.DadosAtualizados += SdgBal_DadosAtualizados;
            sdgBal.LeituraDaSealingBoxFinalizada += SdgBal_LeituraDaSealingBoxFinalizada;

            // Botões
            btnZerar.Location = new Point(100, 168);
            btnZerar.Name = "btnZerar";
            btnZerar.Size = new Size(100, 30);
            btnZerar.Text = "Zerar";
            btnZerar.Click += BtnZerar_Click;
            btnTarar.Location = new Point(206, 168);
            btnTarar.Name = "btnTarar";
            btnTarar.Size = new Size(100, 30);
            btnTarar.Text = "Tarar";
            btnTarar.Click += BtnTarar_Click;
            btnFechar.Location = new Point(312, 168);
            btnFechar.Name = "btnFechar";
            btnFechar.Size = new Size(100, 30);
            btnFechar.Text = "Fechar";
            btnFechar.Click += BtnFechar_Click;
            btnConfigurar.Location = new Point(100, 203);
            btnConfigurar.Name = "btnConfigurar";
            btnConfigurar.Size = new Size(153, 30);
            btnConfigurar.Text = "Configuração técnica";
            btnConfigurar.Click += BtnConfigurar_Click;
            btnConfiguracao.Location = new Point(259, 203);
            btnConfiguracao.Name = "btnConfiguracao";
            btnConfiguracao.Size = new Size(153, 30);
            btnConfiguracao.Text = "Configuração do usuário";
            btnConfiguracao.Click += BtnConfiguracao_Click;

            // tmrInicializar
            tmrInicializar.Interval = 500;
            tmrInicializar.Tick += TmrInicializar_Tick;

            // tmrMostrarPeso
            tmrMostrarPeso.Enabled = true;
            tmrMostrarPeso.Interval = 500;
            tmrMostrarPeso.Tick += TmrMostrarPeso_Tick;

            // frmFenneRix
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(424, 245);
            Controls.Add(lblPeso);
            Controls.Add(lblEstavel);
            Controls.Add(lblZero);
            Controls.Add(lblLiquido);
            Controls.Add(lblSobrecarga);
            Controls.Add(lblMensagem);
            Controls.Add(lblMax);
            Controls.Add(lblMin);
            Controls.Add(lblE);
            Controls.Add(lblN);
            Controls.Add(lblPortaria);
            Controls.Add(lblModelo);
            Controls.Add(sdgBal);
            Controls.Add(btnZerar);
            Controls.Add(btnTarar);
            Controls.Add(btnFechar);
            Controls.Add(btnConfigurar);
            Controls.Add(btnConfiguracao);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "frmFenneRix";
            Load += FrmFenneRix_Load;
            LocationChanged += FrmFenneRix_LocationChanged;
            FormClosing += FrmFenneRix_FormClosing;
            ResumeLayout(false);
        }
    }
}
