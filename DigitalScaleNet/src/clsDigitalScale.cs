/*
 * Holds the live state of a multi-cell digital scale: calibration constants, tare and zero, serial
 * settings, event records and persisted configuration, shared by the code that reads the scale.
 * Configuration is loaded from the 'geral' table through CarregaConfiguracao, and tare and zero go
 * back through salvarTaraEZero or salvarConfiguracao. GravarSealingBox and IniciarLerSealingBox
 * leave a sealing-box command in pStrCmd with pBlnComand set, where the polling code picks it up.
 * Per-cell event records go into one static queue, which registrarEventos empties into history on
 * the calling thread, on a worker thread or from a one-second timer. A static flag makes sure only
 * one of those drains runs at a time.
 */
using Microsoft.VisualBasic;
using System;
using System.Globalization;

namespace DigitalScaleNet
{
	
	/// <summary>
	/// Scale controller whose public fields are read and written directly by other code. Most
	/// per-cell arrays have 21 slots, but loops only ever touch indices below pIntCelQtde.
	/// </summary>
	public class clsDigitalScale
	{
        /// <summary>
        /// One-second timer that retries draining the event queue while another drain holds the
        /// registering flag. inicializarVariaveis creates it only once.
        /// </summary>
        private System.Timers.Timer tmrEvento;
		
		#region "Variaveis Publicas"
		/// <summary>
		/// Static, so it is shared by every scale instance. It is true while registrarEventos is
		/// draining filaDeEventos, and each drain clears it when it finishes, whether or not it
		/// failed.
		/// </summary>
		public static bool IsRegistrandoEventos = false;
		/// <summary>
		/// Static queue shared by all instances, created by the first inicializarVariaveis call.
		/// Enqueue and Dequeue lock on the queue itself.
		/// </summary>
		public static System.Collections.Generic.Queue<RegistroDeEvento> filaDeEventos;
		public bool isAjustandoCantoManual = false;
		public string pStrDadosSealingBox;
		
		public delegate void RotinaLft();
        public clsDigitalScale.RotinaLft ExecutaRotinaLft;
		
		public delegate void execultaStopSolicitado();
        public clsDigitalScale.execultaStopSolicitado subExecultaStopSolicitado;

        /// <summary>
        /// Bit field decoded by SetaTipoAd: bit 0 is RTS, bit 1 stop bits, bit 2 data bits, bits
        /// 3-4 parity, and the bits from 5 up index the baud-rate table. Zero means the AD type's
        /// defaults are used. It is also written to the sealing box as its last parameter.
        /// </summary>
        public int SerialSettings { get; internal set; }

        /// <summary>
        /// Builds a fresh configuration event for each cell from the current counts and cell-ok
        /// flags, replacing pEventoDeConfiguracao. Only the five event types listed in the switch
        /// are queued and followed by a notification. Any other type just leaves the rebuilt array
        /// in place.
        /// </summary>
        public void registraCalibracao(clsDigitalScale.TipoEvento aTitoEvento)
        {
            pEventoDeConfiguracao = new RegistroDeEvento[pIntCelQtde];
            for (int i = 0; i < pIntCelQtde; i++)
            {
                pEventoDeConfiguracao[i] = new RegistroDeEvento();
                pEventoDeConfiguracao[i].TipoEvento = aTitoEvento;
                pEventoDeConfiguracao[i].Count = pIntCount[i];
                pEventoDeConfiguracao[i].CellOk = pBlnCelOk[i];
                pEventoDeConfiguracao[i].manterAlerta = false;
            }
            switch (aTitoEvento)
            {
                case TipoEvento.EnderecamentoCelulas:
                case TipoEvento.ConfiguracaoGeral:
                case TipoEvento.CadastroIndicadores:
                case TipoEvento.ConfiguracaoUsuario:
                case TipoEvento.NaoRetornoAZero:
                    // The notification goes out only when every event was enqueued without an
                    // exception.
                    if (adicionarCounts(pEventoDeConfiguracao))
                    {
                        oAuxiliarDeNotificacao.enviarNotificacaoSemCounts(pEventoDeConfiguracao,pStrArquivoPrintScreen);
                    }
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Each member has an explicit integer value, so reordering or inserting members does not
		/// renumber the existing ones.
		/// </summary>
		public enum TipoEvento: int
		{
			#region "Eventos de calibracao"
            Nenhum = 0,
            CalibracaoZero = 1,
            CalibracaoSpan = 2,
            CalibracaoSecao = 3,
            CalibracaoCelulas = 4,
            #endregion
            ConfiguracaoBalanca = 5,
            ConfiguracaoGeral = 6,
            EnderecamentoCelulas = 7,
            IdentificacaoBalanca = 8,
            ImportacaoDadosCalibracao = 9,
            #region "Eventos de sobrecarga"
            SobreCargaGeral = 10,
            SobreCargaSecao = 11,
            SobreCargaCelula = 12,
            #endregion
            VidaUtilDaCel = 13,
            DerivacaoInstantanea = 14,
            RegistroDiario = 15,
            ConfigEnvioAlerta = 16,
            FalhaCell = 17,
            FalhaSealingBox = 18,
            ConfiguracaoUsuario = 19,
            CadastroIndicadores = 20,
            ReferenciaDeMonitoramento = 21,
            NaoRetornoAZero = 22,
            ParemetrosDeFabrica = 23,
            iQube2PowerSupply = 24,
            iQube2MsConnect = 25,
            iQube2Excitation = 26,
            iQube2CellConnect = 27,

        }
        /// <summary>
        /// Encrypts with Simple3Des keyed by the constant pStrSenha, so decriptar on any instance
        /// reverses it.
        /// </summary>
        public string encriptar(string aStrTexto)
		{
			return new Simple3Des(pStrSenha).EncryptData(aStrTexto);
		}
		
		public string decriptar(string aStrTexto)
		{
			return new Simple3Des(pStrSenha).DecryptData(aStrTexto);
		}
		
		/// <summary>
		/// Falls back to aStrPadrao whenever decryption throws, so corrupt or unencrypted input
		/// yields the default instead of an exception.
		/// </summary>
		public string decriptar(string aStrTexto,string aStrPadrao)
		{
			string s;
			try {
				s = decriptar(aStrTexto);
			} catch (Exception) {
				s = aStrPadrao;
			}
			return s;
		}
		
        /// <summary>
        /// Picks the parameter slot holding the checksum for a given layout version. Versions below
        /// 5 use SB_CHECKSUM_4 (slot 31), and 5 and above use SB_CHECKSUM_5 (slot 35).
        /// GravarSealingBox writes version 6.
        /// </summary>
        public int getIndiceDoChecksum(int parameterVersion)
        {
            if (parameterVersion < 5) return ((int)clsDigitalScale.SealingBoxParamV3.SB_CHECKSUM_4);
            return (int)SealingBoxParamV3.SB_CHECKSUM_5;
        }
		
		/// <summary>
		/// Working state for sealing-box reads and writes. Its arrays are null until Initialize is
		/// called, because it is a struct with no constructor.
		/// </summary>
		public struct SealingBox
		{
			public string[] Cmd;
			public short CmdCount;
			public bool Lendo;
			public bool Gravando;
			public int CmdIndex;
			public int CelIndex;
			public int SzrIndex;
			public short[] CmdTam;
			public short Adr;
			public string[] Parametro;
			public int ParmCount;
			public string Temp;
			public string Separador;
			public string Coringa;
			public string CoringAdic;
			public string CoringNul;
			public short SZR_INICIO;
			public string CampoNulo;
			public bool DeuFalhaDeChecksum;
			
			/// <summary>
			/// Must run before Cmd is indexed by IniciarLerSealingBox or GravarSealingBox.
			/// Parametro is sized here but GravarSealingBox replaces it with its own arrays.
			/// </summary>
			public void Initialize()
			{
				SZR_INICIO = 100;
				Cmd = new string[11];
				CmdTam = new short[11];
				Parametro = new string[21];
				// Separator and escape characters that empacotarParemetros uses when packing
				// parameters.
				Separador = "|";
				Coringa = "@";
				CoringAdic = "0";
				CoringNul = "";
				CampoNulo = "ÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿ";

			}
		}
		
		/// <summary>
		/// Slot order of the oldest parameter layout, which has no version slot.
		/// </summary>
		public enum SealingBoxParam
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
		
		/// <summary>
		/// Second layout, which adds a version slot at index 0 and holds the serial number in a
		/// single slot.
		/// </summary>
		public enum SealingBoxParamV2
		{
			SB_VERSAO,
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
			SB_DADOS_AUTORIZADA
		}
		
		/// <summary>
		/// Current layout. Each member's ordinal is its index in sb.Parametro, and its 37 members
		/// match PARAM_COUNT and the 0..36 range that GravarSealingBox packs.
		/// </summary>
		public enum SealingBoxParamV3
		{
			SB_VERSAO,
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
			SB_TIPO_COMUNICACAO,
			SB_IP_DO_AD,
			SB_PORTA_TCP_DO_AD,
			SB_CHECKSUM_5,
			SB_SERIAL_SETTINGS,
		}
		
		public enum SealingBoxCMD
		{
			JMP,
			SZR,
			SGC,
			SCC
		}
		
		/// <summary>
		/// Eight per-cell averages, one field per cell.
		/// </summary>
		public struct SpanCell
		{
			public double MediaCell1;
			public double MediaCell2;
			public double MediaCell3;
			public double MediaCell4;
			public double MediaCell5;
			public double MediaCell6;
			public double MediaCell7;
			public double MediaCell8;
		}
		
		public enum TipoComunicacao
		{
			serial,
			ethernet
		}
		
		public enum TipoAD
		{
			PDCC_M,
			PDCC,
			DHS,
			DSC,
			HBM,
			iQube2,
            CLM8
		}
		
		public enum MudarPorta
		{
			NaoMudar,
			SealingBox,
			Ad
		}
		
		public enum ModoPesagemDeAnimais
		{
			Desativado,
			MAR,
			FIR_IIR
		}
		
		/// <summary>
		/// Alert status loaded by CarregaConfiguracao from historicoDao. inicializarVariaveis keeps
		/// its CelQtde equal to pIntCelQtde.
		/// </summary>
		public StatusDeAlerta pStausDeAlerta;

        public enum Idioma
        {
            Portugues,
            Ingles,
            Espanhol
        }

        private string[] lStrMensagensEvento = new string[17];
        public int[] pIntUltimoZero = new int[21];
		
		public bool pBlnAlterouNumSerie;
		public string pStrSenhaCalibracao = "PLACEHOLDER_SENHA";
		
		/// <summary>
		/// Defaults restored by every inicializarVariaveis call: maximum drift and instantaneous
		/// drift (as percentages of CountsMax in atualizaDerivaMaxCell) and the maximum section
		/// weight.
		/// </summary>
		public const double DERIVA_MAX_PADRAO = 10.0;
		public const double DERIVA_INST_PADRAO = 5.0;
		public const double PESO_MAX_SECAO_PADRAO = 27000.0;
		
		public string pStrArquivoPrintScreen;
		public AuxiliarDeNotificacao oAuxiliarDeNotificacao;

        /// <summary>
        /// Per-cell event arrays, sized to pIntCelQtde by inicializarVariaveis. The reading and
        /// overload arrays are filled with fresh records there, and the configuration array is
        /// filled by registraCalibracao.
        /// </summary>
        public RegistroDeEvento[] pEventoLeitura;
        public RegistroDeEvento[] pEventoDeSobrecarga;
        public RegistroDeEvento[] pEventoDeConfiguracao;

        public Indicador[] listaDeIndicadores;


        public int pIntPesoMin;
		public string pStrPesoMin;
		
		private SealingBoxPortEnumerator oPortEnumerator;
		public double pDblDerivacaoMaxima;
		public double pDblDerivacaoInstantania;
		public int CountsMax;
		public double pDblPesoMaxSecao;
		public bool pBlnGravouParametros;
		public string pStrBkpCalib;
		public string pStrPastaProgramData;
		
		public System.Data.IDbConnection cnnSettings;
		public historicoDao rscmdHistorico;
		public geralDao rscmdGeral;
		#endregion
		
		public bool pBlnPesoCongelado = false;
		public bool pBlnGadoAtivado;
		public double pDblPP; //conta Por kg
		
		public int DataBits;
		public int StopBits;

		public string pStrTerminacao;
		public bool RtsEnabled;
        public string pStrCodigo;
        public string pstrArquivoUser;
        public string pstrArquivoBal;
        public string pstrArquivoTarazero;

		public string pStrNome;
		public string pStrTitulo;
		public string pStrIdioma;
		
		public bool pBlnPreencherCampos;
		public string pStrMasc;
		
		public int Lendado = 11;
		public bool pBlnZeroInicialErro;
		public string pStrDebugMensagem = "";

		public bool pBlnAbrindoConfig;

		public int pIntAno;
		public string pStrModelo = "Fennerix";
		public string pStrNumeroDeSerie;
		public string pStrPortaria = "408/2009";
		public string pStrMarcaAutorizada = "";
		public string pStrDadosAutorizada = "";
		public string pStrEmailUsuario = "";
		public string pStrEmailSenha = "";
		public string pStrEmailServidorSmtp = "";
		public string pStrEmailPortaSmtp = "";
		public bool pBlnEmailSsl;
		public bool pBlnEnviarEmail;
		public string pStrEmailPara = "";
        public string pStrEmpresa;
        public double pDblPesoBruto;
        public string pStrMsgNorverio = Strings.EntreEmContatoComOSuporteTecnico;
        public bool pBlnSealingBox;
		/// <summary>
		/// Tare in weight units (raw tare times pDblSpank), as opposed to the raw value in
		/// pIntTaraR.
		/// </summary>
		public int pDblTaraRedonda;
        /// <summary>
        /// Set after a failed tare/zero save so that repeated failures show only one error, and
        /// cleared by the next successful save.
        /// </summary>
        private bool salvarTaraEZero_blnReportouDataError = false;

        public bool pBlnInicializado;
            public bool pBlnConectado;
			public int pIntAdr;
			public string pStrCmd;
			public bool pBlnComand;
			public bool pBlnTdd1;
			public string pStrStatus;
			public string PStrBrLq;
			public bool pBlnInZero;
			public string pStrSinal;
			public bool[] pBlnCelIQubeErr = new bool[21];
			public bool[] pBlnCelOk = new bool[21];
			public string pStrCellsError;
			public int pDblCapacidade = 100000;
			public int pDblDivisao = 10;

			public int pIntCelQtde = 1;
			public int pDblCapacidadeRAM = 100000;
			public int pDblDivisaoRAM = 10;
			public int pIntCelQtdeRAM = 1;
			public string pConnStr;
			
			public int pDblZero;
            public int pDblZeroTb;
            /// <summary>
            /// Per-cell counts, copied into configuration events by registraCalibracao.
            /// </summary>
            public int[] pIntCount = new int[21];
			public int[] pIntFalha = new int[21];
			public int[] pIntCountCorrigido = new int[21];
			
			public string pStrSql;
			public string pStrBancoPath;
			
			public int pIntFiltroDigi;
			public int pIntFiltroDigi2;
			
			public double pDblEstabF;
			public double pDblEstabT;
			public double pDblAutoZeroF;
			public double pDblAutoZeroT;
			
			public int pLngPonto;
			public int pLngPontoRAM;
			public bool pBlnTaraSucessiva;
			public bool pBlnTaraZeroInstab;
			/// <summary>
			/// Per-cell and per-section span factors. Cell i uses section factor i/2, so cells 0
			/// and 1 share section 0.
			/// </summary>
			public double[] pDblSpanCellK = new double[21];
			public double[] pDblSpanSecaoK = new double[21];
			
			//Configuracoes Sob VCP
			public int pBteZeroManualF;
			public int pBteFiltro;
			//Configuracoes
			public int pBteZeroInicial;
			public bool pBlnMemTaraZero;
			public bool pBlnPorSecao;
			public int pIntPortabal;
			//Display
			public int pBtePortaDisplay;
			public bool pBlnAtivarDisplay;
			//Balanca
			public double pDblPesoSpan;
			//iQube2
			public double pDblPesoSpanCell;
			
			/// <summary>
			/// Raw tare. pTarar and CarregaConfiguracao keep it and pDblTaraRedonda in step.
			/// </summary>
			public int pIntTaraR;
			public short[] pIntStatus = new short[21];
			public int pLngZeroManual;
            internal int tempoLeituraReg6;
            internal int tempoLeitura;
            internal int tempoLeituraOld;
            internal int tempoLeituraCounts;
            public int pLngZeroInicial;
			public string[] pStrAdr = new string[21];
			public double[] pDblSpanLin = new double[9];
			public double[] pDblSpanPoint = new double[9];
			public double[] pDblSpanRef = new double[9];
			public double[] pDblPesoRef = new double[15];
			public double[] pDblPesoCorrP = new double[15];
			public double[] pDblPesoCorrN = new double[15];
			
			public double pDblDivReal;
			public int pLngPesoReal;
			public int pIntLiquidoR;
			public int pIntLiquido;
			public int pIntBrutoR;
			public int pIntBruto;
			public double pDblPesoVivoR;
			public bool pBlnPesoOk;
			
			//variaveis de calibracao
			public int pLngZeroCal;
			public double pDblSpank;
			public double pDblSpankOriginal;
			//iQube2
			public int pIntDerivaInstCell;
			
			//Calibracao Ram
			public int pLngZeroCalRAM;
			public double[] pDblSpanCellKRAM = new double[21];
			public double[] pDblSpanSecaoKRAM = new double[21];
			public double pDblSpankRAM;

			public bool pBlnPermConfig;
            public int[] pDblZeroCell = new int[21];
            public int[] pIntRefCell = new int[21];
			public int[] pIntDerivaMaxCell = new int[21];
			/// <summary>
			/// Per-cell count limit computed by inicializarVariaveis from pDblPesoMaxSecao and the
			/// span factors.
			/// </summary>
			public int[] pIntMetadeCountMaxSecao = new int[21];
			public double[] pDblZeroCellRAM = new double[21];
			
			/// <summary>
			/// Constant key used by encriptar/decriptar and as a prefix recognised by
			/// isSenhaProvisoria.
			/// </summary>
			public const string pStrSenha = "PLACEHOLDER_SENHA";
			public const short pIntPortaTCp = 5005;
			public int pIntCommMode;
			public int pLngCod;
            public string pStrId;
            public int BaudRate;
            public System.IO.Ports.Parity Paridade;
            public bool pBlnParado;
			public bool pBlnStop;
			public bool pBlnContinuarLeitura;
			public bool pBlnPrior;
            public string pStrCmdPeso;
            public clsDigitalScale.ModoPesagemDeAnimais pModoAnimal;
            public double pDblAnimalPP;
            public double pDblAnimalTempoColeta;
            public clsDigitalScale.MudarPorta pMudaPorta;
            /// <summary>
            /// Number of slots in the parameter layout (SealingBoxParamV3 has 37 members).
            /// GravarSealingBox allocates one extra slot.
            /// </summary>
            public const int PARAM_COUNT = 37;
            /// <summary>
            /// Written into slot 0 as "V6". Any version of 5 or more selects SB_CHECKSUM_5 in
            /// getIndiceDoChecksum.
            /// </summary>
            public const int VERSAO_DOS_PARAMETROS = 6;
            public clsDigitalScale.TipoAD pTipoAd;
            public clsDigitalScale.TipoComunicacao pTipoComunicacao;
            public string ipDoAd;
            public int portaTcpDoAd;
            /// <summary>
            /// Mutable struct field, so assignments such as sb.CmdIndex = 0 change this instance's
            /// copy directly.
            /// </summary>
            public clsDigitalScale.SealingBox sb;

		/// <summary>
		/// Builds the filter command for the AD converter. With a filter of 6, a DHS gets "FFR=6\r"
		/// and every other type gets "ASF6;".
		/// </summary>
		public string FiltroCmd(int aBteFiltro)
		{
			string strFiltro = null;
			if (pTipoAd == TipoAD.DHS)
			{
				strFiltro = "FFR=" + aBteFiltro + "\r";
			}
			else
			{
				strFiltro = "ASF" + aBteFiltro + ";";
			}
			return strFiltro;
		}
		/// <summary>
		/// Loads command, terminator, Lendado and CountsMax from the AD type's parameter set. The
		/// serial line settings come from SerialSettings when it is non-zero on a serial link,
		/// otherwise from the AD type's defaults.
		/// </summary>
		public void SetaTipoAd()
		{
			ParametrosAd parametrosAd = new ParametrosAd(pTipoAd);
			pStrCmdPeso = parametrosAd.CmdPeso;
			pStrTerminacao = parametrosAd.Terminacao;
			Lendado = parametrosAd.Lendado;
			CountsMax = parametrosAd.CountsMax;
			bool loadedSerialParameters = false;
			// Example: 37 (binary 100101) gives RTS on, 1 stop bit, 8 data bits, parity index 0
			// and baud-table index 1.
			if (SerialSettings > 0 && pTipoComunicacao == TipoComunicacao.serial) {
				try {
					RtsEnabled = (SerialSettings & 1) == 1;
					StopBits = (SerialSettings & 2) != 2 ? 1 : 2;
					DataBits = (SerialSettings & 4) != 4 ? 7 : 8;
					Paridade = (System.IO.Ports.Parity)((SerialSettings >> 3) & 3);
					// An index past the end of BaudRateRange throws, and the catch sends control
					// to the default block. RtsEnabled keeps the value decoded from the bits,
					// because the default block does not reset it.
					BaudRate = parametrosAd.BaudRateRange[SerialSettings >> 5];
					loadedSerialParameters = true;
				} catch { }
			}
			// Also reached on an ethernet link, where the serial defaults are still filled in.
			if (!loadedSerialParameters) {
				BaudRate = parametrosAd.BaudRate;
				DataBits = parametrosAd.DataBits;
				Paridade = parametrosAd.Paridade;
				StopBits = parametrosAd.StopBits;
			}
		}
		/// <summary>
		/// Number of two-cell sections, rounded up: 4 cells give 2 and 5 cells give 3.
		/// RetornaSpanSecaoK uses it as its loop bound.
		/// </summary>
		public int getNumSecoes()
		{
			int num = pIntCelQtde;
			if (pIntCelQtde % 2 != 0) {
				num++;
			}
			return Convert.ToInt32((double)num / 2.0);
		}
		/// <summary>
		/// Prepares a sealing-box read: clears earlier results and the checksum-failure flag,
		/// switches the port target to the sealing box, and queues the first command. sb.Initialize
		/// must already have filled sb.Cmd.
		/// </summary>
		public void IniciarLerSealingBox()
		{
			sb.DeuFalhaDeChecksum = false;
			pStrDadosSealingBox = "";
			pMudaPorta = MudarPorta.SealingBox;
			sb.CmdIndex = 0;
			pBlnPesoOk = false;
			sb.Lendo = true;
			pBlnComand = true;
			// Command format is "S", the two-digit address, ";", the command, "?;". Address 1 with
			// command X gives "S01;X?;".
			pStrCmd = "S" + sb.Adr.ToString("00") + ";" + sb.Cmd[sb.CmdIndex] + "?;";
		}

		// Sealing Box
		/// <summary>
		/// Metodo chamado para gravar os parametros no sealing box.
		/// </summary>
		/// <returns>Verdade caso os parametros estivessem validos para serem gravados.</returns>
		public bool GravarSealingBox()
		{
			string pStrPacote = "";
			string strParamCalib = null;
			Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
			ChecksumDosParametros checkSum = new ChecksumDosParametros(this);
			// oErr.Acao is updated at each stage so that an error message names the stage that
			// failed.
			try {
				oErr.Acao = "Etapa 1";
				this.sb.CmdCount = 2;
				// The array gets PARAM_COUNT+1 slots. Slots 0..36 are all assigned below, which
				// keeps the Replace calls in empacotarParemetros from meeting a null. Slot 37
				// stays null and is not packed.
				this.sb.ParmCount = PARAM_COUNT;
				this.sb.Parametro = new string[this.sb.ParmCount + 1];
				this.sb.Parametro[0] = "V" + VERSAO_DOS_PARAMETROS;
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_CELQTDE] = mdlCVTHex.IntToStr(this.pIntCelQtde);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_ZEROCAL] = mdlCVTHex.IntToStr(this.pLngZeroCal);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_CAPACIDADE] = mdlCVTHex.IntToStr(this.pDblCapacidade);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_DIVISAO] = mdlCVTHex.IntToStr(this.pDblDivisao);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_PONTO] = mdlCVTHex.IntToStr(this.pLngPonto);
				oErr.Acao = "Etapa 2";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_NUM_SERIE] = pStrNumeroDeSerie ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_ANO] = mdlCVTHex.IntToStr(this.pIntAno) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_TIPO_AD] = mdlCVTHex.IntToStr(((int)this.pTipoAd)) ?? "";
				//texto
				//Modelo
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_MODELO] = pStrModelo ?? "";
				//Portaria 408/2009
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_PORTARIA] = pStrPortaria ?? "";
				//MarcaAutorizada
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_MARCA_AUTORIZADA] = pStrMarcaAutorizada ?? "";
				//DadosAutorizada
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_DADOS_AUTORIZADA] = pStrDadosAutorizada ?? "";
				oErr.Acao = "Etapa 3";
				// The helpers below encode one value per cell or per section and join them with no
				// separator. Reading them back depends on pIntCelQtde, which is stored in slot 1.
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_SPANK] = RetornaSpanK();
				//SpanCell Array
				//This procedure returns the string of Array SpanCell variable pDblSpanCellK
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_SPANCELLK] = RetornaSpanCellK();
				//ZeroCell Array
				//This procedure returns the string of the Array ZeroCell variable pDblZeroCell
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_ZEROCELL] = RetornaZeroCell();
				//RefCell Array
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_REFCELL] = RetornaRefCell();
				//SpanSecao Array
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_SPANSECAOK] = RetornaSpanSecaoK();
				// The calibration password and every e-mail setting are stored encrypted with
				// encriptar.
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_SENHA_CALIBRACAO] = this.encriptar(pStrSenhaCalibracao);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_MSGSUPORTE] = pStrMsgNorverio ?? "";
				oErr.Acao = "Etapa 4";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_USUARIO] = this.encriptar(pStrEmailUsuario) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_SENHA] = this.encriptar(pStrEmailSenha) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_SERVIDORSMTP] = this.encriptar(pStrEmailServidorSmtp) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_PORTASMTP] = this.encriptar(pStrEmailPortaSmtp) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_SSL] = this.encriptar(System.Convert.ToInt32(this.pBlnEmailSsl).ToString()) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_ENVIAREMAIL] = this.encriptar(System.Convert.ToInt32(this.pBlnEnviarEmail).ToString()) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMAIL_PARA] = this.encriptar(pStrEmailPara) ?? "";
				oErr.Acao = "Etapa 5";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_DERIVACAO_MAXIMA] = mdlCVTHex.DoubleToStr(this.pDblDerivacaoMaxima);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_DERIVACAO_INSTANTANEA] = mdlCVTHex.DoubleToStr(this.pDblDerivacaoInstantania);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_PESOMAX_SECAO] = mdlCVTHex.DoubleToStr(this.pDblPesoMaxSecao);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_EMPRESA] = pStrEmpresa ?? "";
				// The checksum object is cleared before the first checksum slot is filled, once
				// every slot before it is already set.
				checkSum.Clear();
				oErr.Acao = "Etapa 6";
				oErr.Acao = "Etapa CheckSum_4";
				// SB_CHECKSUM_4 is filled before the communication slots and SB_CHECKSUM_5 after
				// them, matching the two layouts that getIndiceDoChecksum chooses between.
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_CHECKSUM_4] = checkSum.pegaCheckSumAcumulado(strParamCalib);
				
				oErr.Acao = "Etapa comunicacao";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_TIPO_COMUNICACAO] = mdlCVTHex.IntToStr((int)this.pTipoComunicacao) ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_IP_DO_AD] = this.ipDoAd ?? "";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_PORTA_TCP_DO_AD] = mdlCVTHex.IntToStr(this.portaTcpDoAd) ?? "";
				oErr.Acao = "Etapa CheckSum_5";
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_CHECKSUM_5] = checkSum.pegaCheckSumAcumulado(strParamCalib);
				this.sb.Parametro[(int)clsDigitalScale.SealingBoxParamV3.SB_SERIAL_SETTINGS] = mdlCVTHex.IntToStr(SerialSettings);
				// CheckSum now is a separate parameter
				strParamCalib = empacotarParemetros(0, 36);
				// The packed string already ends with a separator after slot 36, and one more is
				// appended here.
				pStrPacote = pStrPacote + strParamCalib;
				pStrPacote = pStrPacote + sb.Separador;
				oErr.Acao = "Etapa 7";
				// Ceiling of length/8 done as |floor(-length/8)|. For a 20-character packet,
				// floor(-2.5) = -3, which gives 3 blocks.
				sb.ParmCount = Convert.ToInt32(Math.Abs(Math.Floor(-pStrPacote.Length / 8.0)));
				sb.Parametro = new string [sb.ParmCount + 1];
				// Splits the packet into 8-character blocks. With 20 characters, blocks 0 and 1
				// are full and block 2 holds characters 16-19 padded with spaces to 8. The extra
				// slot at index ParmCount stays null.
				for (int i = 0; i <= sb.ParmCount - 1; i++) {
					if (i * 8 <= pStrPacote.Length - 8) {
						sb.Parametro[i] = pStrPacote.Substring(i * 8, 8);
					} else {
						sb.Parametro[i] = pStrPacote.Substring(i * 8, pStrPacote.Length - i * 8).PadRight(8);
					}
				}
				oErr.Acao = "Etapa 8";
				// Keeps the unsplit packet as a calibration backup.
				this.pStrBkpCalib = pStrPacote;
				//Chama as rotinas de escrita.
				sb.CmdIndex = 0;
				pMudaPorta = MudarPorta.SealingBox;
				oErr.Acao = "Etapa 9";
				pBlnPesoOk = false;
				// Sets write mode, and the polling code then sends the blocks starting at CmdIndex
				// 0 with the same command prefix that IniciarLerSealingBox uses.
				sb.Gravando = true;
				pBlnComand = true;
				sb.DeuFalhaDeChecksum = false;
				pStrCmd = "S" + sb.Adr.ToString("00") + ";" + sb.Cmd[sb.CmdIndex] + "?;";
				return true;
			} catch (Exception ex) {
				oErr.ExibeErro(ex);
				return false;
			}
		}
		
		private string empacotarParemetros(int inicio, int fim)
		{
			string strPacote = "";
			for (int i = inicio; i <= fim; i++) {
				sb.Parametro[i] = sb.Parametro[i].Replace(sb.Coringa, sb.Coringa + sb.CoringAdic);
				sb.Parametro[i] = sb.Parametro[i].Replace(sb.Separador, sb.Coringa + sb.Coringa);
				strPacote = strPacote + sb.Parametro[i] + sb.Separador;
			}
			return strPacote;
		}
		
		/// <summary>
		/// Writes the parameter string, encrypted, to a timestamped .logpar file under Log\Cal in
		/// the program-data folder, overwriting a file of the same name. Write errors are shown,
		/// not thrown.
		/// </summary>
		private void logParametros(string parametros)
		{
			string stmArquivo = null;
			Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
			// Scale name and serial number are joined and passed through retirarCaracteresIlegais
			// before being used in the file name.
			stmArquivo = new Funcoes().retirarCaracteresIlegais(this.pStrNome + "_" + this.pStrNumeroDeSerie);
			stmArquivo = this.pStrPastaProgramData + "Log\\Cal\\Par_" + stmArquivo + "_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".logpar";
			try {
				oErr.Acao = "Erro ao salvar o arquivo de backup";
				Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(stmArquivo, this.encriptar(parametros), false);
			} catch (System.Exception ex) {
				oErr.ExibeErro(ex);
			}
		}
		
		
		// Sealing Box
		private string RetornaSpanK()
		{
			return mdlCVTHex.DoubleToStr(pDblSpank);
		}

        /// <summary>
        /// Normalises the scale code for the SQL WHERE clauses: "007" becomes "7", and a
        /// non-numeric code throws FormatException. A null or empty code is returned unchanged.
        /// </summary>
        private string codigoParaSql()
        {
            if (string.IsNullOrEmpty(this.pStrCodigo))
            {
                return this.pStrCodigo;
            }
            return System.Convert.ToInt64(this.pStrCodigo, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
		
		/// <summary>
		/// Saves the tare and the combined zero (manual plus initial) to the scale's 'geral' row,
		/// stored as hex of the mdlCVTHex encoding. CarregaConfiguracao reverses this with
		/// HexToStr.
		/// </summary>
		public void salvarTaraEZero()
		{
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
			try {
                oErr.Acao = "Saving tare value";
                rscmdGeral.ClearCampoEValor();
                rscmdGeral.AddColValComoStr("ZeroManual", StrToHex(mdlCVTHex.IntToStr(this.pLngZeroManual + this.pLngZeroInicial)));
                rscmdGeral.AddColValComoStr("Tara", StrToHex(mdlCVTHex.DoubleToStr(this.pIntTaraR)));
                rscmdGeral.ExecultarUpdate("geral", "codigo = " + this.codigoParaSql());
                salvarTaraEZero_blnReportouDataError = false;
            } catch (Exception ex) {
                // Only the first failure in a run of failures is shown, so a save that fails on
                // every tare or zero does not show repeated dialogs.
                if(!salvarTaraEZero_blnReportouDataError)
                {
                    oErr.ExibeErro(ex);
                }
                salvarTaraEZero_blnReportouDataError = true;
			}
		}

        /// <summary>
        /// Encodes each cell's span factor. A zero factor is replaced by 1.0 in pDblSpanCellK
        /// itself, not just in the output.
        /// </summary>
        private string RetornaSpanCellK()
		{
			string strCellsK_local = "";
			for (int indiceCell = 0; indiceCell < pIntCelQtde; indiceCell++) {
				if (pDblSpanCellK[indiceCell] == 0)
					pDblSpanCellK[indiceCell] = 1.0;
				strCellsK_local = strCellsK_local + mdlCVTHex.DoubleToStr(pDblSpanCellK[indiceCell]);
			}
			
			return strCellsK_local;
		}
		
		/// <summary>
		/// Encodes each cell's reference count as a double, one after another with no separator.
		/// </summary>
		private string RetornaRefCell()
		{
			string retorno = "";
			for (int i = 0; i < pIntCelQtde; i++) {
				retorno += mdlCVTHex.DoubleToStr(pIntRefCell[i]);
			}
			return retorno;
		}
		
		/// <summary>
		/// Overwrites each cell's zero with an equal share of pLngZeroCal before encoding it. 1000
		/// over 3 cells gives 333 each, and Convert.ToInt32 rounds halves to even, so 1001 over 2
		/// gives 500.
		/// </summary>
		private string RetornaZeroCell()
		{
			string strCellsZero_local = "";
			for (int indiceCell = 0; indiceCell < pIntCelQtde; indiceCell++) {
				pDblZeroCell[indiceCell] = Convert.ToInt32((double)pLngZeroCal / (double)pIntCelQtde);
				strCellsZero_local = strCellsZero_local + mdlCVTHex.DoubleToStr(pDblZeroCell[indiceCell]);
			}
			return strCellsZero_local;
		}
		
		/// <summary>
		/// Encodes one factor per section (getNumSecoes), replacing a zero factor with 1.0 in
		/// pDblSpanSecaoK.
		/// </summary>
		private string RetornaSpanSecaoK()
		{
			string strSecaoK = "";
			for (int indiceSecao = 0; indiceSecao < getNumSecoes(); indiceSecao++) {
				if (pDblSpanSecaoK[indiceSecao] == 0)
					pDblSpanSecaoK[indiceSecao] = 1.0;
				strSecaoK = strSecaoK + mdlCVTHex.DoubleToStr(pDblSpanSecaoK[indiceSecao]);
			}
			return strSecaoK;
		}

        #region "Segundo Modelo"
        /// <summary>
        /// Writes the full general configuration to the scale's 'geral' row, creating the row first
        /// when the code has none. It returns false after showing the error if anything throws.
        /// </summary>
        public bool salvarConfiguracao()
        {
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            try
            {
                oErr.Acao = Strings.ErroAoAbrirAtabela_ + "'Geral'";
                rscmdGeral.Open("SELECT * FROM geral WHERE codigo = " + this.codigoParaSql());
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -1";
                // A new row holds only the code. The fields are then set on the same open record
                // set and saved with the second Update.
                if (rscmdGeral.RecordCount == 0)
                {
                    rscmdGeral.AddNew();
                    rscmdGeral.SetFields("codigo", this.pStrCodigo);
                    rscmdGeral.Update();
                }

                rscmdGeral.SetFields("RtsEnabled", this.RtsEnabled); //+1 
                rscmdGeral.SetFields("PortaDisplay", this.pBtePortaDisplay); //+1 
                rscmdGeral.SetFields("AtivarDisplay", this.pBlnAtivarDisplay); //+1 
                rscmdGeral.SetFields("MemTaraZero", this.pBlnMemTaraZero); //+1 
                rscmdGeral.SetFields("EstabF", this.pDblEstabF); //+1 
                rscmdGeral.SetFields("EstabT", this.pDblEstabT); //+1 
                rscmdGeral.SetFields("AutoZeroF", this.pDblAutoZeroF); //+1 
                rscmdGeral.SetFields("AutoZeroT", this.pDblAutoZeroT); //+1 
                rscmdGeral.SetFields("ZeroInicial", this.pBteZeroInicial); //+1 
                rscmdGeral.SetFields("Filtro", this.pBteFiltro); //+1 
                rscmdGeral.SetFields("ModoAnimal", this.pModoAnimal); //+1 
                rscmdGeral.SetFields("AnimalPP", this.pDblAnimalPP); //+1 
                rscmdGeral.SetFields("AnimalTempoColeta", this.pDblAnimalTempoColeta); //+1 
                rscmdGeral.SetFields("FiltroDigi", this.pIntFiltroDigi); //+1 
                rscmdGeral.SetFields("FiltroDigi2", this.pIntFiltroDigi2); //+1 
                rscmdGeral.SetFields("TaraZeroInstab", this.pBlnTaraZeroInstab); //+1 
                rscmdGeral.SetFields("TaraSucessiva", this.pBlnTaraSucessiva);
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -2";
                rscmdGeral.SetFields("id", this.pStrId);
                rscmdGeral.SetFields("porta", this.pIntPortabal);
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -3";
                rscmdGeral.SetFields("PesoSpan", this.pDblPesoSpan);
                rscmdGeral.SetFields("PesoSpanCell", this.pDblPesoSpanCell);
                rscmdGeral.SetFields("PorSecao", this.pBlnPorSecao);
                // Tare and zero use the same hex encoding as salvarTaraEZero.
                rscmdGeral.SetFields("Tara", this.StrToHex(mdlCVTHex.DoubleToStr(this.pIntTaraR)));
                rscmdGeral.SetFields("ZeroManual", this.StrToHex(mdlCVTHex.IntToStr(this.pLngZeroManual + this.pLngZeroInicial)));
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -4";
                rscmdGeral.Update();
                rscmdGeral.Close();

                return true;
            }
            catch (Exception ex)
            {
                oErr.ExibeErro(ex);
                return false;
            }
        }

        /// <summary>
        /// One-time migration from the legacy settings files into the database. After a successful
        /// salvarConfiguracao, both legacy files are deleted, so a later call finds nothing to
        /// import.
        /// </summary>
        private void importarDadosAntigos()
        {
            if (System.IO.File.Exists(this.pstrArquivoBal) || System.IO.File.Exists(this.pstrArquivoBal))
            {
                int digiCounts;
                clsSettings pointerOld = new clsSettings(this.pstrArquivoBal);
                clsSettings prossimoZeroOld = new clsSettings(this.pstrArquivoTarazero);
                try
                {
                    this.RtsEnabled = System.Convert.ToBoolean(pointerOld.getParametro("RtsEnabled", "0", clsSettings.TipoDado.Booleano));
                    this.pBtePortaDisplay = System.Convert.ToInt32(pointerOld.getParametro("PortaDisplay", "1", clsSettings.TipoDado.Numerico));
                    this.pBlnAtivarDisplay = System.Convert.ToBoolean(pointerOld.getParametro("AtivarDisplay", "0", clsSettings.TipoDado.Booleano));
                    this.pBlnMemTaraZero = System.Convert.ToBoolean(pointerOld.getParametro("MemTaraZero", "0", clsSettings.TipoDado.Booleano));
                    this.pDblEstabF = System.Convert.ToDouble(pointerOld.getParametro("EstabF", "1", clsSettings.TipoDado.Numerico));
                    this.pDblEstabT = System.Convert.ToDouble(pointerOld.getParametro("EstabT", "1", clsSettings.TipoDado.Numerico));
                    this.pDblAutoZeroF = System.Convert.ToDouble(pointerOld.getParametro("AutoZeroF", "0.25", clsSettings.TipoDado.Numerico));
                    this.pDblAutoZeroT = System.Convert.ToDouble(pointerOld.getParametro("AutoZeroT", "1", clsSettings.TipoDado.Numerico));
                    this.pBteZeroInicial = System.Convert.ToByte(pointerOld.getParametro("ZeroInicial", "2", clsSettings.TipoDado.Numerico));
                    this.pBteFiltro = System.Convert.ToByte(pointerOld.getParametro("Filtro", "6", clsSettings.TipoDado.Numerico));
                    this.pModoAnimal = (ModoPesagemDeAnimais)(System.Convert.ToInt32(pointerOld.getParametro("ModoAnimal", "0", clsSettings.TipoDado.Numerico)));
                    this.pDblAnimalPP = System.Convert.ToDouble(pointerOld.getParametro("AnimalPP", "10", clsSettings.TipoDado.Numerico));
                    this.pDblAnimalTempoColeta = System.Convert.ToDouble(pointerOld.getParametro("AnimalTempoColeta", "10", clsSettings.TipoDado.Numerico));
                    digiCounts = System.Convert.ToInt32(pointerOld.getParametro("FiltroDigi", "0", clsSettings.TipoDado.Numerico));
                    // Digital filter values outside 0..10 are reset to 0, the same rule
                    // CarregaConfiguracao applies.
                    if (digiCounts > 10 || digiCounts < 0)
                    {
                        digiCounts = 0;
                    }
                    this.pIntFiltroDigi = digiCounts;
                    this.pIntFiltroDigi2 = System.Convert.ToInt32(pointerOld.getParametro("FiltroDigi2", "0", clsSettings.TipoDado.Numerico));
                    this.pBteZeroManualF = 4;
                    this.pBlnTaraZeroInstab = System.Convert.ToBoolean(pointerOld.getParametro("TaraZeroInstab", "0", clsSettings.TipoDado.Booleano));
                    this.pBlnTaraSucessiva = System.Convert.ToBoolean(pointerOld.getParametro("TaraSucessiva", "1", clsSettings.TipoDado.Booleano));
                }
                catch (Exception ex)
                {
                    // Each group of settings has its own try block, so a bad value in one group
                    // does not stop the next groups from importing.
                    this.ExibeErro(Strings.String115, ex.Message);
                }

                // dados da balanca
                try
                {
                    //IndentificacaoDaBalanca
                    this.pStrId = pointerOld.getParametro("id", "PDCC", clsSettings.TipoDado.AlfaNumerico);
                    this.pIntPortabal = System.Convert.ToInt32(pointerOld.getParametro("porta", "1", clsSettings.TipoDado.Numerico));
                }
                catch (Exception ex)
                {
                    this.ExibeErro(Strings.String112, ex.Message);
                }
                try
                {
                    //Capacidade
                    this.pDblPesoSpan = System.Convert.ToInt32(pointerOld.getParametro("PesoSpan", "10000", clsSettings.TipoDado.Numerico));
                    this.pDblPesoSpanCell = System.Convert.ToInt32(pointerOld.getParametro("PesoSpanCell", "10000", clsSettings.TipoDado.Numerico));
                    this.pBlnPorSecao = System.Convert.ToBoolean(pointerOld.getParametro("PorSecao", "1", clsSettings.TipoDado.Booleano));
                    // The saved tare and zero are restored only when tare/zero memory is on.
                    // Otherwise both start at zero.
                    if (this.pBlnMemTaraZero)
                    {
                        this.pIntTaraR = System.Convert.ToInt32(mdlCVTHex.StrToDouble(this.HexToStr(prossimoZeroOld.getParametro("Tara", this.StrToHex(mdlCVTHex.DoubleToStr(0)), clsSettings.TipoDado.AlfaNumerico))));
                        this.pLngZeroManual = mdlCVTHex.StrToInt(this.HexToStr(prossimoZeroOld.getParametro("ZeroManual", this.StrToHex(mdlCVTHex.IntToStr(0)), clsSettings.TipoDado.AlfaNumerico)));
                    }
                    else
                    {
                        this.pIntTaraR = 0;
                        this.pLngZeroManual = 0;
                        this.pDblTaraRedonda = 0;
                    }
                }
                catch (Exception)
                {

                }

                // The legacy files are removed only if the database save succeeded, so a failed
                // save leaves them for another attempt.
                if (this.salvarConfiguracao())
                {
                    System.IO.File.Delete(this.pstrArquivoBal);
                    System.IO.File.Delete(this.pstrArquivoTarazero);
                }
            }
        }


        #endregion
        /// <summary>
        /// Updates only the 'porta' column of this scale's row. Errors are shown, not thrown.
        /// </summary>
        public void salvarPortaBal()
        {
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            try
            {
                oErr.Acao = Strings.SalvandoParametro;
                rscmdGeral.ClearCampoEValor();
                rscmdGeral.AddColValComoNum("porta", pIntPortabal.ToString());
                rscmdGeral.ExecultarUpdate("geral", "codigo = " + this.codigoParaSql());
            }
            catch (Exception ex)
            {
                oErr.ExibeErro(ex);
            }

        }

        /// <summary>
        /// Upgrades the SQLite schema through AtualizaVersaoDoBanco when precisaAtulizar reports it
        /// is needed.
        /// </summary>
        private void atualizarBanco()
        {
            AtualizaVersaoDoBanco atualizaIdioma = new AtualizaVersaoDoBanco(rscmdGeral, this.pStrTitulo);
            atualizaIdioma.TipoBanco = clsBanco.ConnectionManager.TiposDeBanco.sqlite;
            if (atualizaIdioma.precisaAtulizar())
            {
                atualizaIdioma.atualizar(true);
            }
        }
        /// <summary>
        /// Loads this scale's state. The order matters: runtime variables are reset first, then the
        /// general DAO is created, the schema is upgraded, and the row is read with a default for
        /// each missing field. The history DAO and alert status come last. Each stage catches and
        /// shows its own errors, so a failure does not skip the later stages.
        /// </summary>
        public void CarregaConfiguracao(bool aBlnDefault = false)
        {
            int digiCounts = 0;
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            // Must run before the reads below. It sizes the event arrays from pIntCelQtde and
            // restores the drift and section-weight defaults, so pIntCelQtde must already hold the
            // right count.
            this.inicializarVariaveis();

            try
            {
                oErr.Acao = "Starting rscmdGeral";
                this.rscmdGeral = new geralDao(this.cnnSettings, clsBanco.ConnectionManager.TiposDeBanco.sqlite);
            }
            catch (Exception ex)
            {
                oErr.ExibeErro(ex);
            }
            // Runs even if creating rscmdGeral failed, in which case rscmdGeral keeps its previous
            // value.
            this.atualizarBanco();

            
            try
            {
                oErr.Acao = Strings.ErroAoAbrirAtabela_ + "'Geral'";
                this.rscmdGeral.Open("SELECT * FROM geral WHERE codigo = " + this.codigoParaSql());
                oErr.Acao = "Addin register for the scale " + this.pStrCodigo;
                // A scale code with no row gets an empty row inserted, so every later read falls
                // back to its default.
                if (this.rscmdGeral.RecordCount == 0)
                {
                    this.rscmdGeral.AddNew();
                    this.rscmdGeral.SetFields("codigo", this.pStrCodigo);
                    this.rscmdGeral.Update();
                }
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -1";
                this.RtsEnabled = this.rscmdGeral.GetBoolean("RtsEnabled", false); //+1 
                this.pBtePortaDisplay = this.rscmdGeral.GetInt("PortaDisplay", 1); //+1 
                this.pBlnAtivarDisplay = this.rscmdGeral.GetBoolean("AtivarDisplay", false); //+1 
                this.pBlnMemTaraZero = this.rscmdGeral.GetBoolean("MemTaraZero", false); //+1 
                this.pDblEstabF = this.rscmdGeral.GetDouble("EstabF", 1); //+1 
                this.pDblEstabT = this.rscmdGeral.GetDouble("EstabT", 1); //+1 
                this.pDblAutoZeroF = this.rscmdGeral.GetDouble("AutoZeroF", 0.25); //+1 
                this.pDblAutoZeroT = this.rscmdGeral.GetDouble("AutoZeroT", 1); //+1 
                this.pBteZeroInicial = this.rscmdGeral.GetInt("ZeroInicial", 2); //+1 
                this.pBteFiltro = this.rscmdGeral.GetInt("Filtro", 6); //+1 
                this.pModoAnimal = (ModoPesagemDeAnimais)(this.rscmdGeral.GetInt("ModoAnimal", 0)); //+1 
                this.pDblAnimalPP = this.rscmdGeral.GetInt("AnimalPP", 10); //+1 
                this.pDblAnimalTempoColeta = this.rscmdGeral.GetInt("AnimalTempoColeta", 10); //+1 
                digiCounts = this.rscmdGeral.GetInt("FiltroDigi", 0);
                if (digiCounts > 10 || digiCounts < 0)
                {
                    digiCounts = 0;
                }
                this.pIntFiltroDigi = digiCounts; //+1 
                this.pIntFiltroDigi2 = this.rscmdGeral.GetInt("FiltroDigi2", 0); //+1 
                this.pBteZeroManualF = 4;
                this.pBlnTaraZeroInstab = this.rscmdGeral.GetBoolean("TaraZeroInstab", false); //+1 
                this.pBlnTaraSucessiva = this.rscmdGeral.GetBoolean("TaraSucessiva", true);
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -2";
                this.pStrId = this.rscmdGeral.GetString("id", "PDCC");
                this.pIntPortabal = this.rscmdGeral.GetInt("porta", 1);
                // Unless the row disables it, the serial ports are enumerated in the background.
                // oPortEnumerator_OnTerminoDeEnumeracao may later replace pIntPortabal and save
                // it, after this method has already read the value.
                if(!rscmdGeral.GetBoolean("NaoReconhecerPortaBal",false))
                {
                    this.oPortEnumerator = new SealingBoxPortEnumerator();
                    this.oPortEnumerator.OnTerminoDeEnumeracao += oPortEnumerator_OnTerminoDeEnumeracao;
                    this.oPortEnumerator.StartEnumerarPortas();
                }
                
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -3";
                this.pDblPesoSpan = this.rscmdGeral.GetDouble("PesoSpan", 10000);
                this.pDblPesoSpanCell = this.rscmdGeral.GetDouble("PesoSpanCell", 10000);
                this.pBlnPorSecao = this.rscmdGeral.GetBoolean("PorSecao", true);
                // The stored tare and zero are reloaded only with tare/zero memory on. They are
                // decoded by HexToStr and then the mdlCVTHex readers, the reverse of
                // salvarTaraEZero.
                if (this.pBlnMemTaraZero) {
                    this.pIntTaraR = System.Convert.ToInt32(mdlCVTHex.StrToDouble(this.HexToStr(this.rscmdGeral.GetString("Tara", StrToHex(mdlCVTHex.DoubleToStr(0))))));
                    this.pLngZeroManual = System.Convert.ToInt32(mdlCVTHex.StrToInt(this.HexToStr(this.rscmdGeral.GetString("ZeroManual", StrToHex(mdlCVTHex.IntToStr(0))))));
                } else {
                    this.pIntTaraR = 0;
                    this.pLngZeroManual = 0;
                    this.pDblTaraRedonda = 0;
                }
                
                oErr.Acao = Strings.ErroLendoDadosDaTabela_ + "'Geral' -4";
                this.rscmdGeral.Close();
            }
            catch(Exception ex)
            {
                oErr.ExibeErro(ex);
            }
            

            // The notification helper is created before the history DAO, and pStausDeAlerta is
            // replaced by the value read from history.
            this.oAuxiliarDeNotificacao = new AuxiliarDeNotificacao(this);
            try
            {
                oErr.Acao = "Starting rscmdHistorico";
                this.rscmdHistorico = new historicoDao(this.cnnSettings,clsBanco.ConnectionManager.TiposDeBanco.sqlite,pStrTitulo);
                oErr.Acao = "Getting alert status";
                this.pStausDeAlerta = this.rscmdHistorico.statusDeAlerta(this.pStrCodigo);
            }
            catch (Exception ex)
            {
                oErr.ExibeErro(ex);
            }
        }



        /// <summary>
        /// Resets per-run state: it creates the event timer and the static queue if they do not
        /// exist yet, restores the drift and section-weight defaults, recomputes per-cell limits,
        /// and resizes the event arrays to pIntCelQtde. It is called at the start of
        /// CarregaConfiguracao.
        /// </summary>
        public void inicializarVariaveis()
        {
            // iQube2 start
            if (tmrEvento == null)
            {
                // Created once and reused on later calls, so the Elapsed handler is never attached
                // twice.
                this.tmrEvento = new System.Timers.Timer();
                this.tmrEvento.Interval = 1000;
                this.tmrEvento.Elapsed += new System.Timers.ElapsedEventHandler(tmrEvento_Elapsed);
            }
            // iQube2 end

            if(clsDigitalScale.filaDeEventos==null)
            {
                // Only the first instance creates the queue. Later instances share it.
                clsDigitalScale.filaDeEventos = new System.Collections.Generic.Queue<RegistroDeEvento>();
            }
            // These defaults overwrite any drift or section-weight values set before the call.
            this.pDblDerivacaoMaxima = DERIVA_MAX_PADRAO;
            this.pDblDerivacaoInstantania = DERIVA_INST_PADRAO;
            this.pDblPesoMaxSecao = PESO_MAX_SECAO_PADRAO;

            this.pIntAdr = 1;
            try
            {
                for (int cel = 0; cel < this.pIntCelQtde; cel++)
                {
                    // Half the section weight limit in raw counts. With 27000, factors 1 and spank
                    // 0.01, the limit is 27000/(2*0.01) = 1,350,000. A zero factor gives infinity
                    // and Convert.ToInt32 throws, which the empty catch swallows.
                    this.pIntMetadeCountMaxSecao[cel] = System.Convert.ToInt32(this.pDblPesoMaxSecao / (2 * this.pDblSpanCellK[cel] * this.pDblSpanSecaoK[System.Convert.ToInt32(System.Math.Floor(cel / 2.0))] * this.pDblSpank));
                }
                // Skipped if the loop above throws, which leaves the drift limits at their
                // previous values.
                atualizaDerivaMaxCell();
            }
            catch (Exception)
            {
            }


            // Tare in weight units is rebuilt from the raw tare: raw 50000 with spank 0.01 gives
            // 500.
            this.pDblTaraRedonda = System.Convert.ToInt32(this.pIntTaraR * this.pDblSpank);

            // All three arrays are replaced on every call. Configuration entries stay null until
            // registraCalibracao fills them.
            this.pEventoDeConfiguracao = new RegistroDeEvento[this.pIntCelQtde];
            this.pEventoDeSobrecarga = new RegistroDeEvento[this.pIntCelQtde];
            this.pEventoLeitura = new RegistroDeEvento[this.pIntCelQtde];
            for (int i = 0; i < this.pIntCelQtde; i++)
            {
                this.pEventoLeitura[i] = new RegistroDeEvento();
                this.pEventoDeSobrecarga[i] = new RegistroDeEvento();
            }
            // pStausDeAlerta is null on the first call, because CarregaConfiguracao loads it only
            // afterwards.
            if (this.pStausDeAlerta != null)
            {
                this.pStausDeAlerta.CelQtde = this.pIntCelQtde;
            }


        }

        /// <summary>
        /// Replaces each overload record with a new one, using the pEventoDeSobrecarga array sized
        /// by inicializarVariaveis.
        /// </summary>
        public void inicializaEventoDeSobreCarga()
        {
            for (int i = 0; i < this.pIntCelQtde; i++)
            {
                this.pEventoDeSobrecarga[i] = new RegistroDeEvento();
            }
        }

        /// <summary>
        /// Applies a tare, beeping and changing nothing when the scale is not ready. Manual mode
        /// takes aDblTareValue as given, and automatic mode takes the current gross weight, or
        /// clears the tare when the net is zero. Either path saves tare and zero.
        /// </summary>
        public void pTarar(bool aBlnManual,int aDblTareValue)
        {
            bool blnDeveSalvarHistorico = false;

            // Rejected cases: a negative or over-capacity tare value, an uninitialised scale, a
            // negative gross with no tare, a raw gross above capacity, or a status other than
            // "ST".
            if (aDblTareValue < 0 || !this.pBlnInicializado || (this.pIntBruto < 0 && this.pDblTaraRedonda == 0) || this.pIntBrutoR > pDblCapacidade || this.pStrStatus != "ST" || aDblTareValue > pDblCapacidade || aDblTareValue < 0)
            {
                Interaction.Beep();
                return;
            }
            if (aBlnManual)
            {
                this.pIntTaraR = aDblTareValue;
                // Rounds to the nearest division: with a division of 10, 1234 gives 1230 and 1236
                // gives 1240.
                this.pDblTaraRedonda = System.Convert.ToInt32(this.fncRoundFx(aDblTareValue,pDblDivisao));
                blnDeveSalvarHistorico = true;
            }
            else
            {
                // Taring at zero net clears the tare, so pressing tare again at zero net removes
                // it.
                if (pIntLiquido == 0)
                {
                    this.pDblTaraRedonda = 0;
                    this.pIntTaraR = 0;
                }
                else
                {
                    this.pDblTaraRedonda = this.pIntBruto;
                    // Raw tare is gross divided by spank: gross 500 with spank 0.01 gives 50000.
                    this.pIntTaraR = System.Convert.ToInt32(this.pDblTaraRedonda / this.pDblSpank);
                }
                blnDeveSalvarHistorico = true;
            }
            if (blnDeveSalvarHistorico)
            {
                this.salvarTaraEZero();
            }
        }

        /// <summary>
        /// Sets a manual zero only when the weight is within pBteZeroManualF percent of capacity
        /// and the reading is stable ("ST"). With capacity 100000 and the default 4, the limit is
        /// 4000. Otherwise it beeps.
        /// </summary>
        public void pZerar()
        {
            if (System.Math.Abs(pIntLiquido + this.pDblTaraRedonda + this.pIntBrutoR) <= pDblCapacidade * (pBteZeroManualF) / 100.0 &&
                this.pStrStatus == "ST" && this.pBlnInicializado)
            {
                // The manual zero is whatever remains of the real reading after the calibration
                // zero and the initial zero are taken out.
                pLngZeroManual = this.pLngPesoReal - this.pLngZeroCal - this.pLngZeroInicial;
                this.pIntTaraR = 0;
                this.pDblTaraRedonda = 0;
                // Zeroing also clears the tare and restores the original spank in pDblSpank and in
                // the first two linearisation slots.
                this.pDblSpank = this.pDblSpankOriginal;
                this.pDblSpanLin[0] = this.pDblSpankOriginal;
                this.pDblSpanLin[1] = this.pDblSpankOriginal;
                this.salvarTaraEZero();
            }
            else
            {
                Interaction.Beep();
            }
        }

        /// <summary>
        /// Restores the general settings to their defaults. It does not touch calibration or the
        /// serial port.
        /// </summary>
        public void GeralDefault()
        {
            this.pBtePortaDisplay = 2;
            this.pBlnAtivarDisplay = false;
            this.pBlnMemTaraZero = false;
            this.pDblEstabF = 1;
            this.pDblEstabT = 1;
            this.pDblAutoZeroF = 1;
            this.pDblAutoZeroT = 1;
            this.pBteZeroInicial = 0;
            this.pBteFiltro = 6;
            this.pIntFiltroDigi = 0;
            this.pIntFiltroDigi2 = 0;
            this.pBteZeroManualF = 4;
            this.pBlnTaraZeroInstab = true;
            this.pBlnTaraSucessiva = true;

        }

        /// <summary>
        /// Restores the calibration defaults and sets every configured cell's span factor to 1.0.
        /// Section factors are left unchanged.
        /// </summary>
        private void CalDefault()
        {
            int i = 0;
            this.pDblPesoSpan = 1;
            this.pDblPesoSpanCell = 1;
            this.pBlnPorSecao = true;
            this.pDblCapacidade = 100000;
            this.pDblDivisao = 1;
            this.pLngZeroCal = 0;
            this.pDblSpank = 0.01;
            for (i = 0; i < this.pIntCelQtde; i++)
            {
                this.pDblSpanCellK[i] = 1.0;
            }
        }

        /// <summary>
        /// Adiciona os registros de evento na fila de gravacao no banco.
        /// Metodo retorna verdadeiro se as capturas estavam corretas.
        /// </summary>
        public bool adicionarCounts(RegistroDeEvento[] aEvento)
        {
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            // Every event in the batch gets the same timestamp.
            System.DateTime wrkDateTime = System.DateTime.Now;
            try
            {
                for (int cel = 0; cel < this.pIntCelQtde; cel++)
                {
                    oErr.Acao = "Preparing event data";
                    aEvento[cel].Data = wrkDateTime;
                    aEvento[cel].Adr = cel + 1;
                    aEvento[cel].Codigo = System.Convert.ToInt32(this.pStrCodigo);
                    // Weight = round(count × cell factor × section factor × spank) × 10^-ponto.
                    // DERIVA_MAX_PADRAO (10.0) serves as the base. A count of 12345 with factors
                    // 1, spank 0.01 and ponto 1 gives round(123.45) = 123, then 12.3.
                    aEvento[cel].Peso = System.Math.Round(aEvento[cel].Count * this.pDblSpanCellK[cel] * this.pDblSpanSecaoK[System.Convert.ToInt32(System.Math.Floor(cel / 2.0))] * this.pDblSpank, 0) * System.Math.Pow(DERIVA_MAX_PADRAO, -this.pLngPonto);
                    oErr.Acao = "Enqueuing event" + aEvento[cel].Adr;
                    // The lock matches the one in registrarEventos, so enqueuing is safe while
                    // another thread drains the queue.
                    lock (clsDigitalScale.filaDeEventos)
                    {
                        clsDigitalScale.filaDeEventos.Enqueue(aEvento[cel]);
                    }
                }
                // iQube2 start
                if (!clsDigitalScale.IsRegistrandoEventos)
                {
                    // With no drain running, this caller takes the flag and empties the queue on
                    // its own thread before returning.
                    clsDigitalScale.IsRegistrandoEventos = true;
                    this.registrarEventos();
                }
                else if(!this.tmrEvento.Enabled)
                {
                    // A drain is already running, so the timer is started to retry every second
                    // until the queue is empty.
                    this.tmrEvento.Start();
                }
                // iQube2 end
                return true;
            }
            catch(Exception)
            {
                // Any failure, such as a non-numeric pStrCodigo, returns false. Events enqueued
                // before the failure stay in the queue.
                return false;
            }
        }

        /// <summary>
        /// Drains the queue on a new thread. The caller must already have set IsRegistrandoEventos.
        /// If the thread fails to start, the flag is cleared so a later attempt can run.
        /// </summary>
        public void iniciarRegistro()
        {
            System.Threading.Thread wrkthrRegisterEvent = new System.Threading.Thread(registrarEventos);
            try
            {
                wrkthrRegisterEvent.Start();
            }
            catch (Exception)
            {
                clsDigitalScale.IsRegistrandoEventos = false;
            }
        }

        /// <summary>
        /// Each tick starts a background drain if events are waiting and none is running. The timer
        /// stops once the queue is empty, and adicionarCounts starts it again.
        /// </summary>
        private void tmrEvento_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (clsDigitalScale.filaDeEventos.Count > 0)
            {
                if (!clsDigitalScale.IsRegistrandoEventos)
                {
                    clsDigitalScale.IsRegistrandoEventos = true;
                    this.iniciarRegistro();
                }
            }
            else
            {
                this.tmrEvento.Stop();
            }
        }
        /// <summary>
        /// Dequeues and writes events to history until the queue is empty, including events added
        /// during the drain. On an exception it logs the error to the RegLog path and tries to roll
        /// back the history transaction. The event that failed has already been dequeued.
        /// </summary>
        public void registrarEventos()
        {
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            try
            {
                while (clsDigitalScale.filaDeEventos.Count > 0)
                { 
                    RegistroDeEvento oEvento;
                    lock (clsDigitalScale.filaDeEventos)
                    {
                        oEvento = clsDigitalScale.filaDeEventos.Dequeue();
                    }
                    oErr.Acao = "Registering event" + oEvento.Adr;
                    this.rscmdHistorico.registraEvento(oEvento);
                }

            }
            catch (Exception e)
            {
                oErr.SalvaErro(e, this.pStrPastaProgramData + "RegLog");
                try
                {
                    this.rscmdHistorico.Transaction.Rollback();
                }
                catch (Exception)
                {
                }

            }
            // Cleared after success and after failure alike, so the next adicionarCounts or timer
            // tick can start a new drain.
            clsDigitalScale.IsRegistrandoEventos  = false;
        }
        /// <summary>
        /// Remainder with the sign of the dividend: -7 and 3 give -(7 - 3×2) = -1. A zero divisor
        /// gives NaN.
        /// </summary>
        public double fncMod(double dividend, double divisor)
        {
            return (System.Math.Abs(dividend) - System.Math.Abs(divisor) * System.Math.Floor(System.Math.Abs(dividend) / System.Math.Abs(divisor))) * System.Math.Sign(dividend);
        }
        /// <summary>
        /// Rounds to the nearest multiple of aDblRounder, with an exact half going toward zero.
        /// With 10: 1236 gives 1240, 1235 gives 1230, and -1236 gives -1240.
        /// </summary>
        public double fncRoundFx(double aDblNumero, double aDblRounder)
        {
            double aDblResto = 0;
            aDblResto = this.fncMod(aDblNumero, aDblRounder);
            aDblNumero = aDblNumero - aDblResto;
            if (System.Math.Abs(aDblResto) > aDblRounder / 2)
            {
                if (aDblResto < 0)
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
        /// Shows a modal message box with the action and the message, and always returns false.
        /// </summary>
        public bool ExibeErro(string Acao, string aStrMsg)
        {
            Interaction.MsgBox(Acao + "\n" + aStrMsg, MsgBoxStyle.SystemModal);
            return false;
        }

        /// <summary>
        /// Truncates to aIntTamanho characters or left-pads with spaces: "abc" at 5 gives "  abc",
        /// and "abcdef" at 4 gives "abcd".
        /// </summary>
        public string FormatS(string aStrExpressao, short aIntTamanho)
        {
            string strFormatado = null;
            strFormatado = aStrExpressao;
            if (strFormatado.Length > aIntTamanho)
            {
                strFormatado = strFormatado.Substring(0, aIntTamanho);
            }
            else if (strFormatado.Length < aIntTamanho)
            {
                strFormatado = new string(' ', aIntTamanho - strFormatado.Length) + strFormatado;
            }
            return strFormatado;
        }

        /// <summary>
        /// Decodes a string of two-digit hex codes into characters: "4142" gives "AB". An odd
        /// length throws ApplicationException, and a non-hex pair throws FormatException.
        /// </summary>
        public string HexToStr(string aStrTextoHexa)
        {
            string s = "";
            int compactChar = 0;
            if ((aStrTextoHexa.Length % 2) != 0)
            {
                throw new System.ApplicationException("Invalid String");
            }
            for (int i = 0; i < aStrTextoHexa.Length; i += 2)
            {
                compactChar = System.Convert.ToInt32(aStrTextoHexa.Substring(i, 2), 16);
                s = s + ((char) compactChar).ToString();
            }
            return s;
        }

        /// <summary>
        /// Encodes each character as uppercase hex padded to two digits: "AB" gives "4142". A
        /// character above 0xFF produces more than two digits, and HexToStr cannot decode that
        /// back.
        /// </summary>
        public string StrToHex(string aStrTexto)
        {

            string st = "";
            string wrkBaseHex = null;
            for (int i = 0; i < aStrTexto.Length; i += 1)
            {
                wrkBaseHex = System.Convert.ToString((int)aStrTexto[i], 16).ToUpper();
                if (wrkBaseHex.Length == 1)
                {
                    wrkBaseHex = "0" + wrkBaseHex;
                }
                st = st + wrkBaseHex;
            }
            return st;
        }

        /// <summary>
        /// Accepts a temporary code derived from the date, matched against the current time and one
        /// hour either side. Because the code depends only on the date, the offsets matter only
        /// near midnight.
        /// </summary>
        public bool isSenhaProvisoria(string aStrSenha)
        {
            // With the constant prefix present, the prefix is stripped before the comparison and
            // the calibration password is set to the constant, even if the code that follows then
            // fails to match.
            if(aStrSenha.StartsWith(pStrSenha))
            {
                aStrSenha = aStrSenha.Replace(pStrSenha, "");
                this.pStrSenhaCalibracao = pStrSenha;
            }
            if (aStrSenha == this.Fu_WTSenhaNorverio(System.DateTime.Now))
            {
                return true;
            }
            else if (aStrSenha == this.Fu_WTSenhaNorverio(System.DateTime.Now.AddHours(1)))
            {
                return true;
            }
            else if (aStrSenha == this.Fu_WTSenhaNorverio(System.DateTime.Now.AddHours(-1)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Derives a six-character code from the day, month and year of oDate. Each part is written
        /// in its own base by Fu_BaseN, and those digit strings are read back as decimal integers
        /// and combined.
        /// </summary>
        private string Fu_WTSenhaNorverio(DateTime oDate)
        {
            string Fu_WTSenhaNorverio = null;
            int NumDia = 0;
            int NumMes = 0;
            int NumAno = 0;
            int lDig1 = 0;
            int lDig2 = 0;
            int lDig3 = 0;
            int SUMA = 0;
            NumDia = oDate.Day;
            NumMes = oDate.Month;
            NumAno = oDate.Year;
            lDig1 = System.Convert.ToInt32(this.Fu_BaseN(NumAno, 9));
            lDig2 = System.Convert.ToInt32(this.Fu_BaseN(NumMes, 8));
            lDig3 = System.Convert.ToInt32(this.Fu_BaseN(NumDia, 7));
            int lDig4 = System.Convert.ToInt32(Fu_BaseN(System.DateTime.Today.Year, 6));
            Fu_WTSenhaNorverio = "";
            // Only the first six digits of the product are kept, and mdlVari.Mid uses 1-based
            // positions.
            SUMA = (lDig1 + 18) * (lDig2 + 17) * (lDig3 + 16);
            Fu_WTSenhaNorverio = SUMA.ToString();
            Fu_WTSenhaNorverio = mdlVari.Mid(Fu_WTSenhaNorverio, 1, 6);
            // The code is those six digits in a fixed permuted order.
            return mdlVari.Mid(Fu_WTSenhaNorverio, 5, 1) + mdlVari.Mid(Fu_WTSenhaNorverio, 1, 1) + mdlVari.Mid(Fu_WTSenhaNorverio, 3, 1) + mdlVari.Mid(Fu_WTSenhaNorverio, 6, 1) + mdlVari.Mid(Fu_WTSenhaNorverio, 4, 1) + mdlVari.Mid(Fu_WTSenhaNorverio, 2, 1);
        }
        //BASE NUMERALS: 2, 8, 10 and 16.
        private string Fu_BaseN(double NumDec, double Base)
        {
            string Fu_BaseNRet = null;
            double IC = 0;
            string v = null;
            v = "";
            IC = NumDec;
            // Do-while, so zero produces "0" and not an empty string.
            do
            {
                // The remainder is a double, and digits 10 to 15 are written as A to F. For
                // example, 10 in base 8 becomes "12".
                Fu_BaseNRet = System.Convert.ToString(IC % Base);
                if (Fu_BaseNRet == System.Convert.ToString(10))
                    Fu_BaseNRet = "A";
                else if (Fu_BaseNRet == System.Convert.ToString(11))
                    Fu_BaseNRet = "B";
                else if (Fu_BaseNRet == System.Convert.ToString(12))
                    Fu_BaseNRet = "C";
                else if (Fu_BaseNRet == System.Convert.ToString(13))
                    Fu_BaseNRet = "D";
                else if (Fu_BaseNRet == System.Convert.ToString(14))
                    Fu_BaseNRet = "E";
                else if (Fu_BaseNRet == System.Convert.ToString(15))
                    Fu_BaseNRet = "F";
                v = Fu_BaseNRet + v;
                // Digits are prepended, so the most significant digit ends up first.
                IC = System.Math.Floor(IC / Base);
            } while (IC != 0);
            return (v.Trim(' '));
        }

        /// <summary>
        /// Called when the background port enumeration finishes. A port is adopted only when
        /// exactly one is found, and it is saved only if it differs from pIntPortabal. Zero or
        /// several ports leave the setting unchanged.
        /// </summary>
        private void oPortEnumerator_OnTerminoDeEnumeracao(int aIntPortasCount)
        {
            Fncbase.ExibeErro oErr = new Fncbase.ExibeErro(this.pStrTitulo);
            int aIntPortaBal = aIntPortasCount;
            int aIntPortDb = 0;
            try
            {
                oErr.Acao = "Seraching for SealingBox SerialPort";
			    if(aIntPortaBal==1)
			    {
				    // The single port name from the enumerator is converted to an integer. A
				    // non-numeric name throws, and the error is shown.
				    aIntPortDb = Convert.ToInt32(this.oPortEnumerator.listaDePortas()[0]);
                    if (aIntPortDb != pIntPortabal)
                    {
                        this.pIntPortabal = aIntPortDb;
                        this.salvarPortaBal();
                    }
			    }
            }
            catch (Exception ex)
            {
                oErr.ExibeErro(ex);
            }
        }

        /// <summary>
        /// Per-cell drift limit = reference count + CountsMax × maximum drift %. With CountsMax
        /// 100000 and 10%, a reference of 2000 gives 12000. SetaTipoAd must have set CountsMax
        /// first.
        /// </summary>
        public void atualizaDerivaMaxCell()
        {
            for (int cel = 0; cel < this.pIntCelQtde; cel++)
            {
                this.pIntDerivaMaxCell[cel] = System.Convert.ToInt32(this.pIntRefCell[cel] + this.CountsMax * this.pDblDerivacaoMaxima / 100);
            }
            // One instantaneous drift limit for all cells: 5% of 100000 counts gives 5000.
            this.pIntDerivaInstCell = System.Convert.ToInt32(this.CountsMax * this.pDblDerivacaoInstantania / 100);
        }
	}
	
}
