/*
 * Reads up to three weight outputs and the text-file settings from one configuration row, then
 * opens each enabled output as a serial port, TCP client or TCP server. Each new weight is rebuilt
 * as a W01 frame and handed to every output's own formatter. Immediate-rate outputs send it at
 * once, and regular-rate outputs send it on a 200 ms timer tick. CarregaSaidas must run before
 * weights arrive. It starts with FecharSaidas, which stops the timer and clears lBlnLeuPeso, so
 * nothing is sent until a weight has been read into the new outputs. The text file is written only
 * for stable weights.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using SeldeRix;
using SerialPort = SeldeRix.Auxiliar.SerialPort;

namespace FenneRix
{
    /// <summary>
    /// Saídas do peso e arquivo texto, como gravados na linha de configuracoes do indicador por
    /// FrmConfiguracao: cada saída habilitada repassa o peso no formato do indicador escolhido
    /// (FormatoTransmissao.pacote) pela serial, como cliente TCP ou como servidor TCP, a cada novo
    /// peso ou em taxa regular (taxa_transmissao 1, no ritmo do display, 200 ms).
    /// </summary>
    partial class frmFenneRix
    {
        /// <summary>
        /// One enabled output: its settings, whether it sends on the timer, a formatter holding its
        /// last weight, and whichever of Porta or Socket AbrirSaida created.
        /// </summary>
        private class Saida
        {
            public SerialConfig Config;
            public bool TaxaRegular;
            public FormatoTransmissao Formato = new FormatoTransmissao();
            public SerialPort Porta;
            public SeldeRix.WTSocket Socket;
            /// <summary>
            /// Time of the last TCP client connect attempt; Enviar retries only when more than 10
            /// seconds have passed since it.
            /// </summary>
            public DateTime UltimaConexao;
        }

        /// <summary>
        /// Starts empty rather than null, so the loops in FecharSaidas, NovoPesoNasSaidas and the
        /// tick work before the first load.
        /// </summary>
        private Saida[] lSaidas = new Saida[0];
        private Timer tmrSaidas;
        /// <summary>
        /// Set by NovoPesoNasSaidas and cleared by FecharSaidas; while false, the tick sends
        /// nothing.
        /// </summary>
        private bool lBlnLeuPeso;

        private bool lBlnCriarArquivoTexto;
        /// <summary>
        /// 0: recria o arquivo quando ele for apagado; 1: reescreve a cada novo peso estável.
        /// </summary>
        private int lIntFormaDeAtualizacao;
        private string lStrArquivoTexto;
        private string lStrPrefixoTxt;
        private string lStrSufixoTxt;
        /// <summary>
        /// Last weight text written in mode 1; reset to null on every load, so the first stable
        /// weight after a reload is written.
        /// </summary>
        private string lStrUltimoPesoArquivo;

        /// <summary>
        /// Lê as saídas e o arquivo texto da linha aIntLinha (lida por CarregaConfiguracoes) e
        /// reabre as saídas habilitadas.
        /// </summary>
        private void CarregaSaidas(ConfiguracoesDao rs, int aIntLinha)
        {
            // Releases the ports and sockets of the previous load and stops the timer before the
            // new row is read.
            FecharSaidas();

            // Como FrmConfiguracao: nas saídas 1 e 2 um BaudRate além da tabela indica o formato
            // novo; na 3, tipo_comunicacao3 preenchido, e os valores são lidos como estão.
            var lSaidasLidas = new System.Collections.Generic.List<Saida>();
            // Column suffixes: output 1 has none, output 2 uses "2", output 3 uses "3". Index 2 is
            // output 3, whose enable flag, TCP port and format columns have different names.
            string[] lStrSufixo = { "", "2", "3" };
            for (int i = 0; i < 3; i++)
            {
                string s = lStrSufixo[i];
                bool lBlnHabilitada = rs.GetBooleanP(i == 2 ? "TransmiteTcp" : "TransmiteSerial" + s, aIntLinha, false);
                if (!lBlnHabilitada)
                {
                    continue;
                }
                int lIntBaud = rs.GetIntP("BaudRate" + s, aIntLinha, 4);
                bool lBlnFormatoNovo = i == 2 ? rs.FieldsP("tipo_comunicacao3", aIntLinha) != null : lIntBaud >= Funcs.baudRatesRef.Length;
                var lConfig = new SerialConfig()
                {
                    Porta = DigitalScaleNet.DigitalScaleNet.NomeDaPorta(rs.GetIntP("PortaCom" + s, aIntLinha, 0).ToString()),
                    BaudRate = i == 2 ? lIntBaud : Funcs.adaptarBaudRate(lIntBaud),
                    Paridade = (Parity)rs.GetIntP("Paridade" + s, aIntLinha, 0),
                    DataBits = i == 2 ? rs.GetIntP("DataBits3", aIntLinha, 1) : Funcs.adaptarDataBits(rs.GetIntP("DataBits" + s, aIntLinha, 1)),
                    StopBits = i == 2 ? (StopBits)rs.GetIntP("StopBits3", aIntLinha, 0) : Funcs.adaptarStopBits(rs.GetIntP("StopBits" + s, aIntLinha, 0), lBlnFormatoNovo),
                    Ip = rs.GetStringP("ip" + s, aIntLinha, "127.0.0.1"),
                    PortaTcp = rs.GetIntP(i == 2 ? "PortaTcp" : "porta_tcp" + s, aIntLinha, 23),
                    TipoComunicacao = (SerialConfig.TipoDeComunicacao)rs.GetIntP("tipo_comunicacao" + s, aIntLinha, i == 2 ? 2 : 0),
                    Indicador = Funcs.AdaptarIndicador(rs.GetIntP(i == 2 ? "FormatoTcp" : "FormatoSerial" + s, aIntLinha, 0), lBlnFormatoNovo)
                };
                Saida lSaida = new Saida()
                {
                    Config = lConfig,
                    TaxaRegular = rs.GetIntP("taxa_transmissao" + (i == 0 ? "" : (i + 1).ToString()), aIntLinha, 1) == 1
                };
                // Only the output format is set, so IndicadorEntrada keeps its default, WT21_W02.
                // QuadroDe maps that to W01, which matches the frame NovoPesoNasSaidas feeds in.
                lSaida.Formato.IndicadorSaida = lConfig.Indicador;
                // If opening throws, the output still joins the list; Enviar then skips a missing
                // or closed port.
                AbrirSaida(lSaida);
                lSaidasLidas.Add(lSaida);
            }
            lSaidas = lSaidasLidas.ToArray();

            lBlnCriarArquivoTexto = rs.GetIntP("criar_arquivo_texto", aIntLinha, 0) == 1;
            lIntFormaDeAtualizacao = rs.GetIntP("forma_atualizacao", aIntLinha, 0);
            lStrArquivoTexto = rs.GetStringP("local_arquivo_texto", aIntLinha, V.pastaProgramData + "peso.txt");
            lStrPrefixoTxt = rs.GetStringP("prefixo_txt", aIntLinha, "");
            lStrSufixoTxt = rs.GetStringP("sufixo_txt", aIntLinha, ",Kg");
            lStrUltimoPesoArquivo = null;

            if (tmrSaidas == null)
            {
                // Created once and reused across loads, so the Tick handler is attached only once.
                tmrSaidas = new Timer(components) { Interval = 200 };
                tmrSaidas.Tick += TmrSaidas_Tick;
            }
            // Off when no output is enabled; the text file does not depend on the timer.
            tmrSaidas.Enabled = lSaidas.Length > 0;
        }

        private void AbrirSaida(Saida aSaida)
        {
            SerialConfig c = aSaida.Config;
            try
            {
                switch (c.TipoComunicacao)
                {
                    case SerialConfig.TipoDeComunicacao.Serial:
                        aSaida.Porta = new SerialPort() { PortName = c.Porta, BaudRate = c.BaudRate, Parity = c.Paridade, DataBits = c.DataBits, StopBits = c.StopBits };
                        aSaida.Porta.Open();
                        break;
                    case SerialConfig.TipoDeComunicacao.TCPClient:
                        aSaida.Socket = new SeldeRix.WTSocket();
                        // Set before the first attempt, so Enviar waits more than 10 s before it
                        // retries.
                        aSaida.UltimaConexao = DateTime.Now;
                        aSaida.Socket.socketConnect(c.Ip, c.PortaTcp);
                        break;
                    case SerialConfig.TipoDeComunicacao.TCPServer:
                        aSaida.Socket = new SeldeRix.WTSocket();
                        aSaida.Socket.socketListen(c.PortaTcp);
                        break;
                }
            }
            catch (Exception)
            {
                // Porta ausente ou ocupada: a saída fica fechada, a pesagem continua.
            }
        }

        private void FecharSaidas()
        {
            if (tmrSaidas != null)
            {
                tmrSaidas.Enabled = false;
            }
            // Each output is closed inside its own try, so one failing close does not stop the
            // rest or the reset below.
            foreach (Saida lSaida in lSaidas)
            {
                try
                {
                    if (lSaida.Porta != null)
                    {
                        lSaida.Porta.Close();
                    }
                    if (lSaida.Socket != null)
                    {
                        lSaida.Socket.Close();
                    }
                }
                catch (Exception)
                {
                }
            }
            lSaidas = new Saida[0];
            lBlnLeuPeso = false;
        }

        private void Enviar(Saida aSaida)
        {
            // Built from the last weight this output's formatter read.
            string lStrPacote = aSaida.Formato.pacote();
            try
            {
                if (aSaida.Porta != null)
                {
                    // A serial port that failed to open is skipped.
                    if (aSaida.Porta.IsOpen)
                    {
                        aSaida.Porta.Write(lStrPacote);
                    }
                }
                else if (aSaida.Socket != null)
                {
                    // O cliente TCP tenta de novo a cada 10 s enquanto não conecta.
                    if (aSaida.Config.TipoComunicacao == SerialConfig.TipoDeComunicacao.TCPClient
                        && !aSaida.Socket.Conectado && !aSaida.Socket.Conectando
                        && (DateTime.Now - aSaida.UltimaConexao).TotalSeconds > 10)
                    {
                        aSaida.UltimaConexao = DateTime.Now;
                        aSaida.Socket.socketConnect(aSaida.Config.Ip, aSaida.Config.PortaTcp);
                    }
                    aSaida.Socket.Send(lStrPacote);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chamado a cada novo peso do controle (MostrarPeso).
        /// </summary>
        private void EnviarPeso()
        {
            // When PesoOk is false, status "OL" makes the frame carry a blank weight, which the
            // formatters read as overload.
            NovoPesoNasSaidas(sdgBal.PesoOk ? sdgBal.Status : "OL", sdgBal.IsLiquido, sdgBal.Peso, sdgBal.Ponto);
        }

        /// <summary>
        /// O peso entra em cada saída como o quadro W01 que o controle manda ao display
        /// ("ST,GS,+0001234kg"; status ST, US ou OL), e sai no formato dela; o arquivo texto
        /// recebe prefixo + peso + sufixo quando o peso é estável.
        /// </summary>
        internal void NovoPesoNasSaidas(string aStrStatus, bool aBlnLiquido, double aDblPeso, int aIntPonto)
        {
            // For example, aIntPonto 2 gives "0.00" and aIntPonto 0 gives "0".
            string lStrMascara = aIntPonto > 0 ? "0." + new string('0', aIntPonto) : "0";
            string lStrQuadro = aStrStatus + "," + (aBlnLiquido ? "NT" : "GS") + ",";
            // Example: stable gross 12.34 with Ponto 2 formats as "12.34", pads to "0012.34" and
            // gives "ST,GS,+0012.34kg". That is 16 characters before CR LF, the length LerW01
            // expects. Overload gives "OL,GS,+" and nine spaces. The unit is always kg.
            lStrQuadro += aStrStatus == "OL" ? "+" + new string(' ', 9)
                : (aDblPeso < 0 ? "-" : "+") + Math.Abs(aDblPeso).ToString(lStrMascara, CultureInfo.InvariantCulture).PadLeft(7, '0') + "kg";
            lStrQuadro += "\r\n";
            foreach (Saida lSaida in lSaidas)
            {
                lSaida.Formato.LerPeso(lStrQuadro);
                // Regular-rate outputs only store the weight here; TmrSaidas_Tick sends it.
                if (!lSaida.TaxaRegular)
                {
                    Enviar(lSaida);
                }
            }
            lBlnLeuPeso = true;

            if (lBlnCriarArquivoTexto && aStrStatus == "ST")
            {
                // Uses the current culture, unlike the invariant frame above, so the file's
                // decimal separator follows system settings.
                string lStrPeso = aDblPeso.ToString(lStrMascara);
                // In mode 1, the file is written whenever the stable weight text differs from the
                // last one written. Any other mode value writes only while the file is absent.
                bool lBlnEscrever = lIntFormaDeAtualizacao == 1 ? lStrPeso != lStrUltimoPesoArquivo : !File.Exists(lStrArquivoTexto);
                if (lBlnEscrever)
                {
                    try
                    {
                        File.WriteAllText(lStrArquivoTexto, lStrPrefixoTxt + lStrPeso + lStrSufixoTxt);
                        // Updated only after a successful write, so a failed write is attempted
                        // again on the next stable weight.
                        lStrUltimoPesoArquivo = lStrPeso;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Every 200 ms, resends the last weight read to the regular-rate outputs, even when it has
        /// not changed.
        /// </summary>
        private void TmrSaidas_Tick(object sender, EventArgs e)
        {
            if (!lBlnLeuPeso)
            {
                return;
            }
            foreach (Saida lSaida in lSaidas)
            {
                if (lSaida.TaxaRegular)
                {
                    Enviar(lSaida);
                }
            }
        }
    }
}
