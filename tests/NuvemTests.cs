using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DigitalScaleNet;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Licenca;
using DigitalScaleNet.Repositorio;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The licence check after the sealing box is read (DigitalScale.LeituraFinalizada ->
    /// inicializarRepo -> TokenRepo.ConferirToken) on the cloud stand-ins, and the Nuvem screen.
    /// </summary>
    public class NuvemTests : IDisposable
    {
        readonly string pasta;
        readonly SqliteConnection cnn;

        public NuvemTests()
        {
            pasta = Path.Combine(Path.GetTempPath(), "nuvem-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db");
            cnn.Open();
            // The program's schema script (FenneRix resource update_0_1).
            var rm = new ResourceManager("FenneRix.Properties.Resources", Assembly.Load("FenneRix"));
            foreach (var sql in (rm.GetString("update_0_1") + ";INSERT INTO ControleDeVersao (versao_do_db) VALUES (2)").Split(';'))
            {
                if (sql.Trim().Length > 0) Executar(sql);
            }
        }

        void Executar(string sql, params object[] valores)
        {
            using (var cmd = cnn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < valores.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Read on a connection of its own, while the scale writes on the shared one.</summary>
        long Contar(string sql)
        {
            using (var leitura = new SqliteConnection(cnn.ConnectionString))
            using (var cmd = leitura.CreateCommand())
            {
                leitura.Open();
                cmd.CommandText = sql;
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        /// <summary>A scale as the control loads it: its settings row and DAOs on the settings database.</summary>
        DigitalScale Balanca(string codigo)
        {
            var lDados = new DigitalScale { pStrCodigo = codigo, cnnSettings = cnn, pStrPastaProgramData = pasta, pStrTitulo = "Balança " + codigo };
            lDados.CarregarConfiguracao();
            return lDados;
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

        public void Dispose()
        {
            cnn.Close();
        }

        [Fact]
        public void ConferirTokenRecusaOQueAGeralGuardar()
        {
            var lDados = Balanca("1");
            lDados.weighnetIdSb = "balanca-1";
            lDados.hashSb = "hash-1";
            V.maquina = WeighnetRepo.LerMachineInfo();
            Assert.NotNull(V.maquina);
            var tokenRepo = new TokenRepo(lDados);

            // A payload that names this machine, this box and the status "ativado", which only the
            // signature may vouch for.
            string payload = "{\"status_ativacao\":\"ativado\",\"maquina_id\":\"" + V.maquina.MaquinaId
                + "\",\"weighnet_id\":\"balanca-1\",\"softkey_id\":\"balanca-1\",\"hash_sb\":\"hash-1\"}";
            var assinaturaErrada = new byte[256];
            new Random(7).NextBytes(assinaturaErrada);
            assinaturaErrada[0] = 0x10; // smaller than the key's modulus: a signature that fails, not one that can't be read
            var linhas = new (string payload, string assinatura)[]
            {
                (null, null),
                (payload, ""),
                (payload, "não é base64"),
                (payload, Convert.ToBase64String(assinaturaErrada)),
            };
            foreach (var (p, a) in linhas)
            {
                Executar("UPDATE geral SET token_payload = @p0, token_assinatura = @p1 WHERE codigo = 1", (object)p ?? DBNull.Value, (object)a ?? DBNull.Value);
                tokenRepo.ConferirToken();
                Assert.NotNull(tokenRepo.SoftkeyToken);
                Assert.False(tokenRepo.SoftkeyToken.Verificado, p + " " + a);
                Assert.False(tokenRepo.SoftkeyToken.La, p + " " + a);
                Assert.False(tokenRepo.SoftkeyToken.LaC, p + " " + a);
                Assert.Equal(V.maquina.MaquinaId, tokenRepo.SoftkeyToken.MaquinaIdReal);
            }
        }

        [Fact]
        public void DepoisDaLeituraDaSealingBoxOEventoEGravadoLocalmente()
        {
            // The control's LeituraFinalizada (DigitalScaleNet.cs) hands the end of the sealing-box
            // read to DigitalScale.LeituraFinalizada; this drives it the same way.
            var lDados = Balanca("1");
            lDados.LeituraFinalizada();
            Assert.True(Esperar(() => lDados.tokenRepo?.SoftkeyToken != null));
            Assert.False(lDados.tokenRepo.SoftkeyToken.La);

            // Scales of earlier tests share the queue of events to record (DigitalScale.filaDeEventosBal):
            // until their event timers tick (1 s) on an empty queue and stop, one of them could take
            // this event into its own database.
            Thread.Sleep(2000);
            lDados.SalvarCiclos(lDados.pEventoLeitura);
            Assert.True(Esperar(() => Contar("SELECT COUNT(*) FROM Historico WHERE codigo = 1") > 0));
            Assert.Equal(0, Contar("SELECT COUNT(*) FROM Historico WHERE sincronizado <> 0"));
        }

        [Fact]
        public void DuasBalancasIniciandoJuntasTerminamAInicializacao()
        {
            Executar("INSERT INTO geral (codigo) VALUES (2)");
            var balancas = new[] { Balanca("1"), Balanca("2") };
            V.weighnet = null;
            foreach (var b in balancas)
                b.LeituraFinalizada();
            Assert.True(Esperar(() => balancas.All(b => b.tokenRepo?.SoftkeyToken != null)));
            Assert.False(V.lendoMachineInfo);
            Assert.NotNull(V.weighnet);
            Assert.False(V.weighnet.UsuarioLogado());
        }

        [Fact]
        public void EntrarMostraAFalhaDoLogin()
        {
            var lDados = Balanca("1");
            lDados.LeituraFinalizada();
            Assert.True(Esperar(() => lDados.tokenRepo?.SoftkeyToken != null));
            using (var form = new AtivarNuvemForm(null, lDados))
            {
                form.Show();
                Assert.Equal("Licença não ativada nesta máquina", form.lblLicenca.Text);
                form.txtEmail.Text = "usuario@exemplo.com";
                form.txtSenha.Text = "senha";

                // The sign-in failure comes in a message box with its reason: read it (Mono's
                // MessageBoxForm draws its text from msgbox_text) and close it.
                string mensagem = null;
                var relogio = new System.Windows.Forms.Timer { Interval = 50 };
                relogio.Tick += (s, e) =>
                {
                    Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                    if (caixa == null) return;
                    mensagem = caixa.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(caixa) as string;
                    caixa.Close();
                };
                relogio.Start();
                form.btnEntrar.PerformClick();
                relogio.Stop();
                Assert.True(Esperar(() => form.lblStatus.Text == "Não foi possível fazer login"));
                Assert.NotNull(mensagem);
                Assert.Contains("Não foi possível fazer login", mensagem);
                Assert.Contains(Firebase.Auth.AuthErrorReason.Undefined.ToString(), mensagem);
                Assert.True(form.lnkEsqueciSenha.Enabled);
                Assert.False(form.btnSolicitar.Enabled);
                Assert.False(form.cmbGrupos.Enabled);
                form.Close();
            }
        }
    }
}
