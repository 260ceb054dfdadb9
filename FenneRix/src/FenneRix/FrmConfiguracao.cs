/*
 * Edits and saves the settings of one scale, picked by a code. The settings come from one row of
 * the configuracoes table, the INI language entry and the current user's Run registry value. On
 * Load the form builds the ProgramData folder path and sets the localized titles. It then prepares
 * the three SerialConfigControl outputs and the text-file dialog, and only after that copies the
 * stored values into them. Saving goes the other way: the language goes to the INI, then the
 * registry, then the database row. After that a screenshot and an event are recorded through lBal,
 * and the form closes. The DAO field is created during load and reused by the save, so the
 * connection must be assigned before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using clsBanco;
using Fncbase;
using Microsoft.Win32;
using DigitalScaleNet;
using Fennerix;
using Fennerix.Constantes;
using Fennerix.Localization;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using SeldeRix;

namespace FenneRix
{
    /// <summary>
    /// Settings dialog for one scale record, identified by lStrCodigo. It reads and writes one row
    /// of the configuracoes table, keeps the language in the INI file and the autostart entry in
    /// the user's Run registry key.
    /// </summary>
    public class FrmConfiguracao : Form
    {
        /// <summary>
        /// Container for the components created with it (the serial port and the tooltip), disposed
        /// together in Dispose.
        /// </summary>
        private IContainer components;
        internal PrintDocument oPrintDocument;
        internal SerialPort oSerialPort;
        internal Button btnVoltar;
        internal Button btnSalvar;
        internal Button btnIndicadores;
        internal ToolTip ToolTip1;
        internal Button btnArquivoTexto;
        private GroupBox groupBox4;
        internal CheckBox chkHabilitarSaida1;
        internal GroupBox grpIdioma;
        internal ComboBox cmbIdioma;
        internal GroupBox groupBox1;
        internal CheckBox chkIniciar;
        internal GroupBox grpBotoes;
        internal CheckBox chkHabilitaFechar;
        internal CheckBox chkHabilitaZero;
        internal CheckBox chkHabilitaTara;
        private GroupBox groupBox2;
        internal CheckBox chkHabilitarSaida2;
        private GroupBox groupBox3;
        internal CheckBox chkHabilitarSaida3;
        private GroupBox groupBox5;
        private SerialConfigControl saida1;
        private SerialConfigControl saida2;
        private SerialConfigControl saida3;
        private CheckBox chkTransmitirRegular1;
        private CheckBox chkTransmitirRegular2;
        private CheckBox chkTransmitirRegular3;

        /// <summary>
        /// Created in CarregarConfiguracao and reused by SalvarConfiguracao, which reopens the same
        /// row through it. The save step therefore relies on Load having run first.
        /// </summary>
        private ConfiguracoesDao rscmdConfiguracoes;
        /// <summary>
        /// Assigned through DataConnection and handed to the DAO during Load, so it has to be set
        /// before the form is shown.
        /// </summary>
        private IDbConnection cnnSettings;
        /// <summary>
        /// Read only in BtnSalvar_Click, which uses its folder, name and serial number for the
        /// screenshot and its RegistraCalibracao to record the event.
        /// </summary>
        private readonly DigitalScaleNet.DigitalScaleNet lBal;
        /// <summary>
        /// Built once per Load. Load and save read and write its controls directly, so whatever is
        /// typed there survives closing and reopening that dialog and is saved with this form.
        /// </summary>
        private frmArquivoTexto lFrmArquivoTexto;
        /// <summary>
        /// Ends with a backslash, for example CommonApplicationData\Company\Product\. It is used
        /// only to build the default text-file path.
        /// </summary>
        private string lStrProgramData;

        /// <summary>
        /// The parameterless constructor keeps code "1" and an empty name, and leaves lBal unset.
        /// </summary>
        private readonly string lStrCodigo = "1";
        private readonly string lStrNome = "";

        public IDbConnection DataConnection
        {
            get { return cnnSettings; }
            set { cnnSettings = value; }
        }

        /// <summary>
        /// The window title stays as the one applied from the form resources.
        /// </summary>
        public FrmConfiguracao()
        {
            InitializeComponent();
        }

        public FrmConfiguracao(
            string aStrCodigo,
            string aStrNome,
            DigitalScaleNet.DigitalScaleNet aBal)
        {
            // InitializeComponent must run first so the title built below replaces the resource
            // title instead of being overwritten by it.
            InitializeComponent();
            lStrCodigo = aStrCodigo;
            lStrNome = aStrNome;
            // Starts from the fixed product text, discarding the resource title.
            Text = "FenneRix";
            // Code "0" with no name keeps the plain title. Code "3" with name "A" gives "FenneRix
            // (<String126> 3-A)".
            if (lStrCodigo != "0" || !string.IsNullOrEmpty(lStrNome))
            {
                Text = Text + " (" + Strings.String126 + " " + lStrCodigo;
                if (!string.IsNullOrEmpty(lStrNome))
                {
                    Text = Text + "-" + lStrNome;
                }
                Text = Text + ")";
            }
            // Stored for the save click, which uses it after the database write.
            lBal = aBal; 
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the designer container is disposed here. Other objects, such as the
                // text-file dialog, are not added to it.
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

        /// <summary>
        /// Designer layout. It wires the Load event and the four button clicks. btnVoltar has
        /// DialogResult Cancel and is the CancelButton, so pressing Esc closes the form like that
        /// button.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FrmConfiguracao));
            oPrintDocument = new PrintDocument();
            oSerialPort = new SerialPort(components);
            btnVoltar = new Button();
            btnSalvar = new Button();
            btnIndicadores = new Button();
            ToolTip1 = new ToolTip(components);
            btnArquivoTexto = new Button();
            groupBox4 = new GroupBox();
            saida1 = new SerialConfigControl();
            chkHabilitarSaida1 = new CheckBox();
            grpIdioma = new GroupBox();
            cmbIdioma = new ComboBox();
            groupBox1 = new GroupBox();
            chkIniciar = new CheckBox();
            grpBotoes = new GroupBox();
            chkHabilitaFechar = new CheckBox();
            chkHabilitaZero = new CheckBox();
            chkHabilitaTara = new CheckBox();
            groupBox2 = new GroupBox();
            saida2 = new SerialConfigControl();
            chkHabilitarSaida2 = new CheckBox();
            groupBox3 = new GroupBox();
            saida3 = new SerialConfigControl();
            chkHabilitarSaida3 = new CheckBox();
            groupBox5 = new GroupBox();
            chkTransmitirRegular1 = new CheckBox();
            chkTransmitirRegular2 = new CheckBox();
            chkTransmitirRegular3 = new CheckBox();
            groupBox4.SuspendLayout();
            grpIdioma.SuspendLayout();
            groupBox1.SuspendLayout();
            grpBotoes.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox5.SuspendLayout();
            SuspendLayout();

            // btnVoltar
            btnVoltar.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnVoltar, "btnVoltar");
            btnVoltar.Name = "btnVoltar";
            btnVoltar.UseVisualStyleBackColor = true;
            btnVoltar.Click += BtnVoltar_Click;

            // btnSalvar
            resources.ApplyResources(btnSalvar, "btnSalvar");
            btnSalvar.Name = "btnSalvar";
            btnSalvar.UseVisualStyleBackColor = true;
            btnSalvar.Click += BtnSalvar_Click;

            // btnIndicadores
            resources.ApplyResources(btnIndicadores, "btnIndicadores");
            btnIndicadores.Name = "btnIndicadores";
            btnIndicadores.UseVisualStyleBackColor = true;
            btnIndicadores.Click += BtnIndicadores_Click;

            // ToolTip1
            ToolTip1.ShowAlways = true;

            // btnArquivoTexto
            resources.ApplyResources(btnArquivoTexto, "btnArquivoTexto");
            btnArquivoTexto.Name = "btnArquivoTexto";
            btnArquivoTexto.UseVisualStyleBackColor = true;
            btnArquivoTexto.Click += btnArquivoTexto_Click;

            // groupBox4
            groupBox4.Controls.Add(chkTransmitirRegular1);
            groupBox4.Controls.Add(saida1);
            groupBox4.Controls.Add(chkHabilitarSaida1);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;

            // saida1
            saida1.BackColor = SystemColors.Control;
            saida1.BaudRate = 9600;
            resources.ApplyResources(saida1, "saida1");
            saida1.DataBits = 8;
            saida1.Indicador = default(FormatoTransmissao.Indicadores);
            saida1.Ip = "127.0.0.1";
            saida1.Name = "saida1";
            saida1.Paridade = System.IO.Ports.Parity.None;
            saida1.Porta = "COM1";
            saida1.PortaTcp = 23;
            saida1.StopBits = System.IO.Ports.StopBits.One;
            saida1.TipoComunicacao = SerialConfig.TipoDeComunicacao.Serial;

            // chkHabilitarSaida1
            resources.ApplyResources(chkHabilitarSaida1, "chkHabilitarSaida1");
            chkHabilitarSaida1.Checked = true;
            chkHabilitarSaida1.CheckState = CheckState.Checked;
            chkHabilitarSaida1.Name = "chkHabilitarSaida1";
            chkHabilitarSaida1.UseVisualStyleBackColor = true;

            // grpIdioma
            grpIdioma.Controls.Add(cmbIdioma);
            resources.ApplyResources(grpIdioma, "grpIdioma");
            grpIdioma.Name = "grpIdioma";
            grpIdioma.TabStop = false;

            // cmbIdioma
            cmbIdioma.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cmbIdioma, "cmbIdioma");
            cmbIdioma.FormattingEnabled = true;
            cmbIdioma.Name = "cmbIdioma";

            // groupBox1
            groupBox1.BackColor = Color.Transparent;
            groupBox1.Controls.Add(chkIniciar);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            // chkIniciar
            resources.ApplyResources(chkIniciar, "chkIniciar");
            chkIniciar.Name = "chkIniciar";
            chkIniciar.UseVisualStyleBackColor = true;

            // grpBotoes
            grpBotoes.BackColor = Color.Transparent;
            grpBotoes.Controls.Add(chkHabilitaFechar);
            grpBotoes.Controls.Add(chkHabilitaZero);
            grpBotoes.Controls.Add(chkHabilitaTara);
            resources.ApplyResources(grpBotoes, "grpBotoes");
            grpBotoes.Name = "grpBotoes";
            grpBotoes.TabStop = false;

            // chkHabilitaFechar
            resources.ApplyResources(chkHabilitaFechar, "chkHabilitaFechar");
            chkHabilitaFechar.Name = "chkHabilitaFechar";
            chkHabilitaFechar.UseVisualStyleBackColor = true;

            // chkHabilitaZero
            resources.ApplyResources(chkHabilitaZero, "chkHabilitaZero");
            chkHabilitaZero.Name = "chkHabilitaZero";
            chkHabilitaZero.UseVisualStyleBackColor = true;

            // chkHabilitaTara
            resources.ApplyResources(chkHabilitaTara, "chkHabilitaTara");
            chkHabilitaTara.Name = "chkHabilitaTara";
            chkHabilitaTara.UseVisualStyleBackColor = true;

            // groupBox2
            groupBox2.Controls.Add(chkTransmitirRegular2);
            groupBox2.Controls.Add(saida2);
            groupBox2.Controls.Add(chkHabilitarSaida2);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;

            // saida2
            saida2.BackColor = SystemColors.Control;
            saida2.BaudRate = 9600;
            resources.ApplyResources(saida2, "saida2");
            saida2.DataBits = 8;
            saida2.Indicador = default(FormatoTransmissao.Indicadores);
            saida2.Ip = "127.0.0.1";
            saida2.Name = "saida2";
            saida2.Paridade = System.IO.Ports.Parity.None;
            saida2.Porta = "COM1";
            saida2.PortaTcp = 23;
            saida2.StopBits = System.IO.Ports.StopBits.One;
            saida2.TipoComunicacao = SerialConfig.TipoDeComunicacao.Serial;

            // chkHabilitarSaida2
            resources.ApplyResources(chkHabilitarSaida2, "chkHabilitarSaida2");
            chkHabilitarSaida2.Checked = true;
            chkHabilitarSaida2.CheckState = CheckState.Checked;
            chkHabilitarSaida2.Name = "chkHabilitarSaida2";
            chkHabilitarSaida2.UseVisualStyleBackColor = true;

            // groupBox3
            groupBox3.Controls.Add(chkTransmitirRegular3);
            groupBox3.Controls.Add(saida3);
            groupBox3.Controls.Add(chkHabilitarSaida3);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;

            // saida3
            saida3.BackColor = SystemColors.Control;
            saida3.BaudRate = 9600;
            resources.ApplyResources(saida3, "saida3");
            saida3.DataBits = 8;
            saida3.Indicador = default(FormatoTransmissao.Indicadores);
            saida3.Ip = "127.0.0.1";
            saida3.Name = "saida3";
            saida3.Paridade = System.IO.Ports.Parity.None;
            saida3.Porta = "COM1";
            saida3.PortaTcp = 23;
            saida3.StopBits = System.IO.Ports.StopBits.One;
            saida3.TipoComunicacao = SerialConfig.TipoDeComunicacao.Serial;

            // chkHabilitarSaida3
            resources.ApplyResources(chkHabilitarSaida3, "chkHabilitarSaida3");
            chkHabilitarSaida3.Checked = true;
            chkHabilitarSaida3.CheckState = CheckState.Checked;
            chkHabilitarSaida3.Name = "chkHabilitarSaida3";
            chkHabilitarSaida3.UseVisualStyleBackColor = true;

            // groupBox5
            groupBox5.Controls.Add(grpIdioma);
            groupBox5.Controls.Add(grpBotoes);
            groupBox5.Controls.Add(groupBox1);
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;

            // chkTransmitirRegular1
            resources.ApplyResources(chkTransmitirRegular1, "chkTransmitirRegular1");
            chkTransmitirRegular1.Name = "chkTransmitirRegular1";
            ToolTip1.SetToolTip(chkTransmitirRegular1, resources.GetString("chkTransmitirRegular1.ToolTip"));
            chkTransmitirRegular1.UseVisualStyleBackColor = true;

            // chkTransmitirRegular2
            resources.ApplyResources(chkTransmitirRegular2, "chkTransmitirRegular2");
            chkTransmitirRegular2.Name = "chkTransmitirRegular2";
            ToolTip1.SetToolTip(chkTransmitirRegular2, resources.GetString("chkTransmitirRegular2.ToolTip"));
            chkTransmitirRegular2.UseVisualStyleBackColor = true;

            // chkTransmitirRegular3
            resources.ApplyResources(chkTransmitirRegular3, "chkTransmitirRegular3");
            chkTransmitirRegular3.Name = "chkTransmitirRegular3";
            ToolTip1.SetToolTip(chkTransmitirRegular3, resources.GetString("chkTransmitirRegular3.ToolTip"));
            chkTransmitirRegular3.UseVisualStyleBackColor = true;

            // FrmConfiguracao
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = btnVoltar;
            resources.ApplyResources(this, "$this");
            Controls.Add(groupBox5);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox4);
            Controls.Add(btnArquivoTexto);
            Controls.Add(btnIndicadores);
            Controls.Add(btnSalvar);
            Controls.Add(btnVoltar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmConfiguracao";
            ToolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            Load += frmConfiguracao_Load;

            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            grpIdioma.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            grpBotoes.ResumeLayout(false);
            grpBotoes.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox5.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer text of these controls with strings from the localized Strings
        /// class. Controls not listed here keep their resource text.
        /// </summary>
        private void CarregaTitulos()
        {
            grpIdioma.Text = Strings.String153;

            grpBotoes.Text = Strings.String55;
            chkHabilitaTara.Text = Strings.String105;
            chkHabilitaZero.Text = Strings.String125;
            chkHabilitaFechar.Text = Strings.String51;
            btnIndicadores.Text = Strings.String154;
            btnSalvar.Text = Strings.String100;
            btnVoltar.Text = Strings.String122;
        }

        private void frmConfiguracao_Load(object sender, EventArgs e)
        {
            // CommonApplicationData is the machine-wide data folder, so the default peso.txt path
            // is shared by all users.
            lStrProgramData = Environment.GetFolderPath(
                                Environment.SpecialFolder.CommonApplicationData) + @"\";
            lStrProgramData = lStrProgramData + Application.CompanyName + @"\";
            lStrProgramData = lStrProgramData + Application.ProductName + @"\";
                    
            // Titles are set before the language list is filled.
            CarregaTitulos();

            // The item order must match IdiomaIndexToString and IdiomaStringToIndex: 0 pt, 1 en, 2
            // es.
            cmbIdioma.Items.Add(Strings.String140); // Português
            cmbIdioma.Items.Add(Strings.String141); // English
            cmbIdioma.Items.Add(Strings.String142); // Spanish
            ToolTip1.SetToolTip(cmbIdioma, Strings.String143);

            // Each output gets its own SerialConfig and its own indicator list, so changing one
            // panel's list does not touch the others.
            saida1.Inicializar(new SerialConfig()
            {
                Indicadores = ListaDeIndicadores.GetLista()
            });
            saida2.Inicializar(new SerialConfig()
            {
                 Indicadores = ListaDeIndicadores.GetLista()
            });
            saida3.Inicializar(new SerialConfig()
            {
                Indicadores = ListaDeIndicadores.GetLista()
            });

            // Criação do form do Arquivo Texto
            lFrmArquivoTexto = new frmArquivoTexto(Icon);
            // The item order is the value stored in forma_atualizacao, so reordering changes the
            // meaning of saved rows.
            lFrmArquivoTexto.cmbFormaDeAtualizacao.Items.Add("Recriar o arquivo quando ele for apagado");
            // The second item is index 1. A stored forma_atualizacao of 1 selects this entry.
            lFrmArquivoTexto.cmbFormaDeAtualizacao.Items.Add("Atualizar o arquivo a cada novo peso estabilizado");

            // This must run after the three Inicializar calls and after lFrmArquivoTexto is built,
            // because it writes into both.
            CarregarConfiguracao();

            // The index comes from the INI's Language, else the current UI culture. Any language
            // other than pt, en or es selects English (1), so saving then writes "en" to the INI.
            cmbIdioma.SelectedIndex = IdiomaStringToIndex();
        }

        /// <summary>
        /// Maps the combo position to the code written to the INI. No selection (-1) or any other
        /// index falls back to "pt". IdiomaStringToIndex falls back to English, so the two
        /// fallbacks differ.
        /// </summary>
        private string IdiomaIndexToString(int aIntIndex)
        {
            switch (aIntIndex)
            {
                case 0: return "pt";
                case 1: return "en";
                case 2: return "es";                
                default: return "pt";
            }            
        }

        private int IdiomaStringToIndex()
        {
            // The thread's UI culture code is passed only as the fallback for a missing Language
            // key. For example, with no key and culture es-ES it returns "es", which gives 2.
            switch (Constantes.V.oIni.ReadINI(ProductName, "Config", "Language", System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName))
            {
                case "pt": return 0;
                case "en": return 1;
                case "es": return 2;                
                default: return 1;
            }            
        }

        /// <summary>
        /// Used for the SELECT in both load and save and for the codigo of a newly inserted row, so
        /// all three use the same text for the same code.
        /// </summary>
        private string CodigoParaSql()
        {
            long lLngCodigo;
            // Only text that parses as a long reaches the SQL text. "12" gives "12", while "abc"
            // or an empty code gives the literal NULL.
            return long.TryParse(lStrCodigo, out lLngCodigo) ? lLngCodigo.ToString() : "NULL";
        }

        #region Configuração de comunicação reticulada
        /// <summary>
        /// Loads the row for CodigoParaSql(). Each Get call supplies a default for a missing value.
        /// Any exception after Open stops loading and is shown, and the controls keep whatever they
        /// already held.
        /// </summary>
        private void CarregarConfiguracao()
        {
            // The default is used only when local_arquivo_texto is empty. For example, it gives
            // CommonApplicationData\Company\Product\peso.txt.
            string lStrCaminhoArquivoAberto = lStrProgramData + "peso.txt";
            // Acao is set before each step, so an error shown by Exibir names the step that was
            // running.
            var lExibeErro = new ExibeErro(ProductName);

            try
            {
                // Checked when the Run key holds the value that Salvar writes. A missing Run key
                // (Mono's registry) throws and leaves the box unchecked.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    chkIniciar.Checked = key.GetValue(Application.ProductName) != null;
                }
            }
            catch (Exception)
            {
                chkIniciar.Checked = false;
            }

            try
            {
                lExibeErro.Acao = "Iniciando rscmdGeral";
                // The DAO is built with the default value of the TiposDeBanco enumeration as the
                // database type.
                rscmdConfiguracoes = new ConfiguracoesDao(cnnSettings, default(clsBanco.ConnectionManager.TiposDeBanco));
            }
            catch (Exception ex)
            {
                lExibeErro.Exibir(ex);
            }

            try
            {
                lExibeErro.Acao = Strings.ErroAoAbrirAtabela_ + "'Configuracoes'";
                // Because of CodigoParaSql, only digits or the literal NULL reach this query.
                // Under SQL rules "codigo = NULL" matches no row, so RecordCount is 0 and the
                // branch below inserts a row.
                rscmdConfiguracoes.Open("SELECT * FROM configuracoes WHERE codigo = " + CodigoParaSql());
                // With no row for this code, a row holding only codigo is inserted, so the Get
                // calls below read an existing record.
                if (rscmdConfiguracoes.RecordCount == 0)
                {
                    rscmdConfiguracoes.AddNew();
                    rscmdConfiguracoes.SetFields("codigo", CodigoParaSql());
                    rscmdConfiguracoes.Update();
                }

                lExibeErro.Acao = Strings.ErroAoAbrirAtabela_ + "'Indicadores'";

                // A missing TransmiteSerial leaves output 1 disabled.
                chkHabilitarSaida1.Checked = rscmdConfiguracoes.GetBoolean("TransmiteSerial", false);
                // 1 means regular sending, and a missing column also counts as 1. Any other number
                // unchecks the box.
                chkTransmitirRegular1.Checked = (rscmdConfiguracoes.GetInt("taxa_transmissao",1)==1);
                                
                // For outputs 1 and 2, a stored BaudRate (default 4) at or beyond
                // Funcs.baudRatesRef.Length sets this flag. It changes how adaptarStopBits and
                // AdaptarIndicador read the stored values.
                bool LegacyMigration = rscmdConfiguracoes.GetInt("BaudRate", 4) >= Funcs.baudRatesRef.Length;                
                // The port is stored as a bare number: 3 becomes "COM3" on Windows, "/dev/ttyS2" on
                // Linux (DigitalScaleNet.NomeDaPorta), and a missing value gives port 0.
                saida1.Porta = DigitalScaleNet.DigitalScaleNet.NomeDaPorta(rscmdConfiguracoes.GetInt("PortaCom", 0).ToString());
                saida1.BaudRate = Funcs.adaptarBaudRate(rscmdConfiguracoes.GetInt("BaudRate", 4));
                
                // The number is cast directly to Parity: 0 None, 1 Odd, 2 Even, 3 Mark, 4 Space.
                saida1.Paridade = (System.IO.Ports.Parity)rscmdConfiguracoes.GetInt("Paridade", 0);
                saida1.DataBits = Funcs.adaptarDataBits(rscmdConfiguracoes.GetInt("DataBits", 1));
                saida1.StopBits = Funcs.adaptarStopBits(rscmdConfiguracoes.GetInt("StopBits", 0),LegacyMigration);
                saida1.Ip = rscmdConfiguracoes.GetString("ip", "127.0.0.1");
                saida1.PortaTcp = rscmdConfiguracoes.GetInt("porta_tcp", 23);
                saida1.TipoComunicacao = (SerialConfig.TipoDeComunicacao)rscmdConfiguracoes.GetInt("tipo_comunicacao", 0);
                saida1.Indicador = Funcs.AdaptarIndicador(rscmdConfiguracoes.GetInt("FormatoSerial", 0), LegacyMigration);
                

                // Output 2 repeats output 1 with every column name ending in 2, and it computes
                // its own legacy flag from BaudRate2.
                chkHabilitarSaida2.Checked = rscmdConfiguracoes.GetBoolean("TransmiteSerial2", false);
                chkTransmitirRegular2.Checked = (rscmdConfiguracoes.GetInt("taxa_transmissao2", 1) == 1);
                LegacyMigration = rscmdConfiguracoes.GetInt("BaudRate2", 4) >= Funcs.baudRatesRef.Length;                
                saida2.Porta = DigitalScaleNet.DigitalScaleNet.NomeDaPorta(rscmdConfiguracoes.GetInt("PortaCom2", 0).ToString());
                saida2.BaudRate = Funcs.adaptarBaudRate(rscmdConfiguracoes.GetInt("BaudRate2", 4));
                saida2.Paridade = (System.IO.Ports.Parity)rscmdConfiguracoes.GetInt("Paridade2", 0);
                saida2.DataBits = Funcs.adaptarDataBits(rscmdConfiguracoes.GetInt("DataBits2", 1));
                saida2.StopBits = Funcs.adaptarStopBits(rscmdConfiguracoes.GetInt("StopBits2", 0), LegacyMigration);
                saida2.Ip = rscmdConfiguracoes.GetString("ip2", "127.0.0.1");
                saida2.PortaTcp = rscmdConfiguracoes.GetInt("porta_tcp2", 23);
                saida2.TipoComunicacao = (SerialConfig.TipoDeComunicacao)rscmdConfiguracoes.GetInt("tipo_comunicacao2", 0);
                saida2.Indicador = Funcs.AdaptarIndicador(rscmdConfiguracoes.GetInt("FormatoSerial2", 0), LegacyMigration);

                // The enable flag for output 3 is stored in TransmiteTcp, not in a column numbered
                // 3.
                chkHabilitarSaida3.Checked = rscmdConfiguracoes.GetBoolean("TransmiteTcp", false);
                chkTransmitirRegular3.Checked = (rscmdConfiguracoes.GetInt("taxa_transmissao3", 1) == 1);
                // Output 3 sets the flag differently: it is true when tipo_comunicacao3 holds a
                // value, and it only affects AdaptarIndicador.
                LegacyMigration = !Convert.IsDBNull(rscmdConfiguracoes.Fields("tipo_comunicacao3"));
                saida3.Porta = DigitalScaleNet.DigitalScaleNet.NomeDaPorta(rscmdConfiguracoes.GetInt("PortaCom3", 0).ToString());
                // Output 3 reads baud rate, data bits and stop bits as raw numbers, without the
                // adapt functions used for outputs 1 and 2.
                saida3.BaudRate = rscmdConfiguracoes.GetInt("BaudRate3", 4);
                saida3.Paridade = (System.IO.Ports.Parity)rscmdConfiguracoes.GetInt("Paridade3", 0);
                saida3.DataBits = rscmdConfiguracoes.GetInt("DataBits3", 1);
                // StopBits is cast from the stored number as it stands, so 0 gives StopBits.None,
                // not One.
                saida3.StopBits = (System.IO.Ports.StopBits)rscmdConfiguracoes.GetInt("StopBits3", 0);
                saida3.Ip = rscmdConfiguracoes.GetString("ip3", "127.0.0.1");
                // Output 3 uses the column PortaTcp, not porta_tcp3. The save step writes the same
                // name.
                saida3.PortaTcp = rscmdConfiguracoes.GetInt("PortaTcp", 23);
                // Output 3 defaults to communication type 2 when the column is empty, while
                // outputs 1 and 2 default to 0.
                saida3.TipoComunicacao = (SerialConfig.TipoDeComunicacao)rscmdConfiguracoes.GetInt("tipo_comunicacao3", 2);
                saida3.Indicador = Funcs.AdaptarIndicador(rscmdConfiguracoes.GetInt("FormatoTcp", 0), LegacyMigration);

                // The tare, zero and close buttons count as enabled when their columns are empty.
                chkHabilitaTara.Checked = rscmdConfiguracoes.GetBoolean("HabilitaTara", true);
                chkHabilitaZero.Checked = rscmdConfiguracoes.GetBoolean("HabilitaZero", true);
                chkHabilitaFechar.Checked = rscmdConfiguracoes.GetBoolean("HabilitaFechar", true);

                // Arquivo texto
                lFrmArquivoTexto.chkCriarArquivoTexto.Checked           = rscmdConfiguracoes.GetInt("criar_arquivo_texto", 0) == 1;
                // A stored number outside 0..1 makes SelectedIndex throw. The error is shown and
                // the path, prefix and suffix lines below are skipped.
                lFrmArquivoTexto.cmbFormaDeAtualizacao.SelectedIndex    = rscmdConfiguracoes.GetInt("forma_atualizacao", 0);
                lFrmArquivoTexto.txtArquivo.Text                        = rscmdConfiguracoes.GetString("local_arquivo_texto", lStrCaminhoArquivoAberto);
                lFrmArquivoTexto.txtPrefixo.Text                        = rscmdConfiguracoes.GetString("prefixo_txt", "");
                // With empty columns the text file gets no prefix and the suffix ",Kg".
                lFrmArquivoTexto.txtSufixo.Text                         = rscmdConfiguracoes.GetString("sufixo_txt", ",Kg");                                              
            }
            catch (Exception ex)
            {
                lExibeErro.Exibir(ex);
            }
        }

        /// <summary>
        /// Writes the two-letter code for the selected entry. An INI error is shown and not thrown,
        /// so the caller continues.
        /// </summary>
        public void SalvaIdioma()
        {            
            var lExibeErro = new ExibeErro(ProductName);
                      
            try
            {
                lExibeErro.Acao = "Saving windows language";
                Constantes.V.oIni.WriteINI(ProductName, "Config", "Language", IdiomaIndexToString(cmbIdioma.SelectedIndex));
            }
            catch (Exception ex)
            {
                lExibeErro.Exibir(ex);
            }
        }

        /// <summary>
        /// The registry step runs on its own. Its failure is ignored, and the database save still
        /// follows. Returns false only when the database part fails, after the error has been
        /// shown.
        /// </summary>
        private bool SalvarConfiguracao()
        {
            // One ExibeErro serves the database part. The registry part above it shows no message
            // when it fails.
            var lExibeErro = new ExibeErro(ProductName);

            #region Salvar configurações do Windows            
            try
            {
                // Writes under the current user only, so autostart applies to this Windows
                // account.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    // Checked writes the quoted executable path, and unchecked removes the value.
                    // This keeps the load step's "value present" test in step with the box.
                    if (chkIniciar.Checked)
                    {
                        // The path is quoted so that an executable path containing spaces is taken
                        // whole.
                        key.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\"");
                    }
                    else
                    {
                        // Passing false means no exception when the value is already absent.
                        key.DeleteValue(Application.ProductName, false);
                    }
                }                        
            }
            catch (Exception)
            {
            }
            #endregion

            // Everything from the reopen to Close sits in one try. The first failing call stops
            // the rest, and the method returns false.
            try
            {
                lExibeErro.Acao = Strings.ErroAoAbrirAtabela_ + "'Indicadores'";
                // The row is reopened here so the Set calls below land on the current record
                // before Update.
                rscmdConfiguracoes.Open("SELECT * FROM configuracoes WHERE codigo = " + CodigoParaSql());

                // The "-1" and "-4" suffixes tell which group of Set calls was running when the
                // shown error happened.
                lExibeErro.Acao = Strings.ErroLendoDadosDaTabela_ + "'Configuracoes' -1";

                rscmdConfiguracoes.SetBoolean("TransmiteTcp", chkHabilitarSaida3.Checked);
                rscmdConfiguracoes.SetInt("taxa_transmissao3", chkTransmitirRegular3.Checked ? 1 : 0);
                // The port name is turned back into the stored number. For example, "COM3" gives
                // 3, and a name that cannot be parsed gives 0.
                rscmdConfiguracoes.SetInt("PortaCom3", AdaptarPortaCom(saida3.Porta));
                // All three outputs are saved as the control values themselves. Only the load step
                // passes outputs 1 and 2 through the adapt functions.
                rscmdConfiguracoes.SetInt("BaudRate3", saida3.BaudRate);
                rscmdConfiguracoes.SetInt("Paridade3", (int)saida3.Paridade);
                rscmdConfiguracoes.SetInt("DataBits3", saida3.DataBits);
                rscmdConfiguracoes.SetInt("StopBits3", (int)saida3.StopBits);
                rscmdConfiguracoes.SetString("ip3", saida3.Ip);
                rscmdConfiguracoes.SetInt("PortaTcp", saida3.PortaTcp);
                rscmdConfiguracoes.SetInt("tipo_comunicacao3", (int)saida3.TipoComunicacao);
                rscmdConfiguracoes.SetInt("FormatoTcp", (int)saida3.Indicador);

                rscmdConfiguracoes.SetBoolean("TransmiteSerial", chkHabilitarSaida1.Checked);
                rscmdConfiguracoes.SetInt("taxa_transmissao", chkTransmitirRegular1.Checked ? 1 : 0);
                rscmdConfiguracoes.SetInt("PortaCom", AdaptarPortaCom(saida1.Porta));
                rscmdConfiguracoes.SetInt("BaudRate", saida1.BaudRate);
                rscmdConfiguracoes.SetInt("Paridade", (int)saida1.Paridade);
                rscmdConfiguracoes.SetInt("DataBits", saida1.DataBits);
                rscmdConfiguracoes.SetInt("StopBits", (int)saida1.StopBits);
                rscmdConfiguracoes.SetString("ip", saida1.Ip);
                rscmdConfiguracoes.SetInt("porta_tcp", saida1.PortaTcp);
                rscmdConfiguracoes.SetInt("tipo_comunicacao", (int)saida1.TipoComunicacao);
                rscmdConfiguracoes.SetInt("FormatoSerial", (int)saida1.Indicador);


                rscmdConfiguracoes.SetBoolean("TransmiteSerial2", chkHabilitarSaida2.Checked);
                rscmdConfiguracoes.SetInt("taxa_transmissao2", chkTransmitirRegular2.Checked ? 1 : 0);
                rscmdConfiguracoes.SetInt("PortaCom2", AdaptarPortaCom(saida2.Porta));
                rscmdConfiguracoes.SetInt("BaudRate2", saida2.BaudRate);
                rscmdConfiguracoes.SetInt("Paridade2", (int)saida2.Paridade);
                rscmdConfiguracoes.SetInt("DataBits2", saida2.DataBits);
                rscmdConfiguracoes.SetInt("StopBits2", (int)saida2.StopBits);
                rscmdConfiguracoes.SetString("ip2", saida2.Ip);
                rscmdConfiguracoes.SetInt("porta_tcp2", saida2.PortaTcp);
                rscmdConfiguracoes.SetInt("tipo_comunicacao2", (int)saida2.TipoComunicacao);
                rscmdConfiguracoes.SetInt("FormatoSerial2", (int)saida2.Indicador);

                rscmdConfiguracoes.SetFields("HabilitaTara", chkHabilitaTara.Checked);
                rscmdConfiguracoes.SetFields("HabilitaZero", chkHabilitaZero.Checked);
                rscmdConfiguracoes.SetFields("HabilitaFechar", chkHabilitaFechar.Checked);

                // From here on, an error from the following Set calls is reported with the "-4"
                // label.
                lExibeErro.Acao = Strings.ErroLendoDadosDaTabela_ + "'Configuracoes' -4";
                rscmdConfiguracoes.SetFields("HabilitaTara", chkHabilitaTara.Checked);
                rscmdConfiguracoes.SetFields("HabilitaZero", chkHabilitaZero.Checked);
                rscmdConfiguracoes.SetFields("HabilitaFechar", chkHabilitaFechar.Checked);

                // Arquivo texto
                rscmdConfiguracoes.SetInt("criar_arquivo_texto"     , lFrmArquivoTexto.chkCriarArquivoTexto.Checked ? 1 : 0);
                // SelectedIndex is saved as is, so a combo with no selection stores -1.
                rscmdConfiguracoes.SetFields("forma_atualizacao"    , lFrmArquivoTexto.cmbFormaDeAtualizacao.SelectedIndex);
                rscmdConfiguracoes.SetFields("local_arquivo_texto"  , lFrmArquivoTexto.txtArquivo.Text);
                rscmdConfiguracoes.SetString("prefixo_txt"          , lFrmArquivoTexto.txtPrefixo.Text);
                rscmdConfiguracoes.SetString("sufixo_txt"           , lFrmArquivoTexto.txtSufixo.Text);                                              

                // Update must come before Close, or the Set calls are not written.
                rscmdConfiguracoes.Update();
                // Close releases the recordset. The next save opens the row again with its own
                // SELECT.
                rscmdConfiguracoes.Close();
                return true;
            }
            catch (Exception ex)
            {
                lExibeErro.Exibir(ex);
                return false;
            }
        }

        /// <summary>
        /// Inverse of the load step: "COM3" and "/dev/ttyS2" give 3. Null, empty or any
        /// non-numeric rest gives 0, which loads back as port 0.
        /// </summary>
        private int AdaptarPortaCom(string porta)
        {
            try
            {
                // Substring(9) keeps the text after "/dev/ttyS", for example "2" from
                // "/dev/ttyS2". The +1 matches the numbering of the stored numbers, which starts
                // at 1, while the device numbers start at 0.
                if (porta.StartsWith("/dev/ttyS"))
                    return Convert.ToInt32(porta.Substring(9)) + 1;
                // Removes every "COM", so "COM10" gives 10. A name such as "ttyUSB0" fails to
                // convert, and null makes StartsWith throw. Both cases reach the catch and give 0.
                return Convert.ToInt32(porta.Replace("COM", ""));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void BtnSalvar_Click(object sender, EventArgs e)
        {
            // The language goes to the INI file before, and independently of, the database save.
            SalvaIdioma();

            // The wait cursor is shown during the database write, the screenshot and the event
            // record, and is reset just before Close.
            Cursor = Cursors.WaitCursor;
            // The result is not checked. The screenshot, the event record and Close follow even
            // when saving failed.
            SalvarConfiguracao();

            // The screenshot must be taken before Close, while the form is still on screen.
            string lStrUltimoPrintPath = DigitalScaleNet.Auxiliar.Funcs.SalvaPrintDaTela(this, lBal.PastaProgramData, lBal.NomeBal, lBal.NumeroDeSerie, "ConfigUsuario");
            // The screenshot path is stored with the user-configuration event, so the record
            // points at the image of the saved settings.
            lBal.RegistraCalibracao(Fennerix.Constantes.TipoEvento.ConfiguracaoUsuario,lStrUltimoPrintPath);

            Cursor = Cursors.Default;
            Close();
        }
        #endregion

        /// <summary>
        /// Closes without writing to the INI, the registry or the database. Values already edited
        /// in the text-file dialog are discarded as well.
        /// </summary>
        private void BtnVoltar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CmbPortaCom_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The indicator dialog is modal and owned by this form, so this form stays blocked until
        /// it closes.
        /// </summary>
        private void BtnIndicadores_Click(object sender, EventArgs e)
        {
            var frmindicadores = new frmIndicadores();
            frmindicadores.ShowDialog(this);
            // After the indicator dialog, this form closes without saving its own changes.
            Close();
        }

        /// <summary>
        /// A stand-alone helper for finding the local IPv4 address. It reads no state of the form.
        /// </summary>
        public class IPNetworking
        {
            /// <summary>
            /// Returns the first IPv4 address of this host, or an empty string when it has none.
            /// IPv6 addresses are skipped.
            /// </summary>
            public static string GetIP4Address()
            {
                string IP4Address = string.Empty;

                // Resolves this machine's own host name. Dns.GetHostAddresses throws a
                // SocketException when the name cannot be resolved, and nothing here catches it.
                foreach (IPAddress IPA in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (IPA.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IP4Address = IPA.ToString();
                        break;
                    }
                }

                return IP4Address;
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {}

        /// <summary>
        /// Shown modally without an owner. Closing it writes nothing. Its values reach the database
        /// only when this form's save runs.
        /// </summary>
        private void btnArquivoTexto_Click(object sender, EventArgs e)
        {
            lFrmArquivoTexto.ShowDialog();            
        }
    }
}
