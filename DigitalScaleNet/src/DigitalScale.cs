/*
 * Holds the state of one weighing instrument and the logic built on it. General options are loaded
 * from and saved to the SQLite geral table. Calibration parameters are packed into a
 * separator-delimited string, cut into 8-character slices and staged for the sealing box. Tare and
 * zero are either computed locally or sent as commands to the CLM8 driver. Per-cell drift and
 * health are turned into event batches and put on a static queue shared by every instance; a
 * one-second timer drains it on a background task that uploads to the remote repository and
 * records history, while a one-shot sync timer retries and a keep-alive timer sends heartbeats.
 * After a sealing-box read, LeituraFinalizada rebuilds filters, serial settings, variables,
 * drivers and the repository in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Buffer = System.Buffer;
using Timer = System.Timers.Timer;

namespace DigitalScaleNet
{
    /// <summary>
    /// Classe para comunicação com dispositivos DigitalScale (Fennerix, iQube, HBM e DSC)
    /// </summary>
    public class DigitalScale
    {
        #region ATRIBUTOS E ENUMS
        /// <summary>
        /// Restarted by AdicionarCounts whenever it enqueues; each tick starts a drain if the queue
        /// has items and none is running, and stops the timer once the queue is empty.
        /// </summary>
        private Timer tmrEvento;
        /// <summary>
        /// One-shot (AutoReset false) ten-second timer. Its handler starts it again unless a sync
        /// succeeded, so failed or skipped syncs keep retrying every ten seconds.
        /// </summary>
        private Timer tmrSincronizar;
        /// <summary>
        /// Fires every second but returns at once until DateTime.Now passes proximoKeepAliveEm, so
        /// the real heartbeat period is set by proximoKeepAlive, not by this interval.
        /// </summary>
        private Timer tmrKeepAlive;
        /// <summary>
        /// Read from the geral table as an int (ModoAnimal) and cast back, so member order is part
        /// of the stored format.
        /// </summary>
        internal enum ModoPesagemDeAnimais : int
        {
            Desativado,
            MAR,
            FIR_IIR
        }
        internal enum MudarPorta
        {
            NaoMudar,
            SealingBox,
            Ad
        }
        /// <summary>
        /// The numeric value is written into the sealing box as SB_TIPO_AD and read back from it,
        /// so members keep their positions even when marked unused; deleting or reordering one
        /// would remap every stored type.
        /// </summary>
        internal enum TipoAD
        {
            PDCC_M, // Não usado
            PDCC,
            DHS,
            DSC,
            HBM,
            iQube2,
            CLM8,
            SDS, // Keli
            MPRP_D, // Aien
            Zemic, // não usado
        }
        public enum Idioma
        {
            Portugues,
            Ingles,
            Espanhol
        }
        /// <summary>
        /// Stored as an int in tipo_comunicacao_bal and in SB_TIPO_COMUNICACAO; the values 0, 1 and
        /// 2 must keep their meaning.
        /// </summary>
        internal enum TipoComunicacao
        {
            serial,
            ethernet,
            wifi
        }
        internal enum SealingBoxCMD
        {
            JMP,
            SCC,
            SGC01, //SCC para Fennerix até maio 2009
            SGC
        }
        internal enum SealingBoxParam
        {
            SB_CELQTDE,
            SB_ZEROCAL,
            SB_CAPACIDADE,
            SB_DIVISAO,
            SB_PONTO,
            SB_NUM_SERIE_P1,
            SB_NUM_SERIE_P2,
            SB_NUM_SERIE_P3,
            SB_NUM_SERIE_P4,
            SB_NUM_SERIE_P5,
            SB_NUM_SERIE_P6,
            SB_NUM_SERIE_P7,
            SB_NUM_SERIE_P8,
            SB_ANO,
            SB_TIPO_AD
        }
        internal enum SealingBoxParamV2
        {
            SB_VERSAO = 0,
            SB_CELQTDE,
            SB_ZEROCAL,
            SB_CAPACIDADE,
            SB_DIVISAO,
            SB_PONTO,
            SB_NUM_SERIE,
            SB_ANO,
            SB_TIPO_AD,
            SB_MODELO,
            SB_PORTARIA,
            SB_MARCA_AUTORIZADA,
            SB_DADOS_AUTORIZADA,
        }
        //V3
        internal enum SealingBoxParamV3
        {
            /// <summary>
            /// Each ordinal is both the slot in sb.Parametro and the position of that field in the
            /// packed sealing-box string. There are 38 members, equal to PARAM_COUNT. SB_CHECKSUM_4
            /// falls at 31 and SB_CHECKSUM_5 at 35, the two indices GetIndiceDoChecksum returns.
            /// Inserting or moving a member shifts every later field.
            /// </summary>
            SB_VERSAO = 0,
            SB_CELQTDE,
            SB_ZEROCAL,
            SB_SPANK,
            SB_SPANCELLK,
            SB_ZEROCELL,
            SB_SPANSECAOK,
            SB_CAPACIDADE,
            SB_DIVISAO,
            SB_PONTO,
            SB_NUM_SERIE,
            SB_ANO,
            SB_TIPO_AD,
            SB_MODELO,
            SB_PORTARIA,
            SB_MARCA_AUTORIZADA,
            SB_DADOS_AUTORIZADA,
            SB_SENHA_CALIBRACAO,
            SB_EMAIL_USUARIO,
            SB_EMAIL_SENHA,
            SB_EMAIL_SERVIDORSMTP,
            SB_EMAIL_PORTASMTP,
            SB_EMAIL_SSL,
            SB_EMAIL_ENVIAREMAIL,
            SB_MSGSUPORTE,
            SB_EMAIL_PARA,
            SB_DERIVACAO_MAXIMA,
            SB_DERIVACAO_INSTANTANEA,
            SB_PESOMAX_SECAO,
            SB_REFCELL,
            SB_EMPRESA,
            SB_CHECKSUM_4,
            SB_TIPO_COMUNICACAO, // Não usado desde 3.0.26
            SB_IP_DO_AD,
            SB_PORTA_TCP_DO_AD,
            SB_CHECKSUM_5,
            SB_SERIAL_SETTINGS,
            WEIGHNET_ID
        }
        /// <summary>
        /// These three values are percentages of CountsMax. AtualizaDerivaMaxCell divides them by
        /// 100, so with CountsMax 100000 the defaults allow 10000 counts of total drift and 5000
        /// counts of instantaneous drift.
        /// </summary>
        internal const double DERIVA_MAX_PADRAO = 10D;
        internal const double DERIVA_INST_PADRAO = 5D;
        /// <summary>
        /// Default section weight limit. InicializarVariaveis converts it into half-section counts
        /// per cell.
        /// </summary>
        internal const double PESO_MAX_SECAO_PADRAO = 27000;

        public delegate void LeituraDaSealingBoxFinalizadaEventHandler();
        internal delegate void RotinaLft();
        internal delegate void execultaStopSolicitado();

        /// <summary>
        /// Raised by LeituraFinalizada before filters, serial settings, variables and drivers are
        /// rebuilt, so handlers still see the state from before that rebuild.
        /// </summary>
        public event LeituraDaSealingBoxFinalizadaEventHandler LeituraDaSealingBoxFinalizada;

        #endregion
        #region VARIAVEIS DA BALANÇA
        internal string pStrArquivoPrintScreen;
        /// <summary>
        /// Like the other per-cell arrays below, it has 21 entries, so every loop bounded by
        /// celQtde needs celQtde to stay at 21 or below.
        /// </summary>
        internal bool[] pBlnCelOk = new bool[21];
        internal bool isAjustandoCantoManual;
        internal string pStrDadosSealingBox;
        internal AuxiliarDeNotificacao oAuxiliarDeNotificacao;
        internal Modelo.Evento[] pEventoLeitura;
        internal Modelo.Evento[] pEventoDeSobrecarga;
        internal Modelo.Evento[] pEventoDeConfiguracao;
        /// <summary>
        /// Static, as is the queue below: one flag and one queue serve every DigitalScale in the
        /// process. The flag lets only one queue drain or keep-alive upload run at a time across
        /// all scales.
        /// </summary>
        internal static bool IsRegistrandoEventos;
        /// <summary>
        /// AdicionarCounts enqueues and RegistrarEventos dequeues, both under lock on this queue.
        /// It is created once, by the first InicializarVariaveis call.
        /// </summary>
        internal static Queue<Modelo.EventoBal> filaDeEventosBal;

        internal Auxiliar.StatusDeAlerta pStausDeAlerta;
        internal Modelo.Indicador[] listaDeIndicadores;
        internal int pIntPesoMin;
        internal string pStrPesoMin;
        internal string pStrMsgUrano;
        internal double pDblDerivacaoMaxima;
        internal double pDblDerivacaoInstantania;
        internal int CountsMax;
        internal double pDblPesoMaxSecao;
        internal bool pBlnGravouParametros;
        internal int[] pIntUltimoZero= new int[21];
        /// <summary>
        /// Half of pDblPesoMaxSecao expressed in counts for each cell, filled in by
        /// InicializarVariaveis from the span factors.
        /// </summary>
        internal int[] pIntMetadeCountMaxSecao = new int[21];
        internal string pStrMsgNorverio = Fennerix.Localization.Strings.EntreEmContatoComOSuporteTecnico;
        internal string pStrBkpCalib;
        internal string pStrPastaProgramData;
        internal int Lendado = 11;
        /// <summary>
        /// Captured when the object is built and sent, converted to UTC, with every event batch and
        /// keep-alive.
        /// </summary>
        internal readonly DateTime balLigadaEm = DateTime.Now;
        internal IDbConnection cnnSettings;
        internal Dao.HistoricoDao rscmdHistorico;
        internal Dao.GeralDao rscmdGeral;
        internal RotinaLft ExecutaRotinaLft;

        internal execultaStopSolicitado subExecultaStopSolicitado;

        internal string pStrDebugMensagem = "";
        internal string weighnetIdSb = "";

        internal bool pBlnPesoCongelado, pBlnGadoAtivado;
        internal double pDblPP;
        internal int BaudRate;
        internal int DataBits;
        internal int StopBits;
        internal Parity Paridade;
        internal string[] pStrTerminacao;
        internal bool RtsEnabled;
        internal string pStrCodigo;
        internal string pStrModelo = "Fennerix";
        internal string pStrPortaria = "408/2009";
        internal string pStrMarcaAutorizada = "";
        internal string pStrDadosAutorizada = "";
        internal string pStrEmailUsuario = "";
        internal string pStrEmailSenha = "";
        internal string pStrEmailServidorSmtp = "";
        internal string pStrEmailPortaSmtp = "";
        internal string pStrEmailPara = "";

        internal string pstrArquivoUser;
        internal string pstrArquivoBal;
        internal string pstrArquivoTarazero;
        internal string pStrNome;
        internal string pStrTitulo;
        internal string pStrIdioma;
        internal bool pBlnAlterouNumSerie;
        internal bool pBlnPreencherCampos;
        internal string pStrMasc;
        internal bool pBlnZeroInicialErro;
        /// <summary>
        /// Earliest moment SalvarCiclos will log a cycle; every call to SalvarCiclos moves it five
        /// seconds ahead of that call.
        /// </summary>
        internal DateTime podeIncrementarCiclosEm;
        private Boolean salvarTaraEZero_blnReportouDataError = false; // Evitar ficar mostrando aviso de erro, quando for clicar loopadamente em Tarar / Zerar
        internal Auxiliar.MonitorDeLeitura monitorDeLeitura;
        internal Modbus.ModbusClm8 clm8;
        internal Helper.KeliSdsHelper sds;
        internal Modbus.ModbusAien aien;
        internal Constantes.TipoCalibracao tipoCalibracao;

        internal bool pBlnAbrindoConfig;
        internal int pIntAno;
        internal string numeroDeSerie;
        internal bool pBlnEmailSsl;
        internal bool pBlnEnviarEmail;
        internal string pStrEmpresa;
        internal int pDblTaraRedonda;
        internal bool pBlnInicializado, pBlnConectado;
        internal int pIntAdr;
        internal string pStrCmd;
        internal bool pBlnComand, pBlnTdd1;
        internal string pStrStatus;
        internal bool isEstavel, isLiquido;
        internal bool pBlnInZero;
        internal string pStrSinal;
        internal string pStrCellsError;
        internal int pDblZero, pDblZeroTb;
        internal string pStrBancoPath;
        internal int pIntFiltroDigi, pIntFiltroDigi2;
        internal double pDblEstabF, pDblEstabT, pDblAutoZeroF, pDblAutoZeroT;
        internal int casasDecimais;
        internal bool pBlnTaraSucessiva;
        internal bool pBlnTaraZeroInstab;
        internal int pBteFiltro, pBteZeroInicial;
        internal bool pBlnMemTaraZero, pBlnPorSecao;
        internal string portaBal;
        internal string ipBal;
        internal int portaTcpBal;
        internal int pBtePortaDisplay;
        internal bool pBlnAtivarDisplay;
        internal int pesoSpan;
        internal double pDblPesoSpanCell;
        internal int pIntTaraR;
        internal int pLngZeroManual, pLngZeroInicial;
        internal double pDblDivReal;
        internal int pLngPesoReal;
        internal int pIntLiquidoR;
        internal int liquido;
        internal int pIntBrutoR;
        internal int bruto;
        internal double pDblPesoVivoR;

        internal int falhasGerais = 0;
        internal bool pBlnPesoOk;

        /// <summary>
        /// Per-cell span factor. RetornaSpanCellK replaces a zero here with 1 when the sealing box
        /// is written.
        /// </summary>
        internal double[] pDblSpanCellK = new double[21];
        /// <summary>
        /// Indexed by section rather than by cell: cell i uses entry i / 2, so cells 0 and 1 share
        /// entry 0 and cells 2 and 3 share entry 1.
        /// </summary>
        internal double[] pDblSpanSecaoK = new double[21];
        internal int[] pDblZeroCell = new int[21];

        internal int[] pIntCount = new int[21];
        internal int[] pIntCountCorrigido = new int[21];
        internal bool[] pBlnCelIQubeErr = new bool[21];

        internal bool[] celClm8Err = new bool[21];

        internal int[] pIntFalha = new int[21];
        /// <summary>
        /// Reference counts that drift is measured from. ReferenciasOk reports true as soon as one
        /// of them is nonzero.
        /// </summary>
        internal int[] pIntRefCell = new int[21];
        internal int[] pIntDerivaMaxCell = new int[21];
        internal int pLngZeroCal;

        // Para investigar erro das células 01 e 02 no DSC USB, talvez o banco de memória da ram possa ser setado em modo sleep quando o sealingbox não está em uso.
        internal double[] pDblSpanCellKRAM = new double[21];
        internal double[] pDblSpanSecaoKRAM = new double[21];
        internal double[] pDblZeroCellRAM = new double[21];
        /// <summary>
        /// Global factor from counts to integer weight. Zerar resets it from pDblSpankOriginal, and
        /// the tare code divides weights by it to get counts.
        /// </summary>
        internal double pDblSpank;
        internal double pDblSpankOriginal;
        internal int pIntDerivaInstCell;

        internal string pStrSenhaCalibracao = "<SENHA>";
        internal bool pBlnPermConfig;

        internal string[] pStrAdr = new string[21];
        internal short[] pIntStatus = new short[21];
        internal double[] pDblSpanLin = new double[8 + 1];
        internal double[] pDblSpanPoint = new double[8 + 1];
        internal double[] pDblSpanRef = new double[8 + 1];
        internal double[] pDblPesoRef = new double[14 + 1];
        internal double[] pDblPesoCorrP = new double[14 + 1];
        internal double[] pDblPesoCorrN = new double[14 + 1];

        /// <summary>
        /// Weights are held as integers; ValorComCasasDecimais scales them by 10^-casasDecimais, so
        /// 100000 with 2 decimal places shows as 1000.00.
        /// </summary>
        internal int capacidade = 100000;
        internal int incremento = 10;
        internal int celQtde = 1;
        internal int pDblCapacidadeRAM = 100000;
        internal int pDblDivisaoRAM = 10;
        internal int pIntCelQtdeRAM = 1;
        internal bool isDebug;
        /// <summary>
        /// Zeroing window as a percent of capacity: 4 with capacidade 100000 lets zero act only
        /// within 4000 units.
        /// </summary>
        internal double zeroManualF = 4;

        internal const string pStrSenha = "<SENHA>";
        private const string pStrChave = "<CHAVE>";
        internal const short pIntPortaTCp = 5005;
        internal int pIntCommMode;
        internal int pLngCod;
        internal string pStrId;
        internal string dadosInstrumento = "";
        public bool notificouFalha = true; // true para não receber

        internal bool pBlnParado;
        internal bool pBlnStop;
        internal bool soPedirJumper;
        internal bool pBlnContinuarLeitura;
        internal bool pBlnPrior;
        internal string pStrCmdPeso;
        internal ModoPesagemDeAnimais pModoAnimal;
        internal double pDblAnimalPP;
        internal double pDblAnimalTempoColeta;
        internal MudarPorta pMudaPorta;
        internal TipoAD tipoAd;
        internal TipoComunicacao tipoComunicacaoAd;
        internal TipoComunicacao tipoComunicacaoBal;
        internal TipoComunicacao tipoComunicacaoBalTemp;
        internal string ipDoAd;
        internal int portaTcpDoAd;
        internal Sealingbox.SealingBoxV2 sbv2;
        internal Auxiliar.FiltroDigital[] filtro;
        internal bool ReconhecerPortaBal;
        internal bool MANDAR_IGN;
        internal Repositorio.TokenRepo tokenRepo;
        internal string hashSb;
        internal string versaoFennerix;
        internal int brutoMax;
        public bool analisarZero;
        internal bool? isSbV2;
        internal string idn;
        internal string firmwareClm8;
        internal string versaoSb = "---";
        internal string firmwareSb = "---";

        /// <summary>
        /// Bit-packed serial line settings read from the sealing box. SetarTipoAd decodes a
        /// positive value and falls back to the AD type defaults when it is 0.
        /// </summary>
        public int SerialSettings { get; internal set; }

        internal bool IsClm8
        {
            get { return tipoAd == TipoAD.CLM8; }
        }
        #endregion

        /// <summary>
        /// Builds only the reading monitor and the sealing-box helper. Timers, the event queue and
        /// the event arrays wait for InicializarVariaveis, and sb needs Initialize before its
        /// command and separator fields hold anything.
        /// </summary>
        internal DigitalScale()
        {
            monitorDeLeitura = new Auxiliar.MonitorDeLeitura(100);
            sbv2 = new Sealingbox.SealingBoxV2();
        }

        #region VARIAVEIS DO SEALINGBOX
        /// <summary>
        /// Mutable value type kept in field sb. Code changes sb.X in place; copying sb into a local
        /// and editing the copy would leave the shared field unchanged.
        /// </summary>
        internal struct SealingBox
        {
            internal string[] Cmd;
            internal short CmdCount;
            internal bool Lendo, Gravando;
            internal int CmdIndex, CelIndex, SzrIndex;
            internal short[] CmdTam;
            internal short Adr;
            internal string[] Parametro;
            internal int ParmCount;
            internal string Separador, Coringa, CoringAdic, CoringNul;
            internal short SZR_INICIO;
            internal string CampoNulo;
            internal bool DeuFalhaDeChecksum;

            /// <summary>
            /// Must run before any command is built, since Cmd, Parametro and the separator and
            /// escape strings are null until then. Separador splits packed fields and Coringa is
            /// the escape character EmpacotarParemetros uses.
            /// </summary>
            internal void Initialize()
            {
                SZR_INICIO = 100;
                Cmd = new string[11];
                CmdTam = new short[11];
                Parametro = new string[21];
                Separador = "|";
                Coringa = "@";
                CoringAdic = "0";
                CoringNul = "";
                CampoNulo = "\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF";
            }
        }
        // Alterar em Constantes.cs: PARAM_SENHA_INDEX
        // Alterar em Constantes.cs: PARAM_COUNT
        internal const int PARAM_COUNT = 38; // Versão 3.0.26
        /// <summary>
        /// Written as "V8" into the SB_VERSAO slot.
        /// </summary>
        internal const int VERSAO_DOS_PARAMETROS = 8;

        /// <summary>
        /// Builds one configuration event per cell from the current count and cell status,
        /// replacing the previous array. Only the five calibration or reference types are queued
        /// through AdicionarCounts. The notification with the screenshot path is sent only when
        /// that call returns true, that is when building and queuing did not throw.
        /// </summary>
        internal void RegistraCalibracao(Fennerix.Constantes.TipoEvento aTitoEvento)
        {
            pEventoDeConfiguracao = new Modelo.Evento[celQtde];
            for (int i = 0; i < celQtde; i++)
            {
                pEventoDeConfiguracao[i] = new Modelo.Evento()
                {
                    TipoEvento = aTitoEvento,
                    Count = pIntCount[i],
                    CellOk = pBlnCelOk[i],
                    ManterAlerta = false
                };
            }
            if (aTitoEvento == Fennerix.Constantes.TipoEvento.CalibracaoSpan
                || aTitoEvento == Fennerix.Constantes.TipoEvento.CalibracaoZero
                || aTitoEvento == Fennerix.Constantes.TipoEvento.ReferenciaDeMonitoramento
                || aTitoEvento == Fennerix.Constantes.TipoEvento.CalibracaoSecao
                || aTitoEvento == Fennerix.Constantes.TipoEvento.CalibracaoCelulas)
            {
                if (AdicionarCounts(pEventoDeConfiguracao))
                {
                    oAuxiliarDeNotificacao.enviarNotificacaoSemCounts(pEventoDeConfiguracao, pStrArquivoPrintScreen);
                }
            }
        }

        /// <summary>
        /// Encrypts through Auxiliar.Simple3Des keyed with pStrSenha. Decriptar uses the same key,
        /// so a value written by one is read back by the other.
        /// </summary>
        internal string Encriptar(string aStrTexto)
        {
            Auxiliar.Simple3Des cripto = new Auxiliar.Simple3Des(pStrSenha);
            return cripto.EncryptData(aStrTexto);
        }

        internal string Decriptar(string aStrTexto)
        {
            Auxiliar.Simple3Des cripto = new Auxiliar.Simple3Des(pStrSenha);
            return cripto.DecryptData(aStrTexto);
        }

        /// <summary>
        /// Uses a different key, pStrChave, so it cannot read values written by Encriptar. Null or
        /// empty input returns "" without building the cipher.
        /// </summary>
        internal static string DecriptarW(string aStrTexto)
        {
            if (string.IsNullOrEmpty(aStrTexto)) return "";
            Auxiliar.Simple3Des cripto = new Auxiliar.Simple3Des(pStrChave);
            return cripto.DecryptData(aStrTexto);
        }

        /// <summary>
        /// Returns aStrPadrao when decryption throws for any reason, such as text written with
        /// another key or never encrypted.
        /// </summary>
        internal string Decriptar(string aStrTexto, string aStrPadrao)
        {
            try
            {
                return Decriptar(aStrTexto);
            }
            catch (Exception)
            {
                return aStrPadrao;
            }
        }

        /// <summary>
        /// Slot of the last checksum in the packed parameters: 35 (SB_CHECKSUM_5) for parameter
        /// version 5 and above, 31 (SB_CHECKSUM_4) below.
        /// </summary>
        internal int GetIndiceDoChecksum(int parameterVersion)
        {
            if (parameterVersion >= 5)
                return 35;
            return 31;
        }
        /// <summary>
        /// Prepares a sealing-box write but transmits nothing itself. It refreshes the hash, fills
        /// all 38 parameter slots from the current fields, packs and escapes them into one string,
        /// and cuts that string into 8-character slices in sb.Parametro. Finally it sets the write
        /// flags and the first command in pStrCmd and pBlnComand. It returns false only when a step
        /// throws; the error is shown with the oErro.Acao stage label set just before the failure.
        /// </summary>
        internal bool GravarSealingBox()
        {
            string parametrosEmpacotados = "";
            string campoEncript = null;
            Fncbase.ExibeErro oErro = new Fncbase.ExibeErro(pStrTitulo);
            global::DigitalScaleNet.SealingBox.ChecksumDosParametros checksumDosParametros = new global::DigitalScaleNet.SealingBox.ChecksumDosParametros(this);

            Modelo.DadosHash dadosHash = new Modelo.DadosHash()
            {
                Capacidade = capacidade,
                CasasDecimais = casasDecimais,
                Incremento = incremento,
                NumeroDeSerie = numeroDeSerie,
                CelQtde = celQtde,
                VersaoFennerix = versaoFennerix,
                TipoAd = tipoAd.ToString(),
            };
            // The hash is computed from capacity, decimals, increment, serial number, cell count,
            // version and AD type before packing, and is also copied into the token when one
            // exists.
            atualizarHashSb(dadosHash);

            if (Fncbase.Ambiente.IsDebug)
                VerificaDebug();

            try
            {
                oErro.Acao = "Etapa 1";

                sb.CmdCount = 2;
                sb.ParmCount = PARAM_COUNT;
                // Sized PARAM_COUNT + 1, and every slot from 0 to 37 is assigned below.
                // EmpacotarParemetros calls Replace on each slot, so a slot left null would throw
                // and the method would return false.
                sb.Parametro = new string[sb.ParmCount + 1];
                sb.Parametro[(int)SealingBoxParamV3.SB_VERSAO] = "V" + VERSAO_DOS_PARAMETROS.ToString();

                sb.Parametro[(int)SealingBoxParamV3.SB_CELQTDE] = Auxiliar.mdlCVTHex.IntToStr(celQtde);
                sb.Parametro[(int)SealingBoxParamV3.SB_ZEROCAL] = Auxiliar.mdlCVTHex.IntToStr(pLngZeroCal);
                sb.Parametro[(int)SealingBoxParamV3.SB_CAPACIDADE] = Auxiliar.mdlCVTHex.IntToStr(capacidade);
                sb.Parametro[(int)SealingBoxParamV3.SB_DIVISAO] = Auxiliar.mdlCVTHex.IntToStr(incremento);
                sb.Parametro[(int)SealingBoxParamV3.SB_PONTO] = Auxiliar.mdlCVTHex.IntToStr(casasDecimais);

                oErro.Acao = "Etapa 2";
                sb.Parametro[(int)SealingBoxParamV3.SB_NUM_SERIE] = numeroDeSerie ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_ANO] = Auxiliar.mdlCVTHex.IntToStr(pIntAno) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_TIPO_AD] = Auxiliar.mdlCVTHex.IntToStr((int)tipoAd) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_MODELO] = pStrModelo ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_PORTARIA] = pStrPortaria ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_MARCA_AUTORIZADA] = pStrMarcaAutorizada ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_DADOS_AUTORIZADA] = pStrDadosAutorizada ?? "";

                oErro.Acao = "Etapa 3";
                // Span and reference helpers also normalize state: RetornaSpanCellK and
                // RetornaSpanSecaoK turn zero factors into 1 in the fields, and RetornaZeroCell
                // rewrites pDblZeroCell.
                sb.Parametro[(int)SealingBoxParamV3.SB_SPANK] = RetornaSpanK();
                sb.Parametro[(int)SealingBoxParamV3.SB_SPANCELLK] = RetornaSpanCellK();
                sb.Parametro[(int)SealingBoxParamV3.SB_ZEROCELL] = RetornaZeroCell();
                sb.Parametro[(int)SealingBoxParamV3.SB_REFCELL] = RetornaRefCell();
                sb.Parametro[(int)SealingBoxParamV3.SB_SPANSECAOK] = RetornaSpanSecaoK();
                sb.Parametro[(int)SealingBoxParamV3.SB_SENHA_CALIBRACAO] = Encriptar(pStrSenhaCalibracao);

                //Critérios
                sb.Parametro[(int)SealingBoxParamV3.SB_MSGSUPORTE] = pStrMsgNorverio ?? "";

                oErro.Acao = "Etapa 4";
                //Email
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_USUARIO] = Encriptar(pStrEmailUsuario) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_SENHA] = Encriptar(pStrEmailSenha) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_SERVIDORSMTP] = Encriptar(pStrEmailServidorSmtp) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_PORTASMTP] = Encriptar(pStrEmailPortaSmtp) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_SSL] = Encriptar(Convert.ToInt32(pBlnEmailSsl).ToString()) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_ENVIAREMAIL] = Encriptar(Convert.ToInt32(pBlnEnviarEmail).ToString()) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_EMAIL_PARA] = Encriptar(pStrEmailPara) ?? "";

                oErro.Acao = "Etapa 5";

                sb.Parametro[(int)SealingBoxParamV3.SB_DERIVACAO_MAXIMA] = Auxiliar.mdlCVTHex.DoubleToStr(pDblDerivacaoMaxima);
                sb.Parametro[(int)SealingBoxParamV3.SB_DERIVACAO_INSTANTANEA] = Auxiliar.mdlCVTHex.DoubleToStr(pDblDerivacaoInstantania);
                sb.Parametro[(int)SealingBoxParamV3.SB_PESOMAX_SECAO] = Auxiliar.mdlCVTHex.DoubleToStr(pDblPesoMaxSecao);

                sb.Parametro[(int)SealingBoxParamV3.SB_EMPRESA] = pStrEmpresa ?? "";

                // Clears the checksum helper so that the two checksum slots below start a new
                // accumulation for this write.
                checksumDosParametros.Clear();

                oErro.Acao = "Etapa 6";

                oErro.Acao = "Etapa CheckSum_4";
                sb.Parametro[(int)SealingBoxParamV3.SB_CHECKSUM_4] = checksumDosParametros.pegaCheckSumAcumulado(campoEncript);
                oErro.Acao = "Etapa comunicacao";
                sb.Parametro[(int)SealingBoxParamV3.SB_TIPO_COMUNICACAO] = Auxiliar.mdlCVTHex.IntToStr((int)tipoComunicacaoAd) ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_IP_DO_AD] = ipDoAd ?? "";
                sb.Parametro[(int)SealingBoxParamV3.SB_PORTA_TCP_DO_AD] = Auxiliar.mdlCVTHex.IntToStr(portaTcpDoAd) ?? "";
                oErro.Acao = "Etapa CheckSum_5";
                sb.Parametro[(int)SealingBoxParamV3.SB_CHECKSUM_5] = checksumDosParametros.pegaCheckSumAcumulado(campoEncript);
                sb.Parametro[(int)SealingBoxParamV3.SB_SERIAL_SETTINGS] = Auxiliar.mdlCVTHex.IntToStr(SerialSettings);

                // [29/02/2020] Acréscimo do weighnetId no sealing box
                sb.Parametro[(int)SealingBoxParamV3.WEIGHNET_ID] = this.weighnetIdSb;

                // Debug
                if (Fncbase.Ambiente.IsDebug)
                    VerificaDebug();

                // Joins slots 0 to 37 with escaping. Each field ends in "|" and one more separator
                // is added after the last, so the string always ends in "||".
                campoEncript = EmpacotarParemetros(0, PARAM_COUNT - 1);
                parametrosEmpacotados += campoEncript;
                parametrosEmpacotados += sb.Separador;

                oErro.Acao = "Etapa 7";

                //Alterações na quantidade de parametros
                sb.ParmCount = Convert.ToInt32(Math.Abs(Math.Floor(-parametrosEmpacotados.Length / 8.0)));
                sb.Parametro = new string[sb.ParmCount + 1];

                // Full slices are copied as they are and the last partial one is padded with
                // spaces. For 20 characters, slice 2 fails 16 <= 12, so it takes the remaining 4
                // characters padded to 8.
                for (int ei = 0; ei< sb.ParmCount; ei++)
                {
                    if ((ei * 8) <= (parametrosEmpacotados.Length - 8))
                        sb.Parametro[ei] = parametrosEmpacotados.Substring(ei * 8, 8);
                    else
                        sb.Parametro[ei] = (parametrosEmpacotados.Substring(ei * 8, parametrosEmpacotados.Length - ei * 8)).PadRight(8);
                }


                oErro.Acao = "Etapa 8";

                // Keeps the whole packed string (before slicing) as a calibration backup.
                pStrBkpCalib = parametrosEmpacotados;

                sb.CmdIndex = 0; // = JMP
                pMudaPorta = MudarPorta.SealingBox;
                oErro.Acao = "Etapa 9";
                // Clears the result and checksum-failure flags before raising Gravando and
                // pBlnComand, so that results left from a previous write are not mistaken for this
                // one.
                pBlnGravouParametros = false;
                soPedirJumper = false;
                pBlnPesoOk = false;
                sb.Gravando = true;
                pBlnComand = true;
                sb.DeuFalhaDeChecksum = false;
                // The command text is "S", the two-digit address, ";", the command at CmdIndex and
                // "?;". With address 1 the prefix is "S01;".
                pStrCmd = "S" + sb.Adr.ToString("00") + ";" + sb.Cmd[sb.CmdIndex] + "?;";


                return true;
            }
            catch (Exception fwa)
            {
                oErro.Exibir(fwa);
                return false;
            }
        }

        /// <summary>
        /// Stages the same first command as GravarSealingBox without packing parameters.
        /// soPedirJumper marks the write as a jumper request only; pBlnGravouParametros and
        /// DeuFalhaDeChecksum are left as they are.
        /// </summary>
        internal void SoPedirJumper()
        {
            soPedirJumper = true;
            sb.CmdIndex = 0; // = JMP
            pMudaPorta = MudarPorta.SealingBox;
            pBlnPesoOk = false;
            sb.Gravando = true;
            pBlnComand = true;
            pStrCmd = "S" + sb.Adr.ToString("00") + ";" + sb.Cmd[sb.CmdIndex] + "?;";
        }

        private string EmpacotarParemetros(int inicio, int fim)
        {
            string result = "";
            for (int celIndex = inicio; celIndex <= fim; celIndex++)
            {
                sb.Parametro[celIndex] = sb.Parametro[celIndex].Replace(sb.Coringa, sb.Coringa + sb.CoringAdic);
                sb.Parametro[celIndex] = sb.Parametro[celIndex].Replace(sb.Separador, sb.Coringa + sb.Coringa);
                result = result + sb.Parametro[celIndex] + sb.Separador;
            }
            return result;
        }

        private string RetornaSpanK()
        {
            return Auxiliar.mdlCVTHex.DoubleToStr(pDblSpank);
        }

        /// <summary>
        /// Comma-joins one factor per cell and writes 1 back into any zero factor, so a
        /// never-calibrated cell is stored as 1 rather than 0.
        /// </summary>
        private string RetornaSpanCellK()
        {
            List<string> totalStrings = new List<string>();
            for (int i = 0; i < this.celQtde; i++)
            {
                if (this.pDblSpanCellK[i] == 0d)
                {
                    pDblSpanCellK[i] = 1d;
                }
                totalStrings.Add(Auxiliar.mdlCVTHex.DoubleToStr(this.pDblSpanCellK[i]));
            }

            return string.Join(",", totalStrings);
        }

        /// <summary>
        /// One reference count per cell, passed through DoubleToStr and comma-joined in cell order.
        /// </summary>
        private string RetornaRefCell()
        {
            List<string> totalStrings = new List<string>();
            for (int i = 0; i < this.celQtde; i++)
            {
                totalStrings.Add(Auxiliar.mdlCVTHex.DoubleToStr(this.pIntRefCell[i]));
            }
            return string.Join(",", totalStrings);
        }

        /// <summary>
        /// Splits the overall calibration zero evenly across cells and stores the result in
        /// pDblZeroCell. With pLngZeroCal 1001 and 4 cells each share is 250.25, which
        /// Convert.ToInt32 rounds to 250.
        /// </summary>
        private string RetornaZeroCell()
        {
            List<string> totalStrings = new List<string>();
            for (int i = 0; i < this.celQtde; i++)
            {
                pDblZeroCell[i] = Convert.ToInt32((double)this.pLngZeroCal / (double)this.celQtde);
                totalStrings.Add(Auxiliar.mdlCVTHex.DoubleToStr(this.pDblZeroCell[i]));
            }
            return string.Join(",", totalStrings);
        }

        /// <summary>
        /// Writes one factor per section (GetNumSecoes), not per cell, and turns zero factors into
        /// 1 like RetornaSpanCellK.
        /// </summary>
        private string RetornaSpanSecaoK()
        {
            List<string> totalStrings = new List<string>();
            for (int i = 0; i < this.GetNumSecoes(); i++)
            {
                if (this.pDblSpanSecaoK[i] == 0d)
                {
                    pDblSpanSecaoK[i] = 1d;
                }
                totalStrings.Add(Auxiliar.mdlCVTHex.DoubleToStr(this.pDblSpanSecaoK[i]));
            }

            return string.Join(",", totalStrings);
        }

        /// <summary>
        /// Builds the filter command in the syntax of the AD: level 6 gives "FFR=6\r" for DHS and
        /// "ASF6;" for every other type.
        /// </summary>
        internal string FiltroCmd(int aBteFiltro)
        {
            string pStrCmdFiltro;
            if (tipoAd == TipoAD.DHS)
            {
                pStrCmdFiltro = "FFR=" + aBteFiltro.ToString() + "\r";
            }
            else
            {
                pStrCmdFiltro = "ASF" + aBteFiltro.ToString() + ";";
            }
            return pStrCmdFiltro;
        }

        /// <summary>
        /// Loads the command, terminator, read length and CountsMax for the current tipoAd, then
        /// chooses the serial line settings. A positive SerialSettings on a serial link is decoded
        /// bit by bit; otherwise, or if decoding throws, the AD defaults are used. The flag named
        /// resetarValoresPadrao is true when the decoded values were applied.
        /// </summary>
        internal void SetarTipoAd()
        {
            Auxiliar.ParametrosAd parametros = new Auxiliar.ParametrosAd(tipoAd);
            pStrCmdPeso = parametros.CmdPeso;
            pStrTerminacao = new[] { parametros.Terminacao };
            Lendado = parametros.Lendado;
            CountsMax = parametros.CountsMax;
            bool resetarValoresPadrao = false;
            if (SerialSettings > 0)
            {
                if (tipoComunicacaoAd == TipoComunicacao.serial)
                {
                    try
                    {
                        // Bit 0 enables RTS, bit 1 selects 2 stop bits, bit 2 selects 8 data bits,
                        // bits 3-4 give the Parity value and bits 5 and up index BaudRateRange.
                        // Example 101 (binary 1100101): RTS on, 1 stop bit, 8 data bits, (101 >>
                        // 3) & 3 = 0 so Parity.None, and BaudRateRange[3].
                        RtsEnabled = (int)(SerialSettings & 0x1) == 1;
                        StopBits = (int)(SerialSettings & 0x2) == 2 ? 2 : 1;
                        DataBits = (int)(SerialSettings & 0x4) == 4 ? 8 : 7;
                        Paridade = (Parity)((SerialSettings >> 3) & 0x3);
                        BaudRate = parametros.BaudRateRange[SerialSettings >> 5];
                        resetarValoresPadrao = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // When the baud index is out of range the catch leaves the flag false, so baud rate,
            // data bits, parity and stop bits fall back to defaults; RtsEnabled keeps the value
            // decoded before the exception.
            if (!resetarValoresPadrao)
            {
                BaudRate = parametros.BaudRate;
                DataBits = parametros.DataBits;
                Paridade = parametros.Paridade;
                StopBits = parametros.StopBits;
            }
        }

        internal SealingBox sb;
        internal Sealingbox.SealingBoxV2 sbv2Auxiliar => sbv2;

        /// <summary>
        /// Two cells per section, rounded up: 5 cells give 6 / 2 = 3 sections, and 4 cells give 2.
        /// </summary>
        internal int GetNumSecoes()
        {
            int celQtdeTotal = celQtde;
            if (celQtde % 2 != 0)
            {
                celQtdeTotal = celQtdeTotal + 1;
            }
            return Convert.ToInt32((double)celQtdeTotal / 2);
        }

        /// <summary>
        /// Stages a read the same way a write is staged: it clears the collected text and the
        /// checksum flag, sets Lendo instead of Gravando and queues the first command through
        /// pStrCmd.
        /// </summary>
        internal void IniciarLerSealingBox()
        {
            sb.DeuFalhaDeChecksum = false;
            pStrDadosSealingBox = "";
            pMudaPorta = MudarPorta.SealingBox;
            sb.CmdIndex = 0;
            pBlnPesoOk = false;
            sb.Lendo = true;
            pBlnComand = true;
            pStrCmd = "S" + sb.Adr.ToString("00") + ";" + sb.Cmd[sb.CmdIndex] + "?;";
        }
        #endregion
        #region FUNÇÕES DA BALANÇA
        internal void SalvarTaraEZero()
        {
        }

        // Tarar
        internal void PTarar(bool isPretara, int valorDaTara)
        {
            if (!IsClm8)
            {
                TararFenneRix(isPretara, valorDaTara);
            }
            else
            {
                TararClm8(isPretara, valorDaTara);
            }
        }

        /// <summary>
        /// Does nothing without a driver. A pre-tare of 0 sends the tare/zero command and a
        /// negative pre-tare is ignored. Any other pre-tare is rounded to the increment and sent
        /// with its own command, after a tare/zero first when the display is net and not
        /// overloaded. A plain tare sends the tare/zero command at gross 0, and the tare command
        /// only when stable.
        /// </summary>
        private void TararClm8(bool isPretara, int valorDaTara)
        {
            if (clm8 == null) return;

            if (isPretara)
            {
                if (valorDaTara == 0) // Sem pré-tara
                {
                    clm8.ExecutarComando(9); // tarar/zerar
                    return;
                }
                if (valorDaTara < 0)
                {
                    return;
                }

                if (isLiquido && bruto <= capacidade) // Ao pré-tarar quando está sobrecarregada (falando besteira), estava ficando sem a BOA.
                {
                    clm8.ExecutarComando(9); // Como tarar coloca na tara, e a balança entra, então só pré-tararia o menos, então zera antes
                }
                // Rounds to the nearest increment: 1236 with incremento 10 becomes 1240, and 1235
                // becomes 1230 (see FncRoundFx).
                valorDaTara = (int)FncRoundFx(valorDaTara, incremento);
                clm8.ExecutarComando(130, valorDaTara);
            }
            else if (bruto == 0)
            {
                clm8.ExecutarComando(9); // tarar/zerar
            }
            else if (isEstavel)
            {
                clm8.ExecutarComando(7); // tarar/zerar
            }
        }
        /// <summary>
        /// Beeps and returns unless the scale is initialized, stable ("ST") and within capacity,
        /// the tare value is between 0 and capacity, and negative gross is not reached without a
        /// tare. The tare is kept both as rounded weight (pDblTaraRedonda) and as counts
        /// (pIntTaraR).
        /// </summary>
        void TararFenneRix(bool isPretara, int valorDaTara)
        {
            if (valorDaTara < 0
                  || (pBlnInicializado == false)
                    || (bruto < 0 && pDblTaraRedonda == 0)
                    || pIntBrutoR > capacidade
                    || pStrStatus != "ST"
                    || valorDaTara > capacidade
                    || valorDaTara < 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            
            // pré-tara ou tara, se o peso =0 zerar a tara
            if (isPretara)
            {
                // A pre-tare of 1234 with incremento 10 and pDblSpank 0.5 gives weight 1230 and
                // 1230 / 0.5 = 2460 counts.
                pDblTaraRedonda = Convert.ToInt32(FncRoundFx(valorDaTara, incremento));
                pIntTaraR = Convert.ToInt32(pDblTaraRedonda / pDblSpank);
            }
            else
            {
                if (bruto == 0)
                {
                    pDblTaraRedonda = 0;
                    pIntTaraR = 0;
                }
                else
                {
                    pDblTaraRedonda = bruto;
                    pIntTaraR = Convert.ToInt32(pDblTaraRedonda / pDblSpank);
                }
            }

            SalvarTaraEZero();
        }
        // ... Tarar

        // Zerar
        internal void Zerar()
        {
            if (IsClm8)
            {
                if (clm8 == null) return;
                if (isEstavel && bruto <= capacidade * zeroManualF / 100)
                {
                    clm8.ExecutarComando(8); // tarar/zerar
                }
                return;
            }
            if (PodeZerar() == false)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Calcular para manter mesmo peso
            pLngZeroManual = pLngPesoReal - pLngZeroCal - pLngZeroInicial;
            pIntTaraR = 0;
            pDblTaraRedonda = 0;
            pDblSpank = pDblSpankOriginal;
            pDblSpanLin[0] = pDblSpankOriginal;
            pDblSpanLin[1] = pDblSpankOriginal;
            SalvarTaraEZero();
        }

        /// <summary>
        /// The weight of the manual zero already applied is rounded to the increment and added to
        /// bruto before the window test. With zeroManualF 4 and capacidade 100000 the limit is
        /// 4000, so a manual zero worth 3000 plus bruto 1500 gives 4500 and zeroing is refused. The
        /// scale must also be stable and initialized.
        /// </summary>
        internal bool PodeZerar()
        {
            // Tem que estar zerado e calculado o fator de escala. Estado estável, válido para 4% de capacidade
            int deslocamentoNaSpan = (int)FncRoundFx(pLngZeroManual * pDblSpank, incremento);
            return
                    Math.Abs(bruto + deslocamentoNaSpan) <= capacidade * zeroManualF / 100
                    && pStrStatus == "ST"
                    && pBlnInicializado
                ;
        }
        // ... Zerar

        internal void GeralDefault()
        {
            // '' Geral
            pBtePortaDisplay = 2;
            // Resets the general options in memory only; SalvarConfiguracao has to run to persist
            // them.
            pBlnAtivarDisplay = false;
            pBlnMemTaraZero = false;
            pDblEstabF = 1;
            pDblEstabT = 1;
            pDblAutoZeroF = 1;
            pDblAutoZeroT = 1;
            pBteZeroInicial = 0;
            pBteFiltro = 6;
            pIntFiltroDigi = 0;
            pIntFiltroDigi2 = 0;
            zeroManualF = 4;
            pBlnTaraZeroInstab = true;
            pBlnTaraSucessiva = true;
        }

        /// <summary>
        /// Writes the in-memory options to the geral row for pStrCodigo. The filter and stability
        /// fields are skipped for CLM8, whose settings go to the device instead. Any exception
        /// shows the error with the current stage label and returns false.
        /// </summary>
        internal bool SalvarConfiguracao()
        {
            Fncbase.ExibeErro oErro = new Fncbase.ExibeErro(pStrTitulo);
            try
            {
                oErro.Acao = Fennerix.Localization.Strings.ErroAoAbrirAtabela_ + "'Geral'";
                // Convert.ToInt32 keeps a non-numeric code from reaching the SQL text; such a code
                // throws and ends in the catch.
                rscmdGeral.Open("SELECT * FROM geral WHERE codigo = " + Convert.ToInt32(pStrCodigo));
                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -1";


                // A missing row is inserted first, so the field updates that follow always have a
                // row to change.
                if (rscmdGeral.RecordCount == 0)
                {
                    rscmdGeral.AddNew();
                    rscmdGeral.SetFields("codigo", pStrCodigo);
                    rscmdGeral.Update();
                }

                rscmdGeral.SetFields("RtsEnabled", RtsEnabled);
                rscmdGeral.SetFields("PortaDisplay", pBtePortaDisplay);
                rscmdGeral.SetFields("AtivarDisplay", pBlnAtivarDisplay);
                if (!IsClm8) //Clm8 tem alternativa
                {
                    rscmdGeral.SetFields("MemTaraZero", pBlnMemTaraZero);
                    rscmdGeral.SetFields("EstabF", pDblEstabF);
                    rscmdGeral.SetFields("EstabT", pDblEstabT);
                    rscmdGeral.SetFields("AutoZeroF", pDblAutoZeroF);
                    rscmdGeral.SetFields("AutoZeroT", pDblAutoZeroT);
                    rscmdGeral.SetFields("ZeroInicial", pBteZeroInicial);
                    rscmdGeral.SetFields("Filtro", pBteFiltro);
                    rscmdGeral.SetFields("FiltroDigi", pIntFiltroDigi);
                    rscmdGeral.SetFields("FiltroDigi2", pIntFiltroDigi2);
                }
                rscmdGeral.SetDouble("zeromanualf", zeroManualF);
                rscmdGeral.SetFields("ModoAnimal", pModoAnimal);
                rscmdGeral.SetFields("AnimalPP", pDblAnimalPP);
                rscmdGeral.SetFields("AnimalTempoColeta", pDblAnimalTempoColeta);
                rscmdGeral.SetFields("TaraZeroInstab", pBlnTaraZeroInstab);
                rscmdGeral.SetFields("TaraSucessiva", pBlnTaraSucessiva);

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -2";
                rscmdGeral.SetFields("id", pStrId);
                rscmdGeral.SetFields("porta", portaBal);

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -3";
                rscmdGeral.SetFields("PesoSpan", pesoSpan);
                rscmdGeral.SetFields("PesoSpanCell", pDblPesoSpanCell);
                rscmdGeral.SetFields("PorSecao", pBlnPorSecao);

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -4";
                rscmdGeral.Update();
                rscmdGeral.Close();
                return true;
            }
            catch (Exception e)
            {
                oErro.Exibir(e);
                return false;
            }
        }

        /// <summary>
        /// Writes the link type and then only the matching address fields: the COM port for serial,
        /// IP and TCP port otherwise. The fields of the other type keep their old values. Errors
        /// are shown and swallowed.
        /// </summary>
        internal void SalvarPortaBal(TipoComunicacao tipoComunicacao, string portaComBal, string ipBal, int portaTcpBal)
        {
            Fncbase.ExibeErro oErro = new Fncbase.ExibeErro(pStrTitulo);
            try
            {
                oErro.Acao = Fennerix.Localization.Strings.SalvandoParametro;
                rscmdGeral.ClearCampoEValor();
                rscmdGeral.AddColValComoStr("tipo_comunicacao_bal", ((int)tipoComunicacao).ToString());
                if (tipoComunicacao == TipoComunicacao.serial)
                {
                    rscmdGeral.AddColValComoStr("porta", portaComBal);
                }
                else
                {
                    rscmdGeral.AddColValComoStr("ip_bal", ipBal);
                    rscmdGeral.AddColValComoStr("porta_tcp_bal", portaTcpBal.ToString());
                }

                rscmdGeral.ExecultarUpdate("geral", "codigo = " + Convert.ToInt32(pStrCodigo));
            }
            catch (Exception e)
            {
                oErro.Exibir(e);
                return;
            }
        }

        /// <summary>
        /// Runs the SQLite schema migration when the helper reports it is needed, before any geral
        /// column is read.
        /// </summary>
        private void AtualizarBanco()
        {
            VersaoDB.AtualizaVersaoDoBanco atualizadorBanco = new VersaoDB.AtualizaVersaoDoBanco(rscmdGeral, pStrTitulo);
            atualizadorBanco.TipoBanco = (int)clsBanco.ConnectionManager.TiposDeBanco.SQLite;
            if (atualizadorBanco.precisaAtulizar())
            {
                atualizadorBanco.atualizar(true);
            }
            return;
        }

        internal void InicializaEventoDeSobreCarga()
        {
            for (int i = 0; i < celQtde; i++)
                pEventoDeSobrecarga[i] = new Modelo.Evento();
        }
        /// <summary>
        /// Sets the next heartbeat 60 minutes ahead, or 1 minute in development and 20 in staging.
        /// AdicionarCounts calls this too, so any event pushes the heartbeat back.
        /// </summary>
        internal void proximoKeepAlive()
        {
            int minutos = 60;
            if (Fncbase.Ambiente.IsDev) minutos = 1;
            else if (Fncbase.Ambiente.IsStg) minutos = 20;
            proximoKeepAliveEm = DateTime.Now.AddMinutes(minutos);
        }
        private DateTime proximoKeepAliveEm;
        /// <summary>
        /// Creates the three timers and the shared queue only when null. LeituraFinalizada calls
        /// this again after CarregarConfiguracao, and the null checks keep handlers from being
        /// attached twice. Deriva and section limits are reset to their defaults on every call, and
        /// the event arrays are rebuilt to match celQtde.
        /// </summary>
        internal void InicializarVariaveis()
        {
            if (tmrEvento == null)
            {
                tmrEvento = new Timer() { Interval = 1000 };
                tmrEvento.Elapsed += TmrEvento_Elapsed;
            }

            if (tmrSincronizar == null)
            {
                tmrSincronizar = new Timer() { Interval = 10000, AutoReset = false };
                tmrSincronizar.Elapsed += tmrSincronizar_Elapsed;
            }
            if (tmrKeepAlive == null)
            {
                tmrKeepAlive = new Timer() { Interval = 1000, AutoReset = true };
                tmrKeepAlive.Elapsed += tmrKeepAlive_Elapsed;
            }
            if (filaDeEventosBal == null)
                filaDeEventosBal = new Queue<Modelo.EventoBal>();
            pDblDerivacaoMaxima = DERIVA_MAX_PADRAO;
            pDblDerivacaoInstantania = DERIVA_INST_PADRAO;
            pDblPesoMaxSecao = PESO_MAX_SECAO_PADRAO;
            pIntAdr = 1;
            try
            {
                for (int i = 0; i < celQtde; i++)
                {
                    // Half the maximum section weight in counts: 27000 / (2 × 1 × 1 × 1) = 13500
                    // with all factors at 1. A zero factor makes the quotient infinite and
                    // Convert.ToInt32 throws OverflowException; the empty catch then also skips
                    // AtualizaDerivaMaxCell.
                    pIntMetadeCountMaxSecao[i] = Convert.ToInt32(pDblPesoMaxSecao / (2 * pDblSpanCellK[i] * pDblSpanSecaoK[Convert.ToInt32(Math.Floor((double)i / 2))] * pDblSpank));
                }
                AtualizaDerivaMaxCell();
            }
            catch (Exception)
            {
            }
            // Rebuilds the rounded tare weight from the tare counts and the current span.
            pDblTaraRedonda = Convert.ToInt32(pIntTaraR * pDblSpank);
            // Only the reading and overload arrays get Evento objects here; configuration entries
            // stay null until RegistraCalibracao replaces the array.
            pEventoDeConfiguracao = new Modelo.Evento[celQtde];
            pEventoDeSobrecarga = new Modelo.Evento[celQtde];
            pEventoLeitura = new Modelo.Evento[celQtde];
            for (int i = 0; i < celQtde; i++)
            {
                pEventoLeitura[i] = new Modelo.Evento();
                pEventoDeSobrecarga[i] = new Modelo.Evento();
            }
            if (pStausDeAlerta != null)
            {
                pStausDeAlerta.CelQtde = celQtde;
            }
        }
        /// <summary>
        /// Loads the general options for pStrCodigo. InicializarVariaveis runs first so that timers
        /// and the queue exist; the DAO is built next and the migration runs before any column is
        /// read. Each step catches and shows its own error, so a failed step leaves defaults or
        /// earlier values in place and loading continues. Tare and manual zero are always cleared,
        /// so the weight does not carry over a restart.
        /// </summary>
        internal void CarregarConfiguracao()
        {
            Fncbase.ExibeErro oErro = new Fncbase.ExibeErro(pStrTitulo);
            this.InicializarVariaveis();

            try
            {
                oErro.Acao = "Starting rscmdGeral";
                rscmdGeral = new Dao.GeralDao(cnnSettings, clsBanco.ConnectionManager.TiposDeBanco.SQLite);
            }
            catch (Exception e)
            {
                oErro.Exibir(e);
            }

            AtualizarBanco();

            try
            {
                oErro.Acao =  Fennerix.Localization.Strings.ErroAoAbrirAtabela_ + "'Geral'";
                rscmdGeral.Open("SELECT * FROM geral WHERE codigo = " + Convert.ToInt32(pStrCodigo));
                oErro.Acao = $"Addin register for the scale {pStrCodigo}";

                if (rscmdGeral.RecordCount == 0)
                {
                    rscmdGeral.AddNew();
                    rscmdGeral.SetFields("codigo", pStrCodigo);
                    rscmdGeral.Update();
                }

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -1";
                RtsEnabled = rscmdGeral.GetBoolean("RtsEnabled", false);
                pBtePortaDisplay = rscmdGeral.GetInt("PortaDisplay", 1);
                pBlnAtivarDisplay = rscmdGeral.GetBoolean("AtivarDisplay", false);
                pBlnMemTaraZero = rscmdGeral.GetBoolean("MemTaraZero", false);
                pDblEstabF = rscmdGeral.GetDouble("EstabF", 1);
                pDblEstabT = rscmdGeral.GetDouble("EstabT", 1);
                pDblAutoZeroF = rscmdGeral.GetDouble("AutoZeroF", 0.25);
                pDblAutoZeroT = rscmdGeral.GetDouble("AutoZeroT", 1);
                pBteZeroInicial = rscmdGeral.GetInt("ZeroInicial", 2);
                pBteFiltro = rscmdGeral.GetInt("Filtro", 6);
                zeroManualF = rscmdGeral.GetDouble("zeromanualf", 4);

                pModoAnimal = (ModoPesagemDeAnimais)rscmdGeral.GetInt("ModoAnimal", 0);
                pDblAnimalPP = rscmdGeral.GetInt("AnimalPP", 10);
                pDblAnimalTempoColeta = rscmdGeral.GetInt("AnimalTempoColeta", 10);

                // Values outside 0 to 10 become 0.
                int scpec = rscmdGeral.GetInt("FiltroDigi", 0);
                if (scpec > 10 || scpec < 0) scpec = 0;
                this.pIntFiltroDigi = scpec;
                this.pIntFiltroDigi2 = rscmdGeral.GetInt("FiltroDigi2", 0);
                pBlnTaraZeroInstab = rscmdGeral.GetBoolean("TaraZeroInstab", false);
                pBlnTaraSucessiva = rscmdGeral.GetBoolean("TaraSucessiva", true);

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -2";
                pStrId = rscmdGeral.GetString("id", "PDCC");

                portaBal = rscmdGeral.GetString("porta", "1");
                tipoComunicacaoBal = TipoComunicacao.serial;
                // An absent tipo_comunicacao_bal (read as -1) means the older format, where porta
                // holds either a COM number or "ip:port".
                int tipoComunicacao = rscmdGeral.GetInt("tipo_comunicacao_bal", -1);
                if (tipoComunicacao >= 0)
                {
                    tipoComunicacaoBal = (TipoComunicacao)tipoComunicacao;
                    ipBal = rscmdGeral.GetString("ip_bal", "192.168.0.1");
                    portaTcpBal = rscmdGeral.GetInt("porta_tcp_bal", 5000);
                }
                else
                {
                    try
                    {
                        Convert.ToInt32(portaBal);
                    }
                    catch (Exception)
                    {
                        string[] spManual = portaBal.Split(new char[] { ':' });
                        try
                        {
                            ipBal = IPAddress.Parse(spManual[0]).ToString();
                            portaTcpBal = Convert.ToInt32(spManual[1]);
                            tipoComunicacaoBal = TipoComunicacao.ethernet;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -3";

                pesoSpan = rscmdGeral.GetInt("PesoSpan", 10000);
                pDblPesoSpanCell = rscmdGeral.GetDouble("PesoSpanCell", 10000d);
                pBlnPorSecao = rscmdGeral.GetBoolean("PorSecao", true);


                // Para apagar peso ao abrir balança
                pIntTaraR = 0;
                pLngZeroManual = 0;
                pDblTaraRedonda = 0;

                oErro.Acao = Fennerix.Localization.Strings.ErroLendoDadosDaTabela_ + "'Geral' -4";

                rscmdGeral.Close();
            }
            catch (Exception e)
            {
                oErro.Exibir(e);
            }

            // The notification helper is created after the options are read and receives this
            // instance.
            oAuxiliarDeNotificacao = new AuxiliarDeNotificacao(this);

            try
            {
                oErro.Acao = "Starting rscmdHistorico";
                rscmdHistorico = new Dao.HistoricoDao(cnnSettings, clsBanco.ConnectionManager.TiposDeBanco.SQLite, pStrTitulo);
                oErro.Acao = "Getting alert status";
                // Loads the stored alert status for this scale code; InicializarVariaveis keeps
                // its CelQtde in step on later calls.
                pStausDeAlerta = rscmdHistorico.statusDeAlerta(pStrCodigo);
            }
            catch (Exception e)
            {
                oErro.Exibir(e);
            }
        }

        /// <summary>
        /// Drift as an integer percent of CountsMax: count 60000, reference 50000, CountsMax 100000
        /// gives 100 × 10000 / 100000 = 10. Integer division truncates, so 999 counts above the
        /// reference give 0. CountsMax 0 gives 0, and negative drift is clamped to 0.
        /// </summary>
        internal double calcularDeriva(int celIndex)
        {
            int deriva = 0;
            int i = celIndex;
            if (CountsMax > 0)
            {
                deriva = 100 * (pIntCount[i] - this.pIntRefCell[i]) / CountsMax;
            }

            deriva = normalizarDeriva(deriva);

            return deriva;
        }

        private int normalizarDeriva(int deriva)
        {
            // Garantir que estará retornando número inteiro positivo, pois a propriedade que recebe este valor é uint
            if (deriva < 0)
            {
                return 0;
            }

            return deriva;
        }

        /// <summary>
        /// Same calculation with every input passed in, for values not held in this object's
        /// arrays.
        /// </summary>
        internal double calcularDeriva(int count, int referencia, int countsMax)
        {
            int deriva = 0;
            if (countsMax > 0)
            {
                deriva = 100 * (count - referencia) / countsMax;
            }

            deriva = normalizarDeriva(deriva);

            return deriva;
        }

        /// <summary>
        /// Remaining health is 100 minus drift as a percent of pDblDerivacaoMaxima, clamped to
        /// 0..100. Drift 5 with a maximum of 10 gives 50; drift 12 gives -20, which becomes 0.
        /// </summary>
        internal double calcularSaude(double deriva)
        {
            double percentualDeviva = 100 * deriva / pDblDerivacaoMaxima;

            int saude = 100 - (int)percentualDeviva;
            if (saude > 100)
                saude = 100;
            else if (saude < 0)
                saude = 0;
            return saude;

        }

        /// <summary>
        /// Fills each cell's event with time, address, weight, drift, health and span factors, then
        /// wraps them in one batch. The batch is queued for RegistrarEventos unless it is a
        /// keep-alive. eventos must hold at least celQtde entries. Any exception returns false and
        /// nothing is queued.
        /// </summary>
        internal bool AdicionarCounts(Modelo.Evento[] eventos)
        {
            Fncbase.ExibeErro erro = new Fncbase.ExibeErro(this.pStrTitulo);
            DateTime agora = DateTime.Now;
            // Any event pushes the next heartbeat back a full period.
            proximoKeepAlive();
            try
            {
                Fennerix.Constantes.TipoEvento tipoEvento = Fennerix.Constantes.TipoEvento.LogDiario;
                var eventosParaLote = new List<Modelo.Evento>();
                double? brutoMaximo = null;
                int ciclosDoDia = 0;
                for (int i = 0; i < celQtde; i++)
                {
                    var evento = eventos[i];
                    double deriva = calcularDeriva(i);
                    double saude = this.calcularSaude(deriva);

                    // The batch type is the last cell type that is not Nenhum; an "alerta"
                    // classification also sets notificouFalha. Cycle logs carry BrutoMax and the
                    // daily cycle count, daily logs only the count.
                    if (evento.TipoEvento !=  Fennerix.Constantes.TipoEvento.Nenhum)
                        tipoEvento = evento.TipoEvento;
                    if (evento.Classificacao == "alerta") 
                    { 
                        tipoEvento =  evento.TipoEvento;
                        notificouFalha = true;
                    }
                    if (evento.TipoEvento == Fennerix.Constantes.TipoEvento.LogDeCiclo)
                    {
                        brutoMaximo = evento.BrutoMax;
                        ciclosDoDia = (int)evento.CiclosDoDia;
                    }
                    else if (evento.TipoEvento == Fennerix.Constantes.TipoEvento.LogDiario)
                    {
                        ciclosDoDia = (int)evento.CiclosDoDia;
                    }
                    erro.Acao = "Preparing event data";
                    evento.Data = agora;
                    evento.Adr = i + 1;
                    evento.Codigo = Convert.ToInt32(this.pStrCodigo);
                    // Weight is count × cell factor × section factor × span, rounded and then
                    // scaled by the decimals. Count 20000, factors 1, 1 and 0.5, and 2 decimals
                    // give 10000 × 0.01 = 100.00.
                    evento.Peso = Math.Round((double)evento.Count * pDblSpanCellK[i] * pDblSpanSecaoK[Convert.ToInt32(Math.Floor((double)i / 2))] * pDblSpank, 0) * Math.Pow(10, -casasDecimais);
                    evento.Deriva = deriva;
                    evento.VidaUtil = saude;
                    evento.Referencia = pIntRefCell[i];
                    evento.CountsMax = CountsMax;
                    evento.SpanGeral = pDblSpank;
                    evento.SpanCell = pDblSpanCellK[i];
                    evento.SpanSecao = pDblSpanSecaoK[Convert.ToInt32(Math.Floor((double)i / 2))];
                    evento.BalancaLigadaEm = TimeZoneInfo.ConvertTimeToUtc(this.balLigadaEm);

                    erro.Acao = "Enqueuing event" + evento.Adr.ToString();
                    eventosParaLote.Add(evento);
                }

                var eventoBal = new Modelo.EventoBal()
                {
                    WeighnetId = this.weighnetIdSb,
                    BalancaLigadaEm = TimeZoneInfo.ConvertTimeToUtc(this.balLigadaEm),
                    CelLogs = eventosParaLote,
                    OcorridoEm = TimeZoneInfo.ConvertTimeToUtc(agora),
                    CriadoEm = TimeZoneInfo.ConvertTimeToUtc(agora),
                    EnviadoEm = TimeZoneInfo.ConvertTimeToUtc(agora),
                    CiclosDoDia = ciclosDoDia,
                    TipoEvento = tipoEvento,
                    EstatacaDeTrabalho = this.tokenRepo?.SoftkeyToken?.EstacaoDeTrabalho,
                    SpanGeral = pDblSpank,
                    BrutoMax = brutoMaximo,
                    Versao = new Modelo.Versao()
                    {
                        Fennerix = this.versaoFennerix,
                        SealingBox = new Modelo.VersaoSealingBox()
                        {
                            Tipo = this.versaoSb,
                            Firmware = this.firmwareSb,
                        },
                        Digitalizador = this.firmwareClm8,
                    }
                };
                // Keep-alive batches are built but not queued, so they reach neither the upload
                // nor the history.
                if(!(eventoBal.TipoEvento == Fennerix.Constantes.TipoEvento.KeepAlive))
                {
                    lock (filaDeEventosBal)
                    {
                        filaDeEventosBal.Enqueue(eventoBal);
                    }

                    // Restarts the drain timer, which stopped itself when the queue last emptied.
                    if (!tmrEvento.Enabled)
                    {
                        tmrEvento.Start();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs a cycle only when the previous call was at least five seconds earlier, since every
        /// call moves the window. Calls at t = 0, 3 and 7 s: t = 0 logs (if allowed), t = 3 is
        /// skipped and moves the window to 8, and t = 7 is skipped and moves it to 12. brutoMax is
        /// reset only after a logged cycle.
        /// </summary>
        internal void SalvarCiclos(Modelo.Evento[] eventosC)
        {
            if (DateTime.Now > this.podeIncrementarCiclosEm)
            {
                for (int i = 0; i < eventosC.Length; ++i)
                {
                    eventosC[i].CiclosDoDia = 1;
                    eventosC[i].TipoEvento =  Fennerix.Constantes.TipoEvento.LogDeCiclo;
                    eventosC[i].Classificacao = "log_de_ciclo";
                    eventosC[i].BrutoMax = brutoMax;
                }

                AdicionarCounts(eventosC);
                brutoMax = 0;
            }
            //DELAY ENTRE CICLOS, minimo de 5 segundos
            this.podeIncrementarCiclosEm = DateTime.Now.AddSeconds(5);
        }


        /// <summary>
        /// The flag is raised before the thread starts and lowered if Start throws; otherwise
        /// RegistrarEventos lowers it when its drain task ends.
        /// </summary>
        internal void IniciarRegistro()
        {
            IsRegistrandoEventos = true;
            Thread registraThread = new Thread(new ThreadStart(RegistrarEventos));
            try
            {
                registraThread.Start();
            }
            catch (Exception)
            {
                IsRegistrandoEventos = false;
            }
        }
        /// <summary>
        /// Starts a drain only when the queue has items and no drain or keep-alive holds the flag;
        /// stops itself when the queue is empty.
        /// </summary>
        private void TmrEvento_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (filaDeEventosBal.Count > 0)
            {
                if (!IsRegistrandoEventos)
                {
                    IsRegistrandoEventos = true;
                    if (Fncbase.Ambiente.IsDebug) Debug.WriteLine($"{DateTime.Now} - Registrar eventos");
                    IniciarRegistro();
                }
            }
            else
            {
                tmrEvento.Stop();
            }
        }

        /// <summary>
        /// Runs the sync on a pool task only when SoftkeyToken.La is true. It skips while an upload
        /// holds the flag or there is no repository, and renews the token when Ha is not true.
        /// Otherwise it checks connectivity and syncs history, then starts the keep-alive timer if
        /// it is idle.
        /// </summary>
        private void tmrSincronizar_Elapsed(object sender, ElapsedEventArgs e)
        {
            Task.Run(async () =>
            {
                Boolean syncSucesso = false;
                if (this.tokenRepo?.SoftkeyToken?.La == true)
                {
                    if (IsRegistrandoEventos)
                    {
                        if (Fncbase.Ambiente.IsDebug) Debug.WriteLine("Rodandoo");
                    }
                    else if (Constantes.V.weighnet == null)
                    {
                        if (Fncbase.Ambiente.IsDebug) Debug.WriteLine("Noo weighnet");
                    }
                    else if (this.tokenRepo?.SoftkeyToken?.Ha != true)
                    {
                        if (Fncbase.Ambiente.IsDebug) Debug.WriteLine("Renovandoo");
                        await Constantes.V.weighnet.RenovarToken(this, this.tokenRepo?.SoftkeyToken);
                    }
                    else
                    {
                        Boolean internetExiste = await checarConexaoAsync();
                        if (internetExiste)
                        {
                            syncSucesso = await this.rscmdHistorico.SincronizarDadosAsync(this);
                            if (!this.tmrKeepAlive.Enabled)
                            {
                                this.tmrKeepAlive.Start();
                            }
                        }
                    }
                }
                // Every path that did not sync restarts this one-shot timer, so retries continue
                // every ten seconds until a sync succeeds.
                if (!syncSucesso)
                {
                    this.tmrSincronizar.Start();
                }
            });
        }
        /// <summary>
        /// Acts once per keep-alive period. It sets analisarZero on every period, even without a
        /// repository or with LaC not true. It skips the send while another upload holds the flag,
        /// without scheduling a retry, and otherwise sends a heartbeat directly to the repository,
        /// bypassing the queue and the history.
        /// </summary>
        private void tmrKeepAlive_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DateTime.Now < proximoKeepAliveEm)
                return;
            proximoKeepAlive();
            if (Fncbase.Ambiente.IsDebug) Debug.WriteLine($"{DateTime.Now} - KeepAlive" );
            this.analisarZero = true; // gerar flag dizendo que precisa analisar zero
            if (Constantes.V.weighnet == null || this.tokenRepo?.SoftkeyToken?.LaC != true)
                return;
            if (IsRegistrandoEventos)
            {
                // Acumulando tempo até rodar
                if (Fncbase.Ambiente.IsDebug) Debug.WriteLine($"{DateTime.Now} - Pulando KeepAlive" );
                return;
            }
            // The flag is claimed before the task starts, so that the next one-second tick or a
            // queue drain cannot start a second upload.
            IsRegistrandoEventos = true;
            if (Fncbase.Ambiente.IsDebug) Debug.WriteLine($"{DateTime.Now} - Running KeepAlive");
            Task.Run(async () =>
            {
                Modelo.EventoBal eventoBal = new Modelo.EventoBal()
                {
                    WeighnetId = this.weighnetIdSb,
                    BalancaLigadaEm = TimeZoneInfo.ConvertTimeToUtc(this.balLigadaEm),
                    OcorridoEm = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now),
                    CriadoEm = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now),
                    TipoEvento = Fennerix.Constantes.TipoEvento.KeepAlive,
                    EstatacaDeTrabalho = this.tokenRepo.SoftkeyToken.EstacaoDeTrabalho,
                    Versao = new Modelo.Versao()
                    {
                        Fennerix = this.versaoFennerix,
                        SealingBox =  new Modelo.VersaoSealingBox()
                        {
                            Tipo = this.versaoSb,
                            Firmware = this.firmwareSb,
                        },
                        Digitalizador = this.firmwareClm8,
                    }
                };

                await Constantes.V.weighnet?.SavarEventosBalAsync(eventoBal); // Se der timeout não sincroniza, demora pouco, tratado
                IsRegistrandoEventos = false;
            });
        }

        /// <summary>
        /// Pings a public host with a 3000 ms timeout on a pool thread. Any exception or
        /// unsuccessful reply yields false.
        /// </summary>
        private Task<Boolean> checarConexaoAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    using (Ping myPing = new Ping())
                    {
                        PingReply reply = myPing.Send("www.google.com", 3000);
                        if (reply != null && reply.Status == IPStatus.Success)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return false;
            });
        }
        /// <summary>
        /// Drains the shared queue on a pool task. Each batch is uploaded when online; when offline
        /// or when the upload failed, the sync timer is started unless it is already running. Every
        /// batch that is not a keep-alive is then written to local history with a flag telling
        /// whether the upload succeeded. An exception ends the drain and is written to a RegLog
        /// file under the program-data folder; the shared flag is lowered in every case.
        /// </summary>
        internal void RegistrarEventos()
        {
            Task.Run(async () =>
            {
                Fncbase.ExibeErro erro = new Fncbase.ExibeErro(this.pStrTitulo);
                try
                {

                    // Evaluated once per drain, so a repository or token that appears mid-drain is
                    // used only from the next drain on.
                    Boolean internetExiste = Constantes.V.weighnet != null && tokenRepo?.SoftkeyToken?.LaC == true;
                    while (filaDeEventosBal.Count > 0)
                    {
                        Modelo.EventoBal eventoBal;
                        lock (filaDeEventosBal)
                        {
                            // The count is checked again under the lock, since another drain could
                            // have emptied the queue after the loop test.
                            eventoBal = filaDeEventosBal.Count > 0 ? filaDeEventosBal.Dequeue() : null;
                        }
                        if (eventoBal == null)
                            break;
                        erro.Acao = "Sincronizando";

                        Boolean eventoSalvoNaWeighnet = false;
                        if (internetExiste)
                        {
                            eventoSalvoNaWeighnet = await Constantes.V.weighnet?.SavarEventosBalAsync(eventoBal); // Se der timeout não sincroniza, demora pouco, tratado
                        }
                        Boolean registrarNoHistorico = eventoBal.TipoEvento != Fennerix.Constantes.TipoEvento.KeepAlive;
                        if (!eventoSalvoNaWeighnet && internetExiste && registrarNoHistorico)
                        {
                            if (!this.tmrSincronizar.Enabled) // Se tiver rodando a sincronizacao ele vai sincronizar o que teria que ser salvo agora da mesma forma. Evitar dois pontos de concorrencia.
                            {
                                this.tmrSincronizar.Start();
                            }
                        }
                        else if (!internetExiste)
                        {
                            if (!this.tmrSincronizar.Enabled) // Se tiver rodando a sincronizacao ele vai sincronizar o que teria que ser salvo agora da mesma forma. Evitar dois pontos de concorrencia.
                            {
                                this.tmrSincronizar.Start();
                            }
                        }

                        if (registrarNoHistorico)
                        {
                            erro.Acao = "Registering event";
                            foreach (var evento in eventoBal.CelLogs)
                            {
                                // The per-cell events are stored even when the upload succeeded;
                                // the flag records that case.
                                rscmdHistorico.RegistrarEvento(evento, eventoSalvoNaWeighnet);
                            }
                        }
                        eventoBal = null;
                    }
                }
                catch (Exception e)
                {
                    erro.SalvaErro(e, this.pStrPastaProgramData + "RegLog"); //Salva log próprio para monitorar possiveis erros sem a necessidade de material na fabrica
                }
                // Lowered after the try/catch, so an exception still releases the drain for the
                // next timer tick.
                IsRegistrandoEventos = false;
            });
        }

        internal void ExportarDadosNaNuvem()
        {
        }

        /// <summary>
        /// Remainder that takes the sign of the dividend: FncMod(-7, 3) is 7 - 3 × 2 = 1 with sign
        /// -1, so -1.
        /// </summary>
        internal double FncMod(double dividend, double divisor)
        {
            return (Math.Abs(dividend) - Math.Abs(divisor) * Math.Floor(Math.Abs(dividend) / Math.Abs(divisor))) * Math.Sign(dividend);
        }

        /// <summary>
        /// Rounds to the nearest multiple of aDblRounder, with exact halves going toward zero. With
        /// rounder 10: 1234 → 1230, 1236 → 1240, 1235 → 1230 and -1236 → -1240.
        /// </summary>
        internal double FncRoundFx(double aDblNumero, double aDblRounder)
        {
            double pDblSobra = FncMod(aDblNumero, aDblRounder);
            aDblNumero = aDblNumero - pDblSobra;
            if (Math.Abs(pDblSobra) > aDblRounder / 2)
            {
                if (pDblSobra < 0)
                {
                    aDblNumero = aDblNumero - aDblRounder;
                }
                else
                {
                    aDblNumero = aDblNumero + aDblRounder;
                }
            }
            return aDblNumero;
        }

        /// <summary>
        /// Shows the message and always returns false, so a caller can return its result directly
        /// as a failure.
        /// </summary>
        internal bool ExibeErro(string Acao, string aStrMsg)
        {
            MessageBox.Show(Acao + "\n" + aStrMsg);
            return false;
        }

        /// <summary>
        /// Fixes the text to the given width, cutting on the right or padding with spaces on the
        /// left: ("42", 5) gives "   42" and ("123456", 4) gives "1234".
        /// </summary>
        internal string FormatS(string aStrExpressao, short aIntTamanho)
        {
            string pStrS = aStrExpressao;
            if (pStrS.Length > aIntTamanho)
            {
                pStrS = pStrS.Substring(0, aIntTamanho);
            }
            else if (pStrS.Length < aIntTamanho)
            {
                pStrS = new string(' ', aIntTamanho - pStrS.Length) + pStrS;
            }
            return pStrS;
        }
        /// <summary>
        /// Strips a leading pStrSenha from the input and, when it is present, sets
        /// pStrSenhaCalibracao to pStrSenha. It then accepts the code for the current time or for
        /// one hour before or after. The code depends only on the date, so the ±1 hour checks
        /// matter near midnight: at 23:30 the next day's code is also accepted.
        /// </summary>
        internal bool IsSenhaProvisoria(string aStrSenha)
        {
            if (aStrSenha.StartsWith(pStrSenha))
            {
                aStrSenha = aStrSenha.Replace(pStrSenha, "");
                this.pStrSenhaCalibracao = pStrSenha;
            }
            if (aStrSenha == Fu_WTSenhaNorverio(DateTime.Now))
            {
                return true;
            }
            if (aStrSenha == Fu_WTSenhaNorverio(DateTime.Now.AddHours(1)))
            {
                return true;
            }
            if (aStrSenha == Fu_WTSenhaNorverio(DateTime.Now.AddHours(-1)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a six-character code from the date: year, month and day are written in bases 9, 8
        /// and 7, read back as decimal numbers, offset and multiplied. The first six digits of the
        /// product are then reordered.
        /// </summary>
        private string Fu_WTSenhaNorverio(DateTime oDate)
        {
            int intAno = Convert.ToInt32(Fu_BaseN(oDate.Year, 9.0)) + 18;
            int intMes = Convert.ToInt32(Fu_BaseN(oDate.Month, 8.0)) + 17;
            int intDia = Convert.ToInt32(Fu_BaseN(oDate.Day, 7.0)) + 16;
            string strSenha = (intAno * intMes * intDia).ToString();
            strSenha = strSenha.Substring(0, 6);
            return strSenha[4].ToString() + strSenha[0].ToString() + strSenha[2].ToString() + strSenha[5].ToString() + strSenha[3].ToString() + strSenha[1].ToString();
        }
        /// <summary>
        /// Converts a non-negative whole number to base Base by repeated remainder, prepending each
        /// digit: Fu_BaseN(10, 3) gives "101". Digit values 10 to 15 would become A to F.
        /// </summary>
        private string Fu_BaseN(double NumDec, double Base)
        {
            string strReturn = "";
            double dblTemp = NumDec;
            do
            {
                string strTemp = Convert.ToString(dblTemp % Base);
                if (strTemp == Convert.ToString(10))
                {
                    strTemp = "A";
                }
                else if (strTemp == Convert.ToString(11))
                {
                    strTemp = "B";
                }
                else if (strTemp == Convert.ToString(12))
                {
                    strTemp = "C";
                }
                else if (strTemp == Convert.ToString(13))
                {
                    strTemp = "D";
                }
                else if (strTemp == Convert.ToString(14))
                {
                    strTemp = "E";
                }
                else if (strTemp == Convert.ToString(15))
                {
                    strTemp = "F";
                }
                strReturn = strTemp + strReturn;
                dblTemp = Math.Floor(dblTemp / Base);
            }
            while (!(dblTemp == 0.0));
            return strReturn.Trim(' ');
        }
        /// <summary>
        /// Falls back to the first item when setting the text throws.
        /// </summary>
        internal void SetarCombo(ComboBox comboBox, string valor)
        {
            try
            {
                comboBox.Text = valor;
            }
            catch
            {
                comboBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Falls back to the first item when the index is rejected.
        /// </summary>
        internal void SetarCombo(ComboBox comboBox, int selectedIndex)
        {
            try
            {
                comboBox.SelectedIndex = selectedIndex;
            }
            catch
            {
                comboBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Converts the drift percentages into counts: reference 50000 with CountsMax 100000 and a
        /// maximum of 10 gives a per-cell limit of 60000. The instantaneous limit is a single
        /// value, 5000 for the default 5%.
        /// </summary>
        internal void AtualizaDerivaMaxCell()
        {
            for (int i = 0; i < celQtde; i++)
                pIntDerivaMaxCell[i] = Convert.ToInt32(pIntRefCell[i] + (CountsMax) * pDblDerivacaoMaxima / 100);

            pIntDerivaInstCell = Convert.ToInt32((CountsMax) * pDblDerivacaoInstantania / 100);
        }

        /// <summary>
        /// With Conditional("DEBUG") the compiler drops every call to these two methods from builds
        /// that do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerificaDebug()
        {
            isDebug = true;
        }

        [Conditional("DEBUG")]
        internal void Print(string msg)
        {
        }

        /// <summary>
        /// Creates the driver for the selected AD once and keeps it across later calls; other AD
        /// types need no object here.
        /// </summary>
        internal void InicializarAd()
        {
            switch (tipoAd)
            {
                case TipoAD.SDS:
                    if (sds == null)
                    {
                        sds = new Helper.KeliSdsHelper();
                    }
                    break;
                case TipoAD.MPRP_D:
                    if (aien == null)
                    {
                        aien = new Modbus.ModbusAien();
                    }
                    break;
                case TipoAD.CLM8:
                    if (clm8 == null)
                    {
                        clm8 = new Modbus.ModbusClm8();
                        // The CLM8 branch replaces the shared static division and unit tables, so
                        // every scale in the process sees the CLM8 list.
                        Constantes.DivisaoUnidade.divisoes = new Modelo.Divisao[]
                        {
                            new Modelo.Divisao() { Incremento = 100, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 50, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 20, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 10, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 5, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 2, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 1, CasasDecimais = 0 },
                            new Modelo.Divisao() { Incremento = 5, CasasDecimais = 1 },
                            new Modelo.Divisao() { Incremento = 2, CasasDecimais = 1 },
                            new Modelo.Divisao() { Incremento = 1, CasasDecimais = 1 },
                            new Modelo.Divisao() { Incremento = 5, CasasDecimais = 2 },
                            new Modelo.Divisao() { Incremento = 2, CasasDecimais = 2 },
                            new Modelo.Divisao() { Incremento = 1, CasasDecimais = 2 },
                            new Modelo.Divisao() { Incremento = 5, CasasDecimais = 3 },
                            new Modelo.Divisao() { Incremento = 2, CasasDecimais = 3 },
                            new Modelo.Divisao() { Incremento = 1, CasasDecimais = 3 },
                            new Modelo.Divisao() { Incremento = 5, CasasDecimais = 4 },
                            new Modelo.Divisao() { Incremento = 2, CasasDecimais = 4 },
                            new Modelo.Divisao() { Incremento = 1, CasasDecimais = 4 },
                        };
                        Constantes.DivisaoUnidade.unidades = new string[] { "kg", "g", "t", "lb", "N", "l", "bar", "atm", "Pçs", "n/m", "kg/m", "other" };
                        clm8.Comandos = new List<Modelo.Comando>()
                        {
                            new Modelo.Comando() { Cmdr = 6502 },
                            new Modelo.Comando() { Cmdr = 6512 },
                            new Modelo.Comando() { Cmdr = 6576 },
                            new Modelo.Comando() { Cmdr = 6580 },
                            new Modelo.Comando() { Cmdr = 6582 },
                            new Modelo.Comando() { Cmdr = 6520 },
                            new Modelo.Comando() { Cmdr = 6542 },
                            new Modelo.Comando() { Cmdr = 6532 },
                            new Modelo.Comando() { Cmdr = 6522 },
                            new Modelo.Comando() { Cmdr = 6530 },
                        };
                        // The driver starts in weight-reading mode with the first read command
                        // already built.
                        clm8.tipoAcao = Modbus.TipoAcao.lerPeso;
                        clm8.Cmd = clm8.LerPeso();
                        clm8.passoLeituraPeso = Constantes.PassoLeituraPeso.lerPeso;
                    }
                    break;
            }
        }

        /// <summary>
        /// Integer weight to display value: 12345 with 2 decimals gives 123.45.
        /// </summary>
        internal double ValorComCasasDecimais(int valor)
        {
            return valor * Math.Pow(10, -casasDecimais);
        }

        internal string ValorComCasasFormatado(int valor)
        {
            return (valor * Math.Pow(10, -casasDecimais)).ToString(pStrMasc);
        }

        /// <summary>
        /// Display value to integer weight. The cast truncates, so a product that lands just under
        /// a whole number in floating point drops one unit.
        /// </summary>
        internal int ValorSemCasasDecimais(double valor)
        {
            return (int)(valor * Math.Pow(10, casasDecimais));
        }

        /// <summary>
        /// Stores the hash on this scale and, when a token exists, the same value as its
        /// HashSbReal.
        /// </summary>
        internal void atualizarHashSb(Modelo.DadosHash dadosHash)
        {
            hashSb = dadosHash.CalcularHash();
            if (tokenRepo?.SoftkeyToken != null)
            {
                tokenRepo.SoftkeyToken.HashSbReal = dadosHash.CalcularHash();
            }
        }

        /// <summary>
        /// True when any cell has a nonzero reference; false when all cells are at 0 or celQtde is
        /// 0.
        /// </summary>
        internal bool ReferenciasOk()
        {
            for (int i = 0; i < celQtde; i++)
            {
                if (pIntRefCell[i] != 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #region Métodos CLM8
        /// <summary>
        /// Queues the capacity-related settings for the CLM8, using AdicionarSeAlterado to keep
        /// each setting's value. The manual zero window is capacity × percent / 100, rounded to the
        /// increment: 100000 × 4 / 100 = 4000. PodeExecutar is set once all settings are queued.
        /// </summary>
        internal void SalvarCapacidadeNoClm8()
        {
            int zeroManual = (int)((capacidade * zeroManualF) / 100d);
            zeroManual = (int)FncRoundFx(zeroManual, incremento);
            // Rescales the current initial zero to the new capacity before Mass is replaced below:
            // 2000 of a 50000 mass becomes 4000 of 100000. Computing it after the Mass update
            // would use the new mass.
            int zeroInicial = (int)((clm8.Settings.ZeroInicial * capacidade) / (double)clm8.Settings.Mass);
            zeroInicial = (int)FncRoundFx(zeroInicial, incremento);
            int codDiv = Constantes.DivisaoUnidade.GetCodDivisao(new Modelo.Divisao() { CasasDecimais = casasDecimais, Incremento = incremento });
            clm8.Settings.DivisParaSalvar = codDiv;


            clm8.Settings.Fsteo = clm8.AdicionarSeAlterado(clm8.Settings.Fsteo, Modbus.ModbusClm8.FSTEO_PADRAO, 6501, "Theoretical FULL Scale", ""); // FSTEO
            clm8.Settings.Mass = clm8.AdicionarSeAlterado(clm8.Settings.Mass, capacidade, 6511, "Capacidade", "");
            clm8.Settings.Divis = clm8.AdicionarSeAlterado(clm8.Settings.Divis, codDiv, 6505, "Divisão", "");
            clm8.Settings.ZeroManual = clm8.AdicionarSeAlterado(clm8.Settings.ZeroManual, zeroManual, 6529, "Zero manual", ""); // ZMC
            clm8.Settings.ZeroInicial = clm8.AdicionarSeAlterado(clm8.Settings.ZeroInicial, zeroInicial, 6521, "Zero inicial", ""); // ZMO

            int acr = clm8.CacularAcr(celQtde);
            // The cell-count setting is queued with -1 as its previous value and its return value
            // is not stored.
            clm8.AdicionarSeAlterado(-1, acr, 6575, "Quantidade de células", "");
            clm8.PodeExecutar = true;
        }
        #endregion

        /// <summary>
        /// Replaces all filters with fresh ones, one per cell, dropping any filter history.
        /// </summary>
        internal void redimensionarFiltros(int celQtde)
        {
            this.filtro = new Auxiliar.FiltroDigital[celQtde];
            for (int i = 0; i < celQtde; i++)
            {
                this.filtro[i] = new Auxiliar.FiltroDigital();
            }
        }

        /// <summary>
        /// Must run in this order after a sealing-box read. The serial settings need tipoAd and
        /// SerialSettings from the sealing box. The variables need celQtde and the span factors.
        /// The drivers need tipoAd. The repository starts last, and its timers are started only
        /// after the variables have created them.
        /// </summary>
        internal void LeituraFinalizada()
        {
            LeituraDaSealingBoxFinalizada?.Invoke();
            redimensionarFiltros(celQtde);
            SetarTipoAd();
            InicializarVariaveis();
            InicializarAd();
            inicializarRepo();
        }

        /// <summary>
        /// Runs on a pool task. It waits until no other scale is reading the machine info and then
        /// claims it. It creates the shared repository once and checks the token. After a random
        /// wait it starts the sync and keep-alive timers.
        /// </summary>
        private void inicializarRepo()
        {
            _ = Task.Run(async () =>
            {
                // Spins until the shared lendoMachineInfo flag is lowered, and only then raises
                // it.
                do
                {

                } while (Constantes.V.lendoMachineInfo);
                Constantes.V.lendoMachineInfo = true;
                Constantes.V.maquina = Repositorio.WeighnetRepo.LerMachineInfo();
                if (Constantes.V.weighnet == null)
                {
                    Constantes.V.weighnet = new Repositorio.WeighnetRepo();
                    await Constantes.V.weighnet.IniciarAsync(true);
                }
                Constantes.V.lendoMachineInfo = false;
                if (this.tokenRepo == null)
                {
                    this.tokenRepo = new Repositorio.TokenRepo(this);
                }
                this.tokenRepo.ConferirToken(); // Ver se precisa criar token, renovar se tiver menos de 2 semanas para acabar, 

                if (this.tokenRepo.SoftkeyToken?.La == true)
                {
                    this.tokenRepo.LerRealTime(null);
                }
                // A random 10 to 120 second pause spreads out the first syncs of scales that start
                // together.
                int tempoDeEspera = new Random().Next(10000, 120000); // Varia entre 10s e 2min
                await Task.Delay(tempoDeEspera); // Tempo de espera evitar conclusão na mesma hora das varias leituras do ad -> Evitar impressão de varios registros ao mesmo tempo
                this.tmrSincronizar.Start();
                this.tmrKeepAlive.Start();
            });

        }
    }
}
