using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using clsBanco;
using DigitalScaleNet;
using FenneRix;
using Mono.Data.Sqlite;
using SimuladorBalanca;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The technical configuration as a user opens it: DigitalScaleNet.Configurar() on a control
    /// connected to the scale stand-in, frmPassWord with the calibration password the sealing box
    /// holds, then frmScaleDigital driven through its own buttons. A timer plays the operator:
    /// it answers every MessageBox with OK and types the password.
    /// </summary>
    public class CalibracaoTests : IDisposable
    {
        const string SENHA = "1234";
        const string MENSAGEM = "Suporte: ramal 22";
        Simulador sim;
        SqliteConnection cnn;
        Form janela;
        global::DigitalScaleNet.DigitalScaleNet bal;
        DigitalScale dados;
        readonly System.Windows.Forms.Timer operador = new System.Windows.Forms.Timer { Interval = 50 };
        readonly List<string> mensagens = new List<string>();
        string senhaDigitada = SENHA;
        int tentativas;
        bool clicando;
        Action<frmScaleDigital> passos;
        bool abriuConfiguracao;
        /// <summary>Set by a test: the operator cancels the next write's jumper prompt instead of setting the jumper.</summary>
        bool cancelarJumper;
        /// <summary>Set by a test: the operator answers the next MessageBox with Cancel instead of OK.</summary>
        bool cancelarCaixa;
        Exception falha;
        /// <summary>What the operator does on reading a MessageBox, before pressing OK.</summary>
        Action<string> aoLer;
        /// <summary>What the operator does in any other window the screen opens, once.</summary>
        Action<Form> aoAbrir;
        readonly HashSet<Form> vistas = new HashSet<Form>();

        /// <summary>Two or four HBM cells over UDP behind a Sealing Box V1 or V2; capacity 60000, increment 10, span 0.5, password SENHA, support message MENSAGEM.</summary>
        void Conectar(int celulas, int counts, bool sbv2 = false)
        {
            sim = new Simulador { TipoAd = TipoAD.HBM };
            if (sbv2) sim.Idn = sim.Idn.Replace("SBV1", "SBV2");
            for (int i = 1; i <= celulas; i++) sim.Counts[i] = counts;
            var campos = Simulador.ParametrosV8(TipoAD.HBM, celulas, 60000, 10, 0, 0.5, 0, false, "", 5005).Split('|');
            campos[17] = new DigitalScale().Encriptar(SENHA);
            campos[24] = MENSAGEM;
            sim.CarregarParametros(string.Join("|", campos));

            string pasta = Path.Combine(Path.GetTempPath(), "calibracao-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db");
            cnn.Open();
            var banco = new AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnn, ConnectionManager.TiposDeBanco.SQLite), "Testes") { TipoBanco = (int)ConnectionManager.TiposDeBanco.SQLite };
            if (banco.precisaAtulizar()) banco.atualizar();
            using (var cmd = cnn.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (1, 1, '127.0.0.1', " + sim.AbrirUdp() + ")";
                cmd.ExecuteNonQuery();
            }

            janela = new Form();
            bal = new global::DigitalScaleNet.DigitalScaleNet { CodBal = "1", PastaProgramData = pasta, DataConnection = cnn };
            dados = (DigitalScale)typeof(global::DigitalScaleNet.DigitalScaleNet).GetField("lDados", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bal);
            janela.Controls.Add(bal);
            janela.Show();
            bal.Conectar();
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            operador.Tick += Operar;
            operador.Enabled = true;
        }

        /// <summary>The operator: OK to every MessageBox, the password to frmPassWord (Cancel after a
        /// refusal), the jumper where its prompt asks, and the test's steps once frmScaleDigital is up, which is then closed.</summary>
        void Operar(object sender, EventArgs e)
        {
            var abertas = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
            // Each new MessageBox is read once and answered from a timer of its own, so the operator
            // goes on answering the other windows while it does what the box asks.
            var caixas = abertas.Where(f => f.GetType().Name == "MessageBoxForm").Where(vistas.Add).ToArray();
            foreach (var f in caixas)
            {
                string texto = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text;
                mensagens.Add(texto);
                var a = aoLer;
                var resposta = cancelarCaixa ? DialogResult.Cancel : DialogResult.OK;
                cancelarCaixa = false;
                Depois(() =>
                {
                    try { a?.Invoke(texto); } catch (Exception ex) { falha = ex; }
                    f.DialogResult = resposta;
                });
            }
            if (caixas.Length > 0) return;
            foreach (var f in abertas)
            {
                // The jumper prompt: in the operation position for a read of the sealing box (the
                // control reads it again when it reopens its port), in the calibration one otherwise.
                if (f is frmJumper jumper && cancelarJumper && !dados.sb.Lendo)
                {
                    cancelarJumper = false;
                    Depois(() => jumper.btnCancela.PerformClick());
                }
                else if (f is frmJumper) sim.Jumper = dados.sb.Lendo ? "0" : "1";
                if (f is frmPassWord pw && !clicando)
                {
                    clicando = true;
                    if (tentativas++ == 0) pw.txtSenha.Text = senhaDigitada;
                    var botao = tentativas == 1 ? pw.btnOk : pw.btncancela;
                    Depois(() =>
                    {
                        clicando = false;
                        botao.PerformClick();
                    });
                }
                else if (aoAbrir != null && f != janela && !(f is frmScaleDigital || f is frmJumper) && vistas.Add(f))
                {
                    var a = aoAbrir;
                    Depois(() => a(f));
                }
                else if (f is frmScaleDigital tela && passos != null)
                {
                    abriuConfiguracao = true;
                    var a = passos;
                    passos = null;
                    Depois(() =>
                    {
                        // As a user does, the steps start once the screen has filled its fields.
                        try { Assert.True(Esperar(() => !tela.tmrInicializar.Enabled)); a(tela); } catch (Exception ex) { falha = ex; }
                        // The jumper back in the operation position, as the sealing box is read
                        // again once the screen closes.
                        sim.Jumper = "0";
                        tela.Close();
                    });
                }
            }
        }

        /// <summary>Runs a click in a timer of its own: under Mono a timer does not tick again while its
        /// handler runs, and the operator must keep answering the MessageBoxes the click opens.</summary>
        static void Depois(Action acao)
        {
            var vez = new System.Windows.Forms.Timer { Interval = 1 };
            vez.Tick += (s, x) =>
            {
                vez.Dispose();
                acao();
            };
            vez.Start();
        }

        static bool Esperar(Func<bool> condicao, int ms = 20000)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao())
            {
                if (relogio.ElapsedMilliseconds > ms) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Sets the counts of each cell (by address 1..n) and waits for the control to read them.</summary>
        bool Carregar(params int[] counts)
        {
            for (int i = 0; i < counts.Length; i++) sim.Counts[i + 1] = counts[i];
            return Esperar(() => counts.Select((c, i) => dados.pIntCount[i] == c).All(x => x) && dados.pBlnPesoOk);
        }

        /// <summary>The stable weight with the load of 10000 counts on each corner in turn (cell 2 reads
        /// it with the gain given), over 500 counts per cell.</summary>
        int[] PesosDosCantos(double ganho2)
        {
            var pesos = new int[4];
            for (int canto = 0; canto < 4; canto++)
            {
                Assert.True(Carregar(Canto(canto, ganho2)));
                double anterior = double.NaN;
                Assert.True(Esperar(() =>
                {
                    bool firme = bal.Status == "ST" && bal.Peso == anterior;
                    anterior = bal.Peso;
                    Thread.Sleep(200);
                    return firme;
                }));
                pesos[canto] = (int)bal.Peso;
            }
            return pesos;
        }

        static int[] Canto(int canto, double ganho2)
        {
            var counts = new[] { 500, 500, 500, 500 };
            counts[canto] += (int)(10000 * (canto == 1 ? ganho2 : 1));
            return counts;
        }

        /// <summary>The field of the sealing-box parameter block (SealingBoxParamV3 order) the stand-in holds now.</summary>
        string NaSealingBox(int campo)
        {
            return sim.Parametros().Split('|')[campo];
        }

        public void Dispose()
        {
            operador.Dispose();
            if (bal != null)
            {
                // The sealing-box read that a closed screen starts ends first, or its prompt
                // would open over the next test.
                Esperar(() => !dados.sb.Lendo);
                bal.FecharConexao();
                bal.Encerrar();
                janela.Close();
            }
            sim?.Dispose();
            cnn?.Close();
        }

        [Fact]
        public void CalibraZeroESpanEGravaNaSealingBox()
        {
            Conectar(2, 1000);
            sim.Jumper = "1";
            string zero = null;
            passos = tela =>
            {
                // Empty platform: 2 x 1000 counts become the calibration zero.
                tela.btnZero.PerformClick();
                Assert.True(Esperar(() => tela.btnZero.Enabled && dados.pLngZeroCal == 2000 && !dados.sb.Gravando), string.Join(" / ", mensagens));
                zero = NaSealingBox(2);
                // 8000 kg gives 2 x 11000 counts: 20000 counts over the zero, a factor of 0.4.
                Assert.True(Carregar(11000, 11000));
                tela.txtSpan.Text = "8000";
                tela.btnSpan.PerformClick();
                Assert.True(Esperar(() => tela.btnSpan.Enabled && Math.Abs(dados.pDblSpank - 0.4) < 1e-9 && !dados.sb.Gravando), dados.pDblSpank + " " + string.Join(" / ", mensagens));
            };
            bal.Configurar();
            Assert.True(abriuConfiguracao);
            if (falha != null) throw falha;
            Assert.Equal("2000", zero);
            Assert.Equal(0.4, double.Parse(NaSealingBox(3), System.Globalization.CultureInfo.InvariantCulture), 9);
            Assert.True(Esperar(() => bal.Peso == 8000), bal.Peso.ToString());
        }

        [Fact]
        public void AjusteDeCantoPorCelulaIgualaOsQuatroCantos()
        {
            // Cell 2 reads 90% of what the others read for the same load.
            Conectar(4, 500);
            sim.Jumper = "1";
            var antes = PesosDosCantos(0.9);
            Assert.NotEqual(antes[0], antes[1]);
            int canto = 0;
            // The operator puts the load on the corner each step asks for, then presses OK.
            aoLer = texto =>
            {
                if (texto.EndsWith("pressione Ok.")) Assert.True(Carregar(Canto(canto++, 0.9)));
            };
            passos = tela =>
            {
                tela.optCelula.Checked = true;
                tela.btnAjustarCanto.PerformClick();
                Assert.True(Esperar(() => canto == 4 && tela.btnAjustarCanto.Enabled && !dados.sb.Gravando, 60000), string.Join(" / ", mensagens));
            };
            bal.Configurar();
            if (falha != null) throw falha;
            aoLer = null;
            Assert.True(Esperar(() => !dados.sb.Lendo && dados.pBlnPesoOk), string.Join(" / ", mensagens));
            var depois = PesosDosCantos(0.9);
            Assert.True(depois.Max() - depois.Min() <= 10, string.Join(" ", antes) + " -> " + string.Join(" ", depois));
        }

        [Fact]
        public void CapacidadeAcimaDoLimiteOuNaoNumericaERecusada()
        {
            Conectar(2, 1000);
            sim.Jumper = "1";
            passos = tela =>
            {
                // Above FSTEO_PADRAO (999900), then not a number: refused, nothing written.
                tela.txtCapacidade.Text = "1000000";
                tela.btnCapDivisao.PerformClick();
                Assert.Contains(mensagens, m => m.Contains("capacidade muito alto"));
                tela.txtCapacidade.Text = "abc";
                tela.btnCapDivisao.PerformClick();
                Assert.Equal(2, mensagens.Count);
                Assert.Equal(60000, dados.capacidade);
                Assert.True(tela.btnCapDivisao.Enabled);
                // Accepted: written to the sealing box.
                tela.txtCapacidade.Text = "50000";
                tela.cmbDivisao.Text = "20";
                tela.btnCapDivisao.PerformClick();
                Assert.True(Esperar(() => tela.btnCapDivisao.Enabled && !dados.sb.Gravando && NaSealingBox(7) == "50000"), string.Join(" / ", mensagens));
            };
            bal.Configurar();
            if (falha != null) throw falha;
            Assert.Equal("20", NaSealingBox(8));
            Assert.Equal(50000, bal.Capacidade);
        }

        [Fact]
        public void SalvarConfigGuardaFaixasFracionarias()
        {
            Conectar(2, 1000);
            passos = tela =>
            {
                // Auto-zero 0.25 d and stability 0.5 d, the fractional steps the lists offer.
                tela.cmbAutoZeroF.SelectedIndex = 1;
                tela.cmbEstabF.SelectedIndex = 0;
                tela.btnSalvarConfig.PerformClick();
            };
            bal.Configurar();
            if (falha != null) throw falha;
            using (var cmd = cnn.CreateCommand())
            {
                cmd.CommandText = "SELECT AutoZeroF, EstabF FROM geral WHERE codigo = 1";
                using (var r = cmd.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal(0.25, Convert.ToDouble(r.GetValue(0)));
                    Assert.Equal(0.5, Convert.ToDouble(r.GetValue(1)));
                }
                // The save is recorded in the history, one row a cell.
                cmd.CommandText = "SELECT COUNT(*) FROM Historico WHERE tipoEvento = " + (int)Fennerix.Constantes.TipoEvento.ConfiguracaoGeral;
                Assert.True(Esperar(() => Convert.ToInt32(cmd.ExecuteScalar()) == 2));
            }
        }

        [Fact]
        public void RedeWifiGravadaNaSealingBoxV2ReabreSemAspas()
        {
            Conectar(2, 1000, true);
            sim.Jumper = "1";
            string reaberta = null;
            int vez = 0;
            aoAbrir = f =>
            {
                var sbv2 = (global::DigitalScaleNet.Tela.SealingBoxV2.SealingBoxV2Form)f;
                if (vez++ > 0)
                {
                    reaberta = sbv2.txtNomeDaRede.Text;
                    sbv2.Close();
                    return;
                }
                sbv2.cmbTipoComunicacao.SelectedIndex = 2;
                sbv2.txtNomeDaRede.Text = "Rede 2";
                sbv2.txtSenha.Text = "segredo 12";
                // Cancel in the confirmation keeps the screen open and the box as it was; OK again sends.
                cancelarCaixa = true;
                sbv2.btnOk.PerformClick();
                sbv2.btnOk.PerformClick();
            };
            passos = tela =>
            {
                tela.btnConfigSbv2.PerformClick();
                Assert.True(Esperar(() => sim.Sbv2["PWW"] == "segredo 12" && !dados.sbv2.LendoEscrevendoParametros), string.Join(" / ", mensagens));
                tela.btnConfigSbv2.PerformClick();
            };
            bal.Configurar();
            if (falha != null) throw falha;
            // The box got the name without the quotes the command carries, and the screen shows it as typed.
            Assert.Equal("Rede 2", sim.Sbv2["SID"]);
            Assert.Equal("segredo 12", sim.Sbv2["PWW"]);
            Assert.Equal("Rede 2", reaberta);
        }

        [Fact]
        public void ReleituraDaSealingBoxPreencheATelaReaberta()
        {
            Conectar(2, 1000);
            passos = tela => { };
            bal.Configurar();
            // Reopened: a capacity write whose jumper prompt is cancelled reads the sealing box
            // again, which puts the stored capacity back on this screen, not on the closed one.
            tentativas = 0;
            string capacidade = null;
            passos = tela =>
            {
                tela.txtCapacidade.Text = "50000";
                cancelarJumper = true;
                tela.btnCapDivisao.PerformClick();
                Esperar(() => tela.txtCapacidade.Text == "60000" && !dados.sb.Lendo);
                capacidade = tela.txtCapacidade.Text;
            };
            bal.Configurar();
            if (falha != null) throw falha;
            Assert.Equal("60000", capacidade);
            Assert.Equal("60000", NaSealingBox(7));
        }

        [Fact]
        public void SenhaErradaNaoAbreAConfiguracao()
        {
            Conectar(2, 1000);
            senhaDigitada = "4321";
            passos = tela => { };
            bal.Configurar();
            Assert.False(abriuConfiguracao);
            // The refusal shows the support message the sealing box holds.
            Assert.Equal(MENSAGEM, Assert.Single(mensagens));
            Assert.False(dados.pBlnPermConfig);
        }

        [Fact]
        public void EnderecaACelulaPelaTelaDeEnderecos()
        {
            Conectar(2, 1000);
            sim.Jumper = "1";
            string resposta = null;
            aoAbrir = f =>
            {
                var endereco = (frmAddress)f;
                endereco.btnEnderecar.PerformClick();
                resposta = endereco.lblMsg.Text;
                endereco.Close();
            };
            passos = tela =>
            {
                tela.btnAddress.PerformClick();
                Assert.True(Esperar(() => resposta != null && tela.btnZero.Enabled));
            };
            bal.Configurar();
            if (falha != null) throw falha;
            // The cell's replies to SPW, ADR and TDD1 (the stand-in knows no ADR: "?").
            Assert.StartsWith("Célula 1: 0", resposta);
        }
    }
}
