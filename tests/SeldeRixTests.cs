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
        private static string NovoIni()
        {
            return Path.Combine(Path.GetTempPath(), "selderix_" + Guid.NewGuid().ToString("N") + ".ini");
        }

        private static bool Esperar(Func<bool> condicao, int ms = 5000)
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
            return (T)pai.Controls.Find(nome, true).Single();
        }

        [Fact]
        public void ReadWeight_TcpClient_JuntaQuadrosPeloTerminadorEReconecta()
        {
            var servidor = new TcpListener(IPAddress.Loopback, 0);
            servidor.Start();
            var leitor = new ReadWeight();
            var recebidos = new List<string>();
            leitor.DadoRecebidoEntrada += (s, e) => { lock (recebidos) recebidos.Add(e.DadoRecebido); };
            try
            {
                int porta = ((IPEndPoint)servidor.LocalEndpoint).Port;
                Assert.True(leitor.Comunicar(new SerialConfig((int)FormatoTransmissao.Indicadores.WT21, porta, "127.0.0.1")));
                string fim = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.WT21 }.Terminador;

                using (var cliente = Aceitar(servidor))
                {
                    Enviar(cliente, "ST,GS,+0001234kg" + fim + "ST,GS,+00");
                    Thread.Sleep(300);
                    Enviar(cliente, "01235kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 2; }));
                }
                Assert.Equal(new[] { "ST,GS,+0001234kg" + fim, "ST,GS,+0001235kg" + fim }, recebidos);
                Assert.True(leitor.LePeso());
                Assert.Equal(1235, leitor.Peso);

                // The indicator dropped the link: ReadWeight connects again by itself.
                using (var cliente = Aceitar(servidor))
                {
                    Enviar(cliente, "ST,GS,+0001236kg" + fim);
                    Assert.True(Esperar(() => { lock (recebidos) return recebidos.Count >= 3; }));
                }
                Assert.Equal("ST,GS,+0001236kg" + fim, recebidos[2]);
            }
            finally
            {
                leitor.Close();
                servidor.Stop();
            }
        }

        private static Socket Aceitar(TcpListener servidor)
        {
            var aceite = servidor.AcceptSocketAsync();
            Assert.True(aceite.Wait(5000), "ReadWeight did not connect");
            return aceite.Result;
        }

        private static void Enviar(Socket cliente, string texto)
        {
            cliente.Send(Encoding.ASCII.GetBytes(texto));
        }

        private static void Enviar(Stream pty, string texto)
        {
            byte[] dado = Encoding.ASCII.GetBytes(texto);
            pty.Write(dado, 0, dado.Length);
            pty.Flush();
        }

        [Fact]
        public void ReadWeight_PortaSerialEscolhidaNoControleAbreEJuntaQuadros()
        {
            string ligacao = "/dev/ttyUSBselderix", outra = Path.Combine(Path.GetTempPath(), "selderix_pty_" + Guid.NewGuid().ToString("N"));
            File.Delete(ligacao);
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + ligacao + " pty,raw,echo=0,link=" + outra) { UseShellExecute = false });
            var leitor = new ReadWeight();
            var recebidos = new List<string>();
            leitor.DadoRecebidoEntrada += (s, e) => { lock (recebidos) recebidos.Add(e.DadoRecebido); };
            try
            {
                Assert.True(Esperar(() => File.Exists(ligacao) && File.Exists(outra)), "socat made no pty pair");
                SerialConfig config;
                using (var controle = new SerialConfigControl())
                {
                    controle.Inicializar(new SerialConfig { TipoComunicacao = SerialConfig.TipoDeComunicacao.Serial, Indicador = FormatoTransmissao.Indicadores.WT21 });
                    controle.Porta = ligacao;
                    config = controle.GetConfiguracao();
                }
                Assert.Equal(ligacao, config.Porta);
                Assert.Equal(SerialConfig.TipoDeComunicacao.Serial, config.TipoComunicacao);
                Assert.True(leitor.Comunicar(config), leitor.Erro);
                string fim = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.WT21 }.Terminador;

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
                socat.Kill();
                socat.WaitForExit();
                File.Delete(ligacao);
                File.Delete(outra);
            }
        }
    }
}
