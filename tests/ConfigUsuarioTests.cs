/*
 * Tests the user configuration reached from the weighing window by operating each dialog through
 * its own controls, as a user would. Each test points the shared static state in V and Balancas at
 * a new temporary folder and opens the indicator windows, some of them on a UDP scale simulator.
 * Before a click that opens a modal dialog, a test registers a WinForms timer with Quando, and
 * that timer finds the dialog inside its modal loop and operates it; dialogs opened from inside
 * another dialog register their own Quando within the outer handler. Esperar pumps the message
 * loop while it polls for weights, TCP or serial frames, files and history rows, and Dispose
 * closes what the test opened and deletes the folder.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using FenneRix;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using Microsoft.Win32;
using SeldeRix;
using SimuladorBalanca;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Configuração do usuário aberta pela janela de pesagem (botão Configuração do usuário), como
    /// o usuário a usa: cada diálogo é operado pelos seus botões quando aparece.
    /// </summary>
    public class ConfigUsuarioTests : IDisposable
    {
        /// <summary>
        /// Per-test folder ending in "/", so paths are built by plain concatenation such as
        /// lStrPasta + "Fennerix.ini".
        /// </summary>
        private readonly string lStrPasta;
        /// <summary>
        /// Set only by Abrir(true), which is why Dispose disposes it with ?.
        /// </summary>
        private Simulador sim;

        /// <summary>
        /// The statics in V and Balancas outlive each test, so they are pointed at the new folder
        /// or set to null here, and no connection or indicator recordset from an earlier test
        /// carries over.
        /// </summary>
        public ConfigUsuarioTests()
        {
            lStrPasta = Path.Combine(Path.GetTempPath(), "cfgusr" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(lStrPasta);
            V.pastaProgramData = lStrPasta;
            V.oIni.SetDiretorioIni(lStrPasta + "Fennerix.ini");
            V.arquivoPrintScreen = null;
            Balancas.cnnSettings = null;
            Balancas.rscmdIndicadores = null;
        }

        /// <summary>
        /// Abre as janelas do banco novo; com balança, a do indicador 0 lê a balança substituta
        /// (stubs/SimuladorBalanca: 4 células de 1000 counts, 2000 kg).
        /// </summary>
        private frmFenneRix Abrir(bool comBalanca = false)
        {
            // This must run first, because Executar uses Balancas.cnnSettings, and the geral rows
            // have to exist before AbrirIndicadores opens the windows that read them.
            Balancas.DadosDosIndicadores();
            if (comBalanca)
            {
                sim = new Simulador { TipoAd = TipoAD.HBM };
                // Four cells at 1000 counts at 0.5 kg a count give the 4 × 1000 × 0.5 = 2000 kg
                // that the tests wait for.
                for (int i = 1; i <= 4; i++) sim.Counts[i] = 1000;
                sim.CarregarParametros(Simulador.ParametrosV8(TipoAD.HBM, 4, 60000, 10, 0, 0.5, 0, false, "127.0.0.1", 5005, "CS"));
                // Indicator 0 gets communication type 1 with the loopback IP and the UDP port that
                // AbrirUdp returns, so its window polls the simulator.
                Executar("INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (0, 1, '127.0.0.1', " + sim.AbrirUdp() + ")");
            }
            // Sem balança: uma porta serial que a máquina não tem, não a COM1 (/dev/ttyS0) dela.
            foreach (int codigo in comBalanca ? new[] { 5 } : new[] { 0, 5 })
                Executar("INSERT INTO geral (codigo, tipo_comunicacao_bal, porta) VALUES (" + codigo + ", 0, '" + lStrPasta + "sem_porta')");
            // Index 0 is the window that the tests treat as indicator 0.
            Balancas.AbrirIndicadores();
            return Balancas.lOFrmFenneRix[0];
        }

        /// <summary>
        /// Runs SQL on the shared settings connection and returns the first column of the first
        /// row. The tests pass COUNT(*) results through Convert.ToInt32 and discard the result of
        /// INSERTs.
        /// </summary>
        private static object Executar(string sql)
        {
            using (var cmd = Balancas.cnnSettings.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Windows are closed before the simulator and the connection, and the statics are nulled
        /// again, so the next constructor starts without them; the recursive delete removes
        /// everything the test wrote to the folder.
        /// </summary>
        public void Dispose()
        {
            Balancas.FecharIndicadores();
            sim?.Dispose();
            Balancas.cnnSettings.Close();
            Balancas.cnnSettings = null;
            Balancas.rscmdIndicadores = null;
            Directory.Delete(lStrPasta, true);
        }

        /// <summary>
        /// Returns when ate is true or after ms, whichever comes first, and never throws on
        /// timeout, so callers assert afterwards. DoEvents every 20 ms keeps timers, Quando
        /// handlers and window updates running on the test thread; with ate null it simply waits
        /// the whole time.
        /// </summary>
        private static void Esperar(int ms, Func<bool> ate = null)
        {
            var fim = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fim && (ate == null || !ate()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Executa acao no primeiro formulário aberto que atenda filtro, assim que ele aparecer (de
        /// dentro do laço modal que o mostra).
        /// </summary>
        private static void Quando(Func<Form, bool> filtro, Action<Form> acao)
        {
            // This is the Windows Forms timer, which ticks on the UI thread, so it also fires
            // while a modal dialog runs its own message loop.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Only visible forms count, and the first match in Application.OpenForms order
                // wins.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && filtro(x));
                if (f != null)
                {
                    // The timer is stopped and disposed before acao runs, because acao may open
                    // another modal loop in which further ticks would run acao a second time.
                    t.Stop();
                    t.Dispose();
                    acao(f);
                }
            };
            t.Start();
        }

        /// <summary>
        /// Typed shorthand: it matches the first visible form of type T.
        /// </summary>
        private static void Quando<T>(Action<T> acao) where T : Form
        {
            Quando(f => f is T, f => acao((T)f));
        }

        /// <summary>
        /// Responde à próxima caixa de mensagem e devolve o texto dela em texto[0].
        /// </summary>
        private static string[] ResponderCaixa(DialogResult resposta)
        {
            // An array lets the handler fill the text later; the caller reads texto[0] only after
            // the box has been answered.
            var texto = new string[1];
            // The message box is found by its runtime type name, and its text is read from the
            // non-public instance field msgbox_text by reflection.
            Quando(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                texto[0] = (string)campo.GetValue(f);
                // Setting DialogResult on a modal form closes it with that answer.
                f.DialogResult = resposta;
            });
            return texto;
        }

        /// <summary>
        /// Reads a private static field of Balancas by name, such as oNotifyIcon or
        /// oContextMenuStrip.
        /// </summary>
        private static T Balanca<T>(string campo)
        {
            return (T)typeof(Balancas).GetField(campo, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        }

        private static T Controle<T>(Form f, string nome) where T : Control
        {
            // Find with true also searches nested containers, and Single throws when no control or
            // more than one control has the name.
            return (T)f.Controls.Find(nome, true).Single();
        }

        /// <summary>
        /// Abre FrmConfiguracao pela janela, aplica configurar nele e clica Salvar.
        /// </summary>
        private static void Configurar(frmFenneRix janela, Action<FrmConfiguracao> configurar)
        {
            // Registered before the click because the click does not return until the dialog
            // closes, and by then it is too late to operate it.
            Quando<FrmConfiguracao>(f =>
            {
                configurar(f);
                f.btnSalvar.PerformClick();
            });
            janela.btnConfiguracao.PerformClick();
        }

        /// <summary>
        /// Output n's controls are named with n as a suffix (chkHabilitarSaida1, saida1, …); the IP
        /// is always the loopback.
        /// </summary>
        private static void ConfigurarSaida(FrmConfiguracao f, int n, bool regular, SerialConfig.TipoDeComunicacao tipo, int portaTcp, FormatoTransmissao.Indicadores indicador)
        {
            Controle<CheckBox>(f, "chkHabilitarSaida" + n).Checked = true;
            Controle<CheckBox>(f, "chkTransmitirRegular" + n).Checked = regular;
            var saida = Controle<SerialConfigControl>(f, "saida" + n);
            saida.TipoComunicacao = tipo;
            saida.Ip = "127.0.0.1";
            saida.PortaTcp = portaTcp;
            saida.Indicador = indicador;
        }

        private static int PortaLivre()
        {
            // Port 0 lets the system choose a free port, which is released again so the program
            // can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>
        /// O primeiro quadro recebido, até o terminador.
        /// </summary>
        private static string Ler(Stream fluxo, string terminador)
        {
            var lido = new StringBuilder();
            var buffer = new byte[256];
            // With an 8 s read timeout, a silent peer makes Read throw instead of blocking
            // forever.
            if (fluxo.CanTimeout) fluxo.ReadTimeout = 8000;
            while (!lido.ToString().Contains(terminador))
            {
                int n = fluxo.Read(buffer, 0, buffer.Length);
                if (n == 0) break;
                // Code page 28591 is ISO-8859-1, which maps each byte to one char, so frame bytes
                // arrive unchanged.
                lido.Append(Encoding.GetEncoding(28591).GetString(buffer, 0, n));
            }
            string texto = lido.ToString();
            // Keeps the text up to and including the first terminator; for example, "A\r\nB" read
            // with "\r\n" gives "A\r\n".
            return texto.Substring(0, texto.IndexOf(terminador) + terminador.Length);
        }

        /// <summary>
        /// Saves three outputs, button rights, the language and the text file, then reopens the
        /// dialog and compares each saved value with what it shows.
        /// </summary>
        [Fact]
        public void ConfiguracaoSalvaVoltaIgualAoReabrir()
        {
            frmFenneRix janela = Abrir();
            Configurar(janela, f =>
            {
                ConfigurarSaida(f, 1, false, SerialConfig.TipoDeComunicacao.Serial, 23, FormatoTransmissao.Indicadores.Dutyweight);
                var s1 = Controle<SerialConfigControl>(f, "saida1");
                s1.Porta = "/dev/ttyS2";
                s1.BaudRate = 19200;
                s1.Paridade = Parity.Even;
                s1.DataBits = 7;
                s1.StopBits = StopBits.Two;
                ConfigurarSaida(f, 2, true, SerialConfig.TipoDeComunicacao.TCPClient, 4001, FormatoTransmissao.Indicadores.SartoriusQC);
                Controle<SerialConfigControl>(f, "saida2").Ip = "127.0.0.2";
                Controle<SerialConfigControl>(f, "saida2").Porta = "/dev/ttyS0";
                ConfigurarSaida(f, 3, false, SerialConfig.TipoDeComunicacao.TCPServer, PortaLivre(), FormatoTransmissao.Indicadores.WT27W07);
                // Output 3 is filled in and then disabled, to show that a disabled output still
                // keeps its type and indicator (lido[2]).
                Controle<CheckBox>(f, "chkHabilitarSaida3").Checked = false;
                f.chkHabilitaZero.Checked = false;
                f.chkHabilitaTara.Checked = true;
                f.chkHabilitaFechar.Checked = false;
                // Index 2 is saved to the ini as Language "es", which is checked below.
                f.cmbIdioma.SelectedIndex = 2;
                // frmArquivoTexto opens from inside FrmConfiguracao, so its handler is registered
                // within the outer one, just before btnArquivoTexto is clicked.
                Quando<frmArquivoTexto>(a =>
                {
                    a.chkCriarArquivoTexto.Checked = true;
                    a.cmbFormaDeAtualizacao.SelectedIndex = 1;
                    a.txtArquivo.Text = lStrPastaTeste() + "saida.txt";
                    a.txtPrefixo.Text = "P=";
                    a.txtSufixo.Text = ";kg";
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
            });

            // A janela relê a linha: os botões seguem a configuração.
            Assert.False(janela.btnZerar.Enabled);
            Assert.True(janela.btnTarar.Enabled);
            Assert.False(janela.btnFechar.Enabled);
            Assert.Equal("es", V.oIni.ReadINI("Config", "Language", ""));

            string[] lido = null;
            // The second opening only reads the controls and leaves with Voltar, without saving.
            Quando<FrmConfiguracao>(f =>
            {
                lido = Enumerable.Range(1, 3).Select(n =>
                {
                    var s = Controle<SerialConfigControl>(f, "saida" + n);
                    return string.Join("|", Controle<CheckBox>(f, "chkHabilitarSaida" + n).Checked, Controle<CheckBox>(f, "chkTransmitirRegular" + n).Checked,
                        s.TipoComunicacao, s.Porta, s.BaudRate, s.Paridade, s.DataBits, s.StopBits, s.Ip, s.PortaTcp, s.Indicador);
                }).Concat(new[] { string.Join("|", f.chkHabilitaZero.Checked, f.chkHabilitaTara.Checked, f.chkHabilitaFechar.Checked) }).ToArray();
                Quando<frmArquivoTexto>(a =>
                {
                    lido = lido.Concat(new[] { string.Join("|", a.chkCriarArquivoTexto.Checked, a.cmbFormaDeAtualizacao.SelectedIndex, a.txtArquivo.Text, a.txtPrefixo.Text, a.txtSufixo.Text) }).ToArray();
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
                f.btnVoltar.PerformClick();
            });
            janela.btnConfiguracao.PerformClick();

            Assert.Equal("True|False|Serial|/dev/ttyS2|19200|Even|7|Two|127.0.0.1|23|Dutyweight", lido[0]);
            // The serial fields of output 2 were not set, so they come back as 9600, None, 8, One,
            // while its port /dev/ttyS0 is kept even under TCPClient.
            Assert.Equal("True|True|TCPClient|/dev/ttyS0|9600|None|8|One|127.0.0.2|4001|SartoriusQC", lido[1]);
            // The middle of lido[2] holds the port from PortaLivre, which varies between runs, so
            // only its start and end are checked.
            Assert.StartsWith("False|False|TCPServer|", lido[2]);
            Assert.EndsWith("|WT27W07", lido[2]);
            Assert.Equal("False|True|False", lido[3]);
            Assert.Equal("True|1|" + lStrPastaTeste() + "saida.txt|P=|;kg", lido[4]);
        }

        /// <summary>
        /// Com o programa em português, o usuário escolhe inglês e iniciar com o sistema; reaberto, o
        /// diálogo mostra o que foi salvo. O registro do Mono não tem a chave Run (README, Run): o
        /// teste a cria e a tira no fim.
        /// </summary>
        [Fact]
        public void IdiomaEIniciarComOSistemaSalvosVoltamAoReabrir()
        {
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            string[] antes;
            // Value names are recorded before the test, and CreateSubKey opens the Run key or
            // creates it.
            using (var chave = Registry.CurrentUser.OpenSubKey(run)) antes = chave?.GetValueNames();
            Registry.CurrentUser.CreateSubKey(run).Close();
            var cultura = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("pt-BR");
            try
            {
                frmFenneRix janela = Abrir();
                Configurar(janela, f =>
                {
                    // Index 1 is expected back as "1|True".
                    f.cmbIdioma.SelectedIndex = 1;
                    f.chkIniciar.Checked = true;
                });
                string lido = null;
                Quando<FrmConfiguracao>(f =>
                {
                    lido = f.cmbIdioma.SelectedIndex + "|" + f.chkIniciar.Checked;
                    f.btnVoltar.PerformClick();
                });
                janela.btnConfiguracao.PerformClick();
                Assert.Equal("1|True", lido);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultura;
                // If the key did not exist before, the whole key is removed; otherwise only the
                // values added during the test are deleted.
                if (antes == null)
                    Registry.CurrentUser.DeleteSubKeyTree(run);
                else
                    using (var chave = Registry.CurrentUser.OpenSubKey(run, true))
                        foreach (string nome in chave.GetValueNames().Except(antes)) chave.DeleteValue(nome);
            }
        }

        private static string lStrPastaTeste()
        {
            // The constructor set this to lStrPasta.
            return V.pastaProgramData;
        }

        /// <summary>
        /// Two TCP server outputs in different formats must deliver the simulator's 2000 kg.
        /// </summary>
        [Fact]
        public void SaidaServidorTcpEntregaOPesoDaBalancaNoFormatoDeCadaSaida()
        {
            frmFenneRix janela = Abrir(true);
            // Waits up to 30 s for a stable ("ST") 2000 from the window's scale control.
            Esperar(30000, () => janela.sdgBal.Status == "ST" && janela.sdgBal.Peso == 2000);
            Assert.Equal(2000, janela.sdgBal.Peso);
            // A janela mostra o peso da balança.
            Esperar(2000, () => janela.lblPeso.Text == "2000 kg");
            Assert.Equal("2000 kg", janela.lblPeso.Text);
            // Both ports are taken before the dialog opens, so the handler can use them.
            int porta1 = PortaLivre(), porta3 = PortaLivre();
            Configurar(janela, f =>
            {
                ConfigurarSaida(f, 1, false, SerialConfig.TipoDeComunicacao.TCPServer, porta1, FormatoTransmissao.Indicadores.Dutyweight);
                ConfigurarSaida(f, 3, false, SerialConfig.TipoDeComunicacao.TCPServer, porta3, FormatoTransmissao.Indicadores.SartoriusQC);
            });

            // Salvar tira a tela e registra o evento ConfiguracaoUsuario da balança.
            Assert.NotEmpty(Directory.GetFiles(lStrPasta + "Log/PrintScreen", "*ConfigUsuario*.png"));
            // Polls the Historico count for up to 5 s, then asserts it once more, so a timeout
            // fails the test with a clear assertion.
            Esperar(5000, () => Convert.ToInt32(Executar("SELECT COUNT(*) FROM Historico WHERE tipoEvento = " + (int)Fennerix.Constantes.TipoEvento.ConfiguracaoUsuario)) > 0);
            Assert.NotEqual(0, Convert.ToInt32(Executar("SELECT COUNT(*) FROM Historico WHERE tipoEvento = " + (int)Fennerix.Constantes.TipoEvento.ConfiguracaoUsuario)));

            using (var cliente1 = new TcpClient("127.0.0.1", porta1))
            using (var cliente3 = new TcpClient("127.0.0.1", porta3))
            {
                string quadro1 = null, quadro3 = null;
                // Ler blocks, so it runs on a pool thread while the test thread keeps pumping
                // messages, and the window keeps sending weights.
                var leitura = System.Threading.Tasks.Task.Run(() =>
                {
                    quadro1 = Ler(cliente1.GetStream(), "\r");
                    quadro3 = Ler(cliente3.GetStream(), "\r\n");
                });
                // Os pesos chegam pela janela, que segue lendo a balança.
                Esperar(10000, () => leitura.IsCompleted);
                // Wait rethrows any read failure, such as a timeout, wrapped in an
                // AggregateException.
                leitura.Wait();

                // Each frame is decoded in the format its output was given; output 1 (Dutyweight)
                // ends frames with "\r" and output 3 (SartoriusQC) with "\r\n".
                var toledo = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.Dutyweight };
                Assert.True(toledo.LerPeso(quadro1), quadro1);
                Assert.Equal(2000, toledo.Peso);
                Assert.True(toledo.Estavel);

                var sartorius = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.SartoriusQC };
                Assert.True(sartorius.LerPeso(quadro3), quadro3);
                Assert.Equal(2000, sartorius.Peso);
                Assert.Equal("kg", sartorius.Unidade);
            }
        }

        /// <summary>
        /// A saída serial n abre, no Linux, /dev/ttyS(n-1): aqui um pty do socat ligado em /dev/ttyS5.
        /// </summary>
        [Fact]
        public void SaidaSerialEntregaOPesoNoFormatoEscolhido()
        {
            string ligacao = "/dev/ttyS5", outra = Path.Combine(Path.GetTempPath(), "saida_pty_" + Guid.NewGuid().ToString("N"));
            // socat joins two ptys: one linked at /dev/ttyS5 for the program to write, the other
            // in the temp folder for the test to read.
            var socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat", "pty,raw,echo=0,link=" + ligacao + " pty,raw,echo=0,link=" + outra) { UseShellExecute = false });
            try
            {
                // Waits up to 5 s for socat to create both links.
                Esperar(5000, () => File.Exists(ligacao) && File.Exists(outra));
                frmFenneRix janela = Abrir();
                Configurar(janela, f =>
                {
                    ConfigurarSaida(f, 2, false, SerialConfig.TipoDeComunicacao.Serial, 23, FormatoTransmissao.Indicadores.SartoriusQC);
                    Controle<SerialConfigControl>(f, "saida2").Porta = ligacao;
                });
                // /dev/ttyS5 is stored as PortaCom2 = 6, one above its ttyS index.
                Assert.Equal(6, Convert.ToInt32(Executar("SELECT PortaCom2 FROM configuracoes WHERE codigo = 0")));

                using (var pty = new FileStream(outra, FileMode.Open, FileAccess.Read))
                {
                    string quadro = null;
                    var leitura = System.Threading.Tasks.Task.Run(() => quadro = Ler(pty, "\r\n"));
                    // There is no scale here, so a stable weight of 1234 is pushed straight into
                    // the outputs.
                    janela.NovoPesoNasSaidas("ST", false, 1234, 0);
                    Esperar(8000, () => leitura.IsCompleted);
                    // If the frame never arrived, this fails before quadro, which is still null,
                    // is parsed.
                    Assert.True(leitura.IsCompleted);

                    var sartorius = new FormatoTransmissao { IndicadorEntrada = FormatoTransmissao.Indicadores.SartoriusQC };
                    Assert.True(sartorius.LerPeso(quadro), quadro);
                    Assert.Equal(1234, sartorius.Peso);
                }
            }
            finally
            {
                // Kills socat and waits for it to exit before deleting the links; File.Delete does
                // not throw when a link is already gone.
                socat.Kill();
                socat.WaitForExit();
                File.Delete(ligacao);
                File.Delete(outra);
            }
        }

        /// <summary>
        /// With update mode 1, only a stable weight rewrites the file: ST 1000 writes "P=1000;kg",
        /// US 1500 leaves it unchanged, and ST 1500 writes "P=1500;kg".
        /// </summary>
        [Fact]
        public void ArquivoTextoRecebePrefixoPesoSufixoEReescreveNoPesoEstavelSeguinte()
        {
            frmFenneRix janela = Abrir();
            string arquivo = lStrPasta + "peso.txt";
            Configurar(janela, f =>
            {
                Quando<frmArquivoTexto>(a =>
                {
                    a.chkCriarArquivoTexto.Checked = true;
                    a.cmbFormaDeAtualizacao.SelectedIndex = 1;
                    a.txtArquivo.Text = arquivo;
                    a.txtPrefixo.Text = "P=";
                    a.txtSufixo.Text = ";kg";
                    a.btnOk.PerformClick();
                });
                f.btnArquivoTexto.PerformClick();
            });

            janela.NovoPesoNasSaidas("ST", false, 1000, 0);
            Assert.Equal("P=1000;kg", File.ReadAllText(arquivo));
            janela.NovoPesoNasSaidas("US", false, 1500, 0);
            Assert.Equal("P=1000;kg", File.ReadAllText(arquivo));
            janela.NovoPesoNasSaidas("ST", false, 1500, 0);
            Assert.Equal("P=1500;kg", File.ReadAllText(arquivo));
        }

        /// <summary>
        /// Indicadores pela configuração de uma janela: código repetido recusado, um novo e Voltar
        /// abrem duas janelas, e a primeira registra a alteração uma vez ao ler a balança; removê-lo deixa uma.
        /// </summary>
        [Fact]
        public void IndicadoresAdicionarRecusaCodigoUsadoEVoltarReabreAsJanelas()
        {
            // Window 0 reads the simulator, so the history rows checked later come from a real
            // reading.
            Abrir(true);
            bool iconeDescartado = false;
            // Notes when the old tray icon is disposed, to show that reopening the windows
            // replaced it.
            Balanca<NotifyIcon>("oNotifyIcon").Disposed += (s, e) => iconeDescartado = true;
            string[] caixa = null;
            Quando<FrmConfiguracao>(f =>
            {
                Quando<frmIndicadores>(i =>
                {
                    i.txtCodigo.Text = "0";
                    i.txtNome.Text = "Outra";
                    // Code 0 is already in use, so Adicionar shows a box (String145 at the end)
                    // and the count stays at 1.
                    caixa = ResponderCaixa(DialogResult.OK);
                    i.btnAdicionar.PerformClick();
                    Assert.Equal(1, Balancas.rscmdIndicadores.RecordCount);

                    i.txtCodigo.Text = "5";
                    i.txtNome.Text = "Balança 5";
                    i.btnAdicionar.PerformClick();
                    Assert.Equal(2, Balancas.rscmdIndicadores.RecordCount);

                    // Com a grade ordenada, trocar o código da linha escolhida (5) pelo da outra é recusado.
                    i.dtgCadastro.Sort(i.dtgCadastro.Columns[0], System.ComponentModel.ListSortDirection.Descending);
                    i.dtgCadastro.CurrentCell = i.dtgCadastro.Rows[0].Cells[0];
                    i.txtCodigo.Text = "0";
                    var aviso = ResponderCaixa(DialogResult.OK);
                    i.btnAlterar.PerformClick();
                    Assert.Equal(Fennerix.Localization.Strings.String147, aviso[0]);
                    ((BindingSource)i.dtgCadastro.DataSource).RemoveSort();
                    i.btnVoltar.PerformClick();
                });
                f.btnIndicadores.PerformClick();
            });
            // The old window is kept to check that it was disposed when the windows were reopened.
            frmFenneRix antiga = Balancas.lOFrmFenneRix[0];
            // The nested handlers run inside this click, and it returns only after Voltar has
            // reopened the windows.
            Balancas.lOFrmFenneRix[0].btnConfiguracao.PerformClick();

            Assert.True(antiga.IsDisposed);
            Assert.Equal(Fennerix.Localization.Strings.String145, caixa[0]);
            Assert.Equal(2, Balancas.lOFrmFenneRix.Length);
            Assert.Equal("5", Balancas.lOFrmFenneRix[1].Codigo);
            // Um só ícone na bandeja, com o menu dos indicadores atuais.
            Assert.True(iconeDescartado);
            // Item 1 is the name of the second indicator; with one indicator left, the menu has 3
            // items (checked at the end).
            Assert.Equal("Balança 5", Balanca<ContextMenuStrip>("oContextMenuStrip").Items[1].Text);
            Assert.NotEmpty(Directory.GetFiles(lStrPasta + "Log/PrintScreen", "*Indicadores*.png"));
            // Um conjunto de linhas (4 células) no histórico, e nenhum outro quando a reconexão lê a balança de novo.
            string cadastros = "SELECT COUNT(*) FROM Historico WHERE tipoEvento = " + (int)Fennerix.Constantes.TipoEvento.CadastroIndicadores;
            // One history row per cell, so 4 rows for the four-cell simulator.
            Esperar(30000, () => Convert.ToInt32(Executar(cadastros)) == 4);
            bool releu = false;
            // The handler is attached before the reconnection, so the reread cannot be missed; the
            // extra 5 s lets any late row arrive before counting.
            Balancas.lOFrmFenneRix[0].TerminouDeLerASealingBox += i => releu = true;
            Balancas.FecharConexoes();
            Balancas.AbrirConexoes();
            Esperar(30000, () => releu);
            Esperar(5000);
            Assert.True(releu);
            Assert.Equal(4, Convert.ToInt32(Executar(cadastros)));

            Quando<FrmConfiguracao>(f =>
            {
                Quando<frmIndicadores>(i =>
                {
                    // In the unsorted grid, row 1 holds code 5.
                    i.dtgCadastro.CurrentCell = i.dtgCadastro.Rows[1].Cells[0];
                    // Yes answers the confirmation to remove the indicator.
                    ResponderCaixa(DialogResult.Yes);
                    i.btnRemover.PerformClick();
                    i.btnVoltar.PerformClick();
                });
                f.btnIndicadores.PerformClick();
            });
            // The configuration of the remaining second window also reaches Indicadores.
            Balancas.lOFrmFenneRix[1].btnConfiguracao.PerformClick();

            Assert.Single(Balancas.lOFrmFenneRix);
            Assert.Equal("0", Balancas.lOFrmFenneRix[0].Codigo);
            Assert.Equal(3, Balanca<ContextMenuStrip>("oContextMenuStrip").Items.Count);
        }
    }
}
