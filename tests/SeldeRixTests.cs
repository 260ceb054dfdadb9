/*
 * Tests the SeldeRix communication classes. SerialConfig saves its fields to a section of an INI
 * file and reads them back, both directly and through its modal configuration dialog. ReadWeight
 * receives indicator readings from a local TCP listener and from a socat pty pair, and each test
 * checks that a reading split across two sends is raised as one frame ending in the indicator's
 * terminator. Every test works on its own temporary INI file, listener port or pty pair. Each test
 * releases that resource in a finally block, so a failed assertion leaves nothing behind for later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SeldeRix;
using Xunit;

namespace Tests
{
    public class SeldeRixTests
    {
        /// <summary>
        /// A new GUID per call gives each test a file of its own, which its finally block deletes.
        /// </summary>
        private static string NovoIni()
        {
            return Path.Combine(Path.GetTempPath(), "selderix_" + Guid.NewGuid().ToString("N") + ".ini");
        }

        /// <summary>
        /// Pumps Windows Forms messages while it polls, so timers and handlers on this thread can
        /// run during the wait. After the timeout it checks the condition once more, so a condition
        /// that turns true at the last moment still passes.
        /// </summary>
        private static bool Esperar(Func<bool> condicao, int ms = 20000)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao() && relogio.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condicao();
        }

        private static T Achar<T>(Control pai, string nome) where T : Control
        {
            // Searches nested containers too. Single throws unless exactly one control has the
            // name, and the cast throws if that control is of another type.
            return (T)pai.Controls.Find(nome, true).Single();
        }

        [Fact]
        public void SerialConfig_SalvaECarregaCadaCampoPeloIni()
        {
            string ini = NovoIni();
            try
            {
                // The third argument names the INI section, which is checked below as
                // [ComunicacaoSerial_Teste].
                var salvo = new SerialConfig("FenneRix", ini, "Teste")
                {
                    Porta = "/dev/ttyUSB3", BaudRate = 19200, Paridade = Parity.Even, DataBits = 7, StopBits = StopBits.Two,
                    Indicador = FormatoTransmissao.Indicadores.Toledo_9091, PortaTcp = 5601, Ip = "192.168.0.9",
                    TipoComunicacao = SerialConfig.TipoDeComunicacao.TCPServer
                };
                // The same indicator is registered on the saving and the loading object; the
                // loaded Indice of 1 and Descricao "Toledo" are checked against it.
                salvo.AddIndicador(FormatoTransmissao.Indicadores.Toledo_9091, "Toledo");
                salvo.salvaConfiguracao();
                Assert.Contains("[ComunicacaoSerial_Teste]", File.ReadAllText(ini));

                var lido = new SerialConfig("FenneRix", ini, "Teste");
                lido.AddIndicador(FormatoTransmissao.Indicadores.Toledo_9091, "Toledo");
                lido.carregaConfiguracao();
                Assert.Equal("/dev/ttyUSB3", lido.Porta);
                Assert.Equal(19200, lido.BaudRate);
                Assert.Equal(Parity.Even, lido.Paridade);
                Assert.Equal(7, lido.DataBits);
                Assert.Equal(StopBits.Two, lido.StopBits);
                Assert.Equal(FormatoTransmissao.Indicadores.Toledo_9091, lido.Indicador);
                Assert.Equal(1, lido.Indice);
                Assert.Equal("Toledo", lido.Descricao);
                Assert.Equal(5601, lido.PortaTcp);
                Assert.Equal("192.168.0.9", lido.Ip);
                Assert.Equal(SerialConfig.TipoDeComunicacao.TCPServer, lido.TipoComunicacao);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void Configurar_MostraOQueEstaNoIniESalvarGrava()
        {
            string ini = NovoIni();
            try
            {
                new SerialConfig("FenneRix", ini, "Dialogo")
                {
                    Porta = "", BaudRate = 4800, Paridade = Parity.Odd, DataBits = 7, StopBits = StopBits.One,
                    Indicador = FormatoTransmissao.Indicadores.WT21, PortaTcp = 5600, Ip = "10.0.0.5",
                    TipoComunicacao = SerialConfig.TipoDeComunicacao.TCPClient
                }.salvaConfiguracao();

                var config = new SerialConfig("FenneRix", ini, "Dialogo");
                string titulo = null, tipo = null, ip = null, baud = null, erro = null;
                bool tcpVisivel = false, serialVisivel = true;
                // Configurar shows a modal dialog and blocks, so this timer runs on the same
                // thread inside the dialog's message loop. It stops itself as soon as the form is
                // visible, so its edits run only once. If a control is not found, the exception is
                // kept and the form is closed so that Configurar returns.
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    var frm = Application.OpenForms.OfType<frmSerialConfig>().FirstOrDefault();
                    if (frm == null || !frm.Visible) return;
                    timer.Stop();
                    try
                    {
                        titulo = frm.Text;
                        tipo = Achar<ComboBox>(frm, "cmbTipoComunicacao").Text;
                        ip = Achar<TextBox>(frm, "txtIP").Text;
                        baud = Achar<ComboBox>(frm, "cmbBaudRate").Text;
                        tcpVisivel = Achar<Panel>(frm, "pnlTcp").Visible;
                        serialVisivel = Achar<Panel>(frm, "pnlSerial").Visible;
                        Achar<TextBox>(frm, "txtPortaTcp").Text = "5700";
                        // Index 2 of this combo saves as TCPServer, as the reload below shows.
                        Achar<ComboBox>(frm, "cmbTipoComunicacao").SelectedIndex = 2;
                        Achar<Button>(frm, "btnSalvar").PerformClick();
                    }
                    catch (Exception ex)
                    {
                        erro = ex.ToString();
                        frm.Close();
                    }
                };
                timer.Start();
                // The dialog title joins the first constructor argument and this one:
                // "FenneRix-Entrada".
                config.Configurar("Entrada", null);
                timer.Dispose();

                Assert.Null(erro);
                Assert.Equal("FenneRix-Entrada", titulo);
                Assert.Equal("TCP Client", tipo);
                Assert.Equal("10.0.0.5", ip);
                Assert.Equal("4800", baud);
                Assert.True(tcpVisivel);
                Assert.False(serialVisivel);

                // A fresh object reads the INI file. Salvar wrote the port and type changed in the
                // dialog, and kept the fields left alone.
                var lido = new SerialConfig("FenneRix", ini, "Dialogo");
                lido.carregaConfiguracao();
                Assert.Equal(5700, lido.PortaTcp);
                Assert.Equal(SerialConfig.TipoDeComunicacao.TCPServer, lido.TipoComunicacao);
                Assert.Equal("10.0.0.5", lido.Ip);
                Assert.Equal(4800, lido.BaudRate);
                Assert.Equal(Parity.Odd, lido.Paridade);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void ReadWeight_TcpClient_JuntaQuadrosPeloTerminadorEReconecta()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            var servidor = new TcpListener(IPAddress.Loopback, 0);
            servidor.Start();
            var leitor = new ReadWeight();
            var recebidos = new List<string>();
            leitor.DadoRecebidoEntrada += (s, e) => { lock (recebidos) recebidos.Add(e.DadoRecebido); };
            try
            {
                int porta = ((IPEndPoint)servidor.LocalEndpoint).Port;
                Assert.True(leitor.Comunicar(new SerialConfig((int)FormatoTransmissao.Indicadores.WT21, porta, "127.0.0.1")));
                // The WT21 terminator marks the end of each frame in the data sent below.
                string fim = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.WT21 }.Terminador;

                using (var cliente = Aceitar(servidor))
                {
                    // The first send holds one whole frame and the start of the next. The pause
                    // makes the tail arrive in a separate read, so "ST,GS,+00" and "01235kg" must
                    // be joined into a single reading.
                    Enviar(cliente, "ST,GS,+0001234kg" + fim + "ST,GS,+00");
                    Thread.Sleep(300);
                    Enviar(cliente, "01235kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 2; }));
                }
                Assert.Equal(new[] { "ST,GS,+0001234kg" + fim, "ST,GS,+0001235kg" + fim }, recebidos);
                // LePeso parses the last frame received: "+0001235kg" gives 1235.
                Assert.True(leitor.LePeso());
                Assert.Equal(1235, leitor.Peso);

                // The indicator dropped the link: ReadWeight connects again by itself.
                using (var cliente = Aceitar(servidor))
                {
                    // This socket exists only because ReadWeight connected again after the
                    // previous one was disposed; otherwise Aceitar fails after 20 s.
                    Enviar(cliente, "ST,GS,+0001236kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 3; }));
                    // Two readings in one chunk are two readings.
                    Enviar(cliente, "ST,GS,+0001237kg" + fim + "ST,GS,+0001238kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 5; }));
                }
                Assert.Equal("ST,GS,+0001236kg" + fim, recebidos[2]);
                Assert.Equal(new[] { "ST,GS,+0001237kg" + fim, "ST,GS,+0001238kg" + fim }, recebidos.Skip(3));
            }
            finally
            {
                leitor.Close();
                servidor.Stop();
            }
        }

        private static Socket Aceitar(TcpListener servidor)
        {
            // Waits at most 20 s for ReadWeight to connect, then fails with the given message.
            var aceite = servidor.AcceptSocketAsync();
            Assert.True(aceite.Wait(20000), "ReadWeight did not connect");
            return aceite.Result;
        }

        private static void Enviar(Socket cliente, string texto)
        {
            cliente.Send(Encoding.ASCII.GetBytes(texto));
        }

        private static void Enviar(Stream pty, string texto)
        {
            // Flush pushes the bytes to the pty before the caller pauses, so the pause separates
            // two reads.
            byte[] dado = Encoding.ASCII.GetBytes(texto);
            pty.Write(dado, 0, dado.Length);
            pty.Flush();
        }

        [Fact]
        public void ReadWeight_PortaSerialEscolhidaNoControleAbreEJuntaQuadros()
        {
            // Both paths get random suffixes, so runs never clash. socat links two raw ptys
            // without echo: bytes written to the second path come out of the first one unchanged.
            string ligacao = "/dev/ttyUSBselderix" + Guid.NewGuid().ToString("N").Substring(0, 8), outra = Path.Combine(Path.GetTempPath(), "selderix_pty_" + Guid.NewGuid().ToString("N"));
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + ligacao + " pty,raw,echo=0,link=" + outra) { UseShellExecute = false });
            var leitor = new ReadWeight();
            var recebidos = new List<string>();
            leitor.DadoRecebidoEntrada += (s, e) => { lock (recebidos) recebidos.Add(e.DadoRecebido); };
            try
            {
                // socat creates the symlinks asynchronously, so the test waits for both before
                // opening them.
                Assert.True(Esperar(() => File.Exists(ligacao) && File.Exists(outra)), "socat made no pty pair");
                SerialConfig config;
                using (var controle = new SerialConfigControl())
                {
                    // The port is set after Inicializar, and the check below shows that
                    // GetConfiguracao carries it into the returned config.
                    controle.Inicializar(new SerialConfig { TipoComunicacao = SerialConfig.TipoDeComunicacao.Serial, Indicador = FormatoTransmissao.Indicadores.WT21 });
                    controle.Porta = ligacao;
                    config = controle.GetConfiguracao();
                }
                Assert.Equal(ligacao, config.Porta);
                Assert.Equal(SerialConfig.TipoDeComunicacao.Serial, config.TipoComunicacao);
                // When Comunicar fails, ReadWeight's Erro text becomes the assertion message.
                Assert.True(leitor.Comunicar(config), leitor.Erro);
                string fim = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.WT21 }.Terminador;

                // The test writes to the other end as the indicator would.
                using (var indicador = new FileStream(outra, FileMode.Open, FileAccess.Write))
                {
                    Enviar(indicador, "ST,GS,+0001234kg" + fim + "ST,GS,+00");
                    Thread.Sleep(300);
                    Enviar(indicador, "01235kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 2; }));
                }
                Assert.Equal(new[] { "ST,GS,+0001234kg" + fim, "ST,GS,+0001235kg" + fim }, recebidos);
            }
            finally
            {
                leitor.Close();
                // socat is killed and awaited before the symlinks are deleted, in case they remain
                // after it exits.
                socat.Kill();
                socat.WaitForExit();
                File.Delete(ligacao);
                File.Delete(outra);
            }
        }
    }
}
