using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DigitalScaleNet;
using clsBanco;
using FenneRix;
using Fennerix.Constantes;
using Fennerix.Localization;
using Mono.Data.Sqlite;
using SimuladorBalanca;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The alert settings screen (frmEnvioDeAlerta, frmPegarReferencia) and the alert e-mails,
    /// sent to the SMTP sink of stubs/ on 127.0.0.1.
    /// </summary>
    public class AlertasTests
    {
        /// <summary>
        /// Plain text on loopback with SSL off, since the sink offers no TLS; several recipients go
        /// in one string, separated by ';'.
        /// </summary>
        static void PreencherSmtp(frmEnvioDeAlerta frm, int porta, string para)
        {
            frm.txtMailSmtp.Text = "127.0.0.1";
            frm.txtPortaSmtp.Text = porta.ToString();
            frm.txtMailUsuario.Text = "balanca@teste.local";
            frm.txtMailSenha.Text = "senha";
            frm.chkEnableSsl.Checked = false;
            frm.txtEmailPara.Text = para;
        }

        // Closes every message box shown while it lives and keeps its text.
        sealed class Caixas : IDisposable
        {
            /// <summary>
            /// Text of each box in the order it was closed; it can still be read after Dispose.
            /// </summary>
            public readonly List<string> Textos = new List<string>();
            /// <summary>
            /// Raised after the box is closed, with its text, so a handler can close the dialog
            /// behind it.
            /// </summary>
            public event Action<string> Fechada;
            /// <summary>
            /// A System.Windows.Forms timer ticks on the UI thread only while a message loop runs,
            /// which ShowDialog and a modal message box both provide, so it can close boxes raised
            /// inside a dialog's click handler.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 100 };

            public Caixas()
            {
                timer.Tick += (s, e) =>
                {
                    // The message box form's type is not public, so it is found among the open
                    // forms by its type name, and only while it is visible.
                    var caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    if (caixa == null)
                    {
                        return;
                    }
                    // The box's text is read from a private field by reflection; if that field
                    // were absent, GetField would give null and GetValue would throw inside the
                    // tick.
                    string texto = (string)caixa.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(caixa);
                    Textos.Add(texto);
                    // Closing the box before Fechada fires lets the handler close the owning
                    // dialog without a modal box still open above it.
                    caixa.Close();
                    Fechada?.Invoke(texto);
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        // Clicks Testar and returns what the screen reports (null: nothing within 30 s).
        static string Testar(DigitalScale dados, int porta, string para)
        {
            string mensagem = null;
            using (var caixas = new Caixas())
            using (var frm = new frmEnvioDeAlerta(dados, null))
            using (var limite = new Timer { Interval = 30000 })
            {
                // The first box shown ends the test: its text becomes the result and the dialog
                // closes.
                caixas.Fechada += texto => { mensagem = texto; frm.Close(); };
                // After 30 s with no box, the dialog closes anyway and mensagem stays null.
                limite.Tick += (s, e) => frm.Close();
                // The fields are filled and the button clicked in Shown, once the controls exist
                // and ShowDialog's loop runs, so the box timer can tick during the send.
                frm.Shown += (s, e) =>
                {
                    PreencherSmtp(frm, porta, para);
                    limite.Start();
                    frm.btnTestar.PerformClick();
                };
                // Blocks until one of the two handlers above closes the form.
                frm.ShowDialog();
            }
            return mensagem;
        }

        [Fact]
        public void TestarEnviaUmaMensagemACadaDestinatario()
        {
            using (var sink = new SmtpSink())
            {
                // Two addresses in one field, with the company name that the subject is expected
                // to end with.
                string mensagem = Testar(new DigitalScale { pStrEmpresa = "Transportes Teste" }, sink.Porta, "um@teste.local;dois@teste.local");
                Assert.Equal(Strings.EmailEnviadoComSucesso, mensagem);
                // One message with both addresses as recipients of a single SMTP transaction, not
                // one message per address.
                var recebida = Assert.Single(sink.Recebidas());
                Assert.Equal(new[] { "um@teste.local", "dois@teste.local" }, recebida.Para);
                // The subject is TesteDeNotificacaoDePesagem, " - " and the company name, as the
                // sink's Assunto decodes it.
                Assert.Equal(Strings.TesteDeNotificacaoDePesagem + " - Transportes Teste", recebida.Assunto);
            }
        }

        [Fact]
        public void TestarAvisaAFalhaComOServidorFechado()
        {
            // Takes a free port from the system and then stops listening, so connecting to it
            // finds no server.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            string mensagem = Testar(new DigitalScale(), porta, "um@teste.local");
            Assert.NotNull(mensagem);
            // Either failure text is accepted as the prefix; the message itself is the assertion's
            // text when it fails.
            Assert.True(mensagem.StartsWith(Strings.FalhaAoEnviarEmail) || mensagem.StartsWith(Strings.ErroAoEnviarEmail_), mensagem);
        }
    
        [Fact]
        public void SalvarRegistraOEventoEGravaNaSealingBoxEAsConfiguracoesVoltam()
        {
            // The trailing "/" matters, since folder names are appended to this path by plain
            // concatenation, as in the next line.
            var pasta = Path.Combine(Path.GetTempPath(), "alertas" + Guid.NewGuid().ToString("N")) + "/";
            // Made before the save, after which the test expects the file named by
            // pStrArquivoPrintScreen to exist.
            Directory.CreateDirectory(pasta + "Log/PrintScreen");
            var dados = new DigitalScale { celQtde = 2, pStrPastaProgramData = pasta, pStrNome = "Bal1", numeroDeSerie = "SN1" };
            dados.InicializarVariaveis();
            dados.sb.Initialize();
            DialogResult resultado;
            using (var caixas = new Caixas())
            using (var frm = new frmEnvioDeAlerta(dados, null))
            {
                frm.Shown += (s, e) =>
                {
                    // Port 2525 is only stored and read back; no mail is sent during the save, so
                    // no sink is started.
                    PreencherSmtp(frm, 2525, "um@teste.local;dois@teste.local");
                    frm.txtDerivacaoMaxima.Text = "12";
                    frm.txtDerivacaoInstantania.Text = "3";
                    frm.txtPesoMaxSecao.Text = "25000";
                    frm.chkEnviarEmailDeAlerta.Checked = true;
                    frm.txtEmpresa.Text = "Transportes Teste";
                    frm.btnSalvar.PerformClick();
                };
                resultado = frm.ShowDialog();
                // Checked inside the using, while the box timer still runs: any box raised during
                // the save would have been closed and recorded here.
                Assert.Empty(caixas.Textos);
            }
            try
            {
                Assert.Equal(DialogResult.OK, resultado);
                // Every configuration event recorded by the save must be of the alert settings
                // kind.
                Assert.All(dados.pEventoDeConfiguracao, e => Assert.Equal(TipoEvento.ConfigEnvioAlerta, e.TipoEvento));
                Assert.True(File.Exists(dados.pStrArquivoPrintScreen), dados.pStrArquivoPrintScreen);
                Assert.True(dados.sb.Gravando);
                // The saved block is split on '|'; the field at SB_EMAIL_PARA holds the recipients
                // encrypted, and Decriptar must give back the exact string typed.
                Assert.Equal("um@teste.local;dois@teste.local", dados.Decriptar(dados.pStrBkpCalib.Split('|')[(int)DigitalScale.SealingBoxParamV3.SB_EMAIL_PARA]));

                string smtp = null, porta = null, para = null, deriva = null, empresa = null;
                bool enviar = false;
                // A second dialog on the same DigitalScale shows the saved values back in its
                // fields; Cancelar closes it without another save.
                using (var frm = new frmEnvioDeAlerta(dados, null))
                {
                    frm.Shown += (s, e) =>
                    {
                        smtp = frm.txtMailSmtp.Text;
                        porta = frm.txtPortaSmtp.Text;
                        para = frm.txtEmailPara.Text;
                        deriva = frm.txtDerivacaoMaxima.Text;
                        empresa = frm.txtEmpresa.Text;
                        enviar = frm.chkEnviarEmailDeAlerta.Checked;
                        frm.btnCancelar.PerformClick();
                    };
                    frm.ShowDialog();
                }
                Assert.Equal("127.0.0.1", smtp);
                Assert.Equal("2525", porta);
                Assert.Equal("um@teste.local;dois@teste.local", para);
                Assert.Equal("12", deriva);
                Assert.Equal("Transportes Teste", empresa);
                Assert.True(enviar);
            }
            finally
            {
                // Removes the folder and everything written under it, even when an assertion
                // failed.
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void PegarReferenciaSalvaAsCelulasMarcadas()
        {
            var dados = new DigitalScale { celQtde = 3 };
            dados.InicializarVariaveis();
            // Each cell gets its own count so the saved reference shows which cell it came from.
            dados.pIntCount[0] = 1100;
            dados.pIntCount[1] = 1200;
            dados.pIntCount[2] = 1300;
            using (var frm = new frmPegarReferencia(dados, null))
            {
                frm.Shown += (s, e) =>
                {
                    frm.chkTodas.Checked = true;
                    // Row 1 is the second cell, unticked after the all-cells box ticked every row.
                    frm.tabCelulas.Rows[1].Cells["pegarReferencia"].Value = false;
                    frm.btnSalvar.PerformClick();
                };
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
            }
            // Marked cells take their current count as reference and the unmarked one stays 0:
            // cells 1, 2 and 3 give 1100, 0 and 1300.
            Assert.Equal(new[] { 1100, 0, 1300 }, dados.pIntRefCell.Take(3));
            // Events are per cell index: cell 0 records the reference, while unmarked cell 1
            // records no reference event.
            Assert.Equal(TipoEvento.ReferenciaDeMonitoramento, dados.pEventoDeConfiguracao[0].TipoEvento);
            Assert.NotEqual(TipoEvento.ReferenciaDeMonitoramento, dados.pEventoDeConfiguracao[1].TipoEvento);
        }

        /// <summary>
        /// Returns true as soon as the condition holds, false once ms (20 s by default) have
        /// passed; DoEvents between tries lets form timers and UI callbacks run.
        /// </summary>
        static bool Esperar(Func<bool> condicao, int ms = 20000)
        {
            var limite = DateTime.Now.AddMilliseconds(ms);
            while (!condicao())
            {
                if (DateTime.Now > limite) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Settings aimed at the sink's current port; enviar switches sending on or off, and
        /// CountsMax 1000000 is the overload threshold the later tests exceed.
        /// </summary>
        static DigitalScale BalancaComEmail(SmtpSink sink, bool enviar)
        {
            return new DigitalScale
            {
                celQtde = 2, CountsMax = 1000000, numeroDeSerie = "SN1", pStrNome = "Bal1",
                pBlnEnviarEmail = enviar, pStrEmailServidorSmtp = "127.0.0.1", pStrEmailPortaSmtp = sink.Porta.ToString(),
                pStrEmailUsuario = "balanca@teste.local", pStrEmailSenha = "senha", pStrEmailPara = "um@teste.local",
            };
        }

        [Fact]
        public void RestauracaoDeFabricaEnviaONotificacaoComOPrintDaTela()
        {
            // GetTempFileName creates an empty file, which is enough to be attached.
            var print = Path.GetTempFileName();
            try
            {
                using (var sink = new SmtpSink())
                {
                    var eventos = new[] { new DigitalScaleNet.Modelo.Evento { TipoEvento = TipoEvento.ParemetrosDeFabrica, Count = 1000 }, new DigitalScaleNet.Modelo.Evento { TipoEvento = TipoEvento.ParemetrosDeFabrica, Count = 1200 } };
                    // With sending off nothing should leave; with it on, one message should, which
                    // Assert.Single checks once the first one has arrived.
                    new AuxiliarDeNotificacao(BalancaComEmail(sink, false)).enviarNotificacaoComCounts(eventos, print);
                    new AuxiliarDeNotificacao(BalancaComEmail(sink, true)).enviarNotificacaoComCounts(eventos, print);
                    Assert.True(Esperar(() => sink.Recebidas().Count > 0));
                    var recebida = Assert.Single(sink.Recebidas());
                    Assert.Equal("Balança nº SN1 Bal1 - " + Strings.NotificacaoDeConfiguracao, recebida.Assunto);
                    // The attachment's MIME part names the temporary file in its filename
                    // parameter.
                    Assert.Contains("filename=" + Path.GetFileName(print), recebida.Dados);
                }
            }
            finally
            {
                File.Delete(print);
            }
        }

        [Fact]
        public void SobrecargaDeCelulaNaBalancaEnviaOAlerta()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "alertas" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            var cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db");
            cnn.Open();
            var janela = new Form();
            try
            {
                using (var sink = new SmtpSink())
                using (var sim = new Simulador { TipoAd = TipoAD.HBM })
                {
                    // The scale stand-in's sealing box (two HBM cells at 1000 counts) on 127.0.0.1, the
                    // settings database as the program makes it, and the control connected as a window hosts it.
                    sim.Counts[1] = sim.Counts[2] = 1000;
                    sim.CarregarParametros(Simulador.ParametrosV8(TipoAD.HBM, 2, 60000, 10, 0, 0.5, 0, false, "127.0.0.1", 5005, "CS"));
                    var banco = new AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnn, ConnectionManager.TiposDeBanco.SQLite), "Testes") { TipoBanco = (int)ConnectionManager.TiposDeBanco.SQLite };
                    if (banco.precisaAtulizar()) banco.atualizar();
                    using (var cmd = cnn.CreateCommand())
                    {
                        cmd.CommandText = "INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (1, 1, '127.0.0.1', " + sim.AbrirUdp() + ")";
                        cmd.ExecuteNonQuery();
                    }
                    var bal = new global::DigitalScaleNet.DigitalScaleNet { CodBal = "1", PastaProgramData = pasta, DataConnection = cnn };
                    janela.Controls.Add(bal);
                    janela.Show();
                    bal.Conectar();
                    // The control keeps its DigitalScale in a private field, read here by
                    // reflection so the alert dialog can work on the same data.
                    var dados = (DigitalScale)typeof(global::DigitalScaleNet.DigitalScaleNet).GetField("lDados", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bal);
                    try
                    {
                        // Waits for start-up and for the softkey token; CellsError is shown if it
                        // times out.
                        Assert.True(Esperar(() => bal.Inicializado && dados.tokenRepo?.SoftkeyToken != null), bal.CellsError);
                        // Alerts switched on with this machine's SMTP sink by the alert screen's Salvar, which writes
                        // them to the sealing box (jumper in the calibration position); then a reconnection reads the box again.
                        sim.Jumper = "1";
                        using (var frm = new frmEnvioDeAlerta(dados, null))
                        {
                            frm.Shown += (s, e) =>
                            {
                                PreencherSmtp(frm, sink.Porta, "um@teste.local");
                                frm.chkEnviarEmailDeAlerta.Checked = true;
                                frm.btnSalvar.PerformClick();
                            };
                            frm.ShowDialog();
                        }
                        // The write to the box runs on after the dialog closes; the jumper is only
                        // put back once Gravando is false.
                        Assert.True(Esperar(() => !dados.sb.Gravando));
                        sim.Jumper = "0";
                        bool releu = false;
                        // Subscribed before reconnecting so the end of the new read cannot be
                        // missed.
                        bal.LeituraDaSealingBoxFinalizada += () => releu = true;
                        bal.FecharConexao();
                        bal.Conectar();
                        Assert.True(Esperar(() => releu && bal.Inicializado), bal.CellsError);

                        // Cell 1 past the 1000000 counts of an HBM cell: the overload, kept for 10 s, goes out by e-mail.
                        sim.Counts[1] = 1500000;
                        // Same subject form as the other alerts: serial number, name, " - " and
                        // the alert text.
                        string sobrecarga = "Balança nº " + dados.numeroDeSerie + " " + dados.pStrNome + " - " + Strings.AlertaDeSobrecargaDePeso;
                        // 30 s allows for the 10 s the overload must last; on failure the subjects
                        // that did arrive are listed.
                        Assert.True(Esperar(() => sink.Recebidas().Any(m => m.Assunto == sobrecarga), 30000), string.Join(", ", sink.Recebidas().Select(m => m.Assunto)));
                    }
                    finally
                    {
                        // Closes the connection before Encerrar, even when an assertion failed, so
                        // the socket and threads do not outlive the test.
                        bal.FecharConexao();
                        bal.Encerrar();
                    }
                }
            }
            finally
            {
                janela.Close();
                cnn.Close();
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void DerivaESobrecargaJuntasSaemCadaUmaComSeuAssunto()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "alertas" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            var cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db");
            cnn.Open();
            try
            {
                using (var sink = new SmtpSink())
                {
                    // The settings database as the program makes it, then what the sealing box read gives.
                    var banco = new AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnn, ConnectionManager.TiposDeBanco.SQLite), "Testes") { TipoBanco = (int)ConnectionManager.TiposDeBanco.SQLite };
                    if (banco.precisaAtulizar()) banco.atualizar();
                    using (var cmd = cnn.CreateCommand())
                    {
                        // A settings row holding only its code, for CarregarConfiguracao to read.
                        cmd.CommandText = "INSERT INTO geral (codigo) VALUES (1)";
                        cmd.ExecuteNonQuery();
                    }
                    var dados = BalancaComEmail(sink, true);
                    dados.pStrCodigo = "1";
                    dados.cnnSettings = cnn;
                    dados.pStrPastaProgramData = pasta;
                    dados.CarregarConfiguracao();
                    // Set after CarregarConfiguracao, so nothing the load sets can replace these
                    // values.
                    dados.celQtde = 2;
                    dados.tipoAd = DigitalScale.TipoAD.DSC;
                    dados.LeituraFinalizada();
                    Assert.True(Esperar(() => dados.tokenRepo?.SoftkeyToken != null));

                    using (var balanca = new global::DigitalScaleNet.DigitalScaleNet(dados))
                    {
                        var processa = typeof(global::DigitalScaleNet.DigitalScaleNet).GetMethod("ProcessaPesoIndividual", BindingFlags.Instance | BindingFlags.NonPublic);
                        // The replies go straight to the control's per-cell reading, the drift analysis and the overload
                        // running at once on the thread pool. Cell 1 over its counts (and far past its reference), cell 2
                        // at zero, read again and again until both alerts went out, each with its own subject.
                        string deriva = ("Balança nº SN1 Bal1 - " + Strings.AlertaDeVidaUtilObalancoDeZeroEstaAcimaDe).Trim();
                        string sobrecarga = "Balança nº SN1 Bal1 - " + Strings.AlertaDeSobrecargaDePeso;
                        Assert.True(Esperar(() =>
                        {
                            // The value depends on the cell being read: with CountsMax 1000000,
                            // cell 1 gets 1001000 counts and cell 2 gets 0.
                            processa.Invoke(balanca, new object[] { (dados.pIntAdr == 1 ? dados.CountsMax + 1000 : 0).ToString() });
                            // Once pIntAdr has gone past the cell count it goes back to 1, so the
                            // readings keep cycling cell 1, cell 2.
                            if (dados.pIntAdr > dados.celQtde) dados.pIntAdr = 1;
                            // Only both subjects together end the wait; until then the readings
                            // repeat, for up to 40 s.
                            return sink.Recebidas().Any(m => m.Assunto == sobrecarga) && sink.Recebidas().Any(m => m.Assunto == deriva);
                        }, 40000), string.Join(", ", sink.Recebidas().Select(m => m.Assunto)));
                    }
                }
            }
            finally
            {
                cnn.Close();
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void BackupDaCalibracaoSegueAnexoPorEmail()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "alertas" + Guid.NewGuid().ToString("N")) + "/";
            // The calibration backup folder is made ahead, under the data folder the backup is
            // given.
            Directory.CreateDirectory(pasta + "Log/Cal");
            try
            {
                using (var sink = new SmtpSink())
                {
                    var dados = BalancaComEmail(sink, true);
                    dados.pStrPastaProgramData = pasta;
                    dados.pStrBkpCalib = "V8|1|0|60000|";
                    // Set by hand, since the backup mails through this helper and only a
                    // DigitalScale filled in by hand is used here.
                    dados.oAuxiliarDeNotificacao = new AuxiliarDeNotificacao(dados);
                    using (var balanca = new global::DigitalScaleNet.DigitalScaleNet(dados))
                    {
                        // The private backup method is called by reflection, then the control is
                        // disposed; the mail may still arrive afterwards, hence the wait below.
                        typeof(global::DigitalScaleNet.DigitalScaleNet).GetMethod("BackupDosParametros", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(balanca, null);
                    }
                    Assert.True(Esperar(() => sink.Recebidas().Count > 0));
                    var recebida = Assert.Single(sink.Recebidas());
                    Assert.Equal("Balança nº SN1 Bal1 - " + Strings.ArquivoBackupCalibracao, recebida.Assunto);
                    // The attached backup file's name carries the .calbkp extension somewhere in
                    // the message text.
                    Assert.Contains(".calbkp", recebida.Dados);
                }
            }
            finally
            {
                Directory.Delete(pasta, true);
            }
        }
    }
}
