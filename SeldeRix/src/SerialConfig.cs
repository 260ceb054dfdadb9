/*
 * Holds the connection settings for one indicator link, either a serial port or a TCP address and
 * port, plus the list of indicator models that a settings form can offer. Settings come from a
 * constructor, from INI entries under the application title and "ComunicacaoSerial_" plus the
 * config key, or from the form. salvaConfiguracao writes back the same nine keys that
 * carregaConfiguracao reads. Indice and Descricao are set only by AcharIndiceDoIndicador, which
 * carregaConfiguracao calls at its end, so they mean nothing until one of those has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using static SeldeRix.FormatoTransmissao;

namespace SeldeRix
{
    public class SerialConfig
    {
        /// <summary>
        /// Stored as its integer value under the INI key TipoComunicacao, so the numbers 0–2 must
        /// stay stable.
        /// </summary>
        public enum TipoDeComunicacao
        {
            Serial = 0,
            TCPClient = 1,        
            TCPServer = 2   
        }
        
        /// <summary>
        /// The initializer survives only in the INI-based constructor, which does not assign this
        /// field; carregaConfiguracao replaces it when a folder is set.
        /// </summary>
        private Indicadores pIndicador = FormatoTransmissao.Indicadores.Toledo_9091;        
        /// <summary>
        /// Full port name such as "COM3", not a number.
        /// </summary>
        private string pStrPorta;
        private int pIntBaudRate;
        private Parity pParidade;                    
        private int pIntDataBits;
        /// <summary>
        /// Kept as an int and cast to System.IO.Ports.StopBits by the StopBits property, so 1 means
        /// StopBits.One and 0 means StopBits.None.
        /// </summary>
        private int pIntStopBits;
        private string pStrProductName;
        private string pStrConfigKey;
        /// <summary>
        /// An empty folder makes carregaConfiguracao skip the INI file and keep the constructor
        /// values.
        /// </summary>
        private string pStrPasta = "";
        private ClsIni.Ini oSet;
        private string pStrIp;
        private int pIntPortaTcp;
        private bool lblnUsarVsp;
        /// <summary>
        /// Every constructor except the list one seeds this with a single WT21 entry, so element 0
        /// exists for the Indicador default in carregaConfiguracao.
        /// </summary>
        private List<Indicador> listaDeIndicadores;
        private TipoDeComunicacao pTpTipodeComunicacao;
        private Modbus.ModbusClm8 clm8;

        public SerialConfig(int indicador, int portaCom, int baudRate, int paridade, int dataBits, int stopBits)
        {
            // The integers are cast with no range check, so a value outside the enums is stored as
            // is.
            this.pIndicador = (Indicadores)indicador;
            // Example: portaCom 3 gives "COM3".
            this.pStrPorta = "COM" + portaCom;
            this.pIntBaudRate = baudRate;
            this.pParidade = (Parity)paridade;
            this.pIntDataBits = dataBits;
            this.pIntStopBits = stopBits;
            
            pTpTipodeComunicacao = TipoDeComunicacao.Serial;

            listaDeIndicadores = new List<Indicador>
            { 
                new Indicador(FormatoTransmissao.Indicadores.WT21, "WT21")
            };
        }

        /// <summary>
        /// TCP client variant; the serial fields keep their type defaults: a null port name, zero
        /// baud rate and bits, and Parity.None.
        /// </summary>
        public SerialConfig(int indicador, int portaTcp, string ip)
        {
            this.pIndicador = (Indicadores)indicador;
            this.pIntPortaTcp = portaTcp;
            this.pStrIp = ip;
            this.pTpTipodeComunicacao = TipoDeComunicacao.TCPClient;

            listaDeIndicadores = new List<Indicador>
            {
                new Indicador(FormatoTransmissao.Indicadores.WT21, "WT21")
            };
        }

        /// <summary>
        /// Only records where the settings live; nothing is loaded until carregaConfiguracao runs,
        /// and the communication type stays at its default 0, Serial.
        /// </summary>
        public SerialConfig(string aStrprductName, string aStrPasta, string aStrConfigKey)
        {
            pStrProductName = aStrprductName;
            pStrConfigKey = aStrConfigKey;
            pStrPasta = aStrPasta;

            listaDeIndicadores = new List<Indicador>
            {
                new Indicador(FormatoTransmissao.Indicadores.WT21, "WT21")
            };
        }

        public SerialConfig()
        {
            this.pIndicador = FormatoTransmissao.Indicadores.WT3000IR;
            this.pStrPorta = "COM1";
            this.pIntBaudRate = 9600;
            this.pParidade = Parity.None;
            this.pIntDataBits = 8;
            this.pIntStopBits = 1;
            this.pIntPortaTcp = 23;
            this.pStrIp = "127.0.0.1";

            pTpTipodeComunicacao = TipoDeComunicacao.TCPClient;

            listaDeIndicadores = new List<Indicador>
            {
                new Indicador(FormatoTransmissao.Indicadores.WT21, "WT21")
            };
        }

        /// <summary>
        /// Stores the caller's list reference, so later AddIndicador calls also change the caller's
        /// list; a null list makes AcharIndiceDoIndicador throw.
        /// </summary>
        public SerialConfig(List<Indicador> indicadores)
        {
            this.pIndicador = FormatoTransmissao.Indicadores.WT3000IR;
            this.pStrPorta = "COM1";
            this.pIntBaudRate = 9600;
            this.pParidade = Parity.None;
            this.pIntDataBits = 8;
            this.pIntStopBits = 1;
            this.pIntPortaTcp = 23;
            this.pStrIp = "127.0.0.1";
            this.pTpTipodeComunicacao = TipoDeComunicacao.TCPClient;
            this.listaDeIndicadores = indicadores;
        }


        /// <summary>
        /// A missing key falls back to the default shown in its call; the numeric keys go through
        /// Convert.ToInt32, which throws FormatException on non-numeric text.
        /// </summary>
        public void carregaConfiguracao()
        {
            if (!string.IsNullOrEmpty(pStrPasta))
            {
                const string PORTA_DEFAULT = "COM1";
                oSet = new ClsIni.Ini();
                oSet.SetDiretorioIni(pStrPasta);
                // Example: config key "A" puts every value of this link under
                // "ComunicacaoSerial_A".
                this.pStrPorta = oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "PortaCom", PORTA_DEFAULT);
                this.pIntBaudRate = Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "BaudRate", "9600"));
                this.pParidade = (Parity)Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "Paridade", Convert.ToInt16(Parity.None).ToString()));
                this.pIntDataBits = Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "DataBits", "8"));
                this.pIntStopBits = Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "StopBits", "1"));
                // The default is the first listed model, so the list must have an element 0.
                this.pIndicador = (FormatoTransmissao.Indicadores)Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "Indicador", ((int)listaDeIndicadores[0].tipo).ToString()));
                // The default 5600 differs from the 23 that the parameterless constructor sets.
                this.pIntPortaTcp = Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "PortaTcp", "5600"));
                this.pStrIp = oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "IP", "127.0.0.1");
                this.pTpTipodeComunicacao = (TipoDeComunicacao)Convert.ToInt32(oSet.ReadINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "TipoComunicacao", "0"));
            }
            // Runs even when no folder is set, so Indice and Descricao then follow the model the
            // constructor put in pIndicador.
            AcharIndiceDoIndicador();
        }

        /// <summary>
        /// If no list entry matches the model, both keep their previous values, initially 0 and
        /// null.
        /// </summary>
        public int Indice { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// Uses the same keys as carregaConfiguracao and writes enums as integers, so a save
        /// followed by a load gives back the same values.
        /// </summary>
        public void salvaConfiguracao()
        {
            oSet = new ClsIni.Ini();
            oSet.SetDiretorioIni(pStrPasta);
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "PortaCom", pStrPorta);
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "BaudRate", pIntBaudRate.ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "Paridade", Convert.ToInt32(pParidade).ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "DataBits", pIntDataBits.ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "StopBits", pIntStopBits.ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "Indicador", Convert.ToInt32(pIndicador).ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "PortaTcp", pIntPortaTcp.ToString());
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "IP", pStrIp);
            oSet.WriteINI(SeldeRix.My.MyApplication.Application.Info.Title, "ComunicacaoSerial_" + pStrConfigKey, "TipoComunicacao", Convert.ToInt32(pTpTipodeComunicacao).ToString());
       }

        public TipoDeComunicacao TipoComunicacao { get { return pTpTipodeComunicacao; } set { pTpTipodeComunicacao = value; } }
        public void Configurar(string aStrTitulo, Icon aIcon)
        {
            // The form receives this instance before carregaConfiguracao refreshes it from the INI
            // file.
            frmSerialConfig oFrm = new frmSerialConfig(this);
            this.carregaConfiguracao();


            oFrm.Text = pStrProductName + "-" + aStrTitulo;
            oFrm.Icon = aIcon;

            // Blocks until the form is closed.
            oFrm.ShowDialog();
        }

        /// <summary>
        /// Linear search for the first entry whose model equals pIndicador, so duplicates resolve
        /// to the lowest index. Example: list [WT21, W31] with W31 selected gives Indice 1.
        /// </summary>
        public void AcharIndiceDoIndicador()
        {
            int indice = 0;

            for (int i = 0; i < Indicadores.Count; i++)
            {
                if (Indicadores[i].tipo == this.pIndicador)
                {
                    indice = i;
                    this.Indice = indice;
                    this.Descricao = Indicadores[i].descricao;
                    break;
                }
            }
        }

        

        public bool UsarPortaSerialVirtual
        {
            get { return lblnUsarVsp; }
            set { lblnUsarVsp = value; }
        }

        public List<Indicador> Indicadores
        {
            get { return listaDeIndicadores; }
            set { listaDeIndicadores = value; }
        }
        public Indicadores Indicador { get { return this.pIndicador; } set { this.pIndicador = value; } }
        /// <summary>
        /// Uses the enum name as the description, e.g. W31 gives "W31".
        /// </summary>
        public void AddIndicador(Indicadores aIndicador)
        {
            listaDeIndicadores.Add(new Indicador(aIndicador, aIndicador.ToString()));
        }
        public void AddIndicador(Indicadores aIndicador, string descricao)
        {
            listaDeIndicadores.Add(new Indicador(aIndicador, descricao));
        }
        public int PortaTcp { get { return pIntPortaTcp; } set { pIntPortaTcp = value; } }
        public string Ip { get { return pStrIp; } set { pStrIp = value; } }
        public string Porta { get { return this.pStrPorta; } set { this.pStrPorta = value; } }
        public int BaudRate { get { return this.pIntBaudRate; } set { this.pIntBaudRate = value; } }
        public Parity Paridade { get { return this.pParidade; } set { this.pParidade = value; } }
        public int DataBits { get { return this.pIntDataBits; } set { this.pIntDataBits = value; } }
        public StopBits StopBits { get { return (StopBits)this.pIntStopBits; } set { this.pIntStopBits = (int)value; } }
        public bool isModoDemanda { get; set; }



        /// <summary>
        /// Holds a ModbusClm8 instance set from outside; nothing here creates it.
        /// </summary>
        internal Modbus.ModbusClm8 Clm8 { get => clm8; set => clm8 = value; }
        /// <summary>
        /// True only when the selected model is W31.
        /// </summary>
        internal bool IsClm8 { get => (this.Indicador == FormatoTransmissao.Indicadores.W31); }
    }
}
