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
            public readonly List<string> Textos = new List<string>();
            public event Action<string> Fechada;
            readonly Timer timer = new Timer { Interval = 100 };

            public Caixas()
            {
                timer.Tick += (s, e) =>
                {
                    var caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    if (caixa == null)
                    {
                        return;
                    }
                    string texto = (string)caixa.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(caixa);
                    Textos.Add(texto);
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
                caixas.Fechada += texto => { mensagem = texto; frm.Close(); };
                limite.Tick += (s, e) => frm.Close();
                frm.Shown += (s, e) =>
                {
                    PreencherSmtp(frm, porta, para);
                    limite.Start();
                    frm.btnTestar.PerformClick();
                };
                frm.ShowDialog();
            }
            return mensagem;
        }

        [Fact]
        public void TestarEnviaUmaMensagemACadaDestinatario()
        {
            using (var sink = new SmtpSink())
            {
                string mensagem = Testar(new DigitalScale { pStrEmpresa = "Transportes Teste" }, sink.Porta, "um@teste.local;dois@teste.local");
                Assert.Equal(Strings.EmailEnviadoComSucesso, mensagem);
                var recebida = Assert.Single(sink.Recebidas());
                Assert.Equal(new[] { "um@teste.local", "dois@teste.local" }, recebida.Para);
                Assert.Equal(Strings.TesteDeNotificacaoDePesagem + " - Transportes Teste", recebida.Assunto);
            }
        }

        [Fact]
        public void TestarAvisaAFalhaComOServidorFechado()
        {
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            string mensagem = Testar(new DigitalScale(), porta, "um@teste.local");
            Assert.NotNull(mensagem);
            Assert.True(mensagem.StartsWith(Strings.FalhaAoEnviarEmail) || mensagem.StartsWith(Strings.ErroAoEnviarEmail_), mensagem);
        }
    
        [Fact]
        public void SalvarRegistraOEventoEGravaNaSealingBoxEAsConfiguracoesVoltam()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "alertas" + Guid.NewGuid().ToString("N")) + "/";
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
                    PreencherSmtp(frm, 2525, "um@teste.local;dois@teste.local");
                    frm.txtDerivacaoMaxima.Text = "12";
                    frm.txtDerivacaoInstantania.Text = "3";
                    frm.txtPesoMaxSecao.Text = "25000";
                    frm.chkEnviarEmailDeAlerta.Checked = true;
                    frm.txtEmpresa.Text = "Transportes Teste";
                    frm.btnSalvar.PerformClick();
                };
                resultado = frm.ShowDialog();
                Assert.Empty(caixas.Textos);
            }
            try
            {
                Assert.Equal(DialogResult.OK, resultado);
                Assert.All(dados.pEventoDeConfiguracao, e => Assert.Equal(TipoEvento.ConfigEnvioAlerta, e.TipoEvento));
                Assert.True(File.Exists(dados.pStrArquivoPrintScreen), dados.pStrArquivoPrintScreen);
                Assert.True(dados.sb.Gravando);
                Assert.Equal("um@teste.local;dois@teste.local", dados.Decriptar(dados.pStrBkpCalib.Split('|')[(int)DigitalScale.SealingBoxParamV3.SB_EMAIL_PARA]));

                string smtp = null, porta = null, para = null, deriva = null, empresa = null;
                bool enviar = false;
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
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void PegarReferenciaSalvaAsCelulasMarcadas()
        {
            var dados = new DigitalScale { celQtde = 3 };
            dados.InicializarVariaveis();
            dados.pIntCount[0] = 1100;
            dados.pIntCount[1] = 1200;
            dados.pIntCount[2] = 1300;
            using (var frm = new frmPegarReferencia(dados, null))
            {
                frm.Shown += (s, e) =>
                {
                    frm.chkTodas.Checked = true;
                    frm.tabCelulas.Rows[1].Cells["pegarReferencia"].Value = false;
                    frm.btnSalvar.PerformClick();
                };
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
            }
            Assert.Equal(new[] { 1100, 0, 1300 }, dados.pIntRefCell.Take(3));
            Assert.Equal(TipoEvento.ReferenciaDeMonitoramento, dados.pEventoDeConfiguracao[0].TipoEvento);
            Assert.NotEqual(TipoEvento.ReferenciaDeMonitoramento, dados.pEventoDeConfiguracao[1].TipoEvento);
        }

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
            var print = Path.GetTempFileName();
            try
            {
                using (var sink = new SmtpSink())
                {
                    var eventos = new[] { new DigitalScaleNet.Modelo.Evento { TipoEvento = TipoEvento.ParemetrosDeFabrica, Count = 1000 }, new DigitalScaleNet.Modelo.Evento { TipoEvento = TipoEvento.ParemetrosDeFabrica, Count = 1200 } };
                    new AuxiliarDeNotificacao(BalancaComEmail(sink, false)).enviarNotificacaoComCounts(eventos, print);
                    new AuxiliarDeNotificacao(BalancaComEmail(sink, true)).enviarNotificacaoComCounts(eventos, print);
                    Assert.True(Esperar(() => sink.Recebidas().Count > 0));
                    var recebida = Assert.Single(sink.Recebidas());
                    Assert.Equal("Balança nº SN1 Bal1 - " + Strings.NotificacaoDeConfiguracao, recebida.Assunto);
                    Assert.Contains("filename=" + Path.GetFileName(print), recebida.Dados);
                }
            }
            finally
            {
                File.Delete(print);
            }
        }

        [Fact]
        public void SobrecargaEDerivaDaCelulaEnviamOsAlertas()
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
                        cmd.CommandText = "INSERT INTO geral (codigo) VALUES (1)";
                        cmd.ExecuteNonQuery();
                    }
                    var dados = BalancaComEmail(sink, true);
                    dados.pStrCodigo = "1";
                    dados.cnnSettings = cnn;
                    dados.pStrPastaProgramData = pasta;
                    dados.CarregarConfiguracao();
                    dados.celQtde = 2;
                    dados.tipoAd = DigitalScale.TipoAD.DSC;
                    dados.LeituraFinalizada();
                    Assert.True(Esperar(() => dados.tokenRepo?.SoftkeyToken != null));

                    using (var balanca = new global::DigitalScaleNet.DigitalScaleNet(dados))
                    {
                        var processa = typeof(global::DigitalScaleNet.DigitalScaleNet).GetMethod("ProcessaPesoIndividual", BindingFlags.Instance | BindingFlags.NonPublic);
                        // The replies go straight to the control's per-cell reading (the scale stand-in of [balanca] is not
                        // on main yet). Cell 1 over its counts (and far past its reference), cell 2 at zero, read again and
                        // again until both alerts went out: the drift one and, after 10 s, the overload one.
                        string deriva = ("Balança nº SN1 Bal1 - " + Strings.AlertaDeVidaUtilObalancoDeZeroEstaAcimaDe).Trim();
                        string sobrecarga = "Balança nº SN1 Bal1 - " + Strings.AlertaDeSobrecargaDePeso;
                        Assert.True(Esperar(() =>
                        {
                            processa.Invoke(balanca, new object[] { (dados.pIntAdr == 1 ? dados.CountsMax + 1000 : 0).ToString() });
                            if (dados.pIntAdr > dados.celQtde) dados.pIntAdr = 1;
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
            Directory.CreateDirectory(pasta + "Log/Cal");
            try
            {
                using (var sink = new SmtpSink())
                {
                    var dados = BalancaComEmail(sink, true);
                    dados.pStrPastaProgramData = pasta;
                    dados.pStrBkpCalib = "V8|1|0|60000|";
                    dados.oAuxiliarDeNotificacao = new AuxiliarDeNotificacao(dados);
                    using (var balanca = new global::DigitalScaleNet.DigitalScaleNet(dados))
                    {
                        typeof(global::DigitalScaleNet.DigitalScaleNet).GetMethod("BackupDosParametros", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(balanca, null);
                    }
                    Assert.True(Esperar(() => sink.Recebidas().Count > 0));
                    var recebida = Assert.Single(sink.Recebidas());
                    Assert.Equal("Balança nº SN1 Bal1 - " + Strings.ArquivoBackupCalibracao, recebida.Assunto);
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
