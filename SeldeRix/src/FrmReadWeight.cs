/*
 * Connects up to three channels, each serial, TCP client or TCP server: one input, read through
 * `entrada`, and two outputs in `saida`, all configured from `SerialConfig` objects. `ComunicarE`
 * and `ComunicarS` store a configuration and reopen a channel only when its type or link settings
 * have changed. Text received on the input is buffered and raises events; `LePeso` hands that text
 * to the shared `FormatoTransmissao`, whose values the read-only properties expose.
 * `TransmitirPeso`, `TransmitirPeso2` and `TransmitirLog` send formatter packets or log lines to
 * the outputs. Closing the input also closes both outputs, so a failed or changed input setup
 * always drops the outputs with it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SeldeRix.Auxiliar;
using static SeldeRix.FormatoTransmissao;

namespace SeldeRix
{
    /// <summary>
    /// Pairs an `Indicadores` value with display text; `ToString` returns the text, so list
    /// controls that show items through `ToString` show the description.
    /// </summary>
    public class Indicador
    {
        public Indicadores tipo { get; set; }
        public String descricao { get; set; }
        
        public Indicador(Indicadores tipo, String descricao)
        {
            this.tipo = tipo;
            this.descricao = descricao;
        }

        public override string ToString()
        {
            return this.descricao;
        }


    }
    /// <summary>
    /// Carries the text a channel received to the `DadoRecebido` event handlers.
    /// </summary>
    public class ReadWeightEventArgs : EventArgs
    {
        public ReadWeightEventArgs(string dadoRecebido)
        {
            this.DadoRecebido = dadoRecebido;
        }
        public string DadoRecebido { get; set; }
    }


    public class ReadWeight
    {
        public const string ClassId = "308710a6-d2e5-4d4f-b8a1-813651e9de7c";
        public const string InterfaceId = "a5a2cff1-2067-4f23-8ce0-608ea4aa7991";
        public const string EventsId = "b03591f6-e7cd-43bd-bf8e-2cbf67187419";

        /// <summary>
        /// Seconds, as given by `cTimer`, at which the current open thread was started or last
        /// aborted; `AbrePorta` compares it against a 10-second limit.
        /// </summary>
        private double AbrePorta_dblTm = 0;
        private Thread AbrePorta_t;

        private const int SAIDA1 = 0;
        private const int SAIDA2 = 1;
        /// <summary>
        /// Indexed by `SAIDA1` and `SAIDA2`; each helper owns its own serial port, socket and
        /// timers.
        /// </summary>
        CommHelper[] saida = new CommHelper[] { new CommHelper(), new CommHelper() };
        CommHelper entrada = new CommHelper();
        /// <summary>
        /// Last text copied from the input helper; `LePeso` consumes and clears it.
        /// </summary>
        String lStrDadoE = "";

        /// <summary>
        /// One formatter shared by input parsing and output packet building, so settings made for
        /// the input, such as the indicator, also shape what the outputs send.
        /// </summary>
        FormatoTransmissao lFormatoTransmissao = new FormatoTransmissao();
        private Indicadores lIndicadorE;
        private String lStrErro;
        /// <summary>
        /// When true, a serial input is opened on a background thread and the result arrives
        /// through `onConectado` or `onErroDeConexao`.
        /// </summary>
        private bool lBlnAbrirPortaAsscincrono;
        /// <summary>
        /// `TransmitirLog` removes and sends one queued entry per call.
        /// </summary>
        private Queue<String> lStrLog;
        System.Windows.Forms.Timer tmrMonitorarCts = new System.Windows.Forms.Timer();

        public ReadWeight() : base()
        {
            inicializa();
        }

        private void inicializa()
        {
            // The thread is created but not started, so `IsAlive` is false at the first
            // `AbrePorta` call and a fresh thread is started there.
            AbrePorta_t = new System.Threading.Thread(AbrePortaThread);
            lStrLog = new Queue<String>();

            // Handlers are attached once here; later reconfiguration reuses the same helper
            // objects, so subscriptions survive reopening.
            entrada.DadoRecebido += CommEntrada_DadoRecebido;
            saida[SAIDA1].DadoRecebido += CommSaida1_DadoRecebido;
            saida[SAIDA2].DadoRecebido += CommSaida2_DadoRecebido;
        }

        public delegate void DadoRecebidoEventHandler(object sender, ReadWeightEventArgs e);

        public event DadoRecebidoEventHandler DadoRecebidoEntrada;
        public event DadoRecebidoEventHandler DadoRecebidoSaida;
        public event DadoRecebidoEventHandler DadoRecebidoSaida2;

        public delegate void onNovoDadoEventHandler();
        public event onNovoDadoEventHandler onNovoDado;
        public event onNovoDadoEventHandler onNovoDadoSaida;
        public event onNovoDadoEventHandler onNovoDadoSaida2;

        public delegate void oCtsErrorEventHandler();
        public event oCtsErrorEventHandler oCtsError;

        public delegate void onConectadoEventHandler();
        public event onConectadoEventHandler onConectado;

        public delegate void onErroDeConexaoEventHandler();
        public event onErroDeConexaoEventHandler onErroDeConexao;

        

        public delegate void onConexaoEncerradaEventHandler();
        public event onConexaoEncerradaEventHandler onConexaoEncerrada;

        public void onTimerTeste(object sender, EventArgs e)
        {

        }

        public object Tag
        {
            get;
            set;
        }

        public bool AbrirPortaAssincrono
        {
            get { return lBlnAbrirPortaAsscincrono; }
            set { lBlnAbrirPortaAsscincrono = value; }
        }

        public Boolean CtesE()
        {
            return false;
        }

        public void MonitorarCtsE()
        {
        }


        /// <summary>
        /// Takes the buffered text and clears it before parsing, so each received message is parsed
        /// at most once; a second call with no new data passes an empty string to `LerPeso`, whose
        /// return value is passed straight back.
        /// </summary>
        public Boolean LePeso()
        {
            string lStrAux = this.lStrDadoE;
            this.lStrDadoE = "";
            return lFormatoTransmissao.LerPeso(lStrAux);
        }

        /// <summary>
        /// Copies the helper's own buffered text rather than `e.DadoRecebido`; `Data` is stamped
        /// only when the input runs in demand mode. `DadoRecebidoEntrada` is raised before
        /// `onNovoDado`.
        /// </summary>
        void CommEntrada_DadoRecebido(object sender, ReadWeightEventArgs e)
        {
            CommHelper lSender = ((CommHelper)sender);
            this.lStrDadoE = lSender.lStrDadoE;
            if (lSender.serialConfig.isModoDemanda)
            {
                this.Data = DateTime.Now; 
            }

            if (DadoRecebidoEntrada != null)  DadoRecebidoEntrada(this, e);
            if (this.onNovoDado != null) this.onNovoDado();   

        }

        void CommSaida1_DadoRecebido(object sender, ReadWeightEventArgs e)
        {
            CommHelper lSender = ((CommHelper)sender);

            if (DadoRecebidoSaida != null) DadoRecebidoSaida(this, e);
            if (this.onNovoDadoSaida != null) this.onNovoDadoSaida();
        }

        void CommSaida2_DadoRecebido(object sender, ReadWeightEventArgs e)
        {
            CommHelper lSender = ((CommHelper)sender);
            if (DadoRecebidoSaida2 != null) DadoRecebidoSaida2(this, e);
            if (this.onNovoDadoSaida2 != null) this.onNovoDadoSaida2();
        }


        /// <summary>
        /// Does nothing when the queue is empty; otherwise sends one entry, prefixed with the
        /// current local time and ended with a newline, to output 1.
        /// </summary>
        public void TransmitirLog()
        {
            if (this.lStrLog.Count > 0)
            {
                EnviadadosSaida(DateTime.Now.ToString() + ": " + this.lStrLog.Dequeue() + Environment.NewLine);
            }
        }

        /// <summary>
        /// Output 1 gets `pacote()` and output 2 gets `pacote2()`, both built by the shared
        /// formatter.
        /// </summary>
        public void TransmitirPeso()
        {
            this.EnviadadosSaida(this.lFormatoTransmissao.pacote());
        }

        public void TransmitirPeso2()
        {
            this.EnviadadosSaida2(this.lFormatoTransmissao.pacote2());
        }

        /// <summary>
        /// Returns the formatter's `formatoWT21` text without sending it anywhere.
        /// </summary>
        public string pp()
        {

            return this.lFormatoTransmissao.formatoWT21();
        }


        /// <summary>
        /// Runs on the worker thread, so `onConectado` and `onErroDeConexao` are raised on that
        /// thread; Windows Forms handlers must marshal to the UI thread before touching controls.
        /// </summary>
        private void AbrePortaThread()
        {
            try
            {
                entrada.cmmBalE.Open();
                entrada.HabilitarTmrCdma();
                if(this.onConectado != null){
                    this.onConectado();   
                }
            }
            catch (Exception e)
            {
                this.lStrErro = Strings.ErroAoTentarAbrirAPortaDoINdicadorDeEntrada + "\n" + e.Message;
                if (this.onErroDeConexao != null)
                {
                    this.onErroDeConexao();   
                }
            }

           
        }

        /// <summary>
        /// Starts an open thread when none is running; if one has run for over 10 seconds it is
        /// aborted and the clock reset, for example started at 100.0 s and called at 111.0 s gives
        /// 11 &gt; 10. Otherwise it does nothing. It returns true whatever happens, so the real
        /// outcome comes only through events.
        /// </summary>
        private bool AbrePorta()
        {
            if (!this.AbrePorta_t.IsAlive)
            {
                this.AbrePorta_dblTm = this.cTimer();
                this.AbrePorta_t = new System.Threading.Thread(this.AbrePortaThread);
                this.AbrePorta_t.Start();
            }
            else if (this.AbrePorta_t.IsAlive && System.Math.Abs(this.cTimer() - this.AbrePorta_dblTm) > 10.0)
            {
                try
                {
                    this.AbrePorta_dblTm = this.cTimer();
                    // Any exception from `Abort` is ignored; the timestamp has already been reset,
                    // so the next abort attempt waits another 10 seconds.
                    this.AbrePorta_t.Abort();
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        /// <summary>
        /// `TickCount` milliseconds times 10^-3 gives seconds, e.g. 12345 ms becomes 12.345.
        /// </summary>
        private double cTimer()
        {
            return (System.Environment.TickCount * System.Math.Pow(10, -3));
        }

        /// <summary>
        /// Setting any of these configuration properties only stores the object; nothing is
        /// reopened until `Comunicar`, `ComunicarSaida` or `Reconectar` runs.
        /// </summary>
        public SerialConfig SerialConfigE
        {
            get
            {
                return entrada.serialConfig;
            }
            set
            {
                entrada.serialConfig = value;
            }
        }

        public SerialConfig SerialConfigS
        {
            get
            {
                return saida[SAIDA1].serialConfig;
            }
            set
            {
                saida[SAIDA1].serialConfig = value;
            }
        }

        public SerialConfig SerialConfigS2
        {
            get
            {
                return saida[SAIDA2].serialConfig;
            }
            set
            {
                saida[SAIDA2].serialConfig = value;
            }
        }

        /// <summary>
        /// `Close` runs first, so `ComunicarE` sees the input as disconnected and always reopens it
        /// with the stored input and output configurations.
        /// </summary>
        public Boolean Reconectar()
        {
            this.Close();
            if (entrada.serialConfig == null)
            {
                this.lStrErro = "SerialConfigE = null";
                return false;
            }
            return this.Comunicar(entrada.serialConfig, saida[SAIDA1].serialConfig, saida[SAIDA2].serialConfig);
        }

        /// <summary>
        /// Both helpers configure only the input; the outputs keep their current state.
        /// </summary>
        public Boolean ComunicarTcpClient(int indicador, int portaTcp, string ip)
        {
            return this.ComunicarE(new SerialConfig(indicador, portaTcp, ip));
        }

        public Boolean ComunicarSerial(int indicador, int portaCom, int baudRate, int paridade, int dataBits, int stopBits)
        {
            return this.ComunicarE(new SerialConfig(indicador,  portaCom,  baudRate,  paridade,  dataBits,  stopBits ));
        }

        /// <summary>
        /// The new configuration is stored before the connected check because `MudouSerial`
        /// compares the live port or socket against `entrada.serialConfig`. A null argument throws
        /// at the `Indicador` check, outside the try. Indicator and terminator are pushed to the
        /// formatter even when the link is kept unchanged.
        /// </summary>
        private Boolean ComunicarE(SerialConfig serialConfigE)
        {
            SerialConfig.TipoDeComunicacao? AntigoE = null;
            if(entrada.serialConfig != null) AntigoE = entrada.serialConfig.TipoComunicacao;
            entrada.serialConfig = serialConfigE;
            if (serialConfigE.Indicador == Indicadores.W31)
            {
                // Only W31 inputs get a fresh Modbus `Clm8` object, shared with the formatter;
                // `Zerar` depends on it for this indicator.
                serialConfigE.Clm8 = new Modbus.ModbusClm8();
                this.lFormatoTransmissao.Clm8 = serialConfigE.Clm8;
            }
            lIndicadorE = serialConfigE.Indicador;
            lFormatoTransmissao.IndicadorEntrada = lIndicadorE;
            entrada.SetTerminador( lFormatoTransmissao.Terminador );
            if (this.EntradaConectada)
            {
                // Same transport type and no parameter change means the open link is reused and
                // true is returned at once.
                if (AntigoE == serialConfigE.TipoComunicacao && !MudouSerial(entrada))
                {
                    return true;
                }
                else
                {
                    // The input and the outputs are closed here; the input is reopened by the switch below.
                    FecharEntrada();
                }
            }
            try
            {
                switch (serialConfigE.TipoComunicacao)
                {
                    case  SerialConfig.TipoDeComunicacao.Serial:
                        entrada.cmmBalE.BaudRate = serialConfigE.BaudRate;
                        entrada.cmmBalE.Parity = serialConfigE.Paridade;
                        entrada.cmmBalE.DataBits = serialConfigE.DataBits;
                        entrada.cmmBalE.StopBits = serialConfigE.StopBits;
                        entrada.cmmBalE.PortName = serialConfigE.Porta;
                        // The serial settings are applied before `Open`, with a byte threshold of
                        // 1 and 50 ms read and write timeouts.
                        entrada.cmmBalE.ReceivedBytesThreshold = 1;
                        entrada.cmmBalE.WriteTimeout = 50;
                        entrada.cmmBalE.ReadTimeout = 50;

                        try
                        {
                            // In asynchronous mode this returns `AbrePorta`'s unconditional true
                            // before the port is open.
                            if (this.lBlnAbrirPortaAsscincrono)
                            {
                                return this.AbrePorta();
                            }
                            else
                            {
                                entrada.cmmBalE.Open();
                                entrada.HabilitarTmrCdma();
                                return true;
                            }
                        }
                        catch (Exception e)
                        {
                            this.lStrErro = Strings.ErroAoTentarAbrirAPortaDoINdicadorDeEntrada + "\n" + e.Message;
                            return false;
                        }
                    case SerialConfig.TipoDeComunicacao.TCPClient:
                        entrada.oWTSocket.socketConnect(serialConfigE.Ip, serialConfigE.PortaTcp);
                        entrada.HabilitarTmrCdma();
                        return true;
                        
                    case SerialConfig.TipoDeComunicacao.TCPServer:
                        entrada.oWTSocket.socketListen(serialConfigE.PortaTcp);
                        entrada.HabilitarTmrCdma();
                        return true;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                this.Close();
                this.lStrErro = Strings.ErroAoTentarAbrirAPortaDoINdicadorDeEntrada+"\n" + e.Message;
                return false;
            }
            // Reached when the transport type matches no case; false is returned without setting
            // `Erro`.
            return false;
        }

        /// <summary>
        /// Output 1 and output 2 go through the same `ComunicarS` logic and differ only in the
        /// helper chosen.
        /// </summary>
        public Boolean
        ComunicarSaida(SerialConfig aSerialConfigS)
        {
            int nPortaSaida = SAIDA1;
            return ComunicarS(saida[nPortaSaida], aSerialConfigS);
        }

        public Boolean ComunicarSaida2(SerialConfig aSerialConfigS)
        {
            int nPortaSaida = SAIDA2;
            return ComunicarS(saida[nPortaSaida], aSerialConfigS);
        }

        /// <summary>
        /// Both output indicators in the formatter are refreshed from whichever output
        /// configurations are set, not just the one being changed. A null configuration skips the
        /// reuse check and then throws in the switch, which the outer catch turns into false.
        /// </summary>
        private Boolean ComunicarS(CommHelper s, SerialConfig serialConfigS)
        {
            var AntigoS = s.serialConfig?.TipoComunicacao;
            s.serialConfig = serialConfigS;
            if (saida[SAIDA1].serialConfig != null)
            {
                lFormatoTransmissao.IndicadorSaida = saida[SAIDA1].serialConfig.Indicador;
            }
            if (saida[SAIDA2].serialConfig != null)
            {
                lFormatoTransmissao.IndicadorSaida2 = saida[SAIDA2].serialConfig.Indicador;
            }
            if (VerificarSaidaConectada(s) && serialConfigS != null)
            {
                if (serialConfigS.TipoComunicacao == AntigoS && !MudouSerial(s))
                {
                    return true;
                }
                else
                {
                    this.FecharASaida(s);
                }
            }
            try
            {
                switch (serialConfigS.TipoComunicacao)
                {
                    case SerialConfig.TipoDeComunicacao.Serial:
                        s.cmmBalE.BaudRate = serialConfigS.BaudRate;
                        s.cmmBalE.Parity = serialConfigS.Paridade;
                        s.cmmBalE.DataBits = serialConfigS.DataBits;
                        s.cmmBalE.StopBits = serialConfigS.StopBits;
                        s.cmmBalE.PortName = serialConfigS.Porta;
                        s.cmmBalE.ReceivedBytesThreshold = 1;
                        s.cmmBalE.WriteTimeout = 50;
                        s.cmmBalE.ReadTimeout = 50;

                        try
                        {
                            s.cmmBalE.Open();
                            return true;
                        }
                        catch (Exception e)
                        {
                            this.lStrErro = Strings.ErroAoTentarAbrirAPortaDoINdicadorDeSaida+"\n" + e.Message;
                            return false;
                        }

                    case SerialConfig.TipoDeComunicacao.TCPClient:
                        s.oWTSocket.socketConnect(serialConfigS.Ip, serialConfigS.PortaTcp);
                        // TCP outputs enable `tmrStatus`, while the input path calls
                        // `HabilitarTmrCdma` instead.
                        s.tmrStatus.Enabled = true;
                        return true;
                    case SerialConfig.TipoDeComunicacao.TCPServer:
                        s.oWTSocket.socketListen(serialConfigS.PortaTcp);
                        s.tmrStatus.Enabled = true;
                        return true;

                    default: break;
                }
            }
            catch (Exception e)
            {
                this.Close();
                this.lStrErro = Strings.ErroAoTentarAbrirAPortaDoINdicadorDeSaida+"\n" + e.Message;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the live transport differs from the stored configuration in any
        /// compared field; for example, a port open at 9600 baud with a config of 19200 returns
        /// true, causing a reopen. A TCP server compares only its listening port; unknown types
        /// report no change.
        /// </summary>
        private Boolean MudouSerial(CommHelper s)
        {
            var serial = s.cmmBalE;
            var tcp = s.oWTSocket;
            var data = s.serialConfig;
            switch (data.TipoComunicacao)
            {
                case SerialConfig.TipoDeComunicacao.Serial:
                    if (serial.BaudRate != data.BaudRate) return true;
                    if (serial.Parity != data.Paridade) return true;
                    if (serial.DataBits != data.DataBits) return true;
                    if (serial.StopBits != data.StopBits) return true;
                    if (serial.PortName != data.Porta) return true;
                    return false;
                case SerialConfig.TipoDeComunicacao.TCPClient:
                    if (tcp.Ip != data.Ip) return true;
                    if (tcp.PortaTcp != data.PortaTcp) return true;
                    return false;
                case SerialConfig.TipoDeComunicacao.TCPServer:
                    if (tcp.PortaTcp != data.PortaTcp) return true;
                    return false;
                default: return false;
            }
        }

        public Boolean Comunicar(SerialConfig aSerialConfig)
        {
            return this.ComunicarE(aSerialConfig);
        }

        /// <summary>
        /// Output configurations are stored before anything opens, so `Reconectar` can reuse them
        /// even if this call fails. Because of that, `ComunicarS` sees the old type equal to the
        /// new one and keeps an open output only if `MudouSerial` finds no change. Output 2 is
        /// tried only if output 1 succeeded, and a null output counts as success.
        /// </summary>
        public Boolean Comunicar(SerialConfig aSerialConfigE, SerialConfig serialConfigS1, SerialConfig serialConfigS2 = null)
        {
            saida[SAIDA1].serialConfig = serialConfigS1;
            saida[SAIDA2].serialConfig = serialConfigS2;
            Boolean ret = ComunicarE(aSerialConfigE);

            if (ret)
            {
               
                ret &= (serialConfigS1 == null || ComunicarS(saida[SAIDA1], serialConfigS1));
                if (ret)
                {
                    ret &= (serialConfigS2 == null || ComunicarS(saida[SAIDA2], serialConfigS2)); 
                }
                // On any output failure, the serial ports of the input and both outputs are
                // closed, each inside its own try.
                if (!ret)
                {
                    try
                    {
                        entrada.cmmBalE.Close();
                        entrada.cmmBalE.Close();
                    }
                    catch (Exception) { }
                    foreach (CommHelper s in saida)
                    {
                        try
                        {
                            s.cmmBalE.Close();
                        }
                        catch (Exception) { }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Holds the most recent failure message; a later success does not clear it.
        /// </summary>
        public String Erro { get { return this.lStrErro; } }

        /// <summary>
        /// Sends raw text to the input device; `Zerar` uses it for non-W31 indicators.
        /// </summary>
        public void EnviadadosEntrada(string aStrDado)
        {
            entrada.EnviarDados(aStrDado);    
        }

        public void EnviadadosSaida(string aStrDado)
        {
            saida[SAIDA1].EnviarDados(aStrDado);    
        }

        public void EnviadadosSaida2(string aStrDado)
        {
            saida[SAIDA2].EnviarDados(aStrDado);
        }

        /// <summary>
        /// The following properties forward to the shared formatter without parsing anything
        /// themselves; in this class, `LePeso` is what passes received text to it.
        /// </summary>
        public string Mascara
        {
            get { return lFormatoTransmissao.Mascara(); }
        }

        public int Ponto
        {
            get { return lFormatoTransmissao.Ponto; }
        }

        public Indicadores Indicador
        {
            get { return lFormatoTransmissao.IndicadorEntrada; }
        }

        public bool Bruto
        {
            get { return lFormatoTransmissao.Bruto; }
        }

        public bool Estavel
        {
            get { return lFormatoTransmissao.Estavel; }
        }

        public double Peso
        {
            get { return lFormatoTransmissao.Peso; }
        }

        public double PesoLiquido
        {
            get { return lFormatoTransmissao.PesoLiquido; }
        }

        public double PesoBruto
        {
            get { return lFormatoTransmissao.PesoBruto; }
        }

        public double Tara
        {
            get { return lFormatoTransmissao.PesoTara; }
        }
         
        public String Id
        {
            get { return lFormatoTransmissao.Id; }
        }

        public String PesoFormatado
        {
            get { return lFormatoTransmissao.PesoFormatado; }
        }

        public String PesoFormatadoKg
        {
            get { return lFormatoTransmissao.PesoFormatadoKg; } 
        }

        public int SobreCarga
        {
            get { return lFormatoTransmissao.SobreCarga; }
        }

        /// <summary>
        /// Set only by input reception in demand mode; otherwise it keeps its default value.
        /// </summary>
        public DateTime Data { get; private set; }

        /// <summary>
        /// A null input configuration, or any exception while checking, yields false; TCP client
        /// and server both report the socket's `Conectado` flag.
        /// </summary>
        public Boolean IsOpen()
        {
            try
            {
                switch (entrada.serialConfig.TipoComunicacao)
                {
                    case SerialConfig.TipoDeComunicacao.Serial:
                        return entrada.cmmBalE.IsOpen;
                    case SerialConfig.TipoDeComunicacao.TCPClient:
                        return entrada.oWTSocket.Conectado;
                    case SerialConfig.TipoDeComunicacao.TCPServer:
                        return entrada.oWTSocket.Conectado;
                    default: break;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false; 
        }

        public Boolean SaidaConectada
        {
            get { return VerificarSaidaConectada(saida[SAIDA1]); }
        }

        public Boolean Saida2Conectada
        {
            get { return VerificarSaidaConectada(saida[SAIDA2]); }
        }

        /// <summary>
        /// Same rules as `IsOpen`, applied to one output helper.
        /// </summary>
        private Boolean VerificarSaidaConectada(CommHelper s)
        {
            try
            {
                switch (s.serialConfig.TipoComunicacao)
                {
                    case SerialConfig.TipoDeComunicacao.Serial:
                        return s.cmmBalE.IsOpen;
                    case SerialConfig.TipoDeComunicacao.TCPClient:
                        return s.oWTSocket.Conectado;
                    case SerialConfig.TipoDeComunicacao.TCPServer:
                        return s.oWTSocket.Conectado;
                    default: break;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false; 
        }

        public Boolean EntradaConectada
        {
            get { return this.IsOpen(); }
        }
        public String Unidade
        {
            get { return lFormatoTransmissao.Unidade; }
            set { lFormatoTransmissao.Unidade = value; }
        }

        public int tipoUnidade
        {
            get { return lFormatoTransmissao.tipoUnidade; }
            set { lFormatoTransmissao.tipoUnidade = value; }
        }

        public modelo.SinaisW12 SinaisW12
        {
            get { return lFormatoTransmissao.SinaisW12; }
        }

        /// <summary>
        /// `FecharEntrada` already closes the outputs, so `FecharSaidas` here runs over channels
        /// that are already closed.
        /// </summary>
        public void Close()
        {
            FecharEntrada();
            FecharSaidas();
        }


        /// <summary>
        /// Timers are disabled before the transports close, and each close has its own try so a
        /// failing port still lets the socket close; the outputs are then closed too.
        /// </summary>
        public void FecharEntrada()
        {
             entrada.tmrStatus.Enabled = false;
             entrada.tmrCmda.Enabled = false;
             try
             {
                 entrada.cmmBalE.Close();
             }
             catch (Exception) { }
             try
             {
                 entrada.oWTSocket.Close();
             }
             catch (Exception) { }
             FecharSaidas();
        }

        /// <summary>
        /// Stops `tmrCmda` and `tmrStatus` and closes both transports on each output, ignoring
        /// errors, while leaving the input untouched.
        /// </summary>
        public void FecharSaidas()
        {
            foreach(CommHelper s in saida)
            {
                s.tmrCmda.Stop();
                s.tmrStatus.Enabled = false;
                try
                {
                    s.cmmBalE.Close();
                }
                catch (Exception){}
                try
                {
                    s.oWTSocket.Close();
                }
                catch (Exception) { }
            }
        }

        public void FecharSaida()
        {
            FecharASaida(this.saida[SAIDA1]);
        }

        public void FecharSaida2()
        {
            FecharASaida(this.saida[SAIDA2]);
        }

        /// <summary>
        /// Closes one output only; the input and the other output stay as they are.
        /// </summary>
        private void FecharASaida(CommHelper s)
        {
            s.tmrStatus.Enabled = false;
            s.tmrCmda.Enabled = false;
            try
            {
                s.cmmBalE.Close();
            }
            catch (Exception) { }
            try
            {
                s.oWTSocket.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// W31 inputs queue command 8 on the `Clm8` object created by `ComunicarE`, so that method
        /// must have run for a W31 first. Other indicators get the text `MZ` with CR LF on the
        /// input link. A null input configuration throws to the caller.
        /// </summary>
        public void Zerar()
        {
            if(entrada.serialConfig.Indicador == Indicadores.W31)
            {
                entrada.serialConfig.Clm8.AdicionarComando(8, null,"","");
                return;
            }
            this.EnviadadosEntrada("MZ\r\n");
        }

    }
}
