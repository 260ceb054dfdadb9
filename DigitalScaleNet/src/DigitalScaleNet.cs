using DigitalScaleNet;
using DigitalScaleNet.Modelo;
using Fncbase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Comunicacao;
using DigitalScaleNet.Helper;
using System.ComponentModel;
using Fennerix.Constantes;
using DigitalScaleNet.Modbus;
using DigitalScaleNet.SealingBox;
using System.IO;

namespace DigitalScaleNet
{
    public class DigitalScaleNet : UserControl
    {
        /// <summary>
        /// Raised by ContinuarLeitura after the link has been reopened, pBlnStop cleared and
        /// tmrLeSerial enabled again, so listeners only hear of it once polling has actually
        /// restarted.
        /// </summary>
        public event ContinuarLeituraEventHandler ContinuarLeituraEvent;
        public delegate void ContinuarLeituraEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised by TmrNotificar_Tick once a configuration event has been handed to
        /// lDados.AdicionarCounts: at once for the settings-only event types, or after the weight
        /// settles or the wait runs out for the others.
        /// </summary>
        public event HabilitarBotoesEventHandler HabilitarBotoesEvent;
        public delegate void HabilitarBotoesEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised whenever readable settings may have changed: after a sealing-box read on
        /// non-IsClm8 scales, after the Modbus parameter and instrument-data reads, and after a
        /// successful parameter review. Every call site swallows exceptions thrown by handlers.
        /// </summary>
        public event DadosAtualizadosEventHandler DadosAtualizados;
        public delegate void DadosAtualizadosEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised at the end of LeituraFinalizada, after the next command has been chosen and the
        /// port and any AD sockets have been reopened.
        /// </summary>
        public event LeituraDaSealingBoxFinalizadaEventHandler LeituraDaSealingBoxFinalizada;
        public delegate void LeituraDaSealingBoxFinalizadaEventHandler();
        /// <summary>
        /// Relayed from oLeSB, and also raised by ExecultaTeste when the line read back matches the
        /// one sent.
        /// </summary>
        public event TesteDaSealingBoxRealizadoEventHandler TesteDaSealingBoxRealizado;
        public delegate void TesteDaSealingBoxRealizadoEventHandler(string aStrTestMessage);
        /// <summary>
        /// Raised from a Task.Run worker, once per full pass over all cell addresses in Processa,
        /// or once per accepted weight frame on the IsClm8 path, so handlers run off the UI thread.
        /// </summary>
        public event EventHandler<EventArgs> NovoPeso;

        /// <summary>
        /// Enum para guardar o estado atual da balança caso ocorra alguma falha, para ser utilizado na notificação. Cada falha terá sua prioridade no switch case.
        /// </summary>
        internal enum TipoFalha
        {
            nenhum = 0,         //quando não houver nenhuma falha. Sempre deve ser 0 para o algoritmo funcionar!
            sobreCargaGeral,    //sobrecarga generalizada
            sobreCargaSecao,    //sobrecarga na seção
            sobrecargaCelula,   //sobrecarga em celula
            iQube2PowerSupply,
            iQube2MsConnect,
            iQube2Excitation,
            iQube2CellConnect,
            /// <summary>
            /// Set by ProcessaConjunto right after a fault has been queued for RegistrarFalha. Its
            /// stopwatch keeps running, so the next ProcessaConjunto call finds it past 10 s again,
            /// returns lFalha to nenhum and sets analisarZero so Soma runs a zero analysis.
            /// </summary>
            resetar,
            /// <summary>
            /// The three clm8 values are raised from ProcessaPesoIndividual and from the
            /// cell-status read in processarClm8, matching the kind held in clm8.TipoFalha.
            /// </summary>
            clm8FalhaAd,
            clm8FalhaRef,
            clm8FalhaCell
        }
        /// <summary>
        /// The single pending fault. A general overload is raised only while it is nenhum,
        /// AnalisarVoltaAZero does nothing while it is set, and ProcessaConjunto times it to decide
        /// when to register and notify it.
        /// </summary>
        private TipoFalha lFalha;

        /// <summary>
        /// TmrLeSerial_Tick fails the current cell only when timeoutDeCelula goes above this value,
        /// that is on the seventh timeout in a row without a handled reply.
        /// </summary>
        private const int MAX_TENTATIVAS = 6;
        private const int SOBRECARGA_TM = 10000;
        /// <summary>
        /// Milliseconds an error bit in the IsClm8 status word must persist on falhaClm8StopWatch
        /// before the AD, reference or load-cell fault is raised.
        /// </summary>
        private const int falhaClm8Tm = 3000;
        /// <summary>
        /// Milliseconds the overload bit must persist before clm8.Sobrecarga is set. The same value
        /// is the startup wait in TmrInicializa_Tick and the read timeout used by ExecultaTeste.
        /// </summary>
        private const int falhaClm8SobreTm = 1000;
        private const int MAX_REG_COUNTS = 4;

        public int IndicadorIndex
        {
            get { return lIntIndicadorIndex; }
            set { lIntIndicadorIndex = value; }
        }

        public Modelo.Indicador[] Indicadores
        {
            get { return lDados.listaDeIndicadores; }
            set { lDados.listaDeIndicadores = value; }
        }

        public string PastaProgramData
        {
            get { return lDados.pStrPastaProgramData; }
            set { lDados.pStrPastaProgramData = value; }
        }

        public IDbConnection DataConnection
        {
            set { lDados.cnnSettings = value; }
            get { return lDados.cnnSettings; }
        }

        #region Enums
        /// <summary>
        /// Bound to Processa by InitializeInstanceFields, which both constructors run before
        /// InitializeComponent.
        /// </summary>
        private DataReceiveMethod SubProcessa;
        public delegate void DataReceiveMethod(string resposta);
        #endregion

        #region Variables

        /// <summary>
        /// Readonly, so it can only be assigned in a constructor; each constructor checks it and
        /// sets it right after InitializeInstanceFields.
        /// </summary>
        private readonly bool InstanceFieldsInitialized;

        /// <summary>
        /// Built by the parameterless constructor over the same lDados. Its LeituraFinalizada event
        /// drives the method of that name here, which picks the first weight command and reopens
        /// the port.
        /// </summary>
        readonly SealingBox.Ler oLeSB;
        /// <summary>
        /// Gives GravarSealingBox the next valid SZR position whenever the SCC step advances to the
        /// next parameter.
        /// </summary>
        readonly SealingBox.SealingBoxMap oSealingBoxMap;

        /// <summary>
        /// Base stream of cmmDisplay, taken each time the display port opens; TmrDisplay_Tick
        /// closes it when the display is switched off.
        /// </summary>
        private System.IO.Stream cmmDisplayStream;

        /// <summary>
        /// True means the next reading inside the auto-zero band restarts the averaging window. It
        /// is set again after each correction and whenever the net weight leaves the band.
        /// </summary>
        private bool AutoZero_blnReseta = true;

        /// <summary>
        /// Mean raw sum at the last restart of the auto-zero timer; a later mean that differs from
        /// it by more than 20 percent of itself restarts the timer again.
        /// </summary>
        private double lDblMediaOld = 0.0;

        /// <summary>
        /// Set on every Soma pass and cleared by FecharConexao; TmrInicializa_Tick will not finish
        /// initialization until at least one weight has been summed.
        /// </summary>
        private bool lBlnPrimeiroPeso;
        /// <summary>
        /// Set by Zerar, Tarar and TaraManual so that the next Soma pass takes the new net weight
        /// as its stability reference instead of reading the jump as instability.
        /// </summary>
        private bool lBlnZerouTarou;
        /// <summary>
        /// Set when a Soma pass ends with status ST, and cleared when a return to zero starts
        /// AnalisarVoltaAZero.
        /// </summary>
        private bool estabilizou;

        /// <summary>
        /// Running mean of completed drift cycles per stage, blended by halving with each new cycle
        /// mean in Soma's creep-correction loop.
        /// </summary>
        readonly double[] Soma_sDblDM = new double[3];
        /// <summary>
        /// Reference mean per stage; zero means no reference yet. All entries clear whenever the
        /// weight moves beyond the stability band or a cycle's peak-to-peak exceeds 10 counts.
        /// </summary>
        readonly double[] Soma_sDblDRef = new double[3];
        /// <summary>
        /// Funcs.CTimer time at which each stage's reference was taken; the stage waits its
        /// lDblZeroWaitTime from here before it compares.
        /// </summary>
        readonly double[] Soma_sDblParado = new double[3];

        /// <summary>
        /// Characters received so far for the current text reply. Both receive handlers share it;
        /// it empties when a terminator closes a reply or when an overlong sealing-box reply is
        /// dropped.
        /// </summary>
        private string bufferTemp = "";

        public delegate void FalhaAoValidarDadosEventHandler(bool lendoBackup);
        /// <summary>
        /// Tick counter of tmrInicializa, capped at 30000 and set back to 0 after each evaluated
        /// weight; multiplied by Interval it gives the time waited since that evaluation.
        /// </summary>
        private int tmrInicializa_Tick_sIntT;

        /// <summary>
        /// Funcs.CTimer time at which the current quiet period near zero began; auto-zero corrects
        /// once pDblAutoZeroT has passed since then.
        /// </summary>
        private double lDblAutoZeroTime;
        /// <summary>
        /// Timing state shared by the port helpers: Start marks the first VerificaPorta call, TryTm
        /// the last open or close attempt, and Tm when a helper thread was last started or aborted.
        /// </summary>
        private ControlePorta controlePorta = new ControlePorta();
        /// <summary>
        /// Display port last used. When lDados.pBtePortaDisplay differs, TmrDisplay_Tick closes
        /// cmmDisplay so the next tick reopens it under the new name.
        /// </summary>
        private int tmrDisplay_Tick_btePortaDisplay = 1;

        /// <summary>
        /// Conectar stores a newline in entry 0 and a form feed in entry 1.
        /// </summary>
        private readonly string[] lStrTerminador = new string[3];
        /// <summary>
        /// Last text built for the remote display by TmrDisplay_Tick, MostraErroNoDisplay or
        /// FinalizaDisplay.
        /// </summary>
        private string lStrTrans;

        /// <summary>
        /// Number of raw sums in lDblPesoRealM. It starts at 1 so AutoZero's first division is by
        /// one rather than by zero.
        /// </summary>
        private long lDblPesoRealN = 1;
        /// <summary>
        /// Sum of raw cell sums since the auto-zero window last restarted; divided by lDblPesoRealN
        /// it gives the window mean.
        /// </summary>
        private double lDblPesoRealM = 0.0;

        /// <summary>
        /// Shared state of the scale: settings, per-cell arrays, the current address pIntAdr, the
        /// next command pStrCmd and every status flag. Timers, receive handlers and worker tasks
        /// all read and write it.
        /// </summary>
        readonly DigitalScale lDados = new DigitalScale();
        /// <summary>
        /// Result of the last AbrirPortaSincrono. The sealing box is read again only when this goes
        /// from false to an open port.
        /// </summary>
        private bool lBlnPortaValida;
        /// <summary>
        /// Milliseconds without a handled reply before TmrLeSerial_Tick counts a timeout, compared
        /// with Interval times timeoutDeLeitura. AtivaGado raises it to MSCONNECT_TIMEOUT in MAR
        /// mode and puts it back to 200.
        /// </summary>
        private int lIntReadTimeOut = 200;
        /// <summary>
        /// When true, LeituraFinalizada clears it and opens Configurar once the sealing-box read
        /// has finished.
        /// </summary>
        private bool lBlnChamarConfig;

        /// <summary>
        /// Processa parses a reply only while this is true and otherwise just retransmits;
        /// TransmitirComando sets it after every send.
        /// </summary>
        private bool isRespostaSolicitada = true;
        /// <summary>
        /// Funcs.CTimer time of the last weight change beyond pDblEstabF increments; the status
        /// becomes ST once pDblEstabT has passed since then.
        /// </summary>
        private double Soma_EstabTime = 0;
        /// <summary>
        /// Net weight the stability test compares against. It is replaced whenever the weight moves
        /// beyond the band, goes into overload, or is zeroed or tared.
        /// </summary>
        private double Soma_PesoOld = 0;
        /// <summary>
        /// Score of unstable readings sitting near half a division: plus one per US reading and
        /// minus one per stable one, floored at 0. At 5 it switches on the nudge in Soma.
        /// </summary>
        private int Soma_sIntDivT;
        /// <summary>
        /// Sum of the in-band remainders; divided by Soma_sIntCount it tells Soma which side of the
        /// half-division point the readings lean to.
        /// </summary>
        private double Soma_sDblDivM = 0;
        /// <summary>
        /// While set, Soma shifts the live weight by 5 percent of a division away from the
        /// half-division point. It clears as soon as a reading leaves the 45 to 55 percent band.
        /// </summary>
        private bool Soma_sBlnInst;
        /// <summary>
        /// Consecutive readings in the half-division band. It is reset together with the sum after
        /// 30000 so the mean stays bounded.
        /// </summary>
        private int Soma_sIntCount;
        /// <summary>
        /// First peak of the drift cycle, fixed when the tracker passes the valley.
        /// </summary>
        private double Soma_sDblDMax1;
        /// <summary>
        /// Second peak, fixed when the weight falls after rising from the valley; it closes the
        /// cycle.
        /// </summary>
        private double Soma_sDblDMax2;
        /// <summary>
        /// Moving extreme of the drift tracker. It follows the rise to a peak, then the fall to the
        /// valley, then the next rise, as directed by Soma_sBlnMax1 and Soma_sBlnDMin.
        /// </summary>
        private double Soma_sDblDMax;
        /// <summary>
        /// Valley between the two peaks of a drift cycle.
        /// </summary>
        private double Soma_sDblDMin;
        /// <summary>
        /// Sum of live weights during a cycle, divided by Soma_sLngDCount when the cycle closes.
        /// </summary>
        private double Soma_sDblDMed;
        private long Soma_sLngDCount;
        /// <summary>
        /// True once the valley of the current cycle has been passed and the tracker is rising
        /// toward the second peak.
        /// </summary>
        private bool Soma_sBlnDMin;
        /// <summary>
        /// True from the first peak until the cycle closes; false while the tracker climbs to the
        /// first peak.
        /// </summary>
        private bool Soma_sBlnMax1;
        /// <summary>
        /// Mean live weight of the last completed cycle, consumed by the creep-correction loop.
        /// </summary>
        private double Soma_sDblDMedPronta;
        /// <summary>
        /// Peak-to-peak of the last cycle in counts: the mean of the two peaks minus the valley.
        /// </summary>
        private double Soma_sDblDPP;
        /// <summary>
        /// Set when a cycle completes and its mean is waiting for the creep-correction loop.
        /// </summary>
        private bool Soma_sBlnDMedia;
        /// <summary>
        /// Net weight captured when animal mode activated; moving more than pDblAnimalPP away from
        /// it ends the mode.
        /// </summary>
        private int Soma_intPesoTravadoAprox;
        /// <summary>
        /// Net weight reported in place of the live one while pBlnPesoCongelado is set.
        /// </summary>
        private int Soma_dblLiqCongelado;
        /// <summary>
        /// Funcs.CTimer time animal mode activated; the weight freezes once pDblAnimalTempoColeta
        /// has passed since then.
        /// </summary>
        private double Soma_dblAnimalTempo;
        private IContainer components;
        /// <summary>
        /// False until the first AnalisarVoltaAZero run, which seeds pIntUltimoZero from the
        /// current counts so that run cannot report instantaneous drift.
        /// </summary>
        private bool analisarVoltaAZeroStarted;
        /// <summary>
        /// Polling watchdog, ticking every 200 ms: it handles stop and port-change requests, clears
        /// counters after a handled reply, resends after a timeout and counts timeouts per cell.
        /// </summary>
        internal Timer tmrLeSerial;
        internal Timer tmrSoma;
        internal Timer tmrInicializa;
        internal Timer tmrFiltra;
        internal Timer tmrCheca;
        internal SeldeRix.Auxiliar.SerialPort cmmDisplay;
        internal Timer tmrDisplay;
        internal Timer tmrNotificar;
        internal System.Windows.Forms.Timer tmrExecutaStop;
        internal Timer tmrProcessa;

        /// <summary>
        /// Prompt form created by GravarSealingBox and shown modally by TmrAbreFrmJumper_Tick;
        /// FinalizaGravacao closes it or hands it to lDados.clm8 to be closed later.
        /// </summary>
        private frmJumper loFrmJumper;
        /// <summary>
        /// One-shot timer created on the UI thread so the prompt is shown from there; it disables
        /// itself on its first tick.
        /// </summary>
        private Timer tmrAbreFrmJumper;
        /// <summary>
        /// One-shot timer started after a parameter re-read, so write results are reviewed on the
        /// UI thread in TmrConferirParametros_Tick.
        /// </summary>
        internal System.Windows.Forms.Timer tmrConferirComandos;

        private int lIntIndicadorIndex;
        /// <summary>
        /// Value EstabilizaDivisao currently returns; it changes only when a neighbouring value
        /// wins or a value further away appears.
        /// </summary>
        private int EstabilizaDivisao_intPesoCentral;
        /// <summary>
        /// Readings one above the central value since the last change or refresh.
        /// </summary>
        private int EstabilizaDivisao_intPesoAcimaCount;
        /// <summary>
        /// Readings equal to the central value. It is set back to 3 on every change and whenever it
        /// reaches 10, so neighbours are measured against a small recent count.
        /// </summary>
        private int EstabilizaDivisao_intPesoCentralCount;
        /// <summary>
        /// Readings one below the central value since the last change or refresh.
        /// </summary>
        private int EstabilizaDivisao_intPesoAbaixoCount;
        /// <summary>
        /// Zero indication EstabilizaIndicaZero currently returns.
        /// </summary>
        private bool EstabilizaIndicaZero_blnStatusCentral;
        /// <summary>
        /// Readings that disagree with the held zero indication since the last change or refresh.
        /// </summary>
        private int EstabilizaIndicaZero_intStatusDifCount;
        /// <summary>
        /// Readings that agree with the held zero indication; after a change it restarts at 3 and
        /// it drops back to 3 on reaching 10.
        /// </summary>
        private int EstabilizaIndicaZero_intStatusCentralCount;
        /// <summary>
        /// Five seconds in milliseconds: the wait before a reported MSCONNECT fault may clear, the
        /// read timeout in MAR animal mode, and the tmrCheca interval.
        /// </summary>
        private const int MSCONNECT_TIMEOUT = 5000;

        /// <summary>
        /// Restarted on every bad MSCONNECT report; ChecarMsConnect clears the fault only after it
        /// passes MSCONNECT_TIMEOUT.
        /// </summary>
        readonly Stopwatch MsConnectStopWatch;

        /// <summary>
        /// Last MSCONNECT detail text; pBlnCelIQubeErr is rebuilt only when a new report differs
        /// from it.
        /// </summary>
        private string lStrMsConnect;
        /// <summary>
        /// Last cell-connection list, compared the same way before the per-cell error flags are
        /// rebuilt.
        /// </summary>
        private string lStrCelIQube2Err;
        /// <summary>
        /// Diagnostic fault last reported. Any value other than nenhuma keeps pBlnPesoOk false in
        /// ProcessaPesoIndividual.
        /// </summary>
        private ConstantesDeIQube2.FalhaDoIqube2 lFalhaDeIQube2;
        /// <summary>
        /// True while the diagnostic sequence started after each full pass is running;
        /// ProcessaModoComando then hands every reply to AnalisaRespostaIQube2.
        /// </summary>
        private bool lBlnDiaFlags = false;

        /// <summary>
        /// Set when opening or reinitializing the sealing-box link fails, cleared after a
        /// successful open. TmrLeSerial_Tick uses it to choose the sealing-box notification over a
        /// per-cell one.
        /// </summary>
        private bool lBlnFalhaSealingBox = false;
        /// <summary>
        /// Limits the display-port error message to one per streak of failed opens; a successful
        /// open clears it.
        /// </summary>
        private bool tmrDisplay_Tick_blnMostrouErro;
        /// <summary>
        /// Sum of the corrected counts of all cells, recomputed on every accepted cell reply and
        /// passed on to ProcessaConjunto.
        /// </summary>
        private int somaTemp;
        /// <summary>
        /// True while a jumper prompt has been requested and not yet dismissed;
        /// TmrAbreFrmJumper_Tick does not show the prompt once this is false again.
        /// </summary>
        private bool lBlnPediuJumper;

        public Icon FennerixIcon
        {
            get { return lIcon; }
            set { lIcon = value; }
        }

        /// <summary>
        /// Icon given to the configuration, password and port forms.
        /// </summary>
        private Icon lIcon;

        /// <summary>
        /// Worker running AbrirPortaSincrono; TransmitirComando sends nothing while it is alive on
        /// another thread.
        /// </summary>
        private System.Threading.Thread abrePortaThread;
        private System.Threading.Thread fechaPortaThread;
        /// <summary>
        /// One TCP link per cell, or a single link when IsClm8; AbrirSockets opens them on
        /// consecutive addresses counted from lDados.ipDoAd.
        /// </summary>
        private ComunicacaoTcp[] socketCell;
        /// <summary>
        /// Keeps AbrirSockets from running twice at the same time.
        /// </summary>
        private bool abrirSockets_conectando = false;

        /// <summary>
        /// Created on first use by ProcessaConjunto; measures how long lFalha has been set.
        /// </summary>
        private Stopwatch falhaStopWatch;
        /// <summary>
        /// Runs while any error bit is present in the IsClm8 status word and is reset by a clean
        /// frame, so faults have to persist before they are raised.
        /// </summary>
        private Stopwatch falhaClm8StopWatch;
        private Stopwatch pesoStopWatch;

        /// <summary>
        /// Ticks tmrNotificar has waited for the weight to reach the span weight or zero.
        /// </summary>
        private int tmrNotificar_Tick_intTm;

        private System.Threading.Thread processaThread;
        /// <summary>
        /// Set to 0 when a cell overload is first raised and after RegistrarFalha has stored
        /// counts.
        /// </summary>
        private int intSobreCargaTm = 0;
        /// <summary>
        /// Set when a stable reading is exactly zero; cleared when a stable weight rises more than
        /// pIntPesoMin above the previous one.
        /// </summary>
        private bool lBlnZeroOk;
        /// <summary>
        /// Set when a stable weight drops more than pIntPesoMin below the previous stable weight.
        /// </summary>
        private bool lBlnPesoDiminuindo;
        /// <summary>
        /// Previous stable net weight used by those two comparisons.
        /// </summary>
        private int lIntPesoAnterior;
        /// <summary>
        /// True while a single cell is overloaded. It blocks the general overload alert and clears
        /// on a return to zero or when a Modbus fault takes over that cell.
        /// </summary>
        private bool lBlnSobreCargaIndividual = false;
        /// <summary>
        /// Set once the net weight goes above pIntPesoMin; a later exact zero then counts as the
        /// end of a weighing cycle.
        /// </summary>
        private bool lBlnSaiuDoZero = false;

        /// <summary>
        /// Ticks without a handled reply since the last send.
        /// </summary>
        private int timeoutDeLeitura = 0;
        /// <summary>
        /// Timeouts in a row on the current cell address.
        /// </summary>
        private int timeoutDeCelula = 0;
        /// <summary>
        /// Tells the next TmrLeSerial_Tick to resend the current request after a timeout.
        /// </summary>
        private bool forcaCMD;
        /// <summary>
        /// Cell timeouts counted toward a notification; the notification is considered once this
        /// goes above celQtde.
        /// </summary>
        private int falhaTm;
        /// <summary>
        /// Set when a cell times out or a Modbus cell status reports a fault. While set,
        /// ProcessaPesoIndividual skips summing unless lFalha is resetar or clm8FalhaCell;
        /// ConfereErroDeCelula clears it once every cell reads ok.
        /// </summary>
        private bool blnDeuTimeOut = false;
        /// <summary>
        /// Re-entrancy guards; each handler returns at once when its own flag is already set.
        /// </summary>
        private bool isTmrLeSerialOcupado = false;
        private bool isTmrDisplayOculpado = false;
        private bool isTmrProcessaOculpado = false;
        /// <summary>
        /// Shared by both receive handlers and also set by AbrirPortaSincrono while it reads
        /// replies itself, so the event handlers stay out of those reads.
        /// </summary>
        private bool isRecebendoDados = false;

        /// <summary>
        /// Counted only while Ambiente.IsDebug is set or when a load-cell fault is raised, and
        /// reset to 0 when that fault clears.
        /// </summary>
        private int loadCellErrorCount;
        private int referencesNotConnectedCount;
        private int adMalFunctionCount;

        /// <summary>
        /// Earliest time the next AD error alert may be written; each reading during the fault
        /// pushes it 40 seconds further.
        /// </summary>
        private DateTime podeAdMalFunctionEm = DateTime.Now;
        private DateTime podeFalhaRefEm = DateTime.Now;
        /// <summary>
        /// Earliest time a general overload may be raised. It starts at construction, so the first
        /// overload after start can be raised at once.
        /// </summary>
        private DateTime podeSobreCargaEm = DateTime.Now;
        /// <summary>
        /// Per-cell hold-offs for cell overload and for Modbus cell faults: 16 entries, indexed by
        /// zero-based cell.
        /// </summary>
        private DateTime[] podeSobreCargaCelEm = new DateTime[16];
        private DateTime[] podeClm8FalhaCellEm = new DateTime[16];

        /// <summary>
        /// Splits Modbus reply frames into values and reads whole frames from a link.
        /// </summary>
        ModbusGeral modbusGeral = new ModbusGeral();

        /// <summary>
        /// Set once a reply has been handled; the next TmrLeSerial_Tick then clears the timeout
        /// counters instead of counting a silent tick.
        /// </summary>
        bool mandaCMD;

        /// <summary>
        /// Link to the sealing box and through it to the cells: a ComunicacaoSerial or a
        /// ComunicacaoUdp chosen by tipoComunicacaoBal and rebuilt when that type changes.
        /// </summary>
        private Comunicacao.Comunicacao cmmBal;

        /// <summary>
        /// Link type cmmBal was built for; AbrirPortaSincrono compares it with the configured type
        /// to detect a change.
        /// </summary>
        private DigitalScale.TipoComunicacao tipoComunicacaoBalOld;
        #endregion

        #region Construtores
        /// <summary>
        /// Binds SubProcessa to Processa.
        /// </summary>
        private void InitializeInstanceFields()
        {
            SubProcessa = Processa;
        }

        /// <summary>
        /// InitializeComponent runs before the sealing-box reader is built, so the timers already
        /// exist when the reader and its events are wired up.
        /// </summary>
        public DigitalScaleNet()
        {
            if (!InstanceFieldsInitialized)
            {
                InitializeInstanceFields();
                InstanceFieldsInitialized = true;
            }
            InitializeComponent();
            oLeSB = new SealingBox.Ler(lDados, this, false);
            oLeSB.LeituraFinalizada += LeituraFinalizada;
            oLeSB.TesteDaSealingBoxRealizado += OLeSB_TesteDaSealingBoxRealizado;
            oSealingBoxMap = new SealingBox.SealingBoxMap();

            // lDados calls this back when a stop has been requested, so polling halts and its
            // routine runs on the UI thread.
            lDados.subExecultaStopSolicitado = ExecutarStopSolicitado;

            lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.nenhuma;
            MsConnectStopWatch = new Stopwatch();
            falhaClm8StopWatch = new Stopwatch();
        }


        /// <summary>
        /// Shares a caller-supplied DigitalScale instead of the one created by the field
        /// initializer; only the instance fields and components are set up here.
        /// </summary>
        public DigitalScaleNet(DigitalScale aDados)
        {
            if (!InstanceFieldsInitialized)
            {
                InitializeInstanceFields();
                InstanceFieldsInitialized = true;
            }
            InitializeComponent();
            lDados = aDados;
        }

        #endregion

        #region Eventos
        /// <summary>
        /// Runs when oLeSB finishes reading the sealing box.
        /// </summary>
        private void LeituraFinalizada()
        {
            // lDados records the finished read first, so the settings used below are the ones just
            // read.
            lDados.LeituraFinalizada();

            // Non-IsClm8 scales report the new settings at once. On IsClm8 the report waits until
            // processarClm8 has read the instrument parameters, so here clm8 is marked
            // uninitialized and handed the prompt to close when that read ends.
            if (!lDados.IsClm8)
            {
                try
                {
                    DadosAtualizados?.Invoke(this, new EventArgs());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                lDados.clm8.Inicializado = false;
                lDados.clm8.JumperForm = oLeSB.JumperForm;
                lDados.clm8.PrecisaFecharJumperForm = true;
            }

            // A configuration request made during the read is carried out here, once the settings
            // are known.
            if (lBlnChamarConfig)
            {
                lBlnChamarConfig = false;
                this.Configurar();
            }

            // HBM and PDCC start by checking the filter on every address from 1. Set before the
            // port is reopened, which may start another sealing-box read with its own command.
            if (lDados.tipoAd == DigitalScale.TipoAD.HBM || lDados.tipoAd == DigitalScale.TipoAD.PDCC)
            {
                lDados.pStrCmd = "ASF?;";
                lDados.pBlnComand = true;
                lDados.pIntAdr = 1;
            }
            else
            {
                // All other AD types go straight back to polling weight.
                lDados.pStrCmd = lDados.pStrCmdPeso;
            }

            // Reopened with Padrao false, so AbrirPortaSincrono moves from the sealing-box link
            // settings to the AD's own settings after the identity check.
            this.AbrirPortaSincrono(new MotivoPorta(false, false));

            // An ethernet AD has its own per-cell sockets, reopened on top of the sealing-box
            // link.
            if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
            {
                this.AbrirSockets();
            }

            LeituraDaSealingBoxFinalizada?.Invoke();

            SalvarNaRAM();
        }

        #endregion

        #region Properties

        public string NomeBal
        {
            get { return lDados.pStrNome; }
            set { lDados.pStrNome = value; }
        }

        public string Titulo
        {
            get { return lDados.pStrTitulo; }
            set { lDados.pStrTitulo = value; }
        }

        public string Idioma
        {
            get { return lDados.pStrIdioma; }
            set { lDados.pStrIdioma = value; }
        }

        public bool LeuSealingBox { get { return oLeSB.LeuSealingBox; } }

        public string Mascara
        {
            get
            {
                return lDados.pStrMasc;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Ticks until every cell has answered, then turns summing on and waits for a stable zero
        /// to capture the initial zero and mark the scale initialized.
        /// </summary>
        private void TmrInicializa_Tick(System.Object sender, EventArgs e)
        {
            // Capped so the product with Interval cannot grow without bound while the cells stay
            // silent.
            tmrInicializa_Tick_sIntT++;
            if (tmrInicializa_Tick_sIntT > 30000)
            {
                tmrInicializa_Tick_sIntT = 30000;
            }

            // Ready only when each of the celQtde cells has reported ok; with no cells configured
            // it is ready at once.
            bool pronto = true;
            for (int i = 0; i < lDados.celQtde; i++)
            {
                if (!lDados.pBlnCelOk[i])
                {
                    pronto = false;
                    break;
                }
            }

            // With the 100 ms default interval of a WinForms timer, the product exceeds 1000 ms on
            // the eleventh tick. tmrSoma and tmrFiltra are enabled once and then stay on.
            if (pronto && tmrInicializa_Tick_sIntT * tmrInicializa.Interval > falhaClm8SobreTm && !tmrSoma.Enabled)
            {
                tmrSoma.Enabled = true;
                tmrFiltra.Enabled = true;
            }

            // Evaluated only after a weight has been summed with both timers running.
            if (lDados.pBlnPesoOk && tmrSoma.Enabled && tmrFiltra.Enabled && lBlnPrimeiroPeso)
            {
                if (!lDados.pBlnMemTaraZero && !lDados.IsClm8)
                {
                    // The raw offset from the calibrated zero, in weight units, must lie within
                    // pBteZeroInicial percent of capacity. Capacity 30000 at 10 percent and spank
                    // 0.01: an offset of 250000 counts is 2500, within 3000, so pLngZeroInicial
                    // becomes 250000.
                    if (Math.Abs(lDados.pLngPesoReal - lDados.pLngZeroCal) * lDados.pDblSpank <= lDados.capacidade * lDados.pBteZeroInicial / 100d)
                    {
                        lDados.pLngZeroInicial = lDados.pLngPesoReal - lDados.pLngZeroCal;
                        lDados.pBlnZeroInicialErro = false;
                        lDados.pStrCellsError = "";
                    }
                    else
                    {
                        lDados.pBlnZeroInicialErro = true;
                        lDados.pStrCellsError = Fennerix.Localization.Strings.String1;
                    }

                    // Initialization ends only on a stable zero; otherwise the next tick repeats
                    // the check against the newer raw sum.
                    if (lDados.pBlnInZero && lDados.pStrStatus == "ST")
                    {
                        lDados.pBlnZeroInicialErro = false;
                        tmrInicializa.Enabled = false;
                        lDados.pBlnInicializado = true;
                        lDados.analisarZero = true;
                    }
                }
                else
                {
                    // With tare and zero memory, or on IsClm8, the stored zero is kept and
                    // initialization ends on the first summed weight.
                    lDados.pBlnZeroInicialErro = false;
                    lDados.pStrCellsError = "";
                    tmrInicializa.Enabled = false;
                    lDados.pBlnInicializado = true;
                }

                // Reset after each evaluated weight.
                tmrInicializa_Tick_sIntT = 0;
            }
        }

        public void SalvaForcaMemoriaDeTaraZero()
        {
        }

        /// <summary>
        /// Função que faz a estabilizaçao do peso per-se.
        /// </summary>
        /// <remarks>no caso, retira os zeros que sobram a mais, depois, corrige o peso até a correção máxima setar pelo zeromanualF.</remarks>
        private void AutoZero()
        {
            // Mean raw sum of the current window.
            double lDbPesoMedio = lDblPesoRealM / lDblPesoRealN;

            // Band test on the net weight: pDblAutoZeroF 0.5 and increment 10 allow 5 units.
            // Outside the band nothing is corrected and the window restarts on the next entry.
            if (Math.Abs(lDados.pIntLiquidoR) <= lDados.pDblAutoZeroF * lDados.incremento)
            {
                // Entering the band restarts the window from the present raw sum.
                if (AutoZero_blnReseta)
                {
                    lDblAutoZeroTime = Funcs.CTimer();
                    lDblPesoRealM = lDados.pLngPesoReal;
                    lDblPesoRealN = 1;
                    lDblMediaOld = lDblPesoRealM;
                    AutoZero_blnReseta = false;
                }
            }
            else
            {
                AutoZero_blnReseta = true;
                return;
            }

            if (lDados.pStrStatus == "US") //reinicia a contagem do tempo enquanto a balança estiver instável
            {
                lDblAutoZeroTime = Funcs.CTimer();
            }
            else
            {
                // A start time later than now would hold the correction off; it is pulled back to
                // now.
                if (lDblAutoZeroTime > Funcs.CTimer())
                {
                    lDblAutoZeroTime = Funcs.CTimer();
                }
            }

            // A mean that shifts by more than 20 percent of itself restarts the wait: a mean of
            // 1000 that moves by more than 200 counts starts over.
            if (Math.Abs(lDblMediaOld - lDbPesoMedio) > (lDbPesoMedio * 0.2))
            {
                lDblAutoZeroTime = Funcs.CTimer();
                lDblMediaOld = lDbPesoMedio;
            }

            // Correction also needs the gross plus the manual zero within zeroManualF percent of
            // capacity, so auto-zero cannot move the zero past the manual-zero limit.
            if ((Funcs.CTimer() - lDblAutoZeroTime) >= lDados.pDblAutoZeroT)
            {
                if ((Math.Abs(lDados.pIntLiquidoR) <= lDados.pDblAutoZeroF * lDados.incremento) && (lDados.bruto + (lDados.pLngZeroManual * lDados.pDblSpank)) <= (lDados.capacidade * lDados.zeroManualF / 100d))
                {
                    // The new manual zero maps the window mean to zero net. With pIntTaraR 0: mean
                    // 250400, calibrated zero 200000 and initial zero 50000 give 400, and Soma's
                    // total zero becomes 250400.
                    lDados.pLngZeroManual = Convert.ToInt32(Math.Round((lDblPesoRealM / lDblPesoRealN), 0) - lDados.pLngZeroCal - lDados.pIntTaraR) - lDados.pLngZeroInicial;
                    AutoZero_blnReseta = true;
                }
            }
            // Every call inside the band adds the present raw sum, including the call that just
            // restarted the window, so the mean then holds two copies of it.
            lDblPesoRealM = lDblPesoRealM + lDados.pLngPesoReal;
            lDblPesoRealN = lDblPesoRealN + 1;
        }

        /// <summary>
        /// Turns the summed corrected counts into gross, net, status and zero state. Along the way
        /// it applies auto-zero, half-division damping, drift tracking, animal-mode freezing and
        /// creep correction, then starts the return-to-zero analysis and the display refresh.
        /// </summary>
        private void Soma(Evento[] aEvento, int lIntSoma)
        {
            bool blnBalancaEstabilizada, saiuDoZero;
            int i = 0;
            double lDblDivisao = 0;
            int lIntEvento = 0;
            int j = 0;
            bool boolPesoComCapacidadeEspecial;
            int peso = 0;
            int lIntSomaTotal = 0;
            // Without a valid weight the display shows the error and nothing below runs, so status
            // and weights keep their last values.
            if (!lDados.pBlnPesoOk)
            {
                MostraErroNoDisplay();
                return;
            }

            if (!lDados.isAjustandoCantoManual)
            {
                ChecarRAM();
            }

            // A zero span is replaced by 0.01 so that pDblDivReal stays finite.
            if (lDados.pDblSpank == 0)
            {
                lDados.pDblSpank = 0.01;
            }

            // Counts per weight unit: spank 0.01 gives 100, so one division with increment 5 spans
            // 500 counts.
            lDados.pDblDivReal = 1 / lDados.pDblSpank;
            lDados.pLngPesoReal = lIntSoma;
            // The total zero in counts is the calibrated, manual and initial zeros together.
            lDados.pDblZero = lDados.pLngZeroCal + lDados.pLngZeroManual + lDados.pLngZeroInicial;
            lDados.pDblPesoVivoR = lDados.pLngPesoReal - lDados.pDblZero;

            // Gross in weight units; Convert.ToInt32 rounds to the nearest integer, with halves
            // going to even.
            lDados.pIntBrutoR = Convert.ToInt32(lDados.pDblPesoVivoR * lDados.pDblSpank);
            lDados.pIntLiquidoR = lDados.pIntBrutoR - lDados.pIntTaraR;

            // A negative auto-zero band switches auto-zero off.
            if ((lDados.pDblAutoZeroF >= 0))
            {
                AutoZero();
            }

            // Position of the live counts inside one division, as returned by lDados.FncMod
            // against the counts of one increment.
            lDblDivisao = lDados.FncMod(lDados.pDblPesoVivoR, lDados.pDblDivReal * lDados.incremento);

            // Readings between 45 and 55 percent of a division sit where rounding flips between
            // two values; a division of 500 counts gives a band of 225 to 275.
            if (lDblDivisao > (0.45 * lDados.pDblDivReal * lDados.incremento) && lDblDivisao < (0.55 * lDados.pDblDivReal * lDados.incremento))
            {
                Soma_sIntCount++;
                Soma_sDblDivM = Soma_sDblDivM + lDblDivisao;
                // After five unstable hits the live weight is pushed by 5 percent of a division,
                // 25 counts in that example, toward the side the mean remainder favours, so
                // rounding settles on one value.
                if ((Soma_sBlnInst))
                {
                    if ((Soma_sDblDivM / Soma_sIntCount > 0.5 * lDados.pDblDivReal * lDados.incremento))
                    {
                        lDados.pDblPesoVivoR = lDados.pDblPesoVivoR + (0.05 * lDados.pDblDivReal * lDados.incremento);
                    }
                    else
                    {
                        lDados.pDblPesoVivoR = lDados.pDblPesoVivoR - (0.05 * lDados.pDblDivReal * lDados.incremento);
                    }
                }

                if ((lDados.pStrStatus == "US"))
                {
                    Soma_sIntDivT = Soma_sIntDivT + 1;
                    if ((Soma_sIntDivT >= 5))
                    {
                        Soma_sBlnInst = true;
                    }
                }
                else
                {
                    Soma_sIntDivT = Soma_sIntDivT - 1;
                    if ((Soma_sIntDivT < 0))
                    {
                        Soma_sIntDivT = 0;
                    }
                }

                // Bounds the running sum; the mean starts over.
                if ((Soma_sIntCount > 30000))
                {
                    Soma_sIntCount = 0;
                    Soma_sDblDivM = 0;
                }
            }
            else
            {
                // Leaving the band clears all half-division state.
                Soma_sDblDivM = 0;
                Soma_sIntDivT = 0;
                Soma_sBlnInst = false;
                Soma_sIntCount = 0;
            }
            if (!lDados.IsClm8)
            {
                // More than two divisions away from zero is never shown as zero.
                if ((Math.Abs(lDados.pDblPesoVivoR) > (2 * Math.Abs(lDados.pDblDivReal) * lDados.incremento)))
                {
                    boolPesoComCapacidadeEspecial = false;
                }
                else
                {
                    // Within a quarter division, and not in net mode, counts as zero. The raw
                    // answer up to two divisions passes through EstabilizaIndicaZero so the zero
                    // indication does not flicker.
                    if (Math.Abs(lDados.pDblPesoVivoR) <= (0.25 * Math.Abs(lDados.pDblDivReal) * lDados.incremento) && !lDados.isLiquido)
                    {
                        boolPesoComCapacidadeEspecial = true;
                    }
                    else
                    {
                        boolPesoComCapacidadeEspecial = false;
                    }

                    boolPesoComCapacidadeEspecial = EstabilizaIndicaZero(boolPesoComCapacidadeEspecial);
                }



                // A zero indication forces the total to exactly 0; otherwise the gross is rounded
                // to the increment and held steady by EstabilizaDivisao.
                if (boolPesoComCapacidadeEspecial)
                {
                    lIntSomaTotal = 0;
                }
                else
                {
                    lIntSomaTotal = Convert.ToInt32(lDados.FncRoundFx(lDados.pIntBrutoR, lDados.incremento));
                    lIntSomaTotal = EstabilizaDivisao(lIntSomaTotal);
                }
            }
            else
            {
                // On IsClm8, processarClm8 already supplied bruto from the instrument, so zero
                // means gross 0 outside net mode.
                boolPesoComCapacidadeEspecial = (lDados.bruto == 0) && !lDados.isLiquido;
                lIntSomaTotal = lDados.bruto;
            }


            // Net weight used by every test below.
            peso = lIntSomaTotal - lDados.pDblTaraRedonda;

            string status = "";

            // The first matching case sets the status; after a zero or tare the status stays empty
            // for this pass.
            if (lBlnZerouTarou)
            {
                lBlnZerouTarou = false;
                Soma_PesoOld = peso;
            }
            else if (peso + lDados.pDblTaraRedonda > lDados.capacidade + 9 * lDados.incremento && lDados.capacidade > 0)
            {
                // Above capacity plus nine increments is overload: capacity 30000 and increment 10
                // give anything above 30090. Only this positive case raises an alert, and only off
                // IsClm8.
                status = "OL";
                Soma_PesoOld = peso;
                if (!lDados.IsClm8)
                {
                    alertarSobreCarga();
                }
            }
            else if (peso < -(lDados.capacidade + 9 * lDados.incremento) && lDados.capacidade > 0)
            {
                // The negative overload sets the status without an alert.
                status = "OL";
                Soma_PesoOld = peso;
            }
            else if (Math.Abs(peso - Soma_PesoOld) > (lDados.pDblEstabF * lDados.incremento))
            {
                // A move beyond pDblEstabF increments makes the reading unstable, restarts the
                // stability timer and clears every drift reference.
                Soma_PesoOld = peso;
                Soma_EstabTime = Funcs.CTimer();
                status = "US";
                for (i = 0; i <= Soma_sDblDRef.GetUpperBound(0); i++)
                {
                    Soma_sDblDRef[i] = 0;
                }
            }
            else if (Math.Abs(Funcs.CTimer() - Soma_EstabTime) >= lDados.pDblEstabT)
            {
                // A weight unchanged for pDblEstabT since the last move is stable.
                status = "ST";
            }
            else
            {
                status = "US";
            }

            //Verificar deriva instantânea

            if (Soma_sDblDMax == 0)
            {
                // Seeds the drift tracker on first use, or whenever it has been left at zero.
                Soma_sDblDMax = lDados.pDblPesoVivoR;
            }

            // Drift tracker: it climbs to a first peak, follows the fall to a valley, then climbs
            // to a second peak; the fall after that closes one cycle.
            if (!Soma_sBlnMax1)
            {
                if (lDados.pDblPesoVivoR > Soma_sDblDMax)
                {
                    Soma_sDblDMax = lDados.pDblPesoVivoR;
                }
                else if (lDados.pDblPesoVivoR < Soma_sDblDMax)
                {
                    Soma_sBlnMax1 = true;
                    Soma_sBlnDMin = false;
                }
            }

            if (Soma_sBlnMax1)
            {
                // Every reading from the first peak until the cycle closes goes into the cycle
                // mean.
                Soma_sDblDMed = Soma_sDblDMed + lDados.pDblPesoVivoR;
                Soma_sLngDCount++;
                if (!Soma_sBlnDMin)
                {
                    // Until the valley is reached the same field follows the fall; the first rise
                    // fixes the valley and the first peak.
                    if (lDados.pDblPesoVivoR < Soma_sDblDMax)
                    {
                        Soma_sDblDMax = lDados.pDblPesoVivoR;
                    }
                    else if (lDados.pDblPesoVivoR > Soma_sDblDMax)
                    {
                        Soma_sDblDMin = Soma_sDblDMax;
                        Soma_sDblDMax1 = Soma_sDblDMax;
                        Soma_sBlnDMin = true;
                    }
                }
                else if (lDados.pDblPesoVivoR > Soma_sDblDMax)
                {
                    Soma_sDblDMax = lDados.pDblPesoVivoR;
                }
                else if (lDados.pDblPesoVivoR < Soma_sDblDMax)
                {
                    // Cycle closed: its mean is ready, and peak-to-peak is the mean of both peaks
                    // minus the valley, so peaks of 1010 and 1014 over a valley of 1000 give 12.
                    Soma_sDblDMax2 = Soma_sDblDMax;
                    Soma_sBlnMax1 = false;
                    Soma_sDblDMedPronta = Soma_sDblDMed / Soma_sLngDCount;
                    Soma_sBlnDMedia = true;
                    Soma_sDblDPP = ((Soma_sDblDMax1 + Soma_sDblDMax2) / 2 - Soma_sDblDMin);

                    // A swing above 10 counts is too large to be creep, so all drift references
                    // start over.
                    if (Soma_sDblDPP > 10)
                    {
                        for (i = 0; i <= Soma_sDblDRef.GetUpperBound(0); i++)
                        {
                            Soma_sDblDRef[i] = 0;
                        }
                    }
                    Soma_sDblDMed = 0;
                    Soma_sLngDCount = 0;
                }
            }

            //Gado Ativado

            if (lDados.tipoAd == DigitalScale.TipoAD.PDCC || lDados.tipoAd == DigitalScale.TipoAD.HBM)
            {
                // Animal mode activates on a small steady swing whose peak-to-peak in weight units
                // is above 2 and below pDblAnimalPP. The weight then freezes after
                // pDblAnimalTempoColeta and is released when it moves more than pDblAnimalPP from
                // the locked value.
                if ((lDados.pModoAnimal != DigitalScale.ModoPesagemDeAnimais.Desativado))
                {
                    var lIntGadoPP = Convert.ToInt32(Soma_sDblDPP * lDados.pDblSpank);
                    lDados.pDblPP = lIntGadoPP;
                    if (!lDados.pBlnGadoAtivado)
                    {
                        if ((lIntGadoPP > 2 && lIntGadoPP < lDados.pDblAnimalPP))
                        {
                            AtivaGado(true);
                            lDados.pBlnGadoAtivado = true;
                            Soma_intPesoTravadoAprox = peso;
                            Soma_dblAnimalTempo = Funcs.CTimer();
                        }
                    }
                    else if ((Math.Abs(peso - Soma_intPesoTravadoAprox) > lDados.pDblAnimalPP))
                    {
                        AtivaGado(false);
                    }

                    if ((lDados.pBlnGadoAtivado && Math.Abs(Funcs.CTimer() - Soma_dblAnimalTempo) > lDados.pDblAnimalTempoColeta && !lDados.pBlnPesoCongelado))
                    {
                        lDados.pBlnPesoCongelado = true;
                        Soma_dblLiqCongelado = peso;
                    }

                    // While frozen, the reported net weight is the captured one.
                    if (lDados.pBlnPesoCongelado)
                    {
                        peso = Soma_dblLiqCongelado;
                    }
                }
            }

            // Creep correction runs only while the previous pass's net weight is not zero.
            if (Math.Abs(lDados.liquido) > 0)
            {
                // Stage tables hold a divisor of the division for the tolerance and a wait time.
                // The loop visits stage 0, giving a tolerance of 1/20 of a division after 20 time
                // units.
                int[] lIntZeroTimeTable = { 20, 10, 5 };
                double[] lDblZeroWaitTime = { (double)20, (double)120, (double)300 };
                for (lIntEvento = 0; lIntEvento <= 0; lIntEvento++)
                {
                    // Runs only when a cycle has completed since the last use.
                    if (!Soma_sBlnDMedia)
                    {
                        break;
                    }
                    // The first cycle becomes the reference and starts the wait; later cycles are
                    // averaged into the running mean.
                    if (Soma_sDblDRef[lIntEvento] == 0)
                    {
                        Soma_sDblDRef[lIntEvento] = Soma_sDblDMedPronta;
                        Soma_sDblDM[lIntEvento] = Soma_sDblDMedPronta;
                        Soma_sDblParado[lIntEvento] = Funcs.CTimer();
                        Soma_sBlnDMedia = false;
                    }
                    else
                    {
                        Soma_sDblDM[lIntEvento] = (Soma_sDblDM[lIntEvento] + Soma_sDblDMedPronta) / 2;
                    }

                    // After the wait, a mean within tolerance of the reference is taken as creep
                    // and added to the manual zero. A 500-count division allows 25; reference 1000
                    // and mean 1012 add 12. The reference clears either way.
                    if ((Math.Abs(Funcs.CTimer() - Soma_sDblParado[lIntEvento]) > lDblZeroWaitTime[lIntEvento]))
                    {
                        if ((Math.Abs(Soma_sDblDM[lIntEvento] - Soma_sDblDRef[lIntEvento]) <= ((lDados.pDblDivReal * lDados.incremento) / lIntZeroTimeTable[lIntEvento])))
                        {
                            lDados.pLngZeroManual = Convert.ToInt32(lDados.pLngZeroManual + (Soma_sDblDM[lIntEvento] - Soma_sDblDRef[lIntEvento]));
                            // Earlier stages restart and later stages are shifted by the same
                            // correction.
                            for (j = lIntEvento - 1; j >= 0; j--)
                            {
                                Soma_sDblDRef[j] = 0;
                            }
                            for (j = lIntEvento + 1; j <= Soma_sDblDRef.GetUpperBound(0); j++)
                            {
                                Soma_sDblDM[j] = Soma_sDblDM[j] - (Soma_sDblDM[lIntEvento] - Soma_sDblDRef[lIntEvento]);
                            }
                        }
                        Soma_sDblDRef[lIntEvento] = 0;
                    }
                }
            }

            if (!this.lDados.IsClm8)
            {
                // Read before the new status is stored, so isEstavel first reflects the previous
                // pass; a stable pass sets it again below.
                blnBalancaEstabilizada = lDados.pStrStatus == "ST";
                lDados.pStrStatus = status;
                lDados.isEstavel = blnBalancaEstabilizada;
                // Net mode whenever a rounded tare is held.
                lDados.isLiquido = (lDados.pDblTaraRedonda != 0);

                if (peso >= 0)
                {
                    lDados.pStrSinal = "+";
                }
                else
                {
                    lDados.pStrSinal = "-";
                }

                lDados.pBlnInZero = boolPesoComCapacidadeEspecial;
                lDados.bruto = lIntSomaTotal;
                lDados.liquido = peso;
            }

            lBlnPrimeiroPeso = true;

            // On IsClm8 the status was set by processarClm8, so these tests use the instrument's
            // own stable flag.
            if (lDados.pStrStatus == "ST")
            {
                estabilizou = true;
                lDados.isEstavel = true;

                // A fall of more than pIntPesoMin below the last stable weight sets the decreasing
                // flag and moves the reference down.
                if (peso < lIntPesoAnterior - lDados.pIntPesoMin)
                {
                    lBlnPesoDiminuindo = true;
                    lIntPesoAnterior = peso;
                }

                // Exact zero sets zero-ok; a rise of more than pIntPesoMin above both the minimum
                // and the last stable weight clears both flags.
                if (peso == 0)
                {
                    lBlnZeroOk = true;
                }
                else if (peso > lDados.pIntPesoMin && (peso > lIntPesoAnterior + lDados.pIntPesoMin))
                {
                    lBlnZeroOk = false;
                    lBlnPesoDiminuindo = false;
                }

                lIntPesoAnterior = peso;
            }

            //Zerado Ok
            if (peso > lDados.pIntPesoMin)
            {
                // Leaving zero marks a cycle and keeps the highest gross seen, which the saved
                // cycle uses.
                lBlnSaiuDoZero = true;

                if (lIntSomaTotal > lDados.brutoMax)
                {
                    lDados.brutoMax = lIntSomaTotal;
                }
            }

            // A return to exact zero after a cycle, or when a zero analysis was requested, starts
            // AnalisarVoltaAZero once, because both flags are cleared before the task starts.
            if (peso == 0)
            {
                if (lBlnSaiuDoZero || lDados.analisarZero)
                {
                    lDados.analisarZero = false;
                    estabilizou = false;

                    // Copied to a local before the field is cleared, so the task sees this cycle's
                    // value.
                    saiuDoZero = lBlnSaiuDoZero;
                    lBlnSaiuDoZero = false;

                    Task.Run(() => AnalisarVoltaAZero(aEvento, saiuDoZero));
                }
            }

            // Display refresh starts once a weight exists and the display is switched on.
            if (lDados.pBlnAtivarDisplay)
            {
                if (!tmrDisplay.Enabled)
                {
                    // Readings are summed on the port's thread; the timer runs on the window's.
                    BeginInvoke((MethodInvoker)(() =>
                    {
                        tmrDisplay.Enabled = true;
                    }));
                }
            }
        }

        /// <summary>
        /// Raises a general overload, subject to the 40 s hold-off.
        /// </summary>
        private void alertarSobreCarga()
        {
            // Testar para sobrecarga generalizada

            if (DateTime.Now <= podeSobreCargaEm)
            {
                // Inside the hold-off the window is pushed 40 s further, so a continuing overload
                // is raised again only after 40 s without a call here.
                adiarSobreCarga();
                return;
            }

            // Raised only when no other fault is pending and no single cell is overloaded.
            if (!lDados.pStausDeAlerta.SobreCargaGeral && !lBlnSobreCargaIndividual && lFalha == TipoFalha.nenhum)
            {
                lFalha = TipoFalha.sobreCargaGeral;
                lDados.pStausDeAlerta.SobreCargaGeral = true;
            }
        }

        public bool PodeZerar()
        {
            return lDados.PodeZerar();
        }

        public double FncRoundFx(double aDblNumero, double aDblRounder)
        {
            return lDados.FncRoundFx(aDblNumero, aDblRounder);
        }

        /// <summary>
        /// Função que registra a  atividade  depois da volta ao Zero, seu objetivo é controlar o registro no Banco de Dados
        /// </summary>
        /// <remarks>
        /// São feitos os tratamentos se tem algum evento a  ser notificado ou não.
        /// </remarks>
        private void AnalisarVoltaAZero(Evento[] eventos, bool saiuDoZero)
        {
            bool houveAlerta = false;
            bool precisaReiniciarCounts = false;

            // Skipped while a fault is pending, so the counts taken during it are not read as
            // drift.
            if (lFalha != TipoFalha.nenhum)
            {
                return;
            }

            for (int i = 0; i < lDados.celQtde; i++)
            {
                // First run: the current counts become the last-zero reference.
                if (!analisarVoltaAZeroStarted)
                {
                    lDados.pIntUltimoZero[i] = eventos[i].Count;
                }

                // Instantaneous drift is a count that moved since the last zero by more than
                // pIntDerivaInstCell; a last zero of 12000, a count of 12350 and a limit of 300
                // raise it.
                if (eventos[i].Count - lDados.pIntUltimoZero[i] > lDados.pIntDerivaInstCell)
                {
                    lDados.pStausDeAlerta.set_DerivacaoInstantanea(i, true);
                    houveAlerta = true;
                    eventos[i].TipoEvento = TipoEvento.DerivacaoInstantanea;
                    eventos[i].ManterAlerta = false;
                    eventos[i].Classificacao = "alerta";
                }
                else if (eventos[i].Count > lDados.pIntDerivaMaxCell[i])
                {
                    // A count above the per-cell maximum raises the lifetime alert once; its flag
                    // stops repeats.
                    if (!lDados.pStausDeAlerta.VidaUtilDaCel(i))
                    {
                        lDados.pStausDeAlerta.set_VidaUtilDaCel(i, true);
                        houveAlerta = true;
                        eventos[i].TipoEvento = TipoEvento.VidaUtilDaCel;
                        eventos[i].ManterAlerta = true;
                        eventos[i].Classificacao = "alerta";
                    }
                }
                else if (lDados.pStausDeAlerta.VidaUtilDaCel(i))
                {
                    // Back below the maximum with the alert set: the alert is released in history,
                    // the daily log time is reset and both per-cell flags clear.
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.VidaUtilDaCel);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    lDados.pStausDeAlerta.ProximoLogDiario = DateTime.Now;
                    eventos[i].TipoEvento = TipoEvento.Nenhum;
                    eventos[i].Classificacao = "nenhum";

                    lDados.pStausDeAlerta.set_VidaUtilDaCel(i, false);
                    lDados.pStausDeAlerta.set_DerivacaoInstantanea(i, false);
                }

                // A cell overload is released once the count drops below 80 percent of CountsMax;
                // a CountsMax of 1000000 gives 800000.
                if (lDados.pStausDeAlerta.SobreCargaCelula(i) && lDados.pIntCount[i] < lDados.CountsMax * .8)
                {
                    lDados.pStausDeAlerta.set_SobreCargaCelula(i, false);
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.SobreCargaCelula);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    lDados.pEventoDeSobrecarga[i] = new Evento();
                    precisaReiniciarCounts = true;
                }

                // A section overload is released below 80 percent of that cell's section
                // half-maximum.
                if (lDados.pStausDeAlerta.SobreCargaSecao(i) && lDados.pIntCount[i] < lDados.pIntMetadeCountMaxSecao[i] * .8)
                {
                    lDados.pStausDeAlerta.set_SobreCargaSecao(i, false);
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.SobreCargaSecao);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    lDados.pEventoDeSobrecarga[i] = new Evento();
                    precisaReiniciarCounts = true;
                }

                // A general overload is released for every cell on each return to zero.
                if (lDados.pStausDeAlerta.SobreCargaGeral)
                {
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.SobreCargaGeral);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    lDados.pEventoDeSobrecarga[i] = new Evento();
                    precisaReiniciarCounts = true;
                }

                // The current count becomes the reference for the next instantaneous-drift check.
                lDados.pIntUltimoZero[i] = eventos[i].Count;

            }
            lBlnSobreCargaIndividual = false;
            lDados.pStausDeAlerta.SobreCargaGeral = false;

            // An alert stores counts and sends the drift notice. Otherwise a clean cycle that left
            // zero is saved; a cycle during which a fault was notified is not saved and only
            // resets brutoMax.
            if (houveAlerta)
            {
                if (lDados.AdicionarCounts(eventos))
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoDeriva(eventos);
                }
            }
            else if (!lDados.notificouFalha & saiuDoZero)
            {
                //Capturar os pesos parciais desde a saída do zero até a volta.
                Evento[] eventosFinais = Funcs.CopiarEventos(eventos);

                lDados.SalvarCiclos(eventosFinais);
            }
            else if (lDados.notificouFalha)
            {
                lDados.brutoMax = 0;
            }

            // Released overloads are recorded as one BaixaSobrecarga entry per cell, on a copy so
            // the caller's events stay unchanged.
            if (precisaReiniciarCounts)
            {
                Evento[] eventosFinais = Funcs.CopiarEventos(eventos);
                foreach (Evento evento in eventosFinais)
                {
                    evento.TipoEvento = TipoEvento.BaixaSobrecarga;
                    evento.Classificacao = "alerta";
                }
                lDados.AdicionarCounts(eventosFinais);
            }

            analisarVoltaAZeroStarted = true;
            lDados.notificouFalha = false;
        }
        #region "Gado"

        public void DescongelarPeso()
        {
            AtivaGado(false);
        }

        /// <summary>
        /// Switches the AD filter for animal mode and back through command mode, addressed from
        /// cell 1.
        /// </summary>
        private void AtivaGado(bool aBlnAtivar)
        {
            if (aBlnAtivar)
            {
                lDados.pBlnGadoAtivado = true;
                // FIR_IIR uses filter 10; MAR turns on the MAR mode and waits longer for replies.
                if (lDados.pModoAnimal == DigitalScale.ModoPesagemDeAnimais.FIR_IIR)
                {
                    lDados.pStrCmd = "ASF10;";
                }
                else if (lDados.pModoAnimal == DigitalScale.ModoPesagemDeAnimais.MAR)
                {
                    lDados.pStrCmd = "MAR1;";
                    cmmBal.ReadTimeout = MSCONNECT_TIMEOUT;
                    lIntReadTimeOut = MSCONNECT_TIMEOUT;
                }
                lDados.pBlnComand = true;
                lDados.pIntAdr = 1;
                // Set after the branch as well, so every activation waits MSCONNECT_TIMEOUT on the
                // link.
                cmmBal.ReadTimeout = MSCONNECT_TIMEOUT;
            }
            else
            {
                lDados.pBlnGadoAtivado = false;
                lDados.pBlnPesoCongelado = false;
                // Deactivation restores the configured filter and, for MAR, turns MAR off in the
                // same command.
                if (lDados.pModoAnimal == DigitalScale.ModoPesagemDeAnimais.FIR_IIR)
                {
                    lDados.pStrCmd = "ASF" + (lDados.pBteFiltro) + ";";
                }
                else if (lDados.pModoAnimal == DigitalScale.ModoPesagemDeAnimais.MAR)
                {
                    lDados.pStrCmd = "ASF" + (lDados.pBteFiltro) + ";MAR0;";
                }
                // Short link timeout again, and 200 ms back in the polling watchdog.
                cmmBal.ReadTimeout = 50;
                lIntReadTimeOut = 200;
                lDados.pBlnComand = true;
                lDados.pIntAdr = 1;
            }
        }
        #endregion
        /// <summary>
        /// Hysteresis on the displayed value. Equal readings refresh the central count; a reading
        /// one above or below wins once its count over the central count exceeds 0.7; any other
        /// value wins at once. From central 100 with count 3, readings of 101 switch on the third
        /// (3/3 = 1).
        /// </summary>
        private int EstabilizaDivisao(int aIntPeso)
        {
            bool blnMudaPeso = false;
            if ((aIntPeso == EstabilizaDivisao_intPesoCentral))
            {
                EstabilizaDivisao_intPesoCentralCount++;
                if (EstabilizaDivisao_intPesoCentralCount >= 10)
                {
                    EstabilizaDivisao_intPesoCentralCount = 3;
                    EstabilizaDivisao_intPesoAcimaCount = 0;
                    EstabilizaDivisao_intPesoAbaixoCount = 0;
                }
            }
            else if ((aIntPeso == EstabilizaDivisao_intPesoCentral + 1))
            {
                EstabilizaDivisao_intPesoAcimaCount++;
                if (EstabilizaDivisao_intPesoAcimaCount / (double)EstabilizaDivisao_intPesoCentralCount > 0.7)
                {
                    blnMudaPeso = true;
                }
            }
            else if ((aIntPeso == EstabilizaDivisao_intPesoCentral - 1))
            {
                EstabilizaDivisao_intPesoAbaixoCount++;
                if (EstabilizaDivisao_intPesoAbaixoCount / (double)EstabilizaDivisao_intPesoCentralCount > 0.7)
                {
                    blnMudaPeso = true;
                }
            }
            else
            {
                blnMudaPeso = true;
            }
            if (blnMudaPeso)
            {
                EstabilizaDivisao_intPesoCentralCount = 3;
                EstabilizaDivisao_intPesoAcimaCount = 0;
                EstabilizaDivisao_intPesoAbaixoCount = 0;
                EstabilizaDivisao_intPesoCentral = aIntPeso;
            }
            return EstabilizaDivisao_intPesoCentral;
        }

        /// <summary>
        /// The same hysteresis for the zero indication: disagreeing readings win once their count
        /// over the agreeing count exceeds 0.7, so with count 3 the third disagreeing reading flips
        /// it, and with count 0 the first does.
        /// </summary>
        private bool EstabilizaIndicaZero(bool aBlnStatus)
        {
            bool blnMudaStatus = false;
            if ((aBlnStatus == EstabilizaIndicaZero_blnStatusCentral))
            {
                EstabilizaIndicaZero_intStatusCentralCount++;
                if (EstabilizaIndicaZero_intStatusCentralCount >= 10)
                {
                    EstabilizaIndicaZero_intStatusCentralCount = 3;
                    EstabilizaIndicaZero_intStatusDifCount = 0;
                }
            }
            else
            {
                EstabilizaIndicaZero_intStatusDifCount++;
                if (EstabilizaIndicaZero_intStatusDifCount / (double)EstabilizaIndicaZero_intStatusCentralCount > 0.7)
                {
                    blnMudaStatus = true;
                }
            }
            if (blnMudaStatus)
            {
                EstabilizaIndicaZero_intStatusCentralCount = 3;
                EstabilizaIndicaZero_intStatusDifCount = 0;
                EstabilizaIndicaZero_blnStatusCentral = aBlnStatus;
            }
            return EstabilizaIndicaZero_blnStatusCentral;
        }


        /// <summary>
        /// Routes one reply to the handler for the current mode, wraps the address after the last
        /// cell, and sends the next request.
        /// </summary>
        private void Processa(string resposta)
        {
            // A reply that was not asked for is not parsed; the request is simply sent again.
            if (!isRespostaSolicitada)
            {
                TransmitirComando();
                return;
            }

            // Sealing-box read; cancelling its prompt marks the program for closing.
            if (lDados.sb.Lendo)
            {
                oLeSB.LerSealingBox(resposta, true);
                if (oLeSB.JumperForm?.DialogResult == DialogResult.Cancel)
                {
                    DeveFecharPrograma = true;
                }
                mandaCMD = true;
            }
            else if (lDados.sbv2.LendoEscrevendoParametros)
            {
                // The parameter sequence decides through its return value whether the reply
                // counted.
                mandaCMD = ProcessaSealingBoxV2(resposta);
            }
            else if (lDados.sb.Gravando)
            {
                // Each write reply moves the write on.
                GravarSealingBox(resposta);
                mandaCMD = true;
            }
            else if (lDados.sb.DeuFalhaDeChecksum)
            {
                // After a checksum failure only the message is set, and TmrLeSerial_Tick stays
                // idle.
                lDados.pStrCellsError = "Erro de checksum ao ler a SelingBox";
            }
            else if (lDados.pBlnComand && !lDados.sb.Lendo && !lDados.sb.Gravando)
            {
                // Command-mode exchanges such as the filter check and the diagnostics.
                ProcessaModoComando(resposta);
                mandaCMD = true;
            }
            else if (lDados.IsClm8 && lDados.clm8 != null)
            {
                // The Modbus path sends its own next request; a rejected reply marks the link
                // down.
                mandaCMD = processarClm8();
                if (!mandaCMD)
                {
                    lDados.clm8.ComunicacaoOk = false;
                }
            }
            else
            {
                // Plain per-cell counts.
                mandaCMD = ProcessaPesoIndividual(resposta);
            }

            // Past the last cell the address wraps to 1. The AD type with diagnostic flags asks
            // for them at the start of each pass, and the reading monitor and NovoPeso run on a
            // worker.
            if (lDados.pIntAdr > lDados.celQtde)
            {
                lDados.pIntAdr = 1;
                if (lDados.tipoAd == DigitalScale.TipoAD.iQube2)
                {
                    lDados.pStrCmd = "DIA.FLAGS" + Environment.NewLine;
                    lDados.pBlnComand = true;
                    lBlnDiaFlags = true;
                }

                if (!lDados.IsClm8)
                {
                    Task.Run(() =>
                    {
                        lDados.monitorDeLeitura.RegistrarLeitura();

                        NovoPeso?.Invoke(this, new EventArgs());
                    });
                }
            }

            // IsClm8 sends from inside processarClm8 except during command or sealing-box work;
            // every other case sends here after a 10 ms pause.
            if (!this.lDados.IsClm8 || lDados.pBlnComand || lDados.sb.Lendo || lDados.sb.Gravando)
            {
                System.Threading.Thread.Sleep(10);
                this.TransmitirComando();
            }
        }

        /// <summary>
        /// Steps through the sealing-box parameter commands. A reply that fails validation leaves
        /// the index unchanged, so the same command goes out again after the timeout.
        /// </summary>
        private bool ProcessaSealingBoxV2(string resposta)
        {
            bool respostaOk = lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].ValidarResposta(resposta);
            if (respostaOk)
            {
                lDados.sbv2.IndiceComando++;
                // More commands remain: the next formatted one becomes pStrCmd.
                if (lDados.sbv2.IndiceComando < lDados.sbv2.Comandos.Count)
                {
                    lDados.pStrCmd = lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].ComandoFormatado;
                    return respostaOk;
                }

                // Done: back to weight polling with the new link type, IP and port, and pMudaPorta
                // set so TmrLeSerial_Tick reopens the AD link.
                lDados.sbv2.LendoEscrevendoParametros = false;
                lDados.pBlnComand = false;
                lDados.pStrCmd = lDados.pStrCmdPeso;
                string msg = lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial ?
                        "Configuração da Sealing Box concluída com sucesso! Para aplicar as alterações é necessário desligar a Sealing Box, colocar a chave SW1 na posição 'OP' e ligar novamente." :
                        "Configuração da Sealing Box concluída com sucesso! Para aplicar as alterações é necessário reiniciar a Sealing Box.";
                this.lDados.tipoComunicacaoBal = this.lDados.tipoComunicacaoBalTemp;
                this.lDados.ipBal = lDados.sbv2.Setting.Ip;
                this.lDados.portaTcpBal = lDados.sbv2.Setting.PortaTcp;
                this.lDados.pMudaPorta = DigitalScale.MudarPorta.Ad;
                // The message is shown on the UI thread from a task, so the receiving thread is
                // not held by the dialog.
                Task.Run(() =>
                {
                    Invoke((MethodInvoker)(() =>
                    {
                        MessageBox.Show(this, msg, "FenneRix", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    }));
                });
            }
            return respostaOk;
        }
        

        /// <summary>
        /// The MSCONNECT fault clears only when no bad report has come for more than five seconds.
        /// </summary>
        private void ChecarMsConnect()
        {
            if (MsConnectStopWatch.ElapsedMilliseconds > MSCONNECT_TIMEOUT)
            {
                MsConnectStopWatch.Stop();
                MsConnectStopWatch.Reset();
                LimparFalhaIqube2();
            }
        }

        /// <summary>
        /// Clears the diagnostic fault and every per-cell flag, and forgets the last texts so the
        /// next report rebuilds the flags.
        /// </summary>
        private void LimparFalhaIqube2()
        {
            if (lFalhaDeIQube2 != ConstantesDeIQube2.FalhaDoIqube2.nenhuma)
            {
                lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.nenhuma;

                for (int i = 0; i < lDados.celQtde; i++)
                {
                    lDados.pBlnCelIQubeErr[i] = false;
                }

                lStrCelIQube2Err = "";
                lStrMsConnect = "";
            }
        }

        /// <summary>
        /// Handles one diagnostic reply. The flags reply picks a single detail command from the
        /// lowest set bit, and that detail's reply arrives on a later call; limparDIAflag false
        /// keeps command mode so the chosen command is sent.
        /// </summary>
        private void AnalisaRespostaIQube2(string resposta)
        {
            bool limparDIAflag = true;
            if (resposta == "DIA.FLAGS=OK")
            {
                if (lFalhaDeIQube2 == ConstantesDeIQube2.FalhaDoIqube2.MSConnect)
                {
                    ChecarMsConnect();
                }
                else
                {
                    LimparFalhaIqube2();
                }
            }
            else if (resposta.StartsWith("DIA.FLAGS=SC1 0x"))
            {
                // The hex digits get an &h prefix so Simulate.IsNumeric accepts them; the prefix
                // is removed again before base-16 parsing.
                string sHex = "&h" + resposta.Substring("DIA.FLAGS=SC1 0x".Length).Replace(";", "");
                if (Simulate.IsNumeric(sHex))
                {
                    int valor = Convert.ToInt32(sHex.Substring(2), 16);
                    limparDIAflag = false;
                    // Lowest bit first: flags 0x0C have bits 4 and 8 set, bit 4 wins, and
                    // DIA.PSCEXC is asked.
                    if ((valor & 1) == 1)
                    {
                        lDados.pStrCmd = "DIA.PS" + Environment.NewLine;
                    }
                    else if ((valor & 2) == 2 || lFalhaDeIQube2 == ConstantesDeIQube2.FalhaDoIqube2.MSConnect)
                    {
                        // An MSCONNECT fault already recorded keeps being checked even when its
                        // bit is clear, so it can still clear through ChecarMsConnect.
                        lDados.pStrCmd = "DIA.MSCONNECT" + Environment.NewLine;
                    }
                    else if ((valor & 4) == 4)
                    {
                        lDados.pStrCmd = "DIA.PSCEXC" + Environment.NewLine;
                    }
                    else if ((valor & 8) == 8)
                    {
                        lDados.pStrCmd = "DIA.CELLCONNECT" + Environment.NewLine;
                    }
                    else if ((valor & 16) == 16)
                    {
                        lDados.pStrCmd = "DIA.ZREF" + Environment.NewLine;
                    }
                    else if ((valor & 32) == 32)
                    {
                        lDados.pStrCmd = "DIA.OVERLOAD" + Environment.NewLine;
                    }
                    else if ((valor & 64) == 64)
                    {
                        lDados.pStrCmd = "DIA.DRIFT" + Environment.NewLine;
                    }
                    else if ((valor & 128) == 128)
                    {
                        lDados.pStrCmd = "DIA.UNDERLOAD" + Environment.NewLine;
                    }
                    else if ((valor & 256) == 256)
                    {
                        lDados.pStrCmd = "DIA.NOISE" + Environment.NewLine;
                    }
                    else if ((valor & 512) == 512)
                    {
                        lDados.pStrCmd = "DIA.UNBAL" + Environment.NewLine;
                    }
                    else
                    {
                        // No known bit is set: the fault clears and the sequence ends.
                        LimparFalhaIqube2();
                        limparDIAflag = true;
                    }
                }
                else
                {
                    // Non-numeric flags keep DIA.FLAGS as the command, so it is asked again.
                    limparDIAflag = false;
                }
            }
            else if (resposta.StartsWith("DIA.PS"))
            {
                if (resposta != "DIA.PS=OK")
                {
                    lDados.pStrCellsError = "Falha na fonte de alimentação do iQube2";
                    lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.PowerSupply;
                }
            }
            else if (resposta.StartsWith("DIA.MSCONNECT"))
            {
                if (resposta != "DIA.MSCONNECT=OK")
                {
                    // Text after the command name and one more character, split on semicolons.
                    // Each entry of 11 or more characters whose second character is a digit q
                    // marks cells 4q to 4q+3, so q of 2 marks cells 8 to 11.
                    string lStrMsCon = resposta.Substring("DIA.MSCONNECT".Length + 1);
                    string[] lStrCelError = lStrMsCon.Split(';');
                    if (lStrMsConnect != lStrMsCon)
                    {
                        lStrMsConnect = lStrMsCon;
                        for (int i = 0; i < lDados.celQtde; i++)
                        {
                            lDados.pBlnCelIQubeErr[i] = false;
                        }
                        foreach (string err in lStrCelError)
                        {
                            if (err.Length >= 11)
                            {
                                string q = err.Trim().Substring(1, 1);
                                if (Simulate.IsNumeric(q))
                                {
                                    int qm = Convert.ToInt32(q);
                                    for (int celm4 = (qm * 4); celm4 <= qm * 4 + 4 - 1; celm4++)
                                    {
                                        lDados.pBlnCelIQubeErr[celm4] = true;
                                    }
                                }
                            }
                        }
                    }
                    lDados.pStrCellsError = "Falha nas placas secundárias: " + lStrMsCon;
                    lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.MSConnect;
                    // Restarted on every bad report, so the five-second wait counts from the
                    // latest one.
                    MsConnectStopWatch.Reset();
                    MsConnectStopWatch.Start();
                }
                else
                {
                    ChecarMsConnect();
                }
            }
            else if (resposta.StartsWith("DIA.PSCEXC"))
            {
                if (resposta != "DIA.PSCEXC=OK")
                {
                    lDados.pStrCellsError = "Falha na tensão de excitação do iQube2";
                    lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.Excitation;
                }
            }
            else if (resposta.StartsWith("DIA.CELLCONNECT"))
            {
                if (resposta != "DIA.CELLCONNECT=OK")
                {
                    // Cell list after the prefix, with semicolons dropped and spaces turned into
                    // comma-space: "3 5" becomes "3, 5" and flags indexes 3 and 5.
                    string lStrCellErr = resposta.Substring("DIA.CELLCONNECT=SC1 ".Length);
                    lStrCellErr = lStrCellErr.Replace(";", "");
                    lStrCellErr = lStrCellErr.Replace(" ", ", ");
                    if (lStrCelIQube2Err != lStrCellErr)
                    {
                        lStrCelIQube2Err = lStrCellErr;
                        for (int i = 0; i < lDados.celQtde; i++)
                        {
                            lDados.pBlnCelIQubeErr[i] = false;
                        }
                        String[] lStrCelError = lStrCellErr.Split(',');
                        foreach (string err in lStrCelError)
                        {
                            string ce = err.Trim();
                            if (Simulate.IsNumeric(ce))
                            {
                                lDados.pBlnCelIQubeErr[Convert.ToInt32(ce)] = true;
                            }
                        }
                    }
                    lDados.pStrCellsError = "Falha de conexão nas células " + lStrCellErr;
                    lFalhaDeIQube2 = ConstantesDeIQube2.FalhaDoIqube2.CellConnect;
                }
            }
            else if (resposta.StartsWith("DIA.OVERLOAD"))
            {
                // Overload and underload details only clear the fault.
                LimparFalhaIqube2();
            }
            else if (resposta.StartsWith("DIA.UNDERLOAD"))
            {
                LimparFalhaIqube2();
            }

            // Sequence over: back to weight polling outside command mode.
            if (limparDIAflag)
            {
                lBlnDiaFlags = false;
                lDados.pStrCmd = lDados.pStrCmdPeso;
                lDados.pBlnComand = false;
            }
        }

        /// <summary>
        /// Handles command-mode replies. Under the filter query, a numeric reply different from
        /// pBteFiltro restarts at address 1 with ASF plus the filter; once that pass completes,
        /// SPW"AED" follows, then TDD1, then weight polling again.
        /// </summary>
        private void ProcessaModoComando(string Resposta)
        {
            bool incrementar = true;
            if (lBlnDiaFlags)
            {
                AnalisaRespostaIQube2(Resposta);
                return;
            }

            if (lDados.pStrCmd == "ASF?;")
            {
                // A matching filter moves to the next address and a question mark moves on below;
                // any other text keeps the address so the query repeats.
                if (Simulate.IsNumeric(Resposta))
                {
                    if (Convert.ToInt32(Resposta) != lDados.pBteFiltro)
                    {
                        lDados.pBlnComand = true;
                        lDados.pStrCmd = "ASF" + lDados.pBteFiltro + ";";
                        lDados.pBlnTdd1 = true;
                        lDados.pIntAdr = 1;
                        return;
                    }
                    lDados.pIntAdr++;
                }
                else if (Resposta != "?")
                {
                    incrementar = false;
                }
            }

            // Empty, 0 or ? replies count as acknowledged.
            if ((string.IsNullOrEmpty(Resposta) || Resposta == "0" || Resposta == "?") && incrementar)
            {
                lDados.pIntAdr++;
            }

            // Past the last address the next command of the chain is chosen, and Processa then
            // wraps the address back to 1.
            if (lDados.pIntAdr > lDados.celQtde)
            {
                if (lDados.pBlnTdd1)
                {
                    lDados.pStrCmd = "SPW\"AED\";";
                }
                else if (lDados.pStrCmd == "SPW\"AED\";")
                {
                    lDados.pStrCmd = "TDD1;";
                }
                else
                {
                    lDados.pBlnComand = false;
                    lDados.pStrCmd = lDados.pStrCmdPeso;
                }
                lDados.pBlnTdd1 = false;
            }
        }

        /// <summary>
        /// Handles one Modbus reply on IsClm8 and picks the next request, returning false when the
        /// reply is rejected.
        /// </summary>
        private bool processarClm8()
        {
            int lIntAdr = lDados.pIntAdr - 1;
            ModbusClm8 clm8 = lDados.clm8;
            if (clm8 == null)
            {
                return false;
            }

            if (clm8.Resposta[1] == 16) //Algumas vezes a balança responde com o comando 0x10(16,Write Multiple Registers) no lugar do comando 0x03(3,Read Multiple Holding Registers)
            {
                // What comes next depends on the action: the first register of a parameter read,
                // the first write, the cell-status query, or a plain weight read.
                switch (clm8.tipoAcao)
                {
                    case TipoAcao.lerParametros:
                        if (clm8.PararCounts)
                        {
                            clm8.PararCounts = false;
                            clm8.Cmd = clm8.EscreverCmdr(clm8.Comandos[clm8.IndiceComando].Cmdr);
                            clm8.ConfirmarCmdr = true;
                        }
                        else
                        {
                            clm8.Cmd = clm8.ResultadoCmdr();
                        }
                        break;
                    case TipoAcao.escreverParametros:
                        Comando comandoPendente = clm8.ComandosDeEscrita[clm8.IndiceComando];
                        if (clm8.PararCounts)
                        {
                            clm8.PararCounts = false;
                            if (comandoPendente.Valor.HasValue)
                            {
                                clm8.Cmd = clm8.EscreverComando(comandoPendente);
                            }
                            else
                            {
                                clm8.Cmd = clm8.EscreverCmdr(comandoPendente.Cmdr);
                                // Cmdr 9999 goes out at once, and TransmitirComando then resets
                                // the state to weight reading.
                                if (comandoPendente.Cmdr == 9999)
                                {
                                    TransmitirComando();
                                }
                                else
                                {
                                    clm8.ConfirmarCmdr = true;
                                }
                            }
                        }
                        else if (clm8.ConfirmarCmdr)
                        {
                            clm8.ConfirmarCmdr = false;
                            clm8.Cmd = clm8.ResultadoCmdr();
                        }
                        else
                        {
                            clm8.Cmd = clm8.EscreverCmdr(comandoPendente.Cmdr);
                            clm8.ConfirmarCmdr = true;
                        }
                        break;
                    case TipoAcao.lerStatusDasCelulas:
                        clm8.Cmd = clm8.ResultadoCmdr();
                        break;
                    default:
                        clm8.IniciarEspera();
                        clm8.Cmd = clm8.LerPeso();
                        break;
                }
                TransmitirComandoClm8();
                return true;
            }

            // A Modbus exception reply has the high bit of the function code set; the current
            // request is sent again unchanged.
            if (clm8.Resposta[1] > 128)
            {
                TransmitirComandoClm8();
                return true;
            }
            if (clm8.LendoEscrevendoParametros)
            {
                switch (clm8.tipoAcao)
                {
                    case TipoAcao.lerParametros:
                        // While confirming, a third word equal to the Cmdr just written leads to
                        // reading its value; any value other than 1 writes the Cmdr again; a value
                        // of 1 falls through to the value parse.
                        if (clm8.ConfirmarCmdr)
                        {
                            if (clm8.Resposta[1] != 3)
                            {
                                return false;
                            }
                            int[] dados = clm8.separarDadosSingleWord(clm8.Resposta);
                            if (dados == null || dados.Length < 3)
                            {
                                return false;
                            }
                            if (dados[2] == clm8.Cmdr)
                            {
                                clm8.ConfirmarCmdr = false;
                                clm8.Cmd = clm8.LerR1W1();
                                TransmitirComandoClm8();
                                return true;
                            }
                            else if (dados[2] != 1)
                            {
                                clm8.Cmd = clm8.EscreverCmdr(clm8.Comandos[clm8.IndiceComando].Cmdr);
                                TransmitirComandoClm8();
                                return true;
                            }
                        }

                        // Value stored, index moved to the next register, and progress shown on
                        // the UI thread.
                        int[] valor = clm8.separarDadosDoubleWord(clm8.Resposta);
                        if (valor == null || valor.Length == 0)
                        {
                            return false;
                        }
                        clm8.Comandos[clm8.IndiceComando].Valor = valor[0];

                        clm8.IndiceComando++;
                        Invoke((MethodInvoker)(() =>
                        {
                            if (clm8.JumperForm != null)
                            {
                                clm8.JumperForm.MostrarProgresso1(clm8.IndiceComando, clm8.Comandos.Count);
                            }
                        }));
                        // All registers read: the instrument data comes next, and settings are
                        // picked by register number, 0 where no value was read.
                        if (clm8.IndiceComando >= clm8.Comandos.Count)
                        {
                            clm8.tipoAcao = TipoAcao.lerPeso;
                            clm8.Cmd = clm8.LerDadosInstrumento();
                            clm8.passoLeituraPeso = PassoLeituraPeso.lerDadosInstrumento;
                            clm8.LendoEscrevendoParametros = false;
                            int filtro = ProcurarComando(6520);
                            clm8.Settings.Fsteo = ProcurarComando(6502);
                            clm8.Settings.Mass = ProcurarComando(6512);
                            // ZeroManual is taken only when Ambiente.IsDebug is false.
                            if (!Ambiente.IsDebug)
                            {
                                clm8.Settings.ZeroManual = ProcurarComando(6530);
                            }
                            clm8.Settings.Acr = ProcurarComando(6576);
                            clm8.Settings.TipoEstabilidade = ProcurarComando(6580);
                            clm8.Settings.TempoEstabilidade = ProcurarComando(6582);
                            clm8.Settings.Filter = filtro;
                            clm8.Settings.AntiPico = ProcurarComando(6542);
                            clm8.Settings.AutoZero = ProcurarComando(6532);
                            clm8.Settings.ZeroInicial = ProcurarComando(6522);

                            // The first completion only marks capacity as verified and applies the
                            // settings. A completion requested by RelerParametros compares first:
                            // if VerificarParametrosClm8 queues changes, nothing more happens now;
                            // otherwise the write results are reviewed on the UI thread.
                            bool conferirParametros = true;
                            bool reler = clm8.RelerParametros;
                            if (!clm8.VerificouCapacidade)
                            {

                                clm8.VerificouCapacidade = true;
                                reler = false;
                            }
                            if (reler)
                            {
                                clm8.RelerParametros = false;
                                conferirParametros = !VerificarParametrosClm8();
                            }

                            if (conferirParametros)
                            {
                                clm8.JaTentousalvar = false;
                                if (reler)
                                {
                                    Invoke((MethodInvoker)(() =>
                                    {
                                        tmrConferirComandos.Start();
                                    }));
                                }
                                else
                                {
                                    // Instrument capacity and division become the scale's, the
                                    // prompt closes and listeners are told.
                                    lDados.capacidade = clm8.Settings.Mass;
                                    lDados.casasDecimais = clm8.Settings.Divisao.CasasDecimais;
                                    lDados.incremento = clm8.Settings.Divisao.Incremento;
                                    Invoke((MethodInvoker)(() =>
                                    {
                                        clm8.JumperForm?.Fechar(DialogResult.OK);
                                    }));
                                    clm8.PrecisaFecharJumperForm = false;
                                    lBlnPediuJumper = false;
                                    try
                                    {
                                        DadosAtualizados?.Invoke(this, new EventArgs());
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Not finished: write the next register's Cmdr and wait to confirm it.
                            clm8.Cmd = clm8.EscreverCmdr(clm8.Comandos[clm8.IndiceComando].Cmdr);
                            clm8.ConfirmarCmdr = true;
                        }
                        TransmitirComandoClm8();
                        return true;
                    case TipoAcao.escreverParametros:
                        // A write step expects a read reply.
                        if (clm8.Resposta[1] != 3)
                        {
                            return false;
                        }

                        int[] dadosEscrita = clm8.separarDadosSingleWord(clm8.Resposta);
                        if (dadosEscrita == null || dadosEscrita.Length < 3)
                        {
                            return false;
                        }

                        Comando comandoDeEscrita = clm8.ComandosDeEscrita[clm8.IndiceComando];

                        // Exc is the third word and Aexc the first; the write is ok only when Exc
                        // matches the Cmdr that was sent.
                        comandoDeEscrita.Respondido = true;
                        comandoDeEscrita.Exc = dadosEscrita[2];
                        comandoDeEscrita.Aexc = dadosEscrita[0];
                        comandoDeEscrita.RespostaOk = comandoDeEscrita.Exc == clm8.Cmdr;

                        // The index advances when the instrument shows the command or Exc is -2 or
                        // lower; any Exc other than 1 writes the same command again; Exc 1 sends
                        // the current request again.
                        if (comandoDeEscrita.Cmdr == comandoDeEscrita.Exc || comandoDeEscrita.Exc <= -2)
                        {
                            clm8.IndiceComando++;
                            Invoke((MethodInvoker)(() =>
                            {
                                if (clm8.JumperForm != null)
                                {
                                    clm8.JumperForm.MostrarProgresso1(clm8.IndiceComando, clm8.ComandosDeEscrita.Count);
                                }
                            }));
                            if (clm8.IndiceComando >= clm8.ComandosDeEscrita.Count)
                            {
                                clm8.tipoAcao = TipoAcao.lerPeso;
                                clm8.Cmd = clm8.LerPeso();
                                clm8.passoLeituraPeso = PassoLeituraPeso.lerPeso;
                                clm8.LendoEscrevendoParametros = false;
                                clm8.EscritaConcluida = true;
                                // Writes that need a re-read restart the parameter read on the
                                // next weight frame; otherwise the prompt closes now.
                                if (clm8.RelerParametros)
                                {
                                    // Se há comandos pendentes que necessitaram de alteração na capacidade, o CLM8 é reinicializado.
                                    clm8.Inicializado = false;
                                }
                                else
                                {
                                    Invoke((MethodInvoker)(() =>
                                    {
                                        clm8.JumperForm?.Fechar(DialogResult.OK);
                                    }));
                                    clm8.PrecisaFecharJumperForm = false;
                                    lBlnPediuJumper = false;
                                }
                            }
                            else
                            {
                                comandoDeEscrita = clm8.ComandosDeEscrita[clm8.IndiceComando];
                                if (comandoDeEscrita.Valor.HasValue)
                                {
                                    clm8.Cmd = clm8.EscreverComando(comandoDeEscrita);
                                }
                                else
                                {
                                    clm8.Cmd = clm8.EscreverCmdr(comandoDeEscrita.Cmdr);
                                    clm8.ConfirmarCmdr = true;
                                }
                            }
                        }
                        else if (comandoDeEscrita.Exc != 1)
                        {
                            comandoDeEscrita = clm8.ComandosDeEscrita[clm8.IndiceComando];
                            if (comandoDeEscrita.Valor.HasValue)
                            {
                                clm8.Cmd = clm8.EscreverComando(comandoDeEscrita);
                            }
                            else
                            {
                                clm8.Cmd = clm8.EscreverCmdr(comandoDeEscrita.Cmdr);
                                clm8.ConfirmarCmdr = true;
                            }
                        }
                        TransmitirComandoClm8();
                        return true;

                    case TipoAcao.lerStatusDasCelulas:
                        if (clm8.Resposta[1] != 3)
                        {
                            return false;
                        }
                        // Confirms the Cmdr first, then reads one status word per cell.
                        if (clm8.ConfirmarCmdr)
                        {
                            int[] dadosEscritaCmdr = clm8.separarDadosSingleWord(clm8.Resposta);
                            if (dadosEscritaCmdr == null || dadosEscritaCmdr.Length < 3)
                            {
                                clm8.Cmd = clm8.ResultadoCmdr();
                                return false;
                            }
                            if (dadosEscritaCmdr[2] == clm8.Cmdr)
                            {
                                clm8.ConfirmarCmdr = false;
                                clm8.Cmd = clm8.LerStatusDasCelulas(lDados.celQtde);
                            }
                            else if (dadosEscritaCmdr[2] != 1)
                            {
                                clm8.Cmd = clm8.EscreverCmdr(6074);
                            }
                            TransmitirComandoClm8();
                            return true;
                        }

                        int[] statusDasCelulas = clm8.separarDadosSingleWord(clm8.Resposta);
                        if (statusDasCelulas == null || statusDasCelulas.Length < lDados.celQtde)
                        {
                            clm8.Cmd = clm8.LerStatusDasCelulas(lDados.celQtde);
                            return false;
                        }
                        for (int i = 0; i < lDados.celQtde; i++)
                        {
                            // A status above 9000 marks the cell faulty. Its alert is written once
                            // and held off for 40 s, and each faulty reading pushes that hold-off
                            // again.
                            lDados.celClm8Err[i] = statusDasCelulas[i] > 9000;
                            if (lDados.celClm8Err[i])
                            {
                                blnDeuTimeOut = true;
                                lDados.pBlnCelOk[i] = false;
                                if (DateTime.Now > podeClm8FalhaCellEm[i] && !lDados.pStausDeAlerta.Clm8FalhaCell(i))
                                {
                                    lDados.pEventoLeitura[i].CellOk = true;
                                    lDados.pEventoLeitura[i].TipoEvento = TipoEvento.Clm8FalhaCell;
                                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                                    lDados.pEventoLeitura[i].ManterAlerta = true;
                                    lDados.pStausDeAlerta.set_Clm8FalhaCell(i, true);
                                    lFalha = TipoFalha.clm8FalhaCell;
                                }
                                podeClm8FalhaCellEm[i] = DateTime.Now.AddSeconds(40d);
                            }
                        }


                        // Back to weight reading after the status read.
                        clm8.LendoEscrevendoParametros = false;
                        clm8.tipoAcao = TipoAcao.lerPeso;
                        clm8.Cmd = clm8.LerPeso();
                        clm8.passoLeituraPeso = PassoLeituraPeso.lerPeso;
                        TransmitirComandoClm8();
                        return true;
                }
            }

            // Weight-reading steps: after a weight frame the next counts are requested, counts are
            // read once PodeLerCounts allows it, and each counts frame is followed by another
            // weight read.
            switch (clm8.passoLeituraPeso)
            {
                case PassoLeituraPeso.lerCounts:
                    if (clm8.Resposta[1] != 3)
                    {
                        clm8.Cmd = clm8.LerCounts();
                        return false;
                    }
                    int[] counts = clm8.separarDadosDoubleWord(clm8.Resposta);
                    if (counts == null || counts.Length < 4)
                    {
                        clm8.Cmd = clm8.LerCounts();
                        return false;
                    }

                    clm8.SolictouProximosCounts = false;

                    // Up to four counts per frame go through ProcessaPesoIndividual, which
                    // advances the address; the loop stops at the last cell.
                    for (int i = 0; i < 4; i++)
                    {
                        if (lDados.pIntAdr > lDados.celQtde)
                        {
                            break;
                        }
                        ProcessaPesoIndividual(counts[i].ToString());
                    }

                    if (lDados.pIntAdr > lDados.celQtde)
                    {
                        lDados.pIntAdr = 1;
                    }

                    // A load-cell error switches to the cell-status read.
                    if (clm8.LoadCellError)
                    {
                        clm8.Cmd = clm8.EscreverCmdr(6074);
                        clm8.LendoEscrevendoParametros = true;
                        clm8.ConfirmarCmdr = true;
                        clm8.tipoAcao = TipoAcao.lerStatusDasCelulas;
                    }
                    else
                    {
                        clm8.Cmd = clm8.LerPeso();
                        clm8.passoLeituraPeso = PassoLeituraPeso.lerPeso;
                    }
                    break;
                case PassoLeituraPeso.lerDadosInstrumento:
                    if (clm8.Resposta[1] != 3)
                    {
                        clm8.Cmd = clm8.LerDadosInstrumento();
                        return false;
                    }
                    int[] dadosInstrumento = clm8.separarDadosSingleWord(clm8.Resposta);
                    if (dadosInstrumento == null || dadosInstrumento.Length < 4)
                    {
                        clm8.Cmd = clm8.LerDadosInstrumento();
                        return false;
                    }
                    // The first word is the firmware; lDados keeps it, and a prefixed copy in
                    // dadosInstrumento.
                    string firmware = clm8.FormatarFirmware(dadosInstrumento[0]);
                    lDados.dadosInstrumento = "CLM8:" + firmware;
                    lDados.firmwareClm8 = firmware;

                    clm8.Cmd = clm8.LerPeso();
                    clm8.passoLeituraPeso = PassoLeituraPeso.lerPeso;
                    clm8.LendoEscrevendoParametros = false;
                    try
                    {
                        DadosAtualizados?.Invoke(this, new EventArgs());
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    if (clm8.Resposta[1] != 3)
                    {
                        clm8.Cmd = clm8.LerCounts();
                        return false;
                    }
                    // Five values: status word, gross, net, a fourth not read here, and the
                    // division code whose low byte selects the increment.
                    int[] dadosPeso = modbusGeral.SepararDados(clm8.Resposta, 1, 2, 2, 2, 1);
                    if (dadosPeso == null || dadosPeso.Length < 5)
                    {
                        clm8.Cmd = clm8.LerPeso();
                        return false;
                    }

                    int posicaoDecimalClm8 = dadosPeso[0];  //bits de estado da leitura
                    int pesoBruto = dadosPeso[1];
                    int pesoLiquido = dadosPeso[2];
                    int divisaoClm8 = dadosPeso[4];  //1, 2, 5, 10, 20, 50, 100, 200

                    bool falhaAd = (posicaoDecimalClm8 & 1) == 1;
                    bool falhaAdMalCalibrado = (posicaoDecimalClm8 & 2) == 2;
                    bool Sobrecarga = (posicaoDecimalClm8 & 4) == 4; //Bit de sobrecarga
                    bool sinalPesoBruto = (posicaoDecimalClm8 & 128) == 128;
                    bool sinalPeso = (posicaoDecimalClm8 & 256) == 256;
                    bool gross = (posicaoDecimalClm8 & 1024) == 1024;
                    bool Estavel = (posicaoDecimalClm8 & 2048) == 2048;
                    bool zero = (posicaoDecimalClm8 & 4096) == 4096;
                    bool errorCode = (posicaoDecimalClm8 & 32768) == 32768;
                    int opacidadeClm8 = divisaoClm8 & 255;

                    var divisao = DivisaoUnidade.GetDivisao(opacidadeClm8);

                    bool erroLeituraPeso = falhaAdMalCalibrado || errorCode || falhaAd || Sobrecarga;

                    // Any error bit keeps falhaClm8StopWatch running from its first appearance; a
                    // clean frame resets it.
                    if (erroLeituraPeso)
                    {
                        if (!falhaClm8StopWatch.IsRunning)
                        {
                            falhaClm8StopWatch.Restart();
                        }
                    }
                    else if (falhaClm8StopWatch.IsRunning)
                    {
                        falhaClm8StopWatch.Reset();
                    }

                    if (Ambiente.IsDebug)
                    {
                        if (falhaAdMalCalibrado)
                        {
                            if (!clm8.AdMalFunction)
                            {
                                adMalFunctionCount++;
                            }
                        }
                        else if (errorCode)
                        {
                            if (!clm8.referencesNotConnected)
                            {
                                referencesNotConnectedCount++;
                            }
                        }
                        else if (falhaAd)
                        {
                            if (!clm8.LoadCellError)
                            {
                                loadCellErrorCount++;
                            }
                        }
                    }


                    // The first persisting fault in this order wins: AD, reference, load cell,
                    // then overload after only 1000 ms. Each sets its flag, marks the weight
                    // invalid and pushes the hold-offs.
                    if (falhaAdMalCalibrado && !clm8.AdMalFunction && falhaClm8StopWatch.ElapsedMilliseconds > falhaClm8Tm)
                    {
                        adiarClm8FalhasCell();
                        adiarSobreCarga();
                        clm8.AdMalFunction = true;
                        lDados.pBlnPesoOk = false;
                        lDados.pStrCellsError = "CLM8: Erro no conversor AD";
                        clm8.TipoFalha = FalhasClm8.AdMalFunction;
                    }
                    else if (errorCode && !clm8.referencesNotConnected && falhaClm8StopWatch.ElapsedMilliseconds > falhaClm8Tm)
                    {
                        adiarClm8FalhasCell();
                        adiarSobreCarga();
                        clm8.referencesNotConnected = true;
                        lDados.pBlnPesoOk = false;
                        lDados.pStrCellsError = "CLM8: Erro no terminal de referência da célula";
                        clm8.TipoFalha = FalhasClm8.ReferencesNotConnected;
                    }
                    else if (falhaAd && !clm8.LoadCellError && falhaClm8StopWatch.ElapsedMilliseconds > falhaClm8Tm)
                    {
                        if (!clm8.LoadCellError)
                        {
                            loadCellErrorCount++;
                        }
                        adiarSobreCarga();
                        clm8.LoadCellError = true;
                        lDados.pBlnPesoOk = false;
                        clm8.TipoFalha = FalhasClm8.LoadCellError;
                    }
                    else if (Sobrecarga && !clm8.Sobrecarga && falhaClm8StopWatch.ElapsedMilliseconds > falhaClm8SobreTm)
                    {
                        clm8.Sobrecarga = true;
                    }
                    else
                    {
                        // A frame that raises none of the faults above clears any fault recorded
                        // earlier, releases its alerts on a worker and restores the weight; an
                        // overload flagged in an earlier frame is raised here.
                        if (clm8.TipoFalha != FalhasClm8.Nenhuma)
                        {
                            clm8.AdMalFunction = false;
                            if (clm8.LoadCellError)
                            {
                                loadCellErrorCount = 0;
                                clm8.LoadCellError = false;
                                for (int i = 0; i < lDados.celClm8Err.Length; i++)
                                {
                                    lDados.celClm8Err[i] = false;
                                }
                            }
                            else if (clm8.referencesNotConnected)
                            {
                                clm8.referencesNotConnected = false;
                                lDados.pStrCellsError = "";
                            }

                            Task.Run(analisarVoltaComunicacao);

                            clm8.TipoFalha = FalhasClm8.Nenhuma;
                            adiarSobreCarga();
                        }


                        if (clm8.Sobrecarga)
                        {
                            alertarSobreCarga();
                        }

                        lDados.pBlnPesoOk = true;
                    }

                    lDados.clm8.ComunicacaoOk = true;

                    // Sign and status are published for clean frames and for overloads; the
                    // weights only for clean frames.
                    if (!erroLeituraPeso || clm8.Sobrecarga)
                    {
                        lDados.pStrSinal = sinalPeso ? "-" : "+";
                        lDados.pStrStatus = Sobrecarga ? "OL" : Estavel ? "ST" : "US";
                        if (!erroLeituraPeso)
                        {
                            lDados.isLiquido = gross;
                            lDados.isEstavel = Estavel;
                            // Sign bits make the values negative; tare is gross minus net, so
                            // gross 1250 and net 1000 give 250.
                            int naoInverter = sinalPesoBruto ? -1 : 1;
                            int inverter = sinalPeso ? -1 : 1;
                            pesoBruto *= naoInverter;
                            pesoLiquido *= inverter;
                            lDados.pBlnInZero = zero;
                            lDados.bruto = pesoBruto;
                            lDados.liquido = pesoLiquido;
                            lDados.pDblTaraRedonda = pesoBruto - pesoLiquido;
                            lDados.incremento = divisao.Incremento;
                            lDados.casasDecimais = divisao.CasasDecimais;
                            lDados.clm8.Sobrecarga = false;
                        }

                        Task.Run(() =>
                        {
                            lDados.monitorDeLeitura.RegistrarLeitura();

                            NovoPeso?.Invoke(this, new EventArgs());
                        });
                    }

                    // An uninitialized instrument reads its parameters next. Queued writes start
                    // only when PodeExecutar allows, and the whole queue moves at once.
                    if (!clm8.Inicializado)
                    {
                        clm8.Inicializado = true;
                        clm8.Settings.Divis = opacidadeClm8;
                        clm8.tipoAcao = TipoAcao.lerParametros;
                    }
                    else if (clm8.PodeExecutar && clm8.FilaDeEscrita.Count > 0)
                    {
                        clm8.PodeExecutar = false;
                        clm8.ComandosDeEscrita.Clear();
                        while (clm8.FilaDeEscrita.Count > 0)
                        {
                            clm8.ComandosDeEscrita.Add(clm8.FilaDeEscrita.Dequeue());
                        }
                        clm8.tipoAcao = TipoAcao.escreverParametros;
                    }

                    switch (clm8.tipoAcao)
                    {
                        case TipoAcao.lerPeso:
                            if (!clm8.SolictouProximosCounts)
                            {
                                clm8.PodeLerCounts = false;
                                clm8.SolictouProximosCounts = true;
                                clm8.Cmd = clm8.ProximosCounts(lIntAdr);
                            }
                            else if (clm8.PodeLerCounts)
                            {
                                clm8.passoLeituraPeso = PassoLeituraPeso.lerCounts;
                                clm8.Cmd = clm8.LerCounts();
                            }
                            break;
                        case TipoAcao.lerParametros:
                            clm8.IndiceComando = 0;
                            Invoke((MethodInvoker)(() =>
                            {
                                if (clm8.JumperForm != null)
                                {
                                    clm8.JumperForm.Mostrar(Fennerix.Localization.Strings.LendoParâmetrosDoCLM8);
                                    clm8.JumperForm.MostrarProgresso1(clm8.IndiceComando, clm8.Comandos.Count);
                                }
                            }));
                            // Writes Cmdr 27 with PararCounts set, so the echo branch above issues
                            // the first register.
                            clm8.Cmd = clm8.EscreverCmdr(27);
                            clm8.LendoEscrevendoParametros = true;
                            clm8.PararCounts = true;
                            break;
                        case TipoAcao.escreverParametros:
                            clm8.IndiceComando = 0;
                            Invoke((MethodInvoker)(() =>
                            {
                                if (clm8.JumperForm != null)
                                {
                                    clm8.JumperForm.Mostrar(Fennerix.Localization.Strings.EscrevendoParâmetrosNoCLM8);
                                    clm8.JumperForm.MostrarProgresso1(clm8.IndiceComando, clm8.ComandosDeEscrita.Count);
                                }
                            }));
                            clm8.Cmd = clm8.EscreverCmdr(27);
                            clm8.LendoEscrevendoParametros = true;
                            clm8.PararCounts = true;
                            break;
                    }
                    break;
            }
            // Every accepted path ends by sending clm8.Cmd.
            TransmitirComandoClm8();
            return true;
        }

        private void TransmitirComandoClm8()
        {
            TransmitirComando();
        }
        /// <summary>
        /// Pushes every cell's Modbus cell-fault hold-off 40 s ahead.
        /// </summary>
        private void adiarClm8FalhasCell()
        {
            for (int i = 0; i < lDados.celQtde; i++)
            {
                podeClm8FalhaCellEm[i] = DateTime.Now.AddSeconds(40d);
            }
        }

        /// <summary>
        /// Compares instrument capacity and division with the scale's and queues writes for any
        /// difference. Calls alternate: the call after one that compared returns false without
        /// comparing, so a mismatch that persists ends the re-read loop.
        /// </summary>
        private bool VerificarParametrosClm8()
        {
            ModbusClm8 clm8 = lDados.clm8;
            if (clm8.JaTentousalvar)
            {
                clm8.JaTentousalvar = false;
                return false;
            }
            clm8.JaTentousalvar = true;


            bool reler = false;

            if (clm8.Settings.Mass != lDados.capacidade)
            {
                reler = true;
                clm8.Settings.Mass = clm8.AdicionarSeAlterado(clm8.Settings.Mass, lDados.capacidade, 6511, "Capacidade", "");
            }


            // The division code to save is worked out once from the scale's decimals and
            // increment.
            if (clm8.Settings.DivisParaSalvar == null)
            {
                int divisao = DivisaoUnidade.GetCodDivisao(new Modelo.Divisao { CasasDecimais = lDados.casasDecimais, Incremento = lDados.incremento });
                clm8.Settings.DivisParaSalvar = divisao;
            }
            if (clm8.Settings.DivisParaSalvar != null && clm8.Settings.DivisParaSalvar != clm8.Settings.Divis)
            {
                reler = true;
                clm8.Settings.Divis = clm8.AdicionarSeAlterado(clm8.Settings.Divis, clm8.Settings.DivisParaSalvar.GetValueOrDefault(), 6505, "Divisão", "");
            }


            // Queued changes start on the next weight frame and force a re-read afterwards.
            if (reler)
            {
                clm8.PodeExecutar = true;
                clm8.RelerParametros = true;
            }

            return reler;
        }

        /// <summary>
        /// Value read for the register with this Cmdr, or 0 when it has none.
        /// </summary>
        private int ProcurarComando(int cmdr)
        {
            return lDados.clm8.Comandos.Find(c => c.Cmdr == cmdr).Valor ?? 0;
        }

        /// <summary>
        /// Parses one cell's reply into counts, applies the filter and span factors, updates that
        /// cell's alerts, advances the address and, unless a timeout is being handled, sums all
        /// cells.
        /// </summary>
        private bool ProcessaPesoIndividual(string resposta)
        {
            if (lDados.pIntAdr > lDados.celQtde)
            {
                return true;
            }

            int i = lDados.pIntAdr - 1;
            bool lBlnLeuOK = false;

            string lStrData = "";
            switch (lDados.tipoAd)
            {
                // Counts come from the bytes the receive handler stored; any parsing exception
                // rejects the reply.
                case DigitalScale.TipoAD.SDS:
                    try
                    {
                        int lInt = lDados.sds.PegarInt(lDados.sds.Resposta);
                        lStrData = lInt.ToString();
                        lBlnLeuOK = true;
                    }
                    catch (Exception)
                    {
                        lBlnLeuOK = false;
                    }
                    break;
                case DigitalScale.TipoAD.CLM8:
                    // Counts arrive already parsed from the Modbus frame.
                    lBlnLeuOK = true;
                    lStrData = resposta;
                    break;
                case DigitalScale.TipoAD.MPRP_D:
                    // First value of the register frame held in aien.Resposta.
                    int[] dadosPeso = modbusGeral.SepararDados(lDados.aien.Resposta, 2);
                    if (dadosPeso == null || dadosPeso.Length == 0)
                    {
                        lBlnLeuOK = false;
                    }
                    else
                    {
                        lBlnLeuOK = true;
                        lStrData = dadosPeso[0].ToString();
                    }
                    System.Threading.Thread.Sleep(5);
                    break;
                case DigitalScale.TipoAD.DHS:
                    // Numeric text of 8 characters when positive or 9 when negative; dots are
                    // removed before parsing.
                    if (Simulate.IsNumeric(resposta))
                    {
                        if (resposta.Length == 8 && Convert.ToInt32(resposta) > 0)
                        {
                            lBlnLeuOK = true;
                        }
                        else if (resposta.Length == 9 && Convert.ToInt32(resposta) < 0)
                        {
                            lBlnLeuOK = true;
                        }
                    }
                    else
                    {
                        lBlnLeuOK = false;
                    }
                    lStrData = resposta.Replace(".", "");
                    break;
                case DigitalScale.TipoAD.DSC:
                    lStrData = resposta;
                    lBlnLeuOK = Simulate.IsNumeric(resposta);
                    break;
                case DigitalScale.TipoAD.iQube2:
                    // Counts follow the equals sign: a reply ending in =12345 gives 12345.
                    int igual = resposta.IndexOf("=");
                    if (igual >= 0 && resposta.Length > igual + 1)
                    {
                        lStrData = resposta.Substring(igual + 1);
                        lBlnLeuOK = Simulate.IsNumeric(lStrData);
                    }
                    else
                    {
                        lBlnLeuOK = false;
                    }
                    break;
                case DigitalScale.TipoAD.Zemic:
                    // Three binary characters form a 24-bit big-endian value: padded to four,
                    // reversed into a little-endian buffer and sign-extended. On little-endian
                    // hosts bytes 00 01 02 give 258 and FF FF FE give -2.
                    if (resposta.Length == lDados.Lendado)
                    {
                        string strnovo = resposta.Substring(0, 3);
                        strnovo = strnovo.PadLeft(4, '\0');
                        byte[] nu1 = new byte[4];
                        for (int cont1 = 0; cont1 < nu1.Length; cont1++)
                        {
                            nu1[strnovo.Length - cont1 - 1] = (byte)strnovo[cont1];
                        }
                        //Zemic negative fix
                        if ((nu1[2] & 128) == 128)
                        {
                            nu1[3] = 255;
                        }

                        int ntstnovo = BitConverter.ToInt32(nu1, 0);

                        lStrData = ntstnovo.ToString();

                        lBlnLeuOK = true;
                    }
                    break;
                default:
                    // Fixed-length text whose first 8 characters must be numeric.
                    lBlnLeuOK = false;
                    if (resposta.Length == lDados.Lendado)
                    {
                        lStrData = resposta.Substring(0, 8);
                        if (Simulate.IsNumeric(lStrData))
                        {
                            lBlnLeuOK = true;
                        }
                    }
                    break;
            }
            if (!lBlnLeuOK)
            {
                return false;
            }
            if (lDados.pEventoLeitura[i] == null)
            {
                lDados.pEventoLeitura[i] = new Modelo.Evento();
            }
            // The IsClm8 path filters with zero settings; the other types use both digital-filter
            // settings.
            int valor = Convert.ToInt32(lStrData);
            if (lDados.IsClm8)
            {
                valor = lDados.filtro[i].ValorFiltrado(valor, 0, 0);
            }
            else
            {
                valor = lDados.filtro[i].ValorFiltrado(valor, lDados.pIntFiltroDigi, lDados.pIntFiltroDigi2);
            }

            lDados.pIntCount[i] = valor;

            lDados.pBlnCelOk[i] = !lDados.celClm8Err[i];

            lDados.pEventoLeitura[i].CellOk = lDados.pBlnCelOk[i];

            // Corrected count is count times cell factor times section factor, with two cells per
            // section; 100000 with factors 1.02 and 0.98 gives 99960.
            lDados.pIntCountCorrigido[i] = Convert.ToInt32(lDados.pIntCount[i] * lDados.pDblSpanCellK[i] * lDados.pDblSpanSecaoK[Convert.ToInt32(Math.Floor(i / 2d))]);

            // Sums every cell's latest corrected count, so cells not yet read in this pass add
            // their previous values.
            somaTemp = 0;

            for (int j = 0; j < lDados.celQtde; j++)
            {
                somaTemp += lDados.pIntCountCorrigido[j];
            }

            // A Modbus fault replaces any cell overload on this cell and writes its alert once per
            // 40 s hold-off.
            if (lDados.clm8?.TipoFalha == FalhasClm8.AdMalFunction)
            {
                cancelarSobreCargaCell(i, TipoFalha.clm8FalhaAd, TipoEvento.Clm8FalhaAd);
                if (DateTime.Now > podeAdMalFunctionEm)
                {
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    lDados.pEventoLeitura[i].TipoEvento = TipoEvento.Clm8FalhaAd;
                    lDados.pEventoLeitura[i].ManterAlerta = true;
                    lDados.pEventoLeitura[i].Count = lDados.pIntCount[i];
                    lDados.pEventoLeitura[i].CellOk = false;

                    if (!lDados.pStausDeAlerta.Clm8FalhaAd)
                    {

                        lDados.pStausDeAlerta.Clm8FalhaAd = true;
                        lFalha = TipoFalha.clm8FalhaAd;
                    }
                }
                podeAdMalFunctionEm = DateTime.Now.AddSeconds(40d);
            }
            else if (lDados.clm8?.TipoFalha == FalhasClm8.ReferencesNotConnected)
            {
                cancelarSobreCargaCell(i, TipoFalha.clm8FalhaRef, TipoEvento.Clm8FalhaRef);
                if (DateTime.Now > podeFalhaRefEm)
                {
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    lDados.pEventoLeitura[i].TipoEvento = TipoEvento.Clm8FalhaRef;
                    lDados.pEventoLeitura[i].ManterAlerta = true;
                    lDados.pEventoLeitura[i].Count = lDados.pIntCount[i];
                    lDados.pEventoLeitura[i].CellOk = false;
                    if (!lDados.pStausDeAlerta.Clm8ErroRef)
                    {
                        lDados.pStausDeAlerta.Clm8ErroRef = true;
                        lFalha = TipoFalha.clm8FalhaRef;
                    }
                }

                podeFalhaRefEm = DateTime.Now.AddSeconds(40d);
            }
            else if (lDados.clm8?.TipoFalha == FalhasClm8.LoadCellError)
            {
                cancelarSobreCargaCell(i, TipoFalha.clm8FalhaCell, TipoEvento.Clm8FalhaCell);
            }
            else
            {
                // A count above CountsMax but below 7000000 raises a cell overload; larger counts
                // raise nothing here. Each reading pushes the hold-off, so the event is updated
                // again only after 40 s without an overloaded reading.
                if (lDados.pIntCount[i] > lDados.CountsMax)
                {
                    if (lDados.pIntCount[i] < 7000000)
                    {
                        if (DateTime.Now > podeSobreCargaCelEm[i])
                        {
                            if (lDados.pIntCount[i] > lDados.pEventoLeitura[i].Count)
                            {
                                lDados.pEventoLeitura[i].Count = lDados.pIntCount[i];
                            }

                            lDados.pEventoLeitura[i].Classificacao = "alerta";
                            lDados.pEventoLeitura[i].TipoEvento = TipoEvento.SobreCargaCelula;
                            lDados.pEventoLeitura[i].ManterAlerta = true;

                            if (!lDados.pStausDeAlerta.SobreCargaCelula(i))
                            {
                                lBlnSobreCargaIndividual = true;
                                lFalha = TipoFalha.sobrecargaCelula;

                                lDados.pStausDeAlerta.set_SobreCargaCelula(i, true);
                                intSobreCargaTm = 0;
                            }
                        }
                        adiarSobrecargaCel(i);
                    }
                }
                else if (lFalha == TipoFalha.sobreCargaGeral)
                {
                    // During a general overload each cell's event keeps its highest count once the
                    // hold-off has passed.
                    if ((DateTime.Now > podeSobreCargaEm))
                    {
                        lDados.pEventoLeitura[i].Classificacao = "alerta";
                        lDados.pEventoLeitura[i].TipoEvento = TipoEvento.SobreCargaGeral;
                        lDados.pEventoLeitura[i].ManterAlerta = true;

                        if (lDados.pIntCount[i] > lDados.pEventoLeitura[i].Count)
                        {
                            lDados.pEventoLeitura[i].Count = lDados.pIntCount[i];
                        }
                    }

                    adiarSobreCarga();
                }
                else if (lFalha == TipoFalha.nenhum)
                {
                    // With no fault the event is a plain reading.
                    lDados.pEventoLeitura[i].Classificacao = "nenhum";
                    lDados.pEventoLeitura[i].Count = lDados.pIntCount[i];
                    lDados.pEventoLeitura[i].TipoEvento = TipoEvento.Nenhum;
                }
            }

            lDados.pIntAdr++;

            // A cell timeout suspends summing unless the fault is being reset or is a Modbus cell
            // fault.
            if (!blnDeuTimeOut || lFalha == TipoFalha.resetar || lFalha == TipoFalha.clm8FalhaCell)
            {
                if (!lDados.IsClm8)
                {
                    // Coming back from an invalid weight releases the communication alerts on a
                    // worker.
                    if (!lDados.pBlnPesoOk)
                    {
                        Task.Run(analisarVoltaComunicacao);
                    }

                    lDados.pBlnPesoOk = !lDados.sb.DeuFalhaDeChecksum && lFalhaDeIQube2 == ConstantesDeIQube2.FalhaDoIqube2.nenhuma;
                }
                ProcessaConjunto(somaTemp);
            }

            return true;
        }

        private void adiarSobrecargaCel(int i)
        {
            podeSobreCargaCelEm[i] = DateTime.Now.AddSeconds(40d);
        }



        private void adiarSobrecargaTodasCel()
        {
            for (int i = 0; i < lDados.celQtde; i++)
            {
                podeSobreCargaCelEm[i] = DateTime.Now.AddSeconds(40d);
            }
        }



        /// <summary>
        /// A Modbus fault replaces a cell overload on this cell, and a cell fault too unless the
        /// new one is that cell fault; lFalha changes only when it held a cell-level fault.
        /// </summary>
        private void cancelarSobreCargaCell(int i, TipoFalha falha, TipoEvento tipoEvento)
        {
            if (lDados.pStausDeAlerta.SobreCargaCelula(i))
            {
                lBlnSobreCargaIndividual = false;
                lDados.pStausDeAlerta.set_SobreCargaCelula(i, false);
                lDados.pEventoLeitura[i].TipoEvento = tipoEvento;
            }

            if (tipoEvento != TipoEvento.Clm8FalhaCell && lDados.pStausDeAlerta.Clm8FalhaCell(i))
            {
                lDados.pStausDeAlerta.set_Clm8FalhaCell(i, false);
                lDados.pEventoLeitura[i].TipoEvento = tipoEvento;
            }

            if (lFalha == TipoFalha.sobrecargaCelula || lFalha == TipoFalha.clm8FalhaCell)
            {
                lFalha = falha;
            }
            adiarSobrecargaCel(i);
        }

        /// <summary>
        /// Pushes the general overload hold-off and every cell's hold-off 40 s ahead.
        /// </summary>
        private void adiarSobreCarga()
        {
            podeSobreCargaEm = DateTime.Now.AddSeconds(40d);
            adiarSobrecargaTodasCel();
        }

        /// <summary>
        /// Writes release entries for communication and device faults that have cleared, records
        /// them all together, then resets lFalha.
        /// </summary>
        private void analisarVoltaComunicacao()
        {
            Evento[] eventosFinais = Funcs.CopiarEventos(lDados.pEventoLeitura);

            bool houveMudanca = false;
            for (int i = 0; i < lDados.celQtde; i++)
            {
                if (lDados.pStausDeAlerta.Clm8FalhaAd)
                {
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.Clm8FalhaAd);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaClm8FalhaAd;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }

                if (lDados.pStausDeAlerta.Clm8ErroRef)
                {
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.Clm8FalhaRef);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaClm8FalhaRef;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }
                if (lDados.pStausDeAlerta.Clm8FalhaCell(i))
                {
                    lDados.pStausDeAlerta.set_Clm8FalhaCell(i, false);
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.Clm8FalhaCell);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaClm8FalhaCell;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }

                if (lDados.pStausDeAlerta.FalhaSealingBox)
                {
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.FalhaSealingBox);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaFalhaSealingBox;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }

                if (lDados.pStausDeAlerta.FalhaCell(i))
                {
                    lDados.pStausDeAlerta.set_FalhaCell(i, false);
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.FalhaCell);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaFalhaCell;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }

                if (lDados.pStausDeAlerta.FalhaClm8)
                {
                    Evento lEvtBaixa = new Evento(Convert.ToInt32(lDados.pStrCodigo), i + 1, TipoEvento.FalhaClm8);
                    lDados.rscmdHistorico.darBaixaNoAlerta(lEvtBaixa);
                    eventosFinais[i].TipoEvento = TipoEvento.BaixaFalhaClm8;
                    lDados.pEventoLeitura[i].Classificacao = "alerta";
                    houveMudanca = true;
                }
            }

            // The global flags clear only after the loop, so a release entry is written for every
            // cell.
            lDados.pStausDeAlerta.Clm8FalhaAd = false;
            lDados.pStausDeAlerta.Clm8ErroRef = false;
            lDados.pStausDeAlerta.FalhaSealingBox = false;
            lDados.pStausDeAlerta.FalhaClm8 = false;

            if (houveMudanca)
            {
                lDados.AdicionarCounts(eventosFinais);
                lFalha = TipoFalha.nenhum;
            }
        }

        /// <summary>
        /// Lists failed cells one-based after a localized label, such as the label followed by 1, 3
        /// when cells 0 and 2 failed; empty when all are ok.
        /// </summary>
        private string CelulasComFalha()
        {
            string lStrStr = "";
            for (int lIntCelIndex = 0; lIntCelIndex < lDados.celQtde; lIntCelIndex++)
            {
                if (!lDados.pBlnCelOk[lIntCelIndex])
                {
                    if (string.IsNullOrEmpty(lStrStr))
                    {
                        lStrStr = Fennerix.Localization.Strings.String50 + " " + (lIntCelIndex + 1);
                    }
                    else
                    {
                        lStrStr = lStrStr + ", " + (lIntCelIndex + 1);
                    }
                }
            }
            return lStrStr;
        }

        /// <summary>
        /// Times a pending fault, hands it to RegistrarFalha once 10 s have passed, then sums the
        /// reading.
        /// </summary>
        private void ProcessaConjunto(int somaTotal)
        {
            if (lFalha != TipoFalha.nenhum)
            {
                if (falhaStopWatch == null)
                {
                    falhaStopWatch = new Stopwatch();
                }

                if (!falhaStopWatch.IsRunning)
                {
                    falhaStopWatch.Restart();
                }

                if (falhaStopWatch.ElapsedMilliseconds > 10000)
                {
                    if (lFalha == TipoFalha.resetar)
                    {
                        falhaStopWatch.Reset();
                        lFalha = TipoFalha.nenhum;
                        lDados.analisarZero = true;
                    }
                    else
                    {
                        // The fault is captured before lFalha becomes resetar, and the events are
                        // copied so the worker sees this reading.
                        TipoFalha falha = lFalha;
                        lFalha = TipoFalha.resetar;

                        Task.Run(() => RegistrarFalha(falha, Funcs.CopiarEventos(lDados.pEventoLeitura)));
                    }
                }
            }

            // Soma gets a copy of the events, so a later reading cannot change what
            // AnalisarVoltaAZero reads.
            Soma(Funcs.CopiarEventos(lDados.pEventoLeitura), somaTotal);
        }

        /// <summary>
        /// Stores the counts and sends a notification by fault kind only when storing succeeded.
        /// </summary>
        private void RegistrarFalha(TipoFalha falha, Evento[] evento)
        {
            if (lDados.AdicionarCounts(evento))
            {
                if (falha == TipoFalha.sobrecargaCelula)
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoSobrecargaCelula(evento);
                }
                else if (falha == TipoFalha.sobreCargaSecao)
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoSobrecargaSecao(evento);
                }
                else if (falha == TipoFalha.sobreCargaGeral)
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoComCounts(evento, "");
                }

                intSobreCargaTm = 0;
            }
        }

        private void TmrAbreFrmJumper_Tick(System.Object sender, EventArgs e)
        {
            tmrAbreFrmJumper.Enabled = false;
            // Shows the prompt GravarSealingBox filled, unless the write it asks for already ended
            // (FinalizaGravacao closed it): a new form here was blank and stayed open for good.
            if (!lBlnPediuJumper)
                return;

            // Cancel ends the write: the command index jumps to the end and the write finishes as
            // not saved.
            if (loFrmJumper.ShowDialog() == DialogResult.Cancel)
            {
                lBlnPediuJumper = false;
                lDados.sb.CmdIndex = lDados.sb.CmdCount;
                lDados.pBlnPreencherCampos = !lDados.soPedirJumper;
                FinalizaGravacao(false);
            }
        }

        /// <summary>
        /// Hex text of each character's code, two digits each, so "AB" gives 4142.
        /// </summary>
        private string DadoLegivel(string dado)
        {
            string lStrData = "";
            String myString = dado;
            for (int ibyte = 0; ibyte < myString.Length; ibyte++)
            {
                char bytelido = myString[ibyte];
                lStrData = lStrData + ((int)bytelido).ToString("X2");
            }
            return lStrData;
        }

        /// <summary>
        /// Drives the sealing-box write one reply at a time: the jumper confirmation, then the SCC,
        /// SGC and SGC01 steps, building each next command and finishing through FinalizaGravacao.
        /// </summary>
        private void GravarSealingBox(string resposta)
        {
            bool avancar = false;
            int i = 38;
            bool DEPURANDO_COMANDOS = false;

            #region Envio de comandos
            if ((lDados.sb.CmdIndex == 0))
            {
                string msg = "";
                // A reply of 1 confirms the jumper; with soPedirJumper the job was only to ask, so
                // the write ends and the stop handling runs.
                if (resposta == "1")
                {
                    if (!lDados.soPedirJumper)
                    {
                        avancar = true;
                        lDados.pStrCellsError = "";
                        lDados.sb.CmdIndex++;
                        if (DEPURANDO_COMANDOS)
                        {
                            msg = Fennerix.Localization.Strings.SalvandoParametro + " " + DadoLegivel(lDados.pStrCmd);
                        }
                        else
                        {
                            msg = Fennerix.Localization.Strings.SalvandoParametro + " " + lDados.sb.CmdIndex + "," + lDados.sb.CelIndex + "...";
                        }
                    }
                    else
                    {
                        lDados.sb.CmdIndex = lDados.sb.CmdCount;
                        lDados.pBlnPreencherCampos = false;
                        FinalizaGravacao(false);

                        if (lDados.pBlnContinuarLeitura)
                        {
                            ChamaStop();
                        }
                        else
                        {
                            lDados.pBlnStop = true;
                        }

                    }
                }
                else if (resposta == "0")
                {
                    msg = Fennerix.Localization.Strings.String30;
                    lDados.pStrCellsError = Fennerix.Localization.Strings.String30;

                }

                // The prompt is created once per write, and also for a refused jumper when only
                // asking.
                if (!lBlnPediuJumper && (!lDados.soPedirJumper || resposta == "0"))
                {
                    lBlnPediuJumper = true;
                    msg = lDados.soPedirJumper ? Fennerix.Localization.Strings.String30 : Fennerix.Localization.Strings.SalvandoParametro;
                    loFrmJumper = new frmJumper();
                    Invoke((MethodInvoker)(() =>
                    {
                        if (DEPURANDO_COMANDOS)
                        {
                            loFrmJumper.Mostrar(msg + " " + DadoLegivel(lDados.pStrCmd));
                        }
                        else
                        {
                            loFrmJumper.Mostrar(msg + " " + lDados.sb.CmdIndex + "," + lDados.sb.CelIndex + "...");
                        }

                        //Usando o Timer para usar a thread da interface principal, a notificação ficava reduzida se estivesse em outra thread.
                        tmrAbreFrmJumper = new Timer();
                        tmrAbreFrmJumper.Tick += TmrAbreFrmJumper_Tick;
                        tmrAbreFrmJumper.Interval = 1;
                        tmrAbreFrmJumper.Enabled = true;
                    }));
                }
            }
            else if ((lDados.sb.CmdIndex == Convert.ToInt16(DigitalScale.SealingBoxCMD.SCC)))
            {
                // Each 0 reply moves to the next parameter and SZR position; past ParmCount the
                // next command starts at index 2.
                if ((resposta == "0"))
                {
                    avancar = true;
                    i = lDados.sb.ParmCount;
                    lDados.sb.CelIndex++;
                    lDados.sb.SzrIndex = oSealingBoxMap.ProximaPosicaoValida(lDados.sb.SzrIndex, lDados.sb.SZR_INICIO);
                    if ((lDados.sb.CelIndex > i))
                    {
                        lDados.sb.CmdIndex++;
                        lDados.sb.CelIndex = 2;
                        lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
                    }
                }
            }
            else if ((lDados.sb.CmdIndex == Convert.ToInt16(DigitalScale.SealingBoxCMD.SGC)))
            {
                if ((resposta == "0"))
                {
                    avancar = true;
                    // The last SGC index is 2n + n/2 + 1, truncated: 8 cells give 21 and 5 cells
                    // 13.
                    i = (int)(2 * lDados.celQtde + lDados.celQtde / 2d + 1d);
                    lDados.sb.CelIndex = lDados.sb.CelIndex + 1;
                    if ((lDados.sb.CelIndex > i))
                    {
                        lDados.sb.CmdIndex = lDados.sb.CmdIndex + 1;
                        lDados.sb.CelIndex = 1;
                    }
                }
            }
            else if ((lDados.sb.CmdIndex == Convert.ToInt16(DigitalScale.SealingBoxCMD.SGC01)))
            {
                if ((resposta == "0"))
                {
                    avancar = true;
                    lDados.sb.CmdIndex = lDados.sb.CmdIndex + 1;
                }
            }

            if (avancar)
            {
                Invoke((MethodInvoker)(() =>
                {
                    loFrmJumper.MostrarProgresso1(lDados.sb.CelIndex, lDados.sb.ParmCount);
                }));

                // The next command text is the base name plus its arguments.
                if (lDados.sb.CmdIndex < lDados.sb.CmdCount)
                {
                    lDados.pStrCmd = lDados.sb.Cmd[lDados.sb.CmdIndex];
                    // Indexes from 2 map to cell span factors, then cell zeros, then section
                    // factors. With 4 cells: 2 to 5 are spans, 6 to 9 zeros, and 10 and 11
                    // sections 0 and 1.
                    if ((lDados.sb.CmdIndex == 3))
                    {
                        lDados.pStrCmd = lDados.pStrCmd + (lDados.sb.CelIndex).ToString("00") + ",";
                        if ((lDados.sb.CelIndex > 2 * lDados.celQtde + 1))
                        {
                            lDados.pStrCmd = lDados.pStrCmd + mdlCVTHex.DoubleToStr((lDados.pDblSpanSecaoK[lDados.sb.CelIndex - 2 - 2 * lDados.celQtde])) + ";";
                        }
                        else if ((lDados.sb.CelIndex > lDados.celQtde + 1))
                        {
                            lDados.pStrCmd = lDados.pStrCmd + mdlCVTHex.DoubleToStr(lDados.pDblZeroCell[lDados.sb.CelIndex - 2 - lDados.celQtde]) + ";";
                        }
                        else
                        {
                            lDados.pStrCmd = lDados.pStrCmd + mdlCVTHex.DoubleToStr(lDados.pDblSpanCellK[lDados.sb.CelIndex - 2]) + ";";
                        }
                    }
                    else if ((lDados.sb.CmdIndex == 1))
                    {
                        // The SZR position as four digits split in two: 105 gives 01,05, followed
                        // by the parameter.
                        lDados.pStrCmd = lDados.pStrCmd + (lDados.sb.SzrIndex).ToString("0000").Substring(0, 2) + ",";
                        lDados.pStrCmd = lDados.pStrCmd + (lDados.sb.SzrIndex).ToString("0000").Substring(2, 2) + ",";
                        lDados.pStrCmd = lDados.pStrCmd + lDados.sb.Parametro[lDados.sb.CelIndex - 1] + ";";
                    }
                    else if ((lDados.sb.CmdIndex == 2))
                    {
                        // The span in the hex form produced by mdlCVTHex.
                        lDados.pStrCmd = lDados.pStrCmd + "," + mdlCVTHex.DoubleToStr(lDados.pDblSpank) + ";";
                    }
                    Invoke((MethodInvoker)(() =>
                    {
                        if (DEPURANDO_COMANDOS)
                        {
                            loFrmJumper.Mostrar(Fennerix.Localization.Strings.SalvandoParametro + " " + DadoLegivel(lDados.pStrCmd));
                        }
                        else
                        {
                            loFrmJumper.Mostrar(Fennerix.Localization.Strings.SalvandoParametro + " " + lDados.sb.CmdIndex + "," + lDados.sb.CelIndex + " (" + lDados.sb.SzrIndex + ")...");
                        }
                    }));
                }
                else
                {
                    // All commands have been sent.
                    FinalizaGravacao(true);
                }
            }
            #endregion
            // Marks the reply as handled for the watchdog.
            mandaCMD = true;
        }

        /// <summary>
        /// Ends a sealing-box write: resets filters and indexes, applies the calibration, closes or
        /// hands off the prompt, and returns to reading or polling.
        /// </summary>
        private void FinalizaGravacao(bool aBlnGravou)
        {
            // Fresh filters start from the parameters just saved.
            if (!lDados.soPedirJumper)
            {
                //Reiniciar os filtros após salvar os parâmetros
                lDados.filtro = new global::DigitalScaleNet.Auxiliar.FiltroDigital[lDados.celQtde];
                for (int i = 0; i < lDados.celQtde; i++)
                {
                    lDados.filtro[i] = new global::DigitalScaleNet.Auxiliar.FiltroDigital();
                }
            }

            lDados.sb.CmdIndex = 0;
            lDados.sb.CelIndex = 1;
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;
            bool aguardarCmdrDasatualizações = false;

            if (aBlnGravou)
            {
                lDados.pBlnGravouParametros = true;
                Invoke((MethodInvoker)(() =>
                {
                    tmrNotificar.Enabled = true;
                }));
                lDados.InicializarAd();

                if (lDados.IsClm8)
                {
                    aguardarCmdrDasatualizações = true;
                    // IsClm8 runs the calibration step on the instrument and keeps the prompt open
                    // until processarClm8 finishes.
                    switch (lDados.tipoCalibracao)
                    {
                        case TipoCalibracao.zero:
                            lDados.clm8.ExecutarComando(100);
                            break;
                        case TipoCalibracao.peso:
                            lDados.clm8.ExecutarComando(101, lDados.pesoSpan);
                            break;
                        case TipoCalibracao.equalizacao:
                            lDados.clm8.ExecutarComando(6702);
                            break;
                        case TipoCalibracao.capacidadeDivisao:
                            lDados.SalvarCapacidadeNoClm8();
                            lDados.clm8.RelerParametros = true;
                            break;
                        default:
                            aguardarCmdrDasatualizações = false;
                            break;
                    }
                }
            }

            if (lBlnPediuJumper)
            {
                if (aguardarCmdrDasatualizações && !lDados.soPedirJumper)
                {
                    lDados.clm8.JumperForm = loFrmJumper;
                    lDados.clm8.PrecisaFecharJumperForm = true;
                }
                else
                {
                    lBlnPediuJumper = false;
                    Invoke((MethodInvoker)(() =>
                    {
                        loFrmJumper.Fechar(DialogResult.OK);
                    }));
                }
            }

            lDados.sb.Gravando = false;

            // Either the sealing box is read again, or polling resumes with a port change to the
            // AD.
            if (lDados.pBlnPreencherCampos)
            {
                lDados.pBlnPreencherCampos = false;
                lDados.IniciarLerSealingBox();
            }
            else
            {
                lDados.sb.Lendo = false;
                lDados.pBlnComand = false;
                if (!lDados.soPedirJumper)
                {
                    lDados.pMudaPorta = DigitalScale.MudarPorta.Ad;
                }
                lDados.pStrCmd = lDados.pStrCmdPeso;
            }

            lDados.tipoCalibracao = TipoCalibracao.nenhuma;
        }

        /// <summary>
        /// Records the pending configuration event once the weight allows it.
        /// </summary>
        private void TmrNotificar_Tick(object sender, EventArgs e)
        {
            if (lDados.pEventoDeConfiguracao[0] == null)
            {
                tmrNotificar.Enabled = false;
                return;
            }

            TipoEvento lTipo = lDados.pEventoDeConfiguracao[0].TipoEvento;

            var aBackupAlterado = lTipo == TipoEvento.ImportacaoDadosCalibracao;
            var aSomaZero = lTipo == TipoEvento.CalibracaoZero;
            var aFalhaZero = lTipo == TipoEvento.FalhaDaCalibracaoDeZero;

            // Settings-only event types are recorded at once without counts.
            if (aSomaZero || aFalhaZero || aBackupAlterado || lTipo == TipoEvento.EtapaDeCalibracaoDeCapacidade || lTipo == TipoEvento.FalhaDaCalibracaoDeEscala || lTipo == TipoEvento.ConfiguracaoBalanca)
            {
                tmrNotificar.Enabled = false;

                if (lDados.AdicionarCounts(lDados.pEventoDeConfiguracao))
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoSemCounts(lDados.pEventoDeConfiguracao, lDados.pStrArquivoPrintScreen);
                }

                HabilitarBotoesEvent?.Invoke(this, new EventArgs());

                return;
            }

            // The others wait for the net weight to equal the span weight or zero, or for more
            // than 2000 ms, the eleventh tick at 200 ms.
            tmrNotificar_Tick_intTm++;
            if (lDados.liquido == lDados.pesoSpan || lDados.liquido == 0 || tmrNotificar_Tick_intTm * tmrNotificar.Interval > 2000)
            {
                tmrNotificar_Tick_intTm = 0;
                tmrNotificar.Enabled = false;

                try
                {
                    HabilitarBotoesEvent?.Invoke(this, new EventArgs());
                }
                catch (Exception)
                {
                }
                if (lDados.AdicionarCounts(lDados.pEventoDeConfiguracao))
                {
                    lDados.oAuxiliarDeNotificacao.enviarNotificacaoComCounts(lDados.pEventoDeConfiguracao, lDados.pStrArquivoPrintScreen);
                }
            }
        }

        /// <summary>
        /// Writes an encrypted calibration backup under Log\Cal in the program-data folder, named
        /// from the scale name, serial number and a timestamp with illegal characters removed, and
        /// passes the file to the notification helper; errors are shown.
        /// </summary>
        private void BackupDosParametros()
        {
            ExibeErro lObjErr = new ExibeErro(lDados.pStrTitulo);
            string file = lDados.pStrNome + "_" + lDados.numeroDeSerie + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".calbkp";
            file = Funcs.retirarCaracteresIlegais(file);
            file = lDados.pStrPastaProgramData + @"Log\Cal\Cal_" + file;
            try
            {
                lObjErr.Acao = "Erro ao salvar o arquivo de backup";
                Directory.CreateDirectory(lDados.pStrPastaProgramData + @"Log\Cal\");
                File.WriteAllText(file, lDados.Encriptar(lDados.pStrBkpCalib));
                lDados.oAuxiliarDeNotificacao.enviarBackupDeCalibracao(file);
            }
            catch (Exception ex)
            {
                lObjErr.Exibir(ex);
            }
        }
        #endregion

        #region Propriedades

        public string NumeroDeSerie
        {
            get { return lDados.numeroDeSerie; }
        }

        public int Ano
        {
            get { return lDados.pIntAno; }
        }

        public string DebugMensagem
        {
            get { return lDados.pStrDebugMensagem; }
            set { lDados.pStrDebugMensagem = value; }
        }


        #endregion

        #region V-P-L

        /// <summary>
        /// Input is discarded first, so a stale reply is not taken for the answer to this write.
        /// </summary>
        private void EscrevaNaSerial(byte[] dado)
        {
            try
            {
                cmmBal.DiscardInBuffer();
                cmmBal.Write(dado, 0, dado.Length);
            }
            catch (Exception)
            {
            }
        }

        private void EscrevaNaSerial(string dado)
        {
            try
            {
                cmmBal.DiscardInBuffer();
                // Each character becomes one byte through ByteArray.
                cmmBal.Write(ByteArray(dado), 0, dado.Length);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// The socket is the current cell's, or the single one on IsClm8; nothing is sent when it
        /// is closed.
        /// </summary>
        private void EscrevaNoSocket(byte[] dado)
        {
            int index = lDados.IsClm8 ? 0 : lDados.pIntAdr - 1;
            if (socketCell[index].IsOpen)
            {
                socketCell[index].Write(dado, 0, dado.Length);
            }
        }

        private void EscrevaNoSocket(string dado)
        {
            int index = lDados.IsClm8 ? 0 : lDados.pIntAdr - 1;
            if (socketCell[index].IsOpen)
            {
                socketCell[index].Write(ByteArray(dado), 0, dado.Length);
            }
        }

        /// <summary>
        /// Public send over whichever link the AD uses.
        /// </summary>
        public void EnviarDado(string dado)
        {
            switch (lDados.tipoComunicacaoAd)
            {
                case DigitalScale.TipoComunicacao.serial:
                    EscrevaNaSerial(dado);
                    break;
                case DigitalScale.TipoComunicacao.ethernet:
                    EscrevaNoSocket(dado);
                    break;
            }
        }

        /// <summary>
        /// Keeps the low byte of each character.
        /// </summary>
        private byte[] ByteArray(string aStrDado)
        {
            byte[] lByteArray = new byte[aStrDado.Length];
            for (int lIntCount = 0; lIntCount < aStrDado.Length; lIntCount++)
            {
                lByteArray[lIntCount] = (byte)aStrDado[lIntCount];
            }
            return lByteArray;
        }

        #endregion

        /// <summary>
        /// Called by lDados on a stop request: polling halts and its routine runs on the UI thread.
        /// </summary>
        private void ExecutarStopSolicitado()
        {
            tmrLeSerial.Enabled = false;
            Invoke(lDados.ExecutaRotinaLft);
        }

        /// <summary>
        /// Reopens the link, clears the stop and resumes polling.
        /// </summary>
        private void ContinuarLeitura()
        {
            AbrirPortaSincrono(new MotivoPorta(false, false));
            lDados.pBlnStop = false;
            tmrLeSerial.Enabled = true;

            ContinuarLeituraEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// True when the buffer ends with any configured terminator.
        /// </summary>
        private bool ConferirFimDetransmissao(string buff)
        {
            for (int cont1 = 0; cont1 < lDados.pStrTerminacao.Length; cont1++)
            {
                if (buff.EndsWith(lDados.pStrTerminacao[cont1]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Receives socket data. Byte protocols read a whole frame and process it; text protocols
        /// gather characters until a terminator; during a sealing-box read only replies of the
        /// expected length are processed.
        /// </summary>
        private void OnSocketDataReceived(object sender, EventArgs e)
        {
            if (lDados.pBlnStop)
            {
                return;
            }
            var socket = (ComunicacaoTcp)sender;

            // Only one receive runs at a time; AbrirPortaSincrono also sets this while it reads
            // for itself.
            if (isRecebendoDados)
            {
                return;
            }
            isRecebendoDados = true;
            string buffer = null;
            try
            {
                switch (lDados.tipoAd)
                {
                    case DigitalScale.TipoAD.SDS:
                        var sds = lDados.sds;
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        try
                        {
                            var data = sds.lerBytes(socket);
                            sds.Resposta = data;
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    case DigitalScale.TipoAD.CLM8:
                        var clm8 = lDados.clm8;
                        if (clm8 == null) return;
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        try
                        {
                            var data = modbusGeral.LerBytes(socket);
                            clm8.Resposta = data;
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    case DigitalScale.TipoAD.MPRP_D:
                        var aien = lDados.aien;
                        if (aien == null) return;
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        try
                        {
                            var data = modbusGeral.LerBytes(socket);
                            aien.Resposta = data;
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    default:
                        break;
                }

                while (socket.BytesToRead > 0)
                {
                    char bufferChar = Convert.ToChar(socket.ReadByte());
                    buffer = bufferChar.ToString();
                    bufferTemp += buffer;

                    if (ConferirFimDetransmissao(bufferTemp))
                    {
                        // The terminator is cut by the length of the first one; AbrirPortaSincrono
                        // sets the list to a single CR LF.
                        string resposta = bufferTemp.Substring(0, bufferTemp.Length - lDados.pStrTerminacao[0].Length);
                        if (lDados.sb.Lendo)
                        {
                            if (resposta.Length == lDados.sb.CmdTam[lDados.sb.CmdIndex])
                            {
                                bufferTemp = "";
                                Processa(resposta);
                            }
                            else if (resposta.Length >= lDados.sb.CmdTam[lDados.sb.CmdIndex])
                            {
                                bufferTemp = "";
                            }
                        }
                        else
                        {
                            bufferTemp = "";
                            Processa(resposta);
                        }
                    }
                    else if (lDados.sb.Lendo && bufferTemp.EndsWith(lDados.pStrCmd))
                    {
                        // Seeing its own command echoed back during a read switches the stop
                        // routine to ExecultaTeste and stops polling.
                        lDados.subExecultaStopSolicitado = ExecultaTeste;
                        lDados.pBlnStop = true;
                        bufferTemp = "";
                    }
                }
            }
            catch (Exception)
            {
                isRecebendoDados = false;
                return;
            }
            isRecebendoDados = false;
        }

        /// <summary>
        /// Same as OnSocketDataReceived but for cmmBal; reply length during a read goes through
        /// tamanhoResposta.
        /// </summary>
        private void CmmBal_DataReceived(object sender, EventArgs e)
        {
            if (lDados.pBlnStop)
            {
                return;
            }

            if (isRecebendoDados)
            {
                return;
            }
            isRecebendoDados = true;
            string buffer = null;
            try
            {
                switch (lDados.tipoAd)
                {
                    case DigitalScale.TipoAD.SDS:
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        try
                        {
                            var data = lDados.sds.lerBytes(cmmBal);
                            lDados.sds.Resposta = data;
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    case DigitalScale.TipoAD.CLM8:
                        var clm8 = lDados.clm8;
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        if (clm8 == null) return;
                        try
                        {
                            // Every frame waiting is drained and only the last is processed.
                            while (cmmBal.BytesToRead > 0)
                            {
                                var data = modbusGeral.LerBytes(cmmBal);
                                clm8.Resposta = data;
                            }
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    case DigitalScale.TipoAD.MPRP_D:
                        var aien = lDados.aien;
                        if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.pBlnComand)
                        {
                            break;
                        }
                        if (aien == null) return;
                        try
                        {
                            var data = modbusGeral.LerBytes(cmmBal);
                            aien.Resposta = data;
                            Processa("");
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                        return;
                    default:
                        break;
                }

                while (cmmBal.BytesToRead > 0)
                {
                    char bufferChar = Convert.ToChar(cmmBal.ReadByte());
                    buffer = bufferChar.ToString();
                    bufferTemp += buffer;

                    if (ConferirFimDetransmissao(bufferTemp))
                    {
                        string resposta = bufferTemp.Substring(0, bufferTemp.Length - lDados.pStrTerminacao[0].Length);
                        if (lDados.sb.Lendo)
                        {
                            var tamanho = tamanhoResposta(resposta);
                            if (tamanho == TipoTamanhoResposta.ok)
                            {
                                bufferTemp = "";
                                Processa(resposta);
                            }
                            else if ((tamanho == TipoTamanhoResposta.maior))
                            {
                                bufferTemp = "";
                            }
                        }
                        else
                        {
                            bufferTemp = "";
                            Processa(resposta);
                        }
                    }
                    else if (lDados.sb.Lendo && bufferTemp.EndsWith(lDados.pStrCmd))
                    {
                        lDados.subExecultaStopSolicitado = ExecultaTeste;
                        lDados.pBlnStop = true;
                        bufferTemp = "";
                    }
                }
            }
            catch (Exception)
            {
                isRecebendoDados = false;
                return;
            }
            isRecebendoDados = false;
        }
        /// <summary>
        /// Length check against the current command: the parameter sequence decides for itself,
        /// otherwise CmdTam is compared.
        /// </summary>
        private TipoTamanhoResposta tamanhoResposta(string resposta)
        {
            if (lDados.sbv2.LendoEscrevendoParametros)
            {
                return lDados.sbv2.Comandos[lDados.sbv2.IndiceComando].TamanhoOk(resposta);
            }
            if (resposta.Length == lDados.sb.CmdTam[lDados.sb.CmdIndex])
            {
                return TipoTamanhoResposta.ok;
            }
            else if (resposta.Length < lDados.sb.CmdTam[lDados.sb.CmdIndex])
            {
                return TipoTamanhoResposta.menor;
            }

            return TipoTamanhoResposta.maior;
        }

        /// <summary>
        /// Sets the error text by priority while the link is open: an AD link failure first, else
        /// the failed cells. With every cell ok, the timeout flag and the message clear.
        /// </summary>
        private void ConfereErroDeCelula()
        {
            string str = CelulasComFalha();

            if (!string.IsNullOrEmpty(str))
            {
                if (cmmBal.IsOpen)
                {
                    if (lDados.tipoAd == DigitalScale.TipoAD.iQube2)
                    {
                        lDados.pStrCellsError = "Falha de comunicação com o iQube2";
                        return;
                    }
                    else if (lDados.IsClm8)
                    {
                        if (!(lDados.clm8?.ComunicacaoOk ?? false))
                        {
                            lDados.pStrCellsError = "Falha de comunicação com o CLM8";
                            return;
                        }
                    }
                    lDados.pStrCellsError = str;
                    return;
                }
            }
            else
            {
                blnDeuTimeOut = false;
                lDados.pStrCellsError = "";
            }
        }

        /// <summary>
        /// Only outside sealing-box work.
        /// </summary>
        private void ConfereTimeOut()
        {
            if ((blnDeuTimeOut) && !lDados.sb.Lendo && !lDados.sb.Gravando)
            {
                ConfereErroDeCelula();
            }
        }

        /// <summary>
        /// A stop requested or a port change pending.
        /// </summary>
        private bool ParadaSolicitada()
        {
            return lDados.pBlnStop || (lDados.pMudaPorta != DigitalScale.MudarPorta.NaoMudar);
        }

        private void ChecarRAM()
        {
        }

        private void SalvarNaRAM()
        {
        }

        /// <summary>
        /// Polling watchdog. It handles stop and port changes, clears counters after a handled
        /// reply, resends after a timeout and otherwise counts silent ticks; after too many
        /// timeouts the cell is failed, the link reconnected or reinitialized and notifications
        /// decided.
        /// </summary>
        private void TmrLeSerial_Tick(object sender, EventArgs e)
        {
            if (isTmrLeSerialOcupado)
            {
                return;
            }
            isTmrLeSerialOcupado = true;
            // A port change reopens either the sealing box with Padrao or the AD link; a bare stop
            // runs ChamaStop.
            if (ParadaSolicitada())
            {
                lDados.pBlnParado = false;
                if (lDados.pMudaPorta != DigitalScale.MudarPorta.NaoMudar)
                {
                    if (lDados.pMudaPorta == DigitalScale.MudarPorta.SealingBox)
                    {
                        IniciarAbrePorta(true, false);
                    }
                    else if (lDados.pMudaPorta == DigitalScale.MudarPorta.Ad)
                    {
                        lDados.InicializarAd();

                        IniciarAbrePorta(false, false);
                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            this.AbrirSockets();
                        }
                    }

                    lDados.pMudaPorta = DigitalScale.MudarPorta.NaoMudar;
                }
                else if (lDados.pBlnStop)
                {
                    ChamaStop();
                    isTmrLeSerialOcupado = false;
                    return;
                }
            }

            // A handled reply resets the counters; nothing is sent here because Processa has
            // already sent.
            if (mandaCMD)
            {
                if (lDados.pBlnPesoOk)
                {
                    falhaTm = 0;
                }
                timeoutDeLeitura = 0;
                timeoutDeCelula = 0;
                mandaCMD = false;
                forcaCMD = false;
                ConfereTimeOut();
                isTmrLeSerialOcupado = false;
                return;
            }

            if (forcaCMD)
            {
                mandaCMD = false;
                forcaCMD = false;
                ConfereTimeOut();
                // Outside the special modes a resend always uses the weight command.
                if (!lDados.sb.Lendo &&
                    !lDados.sb.Gravando &&
                    !lDados.sbv2.LendoEscrevendoParametros &&
                    !lDados.pBlnComand &&
                    lDados.pStrCmd != lDados.pStrCmdPeso
                    )
                {
                    lDados.pStrCmd = lDados.pStrCmdPeso;
                }
                TransmitirComando();
            }
            else
            {
                // After a checksum failure polling stays idle.
                if (lDados.sb.DeuFalhaDeChecksum)
                {
                    isTmrLeSerialOcupado = false;
                    return;
                }

                // With the 200 ms interval and 200 ms read timeout, the third silent tick counts a
                // timeout.
                if ((tmrLeSerial.Interval * timeoutDeLeitura) > lIntReadTimeOut)
                {
                    timeoutDeLeitura = 0;
                    timeoutDeCelula++;

                    // Per-cell and overall failure counters stop at 9999.
                    if (lDados.pIntFalha[lDados.pIntAdr - 1] < 9999)
                    {
                        lDados.pIntFalha[lDados.pIntAdr - 1]++;
                    }

                    if (lDados.falhasGerais < 9999)
                    {
                        lDados.falhasGerais++;
                    }

                    forcaCMD = true;

                    // The seventh timeout in a row on this address invalidates the weight.
                    if (timeoutDeCelula > MAX_TENTATIVAS)
                    {
                        timeoutDeCelula = 0;
                        blnDeuTimeOut = true;
                        lDados.pBlnPesoOk = false;

                        if (lDados.IsClm8 && lDados.clm8 != null)
                        {
                            if (lDados.clm8.PrecisaFecharJumperForm)
                            {
                                lDados.clm8.JumperForm?.Fechar(DialogResult.OK);
                                lDados.clm8.PrecisaFecharJumperForm = false;
                                lBlnPediuJumper = false;
                            }
                            lDados.clm8.ComunicacaoOk = false;
                            lDados.clm8.TipoFalha = FalhasClm8.FalhaDeComunicacao;
                        }

                        lDados.pBlnCelOk[lDados.pIntAdr - 1] = false;
                        bool preencherCelPorta = false;
                        // Ethernet reconnects the cell's socket and runs the port check only
                        // during sealing-box work; a serial link always runs the port check.
                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            int index = lDados.IsClm8 ? 0 : lDados.pIntAdr - 1;
                            socketCell[index].Reconectar();
                            if (lDados.sb.Lendo || lDados.sb.Gravando)
                            {
                                preencherCelPorta = VerificaPorta(5);
                            }
                            else
                            {
                                preencherCelPorta = true;
                            }
                        }
                        else
                        {
                            preencherCelPorta = VerificaPorta(5);
                        }
                        try
                        {
                            // A pending port change or a failed check reinitializes the AD, unless
                            // a stop is requested.
                            if ((lDados.pMudaPorta != DigitalScale.MudarPorta.NaoMudar) || !preencherCelPorta)
                            {
                                if (!lDados.pBlnStop)
                                {
                                    lDados.InicializarAd();
                                    lDados.pMudaPorta = DigitalScale.MudarPorta.NaoMudar;
                                    if (!cmmBal.IsOpen)
                                    {
                                        lBlnFalhaSealingBox = true;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            lDados.pStrCellsError = Fennerix.Localization.Strings.String126 + lDados.portaBal;
                            lBlnFalhaSealingBox = true;
                        }

                        // A failed sealing-box link during a read abandons the read and closes its
                        // prompt.
                        if (lBlnFalhaSealingBox)
                        {
                            if (lDados.sb.Lendo || lDados.sbv2.LendoEscrevendoParametros)
                            {
                                if (oLeSB?.FechouJumperForm == false)
                                {
                                    lDados.sbv2.LendoEscrevendoParametros = false;
                                    lDados.sb.CmdIndex = 0;
                                    lDados.sb.CelIndex = 1;
                                    if (oLeSB?.JumperForm != null)
                                    {
                                        oLeSB.FecharFrmJumper();
                                    }
                                }
                            }
                        }

                        // The failed address gets a FalhaCell event.
                        lDados.pEventoLeitura[lDados.pIntAdr - 1] = new Evento { CellOk = false, TipoEvento = TipoEvento.FalhaCell, ManterAlerta = true, Classificacao = "alerta" };

                        falhaTm++;
                        // After more failures than cells, the notification is chosen: sealing box
                        // first, then the Modbus link, then per cell, each only once while its
                        // flag stays set.
                        if (falhaTm > lDados.celQtde)
                        {
                            falhaTm = 0;
                            bool enviar = false;
                            Evento[] eventosFinais = Funcs.CopiarEventos(lDados.pEventoLeitura);

                            if (lBlnFalhaSealingBox)
                            {
                                if (!lDados.pStausDeAlerta.FalhaSealingBox)
                                {
                                    lDados.pStausDeAlerta.FalhaSealingBox = true;
                                    enviar = true;
                                    for (int i = 0; i < lDados.celQtde; i++)
                                    {
                                        eventosFinais[i].TipoEvento = TipoEvento.FalhaSealingBox;
                                        eventosFinais[i].Classificacao = "alerta";
                                    }
                                }
                            }
                            else if (lDados.clm8?.ComunicacaoOk == false)
                            {
                                if (!lDados.pStausDeAlerta.FalhaClm8)
                                {
                                    lDados.pStausDeAlerta.FalhaClm8 = true;
                                    enviar = true;
                                    for (int i = 0; i < lDados.celQtde; i++)
                                    {
                                        eventosFinais[i].TipoEvento = TipoEvento.FalhaClm8;
                                        eventosFinais[i].Classificacao = "alerta";
                                    }
                                }
                            }
                            else if (!lDados.IsClm8)
                            {
                                for (int i = 0; i < lDados.celQtde; i++)
                                {
                                    if (!eventosFinais[i].CellOk && !lDados.pStausDeAlerta.FalhaCell(i))
                                    {
                                        lDados.pStausDeAlerta.set_FalhaCell(i, true);
                                        enviar = true;
                                    }
                                }
                            }

                            if (enviar)
                            {
                                if (lDados.AdicionarCounts(eventosFinais))
                                {
                                    if (lBlnFalhaSealingBox)
                                    {
                                        lDados.oAuxiliarDeNotificacao.enviarNotificacaoFalhaSealingBox(eventosFinais, "");
                                    }
                                    else
                                    {
                                        lDados.oAuxiliarDeNotificacao.enviarNotificacaoFalhaCell(eventosFinais, "");
                                    }
                                }
                            }
                        }

                        // Moves to the next cell unless this is the last one or sealing-box work
                        // is running.
                        if (lDados.pIntAdr < lDados.celQtde && !lDados.sb.Lendo && !lDados.sb.Gravando)
                        {
                            lDados.pIntAdr++;
                        }
                        else
                        {
                            lDados.pIntAdr = 1;
                        }
                    }
                }
                else
                {
                    timeoutDeLeitura++;
                }
            }
            isTmrLeSerialOcupado = false;
        }

        /// <summary>
        /// Sends the request for the current mode and AD type.
        /// </summary>
        private void TransmitirComando()
        {
            if (ParadaSolicitada())
            {
                lDados.pBlnParado = true;
                return;
            }
            // Nor while the port opener is at work: the reply to a request sent meanwhile took the
            // place of the sealing box's IDN reply, and the port was taken for lost.
            if (abrePortaThread != null && abrePortaThread.IsAlive && abrePortaThread != System.Threading.Thread.CurrentThread)
            {
                return;
            }

            int lIntAdr;

            // Sealing-box work addresses the sealing box; otherwise the current cell.
            if (!lDados.sb.Lendo && !lDados.sb.Gravando && !lDados.sbv2.LendoEscrevendoParametros)
            {
                lIntAdr = lDados.pIntAdr;
            }
            else
            {
                lIntAdr = lDados.sb.Adr;
            }

            try
            {
                if (lDados.sb.Lendo || lDados.sb.Gravando || lDados.sbv2.LendoEscrevendoParametros)
                {
                    // Sealing-box commands go over the serial link with an S-address prefix.
                    if (cmmBal.IsOpen)
                    {
                        EscrevaNaSerial("S" + lIntAdr.ToString("00") + ";" + lDados.pStrCmd);
                        isRespostaSolicitada = true;
                    }
                    return;
                }

                int celIndex;

                if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                {
                    celIndex = lDados.IsClm8 ? 0 : lDados.pIntAdr - 1;
                    if (!socketCell[celIndex].IsOpen)
                    {
                        return;
                    }
                }
                else if (!cmmBal.IsOpen)
                {
                    return;
                }


                ModbusClm8 clm8;
                switch (lDados.tipoAd)
                {
                    case DigitalScale.TipoAD.DSC:
                        // The address character skips two values: 7 becomes 8 and 12 becomes 14,
                        // then 48 is added to the code, so address 6 is sent as the character 6.
                        var lIntAdr2 = lIntAdr;
                        if (lIntAdr2 >= 7)
                        {
                            lIntAdr2++;
                        }
                        if (lIntAdr2 >= 13)
                        {
                            lIntAdr2++;
                        }
                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            EscrevaNoSocket("\u00050");
                        }
                        else
                        {
                            EscrevaNaSerial("\u0005" + Convert.ToChar(lIntAdr2 + 48).ToString());
                        }
                        break;
                    case DigitalScale.TipoAD.DHS:
                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            EscrevaNoSocket(lDados.pStrCmd);
                        }
                        else
                        {
                            EscrevaNaSerial(lIntAdr.ToString("00") + lDados.pStrCmd);
                        }
                        break;
                    case DigitalScale.TipoAD.iQube2:
                        string strToSend = null;
                        if (!lDados.pBlnComand)
                        {
                            strToSend = "LC" + lIntAdr + ".COUNTS" + Environment.NewLine;
                        }
                        else
                        {
                            strToSend = lDados.pStrCmd;
                        }

                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            EscrevaNoSocket(strToSend);
                        }
                        else
                        {
                            EscrevaNaSerial(strToSend);
                        }
                        break;
                    case DigitalScale.TipoAD.CLM8:
                        clm8 = lDados.clm8;
                        if (clm8 != null)
                        {
                            if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                            {
                                EscrevaNoSocket(clm8.Cmd);
                            }
                            else
                            {
                                EscrevaNaSerial(clm8.Cmd);
                            }
                            // After this command the state returns to weight reading and the
                            // instrument is reinitialized.
                            if (clm8.Cmdr == 0x270F) //Zerar
                            {
                                clm8.tipoAcao = TipoAcao.lerPeso;
                                clm8.Cmd = clm8.LerPeso();
                                clm8.passoLeituraPeso = PassoLeituraPeso.lerPeso;
                                clm8.LendoEscrevendoParametros = false;
                                clm8.EscritaConcluida = true;
                                clm8.Inicializado = false;
                                clm8.ConfirmarCmdr = false;
                            }
                        }


                        break;
                    case DigitalScale.TipoAD.MPRP_D:
                        if (lDados.aien != null)
                        {
                            lDados.aien.Cmd = lDados.aien.LerCounts(lIntAdr);
                            if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                            {
                                EscrevaNoSocket(lDados.aien.Cmd);
                            }
                            else
                            {
                                EscrevaNaSerial(lDados.aien.Cmd);
                            }
                        }
                        break;
                    case DigitalScale.TipoAD.SDS:
                        if (this.lDados.tipoComunicacaoAd != DigitalScale.TipoComunicacao.serial)
                        {
                            this.EscrevaNoSocket(lDados.sds.CmdLerPeso((byte)lIntAdr));
                        }
                        else
                        {
                            EscrevaNaSerial(lDados.sds.CmdLerPeso((byte)lIntAdr));
                        }
                        break;
                    default:
                        if (this.lDados.tipoComunicacaoAd == DigitalScale.TipoComunicacao.ethernet)
                        {
                            EscrevaNoSocket(lDados.pStrCmd);
                        }
                        else
                        {
                            EscrevaNaSerial("S" + lIntAdr.ToString("00") + ";" + lDados.pStrCmd);
                        }
                        break;
                }
                // Marks that a reply is expected.
                isRespostaSolicitada = true;

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Decides whether the cell can be refilled after a timeout, starting open or close threads
        /// on the way.
        /// </summary>
        private bool VerificaPorta(int intTM)
        {
            double Tm = Funcs.CTimer();
            bool preencherCelPorta = false;

            //MODO START
            if (!controlePorta.Start)
            {
                // The first call returns true.
                controlePorta.Start = true;
                preencherCelPorta = true;
                controlePorta.TryTm = Tm;
            }
            //MODO START

            //MODO PORTA
            if (lDados.pMudaPorta != DigitalScale.MudarPorta.NaoMudar)
            {
                lDados.InicializarAd();

                IniciarAbrePorta(lDados.sb.Lendo || lDados.sb.Gravando, true);
                lDados.pMudaPorta = DigitalScale.MudarPorta.NaoMudar;
            }
            //MODO PORTA

            //MODO CONFIG
            if (Math.Abs(controlePorta.TryTm - Tm) > 200 || lDados.pBlnAbrindoConfig)
            {
                // More than 200 time units since the last attempt, or the configuration form open,
                // closes the port.
                IniciarFechaPorta();
                controlePorta.TryTm = Tm;
            }
            //MODO CONFIG

            //MODO TIMEOUT
            if ((Math.Abs(controlePorta.TryTm - Tm) > intTM) && !lDados.pBlnAbrindoConfig)
            {
                // More than intTM since the last attempt reopens it.
                controlePorta.TryTm = Tm;

                try
                {
                    preencherCelPorta = IniciarAbrePorta(lDados.sb.Lendo || lDados.sb.Gravando, true);
                }
                catch (Exception)
                {
                }
            }
            //MODO TIMEOUT

            return preencherCelPorta;
        }

        public bool PrimeiroPeso
        {
            get
            {
                return lBlnPrimeiroPeso;
            }
        }

        public string Status
        {
            get
            {
                return lDados.pStrStatus;
            }
        }

        public bool IsLiquido
        {
            get
            {
                return lDados.isLiquido;
            }
        }

        public bool InZero
        {
            get
            {
                return lDados.pBlnInZero;
            }
        }

        /// <summary>
        /// Starts AbrirPortaSincrono on a new thread unless one is running; a thread still running
        /// after more than 10 time units is aborted. Always returns true.
        /// </summary>
        private bool IniciarAbrePorta(bool aBlnPadrao, bool reconectar)
        {
            if (abrePortaThread == null || !abrePortaThread.IsAlive)
            {
                controlePorta.Tm = Funcs.CTimer();
                abrePortaThread = new System.Threading.Thread(AbrirPortaSincrono);
                try
                {
                    abrePortaThread.Start(new MotivoPorta(aBlnPadrao, reconectar));
                }
                catch (Exception)
                {
                }
            }
            else if (abrePortaThread.IsAlive && Math.Abs(Funcs.CTimer() - controlePorta.Tm) > 10)
            {
                try
                {
                    controlePorta.Tm = Funcs.CTimer();
                    abrePortaThread.Abort();
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        /// <summary>
        /// The same for FecharPortaSincrono.
        /// </summary>
        private void IniciarFechaPorta()
        {
            if (fechaPortaThread == null || !fechaPortaThread.IsAlive)
            {
                controlePorta.Tm = Funcs.CTimer();
                fechaPortaThread = new System.Threading.Thread(FecharPortaSincrono);
                fechaPortaThread.Start();
            }
            else if (fechaPortaThread.IsAlive && Math.Abs(Funcs.CTimer() - controlePorta.Tm) > 10)
            {
                try
                {
                    controlePorta.Tm = Funcs.CTimer();
                    fechaPortaThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Opens the sealing-box link, finds its speed by asking for its identity, records firmware
        /// and version, then keeps or switches settings according to the reason given.
        /// </summary>
        private void AbrirPortaSincrono(object motivo)
        {
            var mp = (MotivoPorta)motivo;

            // The link object is rebuilt when missing or when the link type has changed.
            if (cmmBal == null || lDados.tipoComunicacaoBal != tipoComunicacaoBalOld)
            {
                FecharPortaSincrono();
                tipoComunicacaoBalOld = lDados.tipoComunicacaoBal;
                if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial)
                {
                    cmmBal = new ComunicacaoSerial();
                }
                else
                {
                    cmmBal = new ComunicacaoUdp();
                }
                cmmBal.DataReceived += CmmBal_DataReceived;
            }
            FecharPortaSincrono();

            bool lBlnPortaAberta = false;
            bool[] lBlnBaudMode;
            System.Nullable<bool> lBlnBaudMode1 = lDados.isSbV2;
            bool lBlnBaudMode2 = false;
            // A box known to be v1 tries 9600 with even parity twice, then 115200 without parity
            // twice; otherwise the reverse order.
            if (lBlnBaudMode1.GetValueOrDefault() == lBlnBaudMode2 & lBlnBaudMode1.HasValue)
            {
                lBlnBaudMode = new bool[] { false, false, true, true };
            }
            else
            {
                lBlnBaudMode = new bool[] { true, true, false, false };
            }

            // Keeps the handlers out while replies are read here.
            isRecebendoDados = true;
            for (int i = 0; i < lBlnBaudMode.Length; i++)
            {
                bool lBlnBaudMode3 = lBlnBaudMode[i];
                cmmBal.ReadTimeout = 200;
                lDados.pStrTerminacao = new string[] { "\r\n" };
                if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial)
                {
                    if (cmmBal.IsOpen)
                    {
                        cmmBal.Close();
                    }
                    cmmBal.BaudRate = lBlnBaudMode3 ? 115200 : 9600;
                    cmmBal.Parity = lBlnBaudMode3 ? Parity.None : Parity.Even;
                    cmmBal.DataBits = 8;
                    cmmBal.StopBits = StopBits.One;
                    cmmBal.RtsEnable = lDados.RtsEnabled;
                    cmmBal.PortName = NomeDaPorta(lDados.portaBal);
                }
                else
                {

                    cmmBal.PortName = $"{lDados.ipBal}:{lDados.portaTcpBal}";
                }

                try
                {
                    cmmBal.Open();

                    cmmBal.DiscardInBuffer();

                    ComandoSb comandoIdn = new ComandoSb { Comando = ComandosSb.IDN, TipoResposta = TipoResposta.TipoString };

                    // Identity request to address 00 with IGN0.
                    EscrevaNaSerial("S00;IGN0;" + comandoIdn.ComandoFormatado);

                    var respostaIdn = cmmBal.ReadTo("\n").Trim();
                    if (comandoIdn.ValidarResposta(respostaIdn))
                    {
                        lDados.idn = respostaIdn;

                        string versao = "---";
                        string firmware = "---";
                        string fabricante = "---";

                        // Fields split on commas: the maker is field 1 upper-cased, the firmware
                        // field 3; fewer than four fields leave both as ---.
                        var valoresIdn = lDados.idn.Split(',');

                        if (valoresIdn.Length >= 4)
                        {
                            firmware = valoresIdn[3].Trim();
                            fabricante = valoresIdn[1].Trim().ToUpper();
                        }

                        lDados.firmwareSb = firmware;

                        lBlnPortaAberta = true;
                        // A maker of SBV2 marks a v2 box.
                        lDados.isSbV2 = fabricante == "SBV2";    //é SealingBox V2?
                        lBlnBaudMode1 = lDados.isSbV2;
                        lBlnBaudMode2 = false;
                        if (lBlnBaudMode1.GetValueOrDefault() == lBlnBaudMode2 & lBlnBaudMode1.HasValue)
                        {
                            versao = "v1";
                        }
                        else if (lDados.isSbV2.GetValueOrDefault())
                        {
                            versao = "v2";
                        }
                        lDados.versaoSb = versao;

                        break;
                    }
                }
                catch (TimeoutException)
                {
                    if (Ambiente.IsDebug)
                    {
                        try
                        {
                            cmmBal.ReadExisting();
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // No answer at this speed; the next mode is tried.
                    lBlnPortaAberta = false;
                    lDados.pStrCellsError = (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial) ? Fennerix.Localization.Strings.SemRespostaDaSealingBox + " (COM" + lDados.portaBal + ")" : $"{Fennerix.Localization.Strings.SemRespostaDaSealingBox} (IP:{lDados.ipBal}, {Fennerix.Localization.Strings.String86}:{lDados.portaTcpBal})";

                    lBlnFalhaSealingBox = true;
                }
                catch (Exception)
                {
                    FecharPortaSincrono();
                    lBlnPortaAberta = false;
                    if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial)
                    {
                        lDados.pStrCellsError = Fennerix.Localization.Strings.ErroAbrindoPorta + " COM" + lDados.portaBal;
                    }
                    else
                    {
                        lDados.pStrCellsError = string.Format("Erro ao conectar com o IP {0} na porta {1}", lDados.ipBal, lDados.portaTcpBal);
                    }
                    lBlnFalhaSealingBox = true;
                }
            }
            isRecebendoDados = false;

            if (lBlnPortaAberta)
            {
                var aBlnPadrao = mp.Padrao;

                string strAdr = lDados.sb.Adr.ToString("00");

                // Padrao keeps the box at its own address with IGN0; otherwise IGN1 or, for v1,
                // S01.
                if (aBlnPadrao)
                {
                    EscrevaNaSerial("S" + strAdr + ";IGN0;");
                }
                else if (lDados.MANDAR_IGN)
                {
                    EscrevaNaSerial("S" + strAdr + ";IGN1;");
                }
                else if (!lDados.isSbV2.GetValueOrDefault())
                {
                    EscrevaNaSerial("S01;");
                }

                if (!aBlnPadrao)
                {
                    // A v2 box is configured over the open link; a v1 link is reopened with the AD
                    // settings.
                    if (lDados.isSbV2.GetValueOrDefault())
                    {
                        isRecebendoDados = true;
                        try
                        {
                            configurarSbv2();
                        }
                        catch (Exception)
                        {
                        }
                        isRecebendoDados = false;
                    }
                    else
                    {
                        FecharPortaSincrono();

                        lDados.SetarTipoAd();

                        if (lDados.tipoComunicacaoBal == DigitalScale.TipoComunicacao.serial)
                        {
                            if (cmmBal.IsOpen)
                            {
                                cmmBal.Close();
                            }
                            cmmBal.BaudRate = lDados.BaudRate;
                            cmmBal.DataBits = lDados.DataBits;
                            cmmBal.Parity = lDados.Paridade;
                            cmmBal.StopBits = (StopBits)lDados.StopBits;
                            cmmBal.RtsEnable = lDados.RtsEnabled;
                            cmmBal.PortName = NomeDaPorta(lDados.portaBal);
                        }
                        else
                        {
                            cmmBal.PortName = $"{lDados.ipBal}:{lDados.portaTcpBal}";
                        }

                        try
                        {
                            cmmBal.Open();
                        }
                        catch (Exception)
                        {
                        }
                    }

                }
                // The sealing box is read only on a change from no valid port to an open one, not
                // on every reopen, and not over a write in progress (its prompt stayed open).
                if (!lBlnPortaValida && !lDados.sb.Gravando)
                {
                    lDados.IniciarLerSealingBox();
                }
                lBlnFalhaSealingBox = false;
            }
            // Remembered so the next reopen can tell whether it is a change.
            lBlnPortaValida = lBlnPortaAberta;
        }

        /// <summary>
        /// Sets the v2 box serial settings: queries each one and, when the answer differs, writes
        /// it and expects 0. Returns true if any succeeded, and ends by addressing cell 1.
        /// </summary>
        private bool configurarSbv2()
        {
            bool retorno = false;
            var setting = new ParametrosSeriais(lDados.BaudRate, lDados.DataBits, lDados.Paridade, (StopBits)lDados.StopBits);

            foreach (var comando in new[]
            {
                new ComandoSb{ Comando = new CmdInfo("BDR"), TipoResposta = TipoResposta.TipoString, RespostaStringEsperada = setting.BaudRateSettings, Parametro = setting.BaudRateSettings},
                new ComandoSb{ Comando = new CmdInfo("BIT"), TipoResposta = TipoResposta.TipoString, RespostaStringEsperada =  setting.BitsSettings, Parametro =  setting.BitsSettings}
            })
            {
                var cmd = comando.ComandoFormatado;
                EscrevaNaSerial(cmd);
                var respostaComando = cmmBal.ReadTo("\r\n");
                if (respostaComando == comando.RespostaStringEsperada)
                {
                    retorno = true;
                }
                else
                {
                    comando.TipoResposta = TipoResposta.TipoOk;
                    var cmd1 = comando.ComandoFormatado;
                    EscrevaNaSerial(cmd1);
                    if (cmmBal.ReadTo("\r\n") == "0")
                    {
                        retorno = true;
                    }
                }
            }
            EscrevaNaSerial("S01;");
            return retorno;
        }

        /// <summary>
        /// Opens one TCP link per cell on consecutive addresses: a base ending in .10 with 4 cells
        /// gives .10 to .13.
        /// </summary>
        private void AbrirSockets()
        {
            if (abrirSockets_conectando)
            {
                return;
            }
            abrirSockets_conectando = true;
            var partes = lDados.ipDoAd.Split('.');
            int ultimoOitavo = Convert.ToInt32(partes[3]);
            string ipBase = partes[0] + "." + partes[1] + "." + partes[2] + ".";

            if (this.socketCell == null)
            {
                this.socketCell = new ComunicacaoTcp[lDados.IsClm8 ? 1 : lDados.celQtde];
            }
            else
            {
                try
                {
                    for (int i = 0; i < this.socketCell.Length; i++)
                    {
                        this.socketCell[i].Close();
                    }
                }
                catch (Exception)
                {
                }

                this.socketCell = new ComunicacaoTcp[lDados.IsClm8 ? 1 : lDados.celQtde];
            }

            for (int i = 0; i < this.socketCell.Length; i++)
            {
                this.socketCell[i] = new ComunicacaoTcp();
                this.socketCell[i].DataReceived += OnSocketDataReceived;
                string ip = ipBase + (ultimoOitavo + i);

                try
                {
                    this.socketCell[i].PortName = string.Format("{0}:{1}", ip, lDados.portaTcpDoAd);
                    this.socketCell[i].Open();
                }
                catch (Exception)
                {
                }
            }

            abrirSockets_conectando = false;
        }

        /// <summary>
        /// Only for an ethernet AD.
        /// </summary>
        private void FecharSockets()
        {
            if (lDados.tipoComunicacaoAd != DigitalScale.TipoComunicacao.ethernet)
            {
                return;
            }
            if (this.socketCell == null)
            {
                return;
            }
            try
            {
                for (int i = 0; i < this.socketCell.Length; i++)
                {
                    this.socketCell[i].Close();
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// The name the system gives a configured port: a number n is COMn on Windows and
        /// /dev/ttyS(n-1) on Linux; any other text is the device path itself (/dev/ttyUSB0).
        /// </summary>
        public static string NomeDaPorta(string porta)
        {
            int numero;
            if (!int.TryParse(porta, out numero))
            {
                return porta;
            }
            return Path.DirectorySeparatorChar == '/' ? "/dev/ttyS" + (numero - 1) : "COM" + numero;
        }

        /// <summary>
        /// Closes cmmBal when present, ignoring errors.
        /// </summary>
        private void FecharPortaSincrono()
        {
            try
            {
                cmmBal?.Close();
            }
            catch (Exception)
            {
            }
        }

        #region USO_FUTURO_ARQUIVOS
        public string ArcbA
        {
            get
            {
                return lDados.pstrArquivoUser;
            }
            set
            {
                lDados.pstrArquivoUser = value;
            }
        }

        public string ArcbB
        {
            get
            {
                return lDados.pstrArquivoBal;
            }
            set
            {
                lDados.pstrArquivoBal = value;
            }
        }

        public string ArcbC
        {
            get
            {
                return lDados.pstrArquivoTarazero;
            }
            set
            {
                lDados.pstrArquivoTarazero = value;
            }
        }

        public string ArcbD
        {
            get
            {
                return lDados.pStrBancoPath;
            }
            set
            {
                lDados.pStrBancoPath = value;
            }
        }

        public string CodBal
        {
            get
            {
                return lDados.pStrCodigo;
            }
            set
            {
                lDados.pStrCodigo = value;
            }
        }
        #endregion

        public bool IsConectado()
        {
            return lDados.pBlnConectado;
        }


        /// <summary>
        /// Loads settings, opens the display, sets up the sealing-box command table, starts the
        /// timers and opens the link.
        /// </summary>
        public void Conectar()
        {

            lStrTerminador[0] = Environment.NewLine;
            lStrTerminador[1] = "\f";

            // Mode 0 becomes 3.
            if (lDados.pIntCommMode == 0)
            {
                lDados.pIntCommMode = 3;
            }

            lDados.pBlnConectado = true;
            if ((lDados.pIntCommMode < 3))
            {
                if ((lDados.pIntCommMode == 0))
                {
                    lDados.pIntCommMode = lDados.pIntCommMode + 2;
                }
            }

            lDados.CarregarConfiguracao();

            if (lDados.pBlnAtivarDisplay)
            {
                cmmDisplay.PortName = NomeDaPorta(lDados.pBtePortaDisplay.ToString());
                try
                {
                    cmmDisplay.Open();
                    cmmDisplayStream = cmmDisplay.BaseStream;
                }
                catch (Exception)
                {
                }
            }

            lDados.pIntAdr = 1;

            lDados.sb.Initialize();

            // Fifteen parameters; indexes start at cell 1 and SZR position 101.
            lDados.sb.ParmCount = 15;
            lDados.sb.CmdCount = 2;
            lDados.sb.CelIndex = 1;
            lDados.sb.SZR_INICIO = 100;
            lDados.sb.SzrIndex = lDados.sb.CelIndex + lDados.sb.SZR_INICIO;

            lDados.sb.CmdIndex = 0;
            lDados.sb.Adr = 0;

            // Command table GravarSealingBox uses by index.
            lDados.sb.Cmd[0] = "JMP";
            lDados.sb.Cmd[3] = "SGC";
            lDados.sb.Cmd[2] = "SGC01";
            lDados.sb.Cmd[1] = "SCC";


            lDados.sb.CmdTam[0] = 1;
            lDados.sb.CmdTam[3] = 8;
            lDados.sb.CmdTam[2] = 8;
            lDados.sb.CmdTam[1] = 8;

            // First command with address 0: S00;ign0;JMP?;
            lDados.pStrCmd = "S" + lDados.sb.Adr.ToString("00") + ";ign0;" + lDados.sb.Cmd[lDados.sb.CmdIndex] + "?;";

            lDados.sb.Lendo = true;
            lDados.pBlnComand = true;
            lDados.pStrCellsError = Fennerix.Localization.Strings.String61 + "...";

            TransmitirComando();



            tmrLeSerial.Enabled = true;
            tmrInicializa.Enabled = true;
            lDados.pBlnPesoOk = false;

            // Padrao true keeps the box at its own address for the first read.
            AbrirPortaSincrono(new MotivoPorta(true, false));
        }

        /// <summary>
        /// Stops polling, closes the links and clears the weight state.
        /// </summary>
        public void FecharConexao()
        {
            tmrLeSerial.Enabled = false;
            tmrSoma.Enabled = false;
            tmrDisplay.Enabled = false;

            FecharSockets();
            FecharPortaSincrono();

            lDados.pBlnPesoOk = false;
            lDados.pBlnInicializado = false;
            lBlnPrimeiroPeso = false;

            lDados.pBlnConectado = false;
        }

        /// <summary>
        /// Reason passed to AbrirPortaSincrono; Padrao keeps the sealing-box settings.
        /// </summary>
        private class MotivoPorta
        {
            public MotivoPorta(bool padrao, bool reconectar)
            {
                Padrao = padrao;
                Reconectar = reconectar;
            }

            public bool Padrao { get; set; }
            public bool Reconectar { get; set; }
        }

        /// <summary>
        /// Stops timers and sockets and aborts the port threads.
        /// </summary>
        public void Encerrar()
        {
            tmrDisplay.Enabled = false;
            tmrSoma.Enabled = false;
            tmrLeSerial.Enabled = false;
            FecharSockets();

            EncerrarThreadAtiva(abrePortaThread);
            EncerrarThreadAtiva(fechaPortaThread);
        }
        private void EncerrarThreadAtiva(System.Threading.Thread aThread)
        {
            if ((aThread != null))
            {
                if ((aThread.IsAlive))
                {
                    aThread.Abort();
                }
            }
        }

        /// <summary>
        /// Writes the error frame six times; the status is forced to OL, so the weight field is
        /// always nine spaces.
        /// </summary>
        private void MostraErroNoDisplay()
        {
            if (lDados.pBlnAtivarDisplay)
            {
                for (int cont1 = 0; cont1 <= 5; cont1++)
                {
                    lDados.pStrStatus = "OL";
                    string lStrBrutoLiquido = "GS";
                    lDados.pStrSinal = "+";
                    if (cmmDisplay.IsOpen)
                    {
                        lStrTrans = lDados.pStrStatus + ',' + lStrBrutoLiquido + ',' + lDados.pStrSinal
                            + (lDados.pStrStatus != "OL"
                            ? System.Math.Abs(lDados.liquido).ToString("0000000kg")
                            : new string(' ', 9))
                            + "\r\n";
                        try
                        {
                            cmmDisplay.Write(lStrTrans);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public int Codigo
        {
            get { return lDados.pLngCod; }
            set { lDados.pLngCod = value; }
        }

        public string DadosAutorizada
        {
            get { return lDados.pStrDadosAutorizada; }
        }

        public string MarcaAutorizada
        {
            get { return lDados.pStrMarcaAutorizada; }
        }

        public string Portaria
        {
            get { return lDados.pStrPortaria; }
        }

        public string Modelo
        {
            get { return lDados.pStrModelo; }
        }

        /// <summary>
        /// Capacity in kg with decimals: 30000 with 1 decimal gives 3000 kg.
        /// </summary>
        public string Max
        {
            get { return (lDados.capacidade * Math.Pow(10, -lDados.casasDecimais)).ToString("0") + " kg"; }
        }

        /// <summary>
        /// Number of divisions: 30000 over 5 gives 6000.
        /// </summary>
        public string N
        {
            get { return ((double)lDados.capacidade / (double)lDados.incremento).ToString("0"); }
        }

        public string E
        {
            get
            {
                return Funcs.CalcularE(lDados.incremento, lDados.casasDecimais);
            }
        }

        public string Min
        {
            get { return lDados.pStrPesoMin; }
        }

        /// <summary>
        /// Net weight with decimals applied.
        /// </summary>
        public double Peso
        {
            get
            {
                return lDados.ValorComCasasDecimais(lDados.liquido);
            }
        }

        public string PesoFormatado
        {
            get { return Peso.ToString(Mascara); }
        }

        /// <summary>
        /// Gross from net plus tare: 1000 and 250 with 1 decimal give 125.
        /// </summary>
        public double Bruto
        {
            get { return ((lDados.liquido + lDados.pDblTaraRedonda) * Math.Pow(10, -lDados.casasDecimais)); }
        }

        public int Ponto
        {
            get { return lDados.casasDecimais; }
        }

        public double Tara
        {
            // Tare with decimals applied.
            get { return (lDados.pDblTaraRedonda * Math.Pow(10, -lDados.casasDecimais)); }
        }

        public double Capacidade
        {
            get { return lDados.capacidade; }
        }

        public double Divisao
        {
            get { return lDados.incremento; }
        }

        public bool[] CelOk
        {
            get { return lDados.pBlnCelOk; }
        }

        public bool PesoOk
        {
            get { return lDados.pBlnPesoOk; }
        }

        public int[] Count
        {
            get { return lDados.pIntCount; }
        }

        public int CelQtde
        {
            get { return lDados.celQtde; }
        }

        public bool Inicializado
        {
            get { return lDados.pBlnInicializado; }
        }

        public string CellsError
        {
            get { return lDados.pStrCellsError; }
        }

        public string Sinal
        {
            get { return lDados.pStrSinal; }
        }

        public bool PesoCongelado
        {
            get { return lDados.pBlnPesoCongelado; }
        }

        public short CommMode
        {
            get { return Convert.ToInt16(lDados.pIntCommMode); }
            // Setting the mode also marks it as prior in lDados.
            set
            {
                lDados.pIntCommMode = value;
                lDados.pBlnPrior = true;
            }
        }

        public bool ReconhecerPortaBal
        {
            get { return lDados.ReconhecerPortaBal; }
            set { lDados.ReconhecerPortaBal = value; }
        }

        public string VersaoFennerix
        {
            get { return lDados.versaoFennerix; }
            set { lDados.versaoFennerix = value; }
        }

        public bool DeveFecharPrograma { get; private set; }

        /// <summary>
        /// Opens configuration once connected; before the box has been read it offers the port form
        /// or a view-only screen.
        /// </summary>
        public void Configurar()
        {
            if (!lDados.pBlnConectado)
            {
                return;
            }

            if (!oLeSB.LeuSealingBox)
            {
                if (MessageBox.Show(Fennerix.Localization.Strings.ASealingBoxAindaNaoFoiInicializada, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    frmConfigCom frm = new frmConfigCom(lDados, lIcon);
                    frm.txtPortaBal.Text = lDados.portaBal.ToString();
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        lDados.pMudaPorta = DigitalScale.MudarPorta.SealingBox;
                    }
                    else
                        lBlnChamarConfig = false;

                }
                else if (MessageBox.Show(Fennerix.Localization.Strings.DesejaAbrirATelaApenasParaVisualizacao, Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    MostrarConfiguracao(true);
                }
            }
            else
            {
                MostrarConfiguracao(false);
            }
        }

        /// <summary>
        /// Asks for the password unless view-only. With permission, or view-only, shows the form
        /// with editing locked for view-only, backs up written parameters and rereads the box.
        /// </summary>
        private bool MostrarConfiguracao(bool blnApenasVisualizacao)
        {
            frmPassWord frm = new frmPassWord(lDados);


            if (!blnApenasVisualizacao)
            {
                frm.Icon = lIcon;
                frm.ShowDialog();
                frm.Dispose();
            }

            if (lDados.pBlnPermConfig | blnApenasVisualizacao)
            {
                // While set, VerificaPorta closes the port.
                lDados.pBlnAbrindoConfig = true;

                frmScaleDigital baseForm = new frmScaleDigital(this, lDados);

                baseForm.Icon = lIcon;

                if (blnApenasVisualizacao)
                {
                    baseForm.Text += Fennerix.Localization.Strings.ApenasVisualizacao;
                }

                baseForm.btnSalvarConfig.Enabled = !blnApenasVisualizacao;
                baseForm.btnCapDivisao.Enabled = !blnApenasVisualizacao;
                baseForm.btnNumeroDeSerie.Enabled = !blnApenasVisualizacao;
                baseForm.btnAddress.Enabled = !blnApenasVisualizacao;
                baseForm.btnZero.Enabled = !blnApenasVisualizacao;
                baseForm.btnSpan.Enabled = !blnApenasVisualizacao;
                baseForm.btnAjustarCanto.Enabled = !blnApenasVisualizacao;
                baseForm.chkAjusteDeCantoManual.Enabled = !blnApenasVisualizacao;

                baseForm.ShowDialog();
                lDados.pBlnAbrindoConfig = false;
                baseForm.Dispose();

                if (lDados.pBlnGravouParametros)
                {
                    lDados.pBlnGravouParametros = false;
                    BackupDosParametros();
                }

                lDados.IniciarLerSealingBox();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Zero, tare and manual tare mark the next Soma pass as a reference change.
        /// </summary>
        public void Zerar()
        {
            lBlnZerouTarou = true;
            lDados.Zerar();
        }

        public void Tarar()
        {
            lBlnZerouTarou = true;
            lDados.PTarar(false, 0);
        }

        public void TaraManual(double aDblTareValue)
        {
            lBlnZerouTarou = true;
            lDados.PTarar(true, Convert.ToInt32(aDblTareValue));
        }

        /// <summary>
        /// Writes the blank overload frame six times and stops refresh.
        /// </summary>
        public void FinalizaDisplay()
        {
            if (lDados.pBlnAtivarDisplay)
            {
                for (int cont1 = 0; cont1 <= 5; cont1++)
                {
                    tmrDisplay.Enabled = false;
                    if (cmmDisplay.IsOpen)
                    {
                        lStrTrans = "OL,GS,+" + new string(' ', 9) + "\r\n";
                        try
                        {
                            cmmDisplay.Write(lStrTrans);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loopback test: sends a timestamped line, reads bytes until a newline with a 1000 ms
        /// timeout, and reports success only on an exact echo.
        /// </summary>
        private void ExecultaTeste()
        {
            string aStrTestMessage = "A Sealing Box passou no teste comunicação (" + DateTime.Now.ToString("dd/MM/yyyy - HH:mm:ss") + ")" + Environment.NewLine;

            string lStrTest = "";
            tmrLeSerial.Enabled = false;
            cmmBal.ReadTimeout = falhaClm8SobreTm;

            try
            {
                EscrevaNaSerial(aStrTestMessage);
                do
                {
                    lStrTest += ((char)cmmBal.ReadByte()).ToString();
                } while (!lStrTest.EndsWith(Environment.NewLine));
            }
            catch (Exception)
            {
            }

            if (lStrTest == aStrTestMessage)
            {
                TesteDaSealingBoxRealizado?.Invoke(aStrTestMessage);
            }
        }

        /// <summary>
        /// Sends the weight to the remote display each tick, reopening the port when needed.
        /// </summary>
        private void TmrDisplay_Tick(System.Object sender, EventArgs e)
        {
            if (isTmrDisplayOculpado)
            {
                return;
            }
            isTmrDisplayOculpado = true;
            if (!this.PesoOk)
            {
                this.lDados.pStrStatus = "OL";
            }

            if (lDados.pBlnAtivarDisplay)
            {
                if (tmrDisplay_Tick_btePortaDisplay != lDados.pBtePortaDisplay)
                {
                    tmrDisplay_Tick_btePortaDisplay = lDados.pBtePortaDisplay;
                    cmmDisplay.Close();
                }

                if (cmmDisplay.IsOpen)
                {

                    if (lDados.pStrStatus == "OL")
                    {
                        // Overload sends an empty string.
                        lStrTrans = "";
                    }
                    else
                    {
                        //PESO
                        string lStrPeso = (Math.Abs(lDados.liquido) * Math.Pow(10, -lDados.casasDecimais)).ToString(lDados.pStrMasc);
                        // Decimal comma becomes a point.
                        lStrPeso = lStrPeso.Replace(",", ".");
                        if (lDados.pStrSinal == "-")
                        {
                            // Negative weights pad to 6 and add the sign, so both cases are 7
                            // characters.
                            lStrPeso = lStrPeso.PadLeft(6, '0');
                            lStrPeso = lDados.pStrSinal + lStrPeso;
                        }
                        else
                        {
                            lStrPeso = lStrPeso.PadLeft(7, '0');
                        }

                        // With mask 0.0, net 1234 and 1 decimal: 123.4 pads to 00123.4, is
                        // reversed and prefixed with =.
                        lStrTrans = "=" + Simulate.StrReverse(lStrPeso);
                    }

                    try
                    {
                        cmmDisplay.Write(lStrTrans);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        cmmDisplay.PortName = NomeDaPorta(lDados.pBtePortaDisplay.ToString());
                        cmmDisplay.Open();
                        cmmDisplayStream = cmmDisplay.BaseStream;
                        tmrDisplay_Tick_blnMostrouErro = false;

                    }
                    catch (Exception ex)
                    {
                        if (tmrDisplay_Tick_blnMostrouErro == false)
                        {
                            tmrDisplay_Tick_blnMostrouErro = true;
                            lDados.ExibeErro(Fennerix.Localization.Strings.String7 + "COM" + lDados.pBtePortaDisplay.ToString() + ")", ex.Message);
                        }
                        this.tmrDisplay.Enabled = false;
                    }
                }
            }
            else
            {
                // Display off: stream and port close and refresh stops.
                cmmDisplayStream.Close();
                cmmDisplay.Close();
                tmrDisplay.Enabled = false;
            }

            isTmrDisplayOculpado = false;
        }

        string buffDisplay = "";
        /// <summary>
        /// Remote display keys: Z and T single characters, or MT, MZ and CT lines; commands within
        /// 2 time units of the last one are ignored.
        /// </summary>
        private void CmmDisplay_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                while (cmmDisplay.BytesToRead > 0)
                {
                    char bufferChar = (char)cmmDisplay.ReadByte();
                    buffDisplay += bufferChar;

                    if (bufferChar == '\n' || buffDisplay == "Z" || buffDisplay == "T")
                    {
                        if (Math.Abs(Funcs.CTimer() - dbLast) > 2)
                        {
                            switch (buffDisplay)
                            {
                                case "Z":
                                    Zerar();
                                    break;
                                case "T":
                                    lDados.PTarar(false, 0);
                                    break;
                                default:
                                    if (buffDisplay == "MT\r\n")
                                    {
                                        lDados.PTarar(false, 0);
                                    }
                                    else if (buffDisplay == "MZ\r\n")
                                    {
                                        Zerar();
                                    }
                                    else if (buffDisplay == "CT\r\n")
                                    {
                                        Zerar();
                                    }
                                    break;
                            }

                            dbLast = Funcs.CTimer();
                        }
                        buffDisplay = "";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        double dbLast = 0.0;

        public void RegistraCalibracao(TipoEvento aTipoEvento, string aStrArquivoPrintScreen)
        {
            lDados.pStrArquivoPrintScreen = aStrArquivoPrintScreen;
            lDados.RegistraCalibracao(aTipoEvento);
            // The event waits in pEventoDeConfiguracao until TmrNotificar records it.
            Invoke((MethodInvoker)(() =>
            {
                tmrNotificar.Enabled = true;
            }));
        }

        private void OLeSB_TesteDaSealingBoxRealizado(string aStrTestMessage)
        {
            TesteDaSealingBoxRealizado?.Invoke(aStrTestMessage);
        }

        /// <summary>
        /// Runs the stop routine, then resumes reading unless continuation is set.
        /// </summary>
        private void TmrExecutaStop_Tick(object sender, EventArgs e)
        {
            tmrExecutaStop.Enabled = false;
            lDados.ExecutaRotinaLft();
            if (!lDados.pBlnContinuarLeitura)
            {
                //Reinicia a leitura da balança que foi parada em ChamaStop();
                this.ContinuarLeitura();
            }
        }

        /// <summary>
        /// Unless continuation is set, polling stops, the box receives IGN1 and the port closes
        /// after 100 ms; the routine then runs on the UI timer.
        /// </summary>
        private void ChamaStop()
        {
            if (!lDados.pBlnContinuarLeitura)
            {
                tmrLeSerial.Enabled = false;
                string lStrAdr = lDados.sb.Adr.ToString("00");
                EscrevaNaSerial("S" + lStrAdr + ";IGN1;");

                System.Threading.Thread.Sleep(100);

                FecharPortaSincrono();
            }

            lDados.pBlnStop = false;
            Invoke((MethodInvoker)(() =>
            {
                tmrExecutaStop.Enabled = true;
            }));
        }

        /// <summary>
        /// Processes the response kept in the timer's Tag once.
        /// </summary>
        private void TmrProcessa_Tick(object sender, EventArgs e)
        {
            if (isTmrProcessaOculpado)
            {
                return;
            }

            isTmrProcessaOculpado = true;
            tmrProcessa.Stop();

            var lStrResposta = Convert.ToString(tmrProcessa.Tag);

            Processa(lStrResposta);
            isTmrProcessaOculpado = false;
        }

        /// <summary>
        /// Reviews write results: each failed command other than 6575 is shown, and a capacity
        /// failure can queue command 104 plus the failed command again. With no retry the settings
        /// apply and the prompt closes.
        /// </summary>
        private void TmrConferirParametros_Tick(object sender, EventArgs e)
        {
            tmrConferirComandos.Stop();

            bool sucesso = true;
            var c = lDados.clm8;
            foreach (Comando comandoDeSalvamento in c.ComandosDeEscrita)
            {
                if (!comandoDeSalvamento.RespostaOk && comandoDeSalvamento.Cmdr != 6575)
                {
                    string mensagemDeErro = c.mensagemExc(comandoDeSalvamento.Exc, comandoDeSalvamento.Aexc);
                    MessageBox.Show($"Falha ao salvar o comando {comandoDeSalvamento.Nome}\n{mensagemDeErro}", "Erro ao salvar comandos", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    if (comandoDeSalvamento.Cmdr == 6511)
                    {
                        if (MessageBox.Show($"Para alterar a capacidade, será nescessário cancelar a calibração. Deseja continuar?", "Altarando a capacidade",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            c.AdicionarComando(104);
                            c.AdicionarComando(comandoDeSalvamento);
                            c.PodeExecutar = true;
                            c.RelerParametros = true;
                            sucesso = false;
                        }
                    }
                }
            }

            if (sucesso)
            {
                lDados.capacidade = c.Settings.Mass;
                lDados.casasDecimais = c.Settings.Divisao.CasasDecimais;
                lDados.incremento = c.Settings.Divisao.Incremento;
                c.JumperForm?.Fechar(DialogResult.OK);
                c.PrecisaFecharJumperForm = false;
                lBlnPediuJumper = false;
                try
                {
                    DadosAtualizados?.Invoke(this, new EventArgs());
                }
                catch (Exception)
                {
                }
            }
        }

        public void ExportarDadosNaNuvem()
        {
            lDados.ExportarDadosNaNuvem();
        }

        [DebuggerNonUserCode]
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

        /// <summary>
        /// Timer intervals: 200 ms for polling, summing, filter, display and notification; 1 ms for
        /// the one-shots; tmrInicializa keeps the 100 ms default.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrLeSerial = new System.Windows.Forms.Timer(this.components);
            this.tmrSoma = new System.Windows.Forms.Timer(this.components);
            this.tmrInicializa = new System.Windows.Forms.Timer(this.components);
            this.tmrFiltra = new System.Windows.Forms.Timer(this.components);
            this.tmrCheca = new System.Windows.Forms.Timer(this.components);
            this.cmmDisplay = new SeldeRix.Auxiliar.SerialPort(this.components);
            this.tmrDisplay = new System.Windows.Forms.Timer(this.components);
            this.tmrNotificar = new System.Windows.Forms.Timer(this.components);
            this.tmrExecutaStop = new System.Windows.Forms.Timer(this.components);
            this.tmrProcessa = new System.Windows.Forms.Timer(this.components);
            this.tmrConferirComandos = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrLeSerial
            // 
            this.tmrLeSerial.Interval = 200;
            this.tmrLeSerial.Tick += new System.EventHandler(this.TmrLeSerial_Tick);
            // 
            // tmrSoma
            // 
            this.tmrSoma.Interval = 200;
            // 
            // tmrInicializa
            // 
            this.tmrInicializa.Tick += new System.EventHandler(this.TmrInicializa_Tick);
            // 
            // tmrFiltra
            // 
            this.tmrFiltra.Interval = 200;
            // 
            // tmrCheca
            // 
            this.tmrCheca.Interval = MSCONNECT_TIMEOUT;
            // 
            // cmmDisplay
            // 
            this.cmmDisplay.BaudRate = 1200;
            this.cmmDisplay.ReadTimeout = 20;
            this.cmmDisplay.WriteTimeout = 20;
            this.cmmDisplay.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.CmmDisplay_DataReceived);
            // 
            // tmrDisplay
            // 
            this.tmrDisplay.Interval = 200;
            this.tmrDisplay.Tick += new System.EventHandler(this.TmrDisplay_Tick);
            // 
            // tmrNotificar
            // 
            this.tmrNotificar.Interval = 200;
            this.tmrNotificar.Tick += new System.EventHandler(this.TmrNotificar_Tick);
            // 
            // tmrExecutaStop
            // 
            this.tmrExecutaStop.Interval = 1;
            this.tmrExecutaStop.Tick += new System.EventHandler(this.TmrExecutaStop_Tick);
            // 
            // tmrProcessa
            // 
            this.tmrProcessa.Interval = 1;
            this.tmrProcessa.Tick += new System.EventHandler(this.TmrProcessa_Tick);
            // 
            // tmrConferirComandos
            // 
            this.tmrConferirComandos.Interval = 1;
            this.tmrConferirComandos.Tick += new System.EventHandler(this.TmrConferirParametros_Tick);
            // 
            // DigitalScaleNet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DigitalScaleNet.Properties.Resources.ícone1;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Name = "DigitalScaleNet";
            this.Size = new System.Drawing.Size(80, 65);
            this.ResumeLayout(false);
        }
    }
}
