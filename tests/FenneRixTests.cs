using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenneRix;
using FenneRix.Auxiliar;
using FenneRix.Constantes;
using Mono.Data.Sqlite;
using SimuladorBalanca;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's start as FennerixMain joins it (settings database, one window per indicator,
    /// tray icon), on a temporary program-data folder.
    /// </summary>
    public class FenneRixTests : IDisposable
    {
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "fennerix-" + Guid.NewGuid().ToString("N")) + "/";
        private Simulador sim;

        public FenneRixTests()
        {
            Directory.CreateDirectory(pasta);
            V.pastaProgramData = pasta;
            V.oIni.SetDiretorioIni(pasta + "Fennerix.ini");
        }

        public void Dispose()
        {
            Fechar();
            sim?.Dispose();
            Directory.Delete(pasta, true);
        }

        /// <summary>
        /// What the tray's Fechar does before it ends the process: positions saved, links and
        /// windows closed; then the statics are cleared as a new process would have them.
        /// </summary>
        private static void Fechar()
        {
            if (Balancas.lOFrmFenneRix != null)
                Balancas.FecharIndicadores();
            var icone = (NotifyIcon)typeof(Balancas).GetField("oNotifyIcon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            if (icone != null)
                icone.Visible = false;
            Balancas.cnnSettings?.Close();
            Balancas.cnnSettings = null;
            Balancas.rscmdIndicadores = null;
            Balancas.lOFrmFenneRix = null;
        }

        private object Escalar(string sql)
        {
            using (var cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db"))
            {
                cnn.Open();
                var cmd = cnn.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The indicators' sealing boxes on a serial device this machine lacks: with no geral row the
        /// window opens COM1, the machine's own /dev/ttyS0, which may block the test when written to.
        /// </summary>
        private void SemBalanca(params int[] codigos)
        {
            Balancas.DadosDosIndicadores();
            foreach (int codigo in codigos)
                Escalar("INSERT INTO geral (codigo, tipo_comunicacao_bal, porta) VALUES (" + codigo + ", 0, '" + pasta + "sem_porta')");
        }

        [Fact]
        public void FirstStartCreatesTheDatabaseWithOneIndicatorAndOpensItsWindow()
        {
            SemBalanca(0);
            Balancas.AbrirIndicadores();

            Assert.Equal(1L, Escalar("SELECT COUNT(*) FROM indicadores"));
            Assert.Equal(0L, Escalar("SELECT codigo FROM indicadores"));
            // DigitalScaleNet's VersaoDB (version 2) shares this table and must find the database current.
            Assert.Equal(13L, Escalar("SELECT MAX(versao_do_db) FROM ControleDeVersao"));
            // The window made its configuracoes row, so the user configuration can save to it.
            Assert.Equal(1L, Escalar("SELECT COUNT(*) FROM configuracoes WHERE codigo = 0"));
            var janela = Assert.Single(Balancas.lOFrmFenneRix);
            Assert.True(janela.Visible);
            Assert.Equal("0", janela.Codigo);
            Assert.True(janela.ReconhecerPortaBal);
            Assert.True(janela.btnZerar.Enabled && janela.btnTarar.Enabled && janela.btnFechar.Enabled);
        }

        /// <summary>
        /// The window on the scale stand-in (4 cells, 0.5 kg a count): it starts on the empty
        /// platform, shows the 2000 kg load put on it, and its Zerar button zeroes that load
        /// (within the zero limit, 4% of 60000 kg).
        /// </summary>
        [Fact]
        public void WindowShowsTheStandInsWeightAndZerarZeroesIt()
        {
            var janela = AbrirNoSimulador(4);
            for (int i = 1; i <= 4; i++) sim.Counts[i] = 1000;
            Esperar(10000, () => janela.lblPeso.Text == "2000 kg" && janela.lblEstavel.Enabled);
            Assert.Equal("2000 kg", janela.lblPeso.Text);

            janela.btnZerar.PerformClick();
            Esperar(10000, () => janela.lblPeso.Text == "0 kg");
            Assert.Equal("0 kg", janela.lblPeso.Text);
        }

        /// <summary>The first window on the scale stand-in (HBM, 0.5 kg a count, capacity 60000 kg), once its control has started.</summary>
        private frmFenneRix AbrirNoSimulador(int celulas)
        {
            sim = new Simulador { TipoAd = TipoAD.HBM };
            sim.CarregarParametros(Simulador.ParametrosV8(TipoAD.HBM, celulas, 60000, 10, 0, 0.5, 0, false, "127.0.0.1", 5005, "CS"));
            Balancas.DadosDosIndicadores();
            Escalar("INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (0, 1, '127.0.0.1', " + sim.AbrirUdp() + ")");
            Balancas.AbrirIndicadores();
            var janela = Balancas.lOFrmFenneRix[0];
            Esperar(30000, () => janela.sdgBal.Inicializado);
            return janela;
        }

        /// <summary>
        /// The window shows the control's state also when no polling round ends: with the last of two
        /// cells silent, no weight, not stable, and the cell's failure; once it answers again, the weight and no
        /// message; past capacity, no weight either.
        /// </summary>
        [Fact]
        public void WindowShowsALastCellFailureAndAnOverloadWithoutAWeight()
        {
            var janela = AbrirNoSimulador(2);
            sim.Counts[1] = sim.Counts[2] = 1000;
            Esperar(10000, () => janela.lblPeso.Text == "1000 kg");

            sim.Calada[2] = true;
            Esperar(30000, () => janela.lblPeso.Text == "-----" && janela.lblMensagem.Text.EndsWith(" 2"));
            Assert.Equal("-----", janela.lblPeso.Text);
            Assert.EndsWith(" 2", janela.lblMensagem.Text);
            Assert.False(janela.lblEstavel.Enabled);

            sim.Calada[2] = false;
            Esperar(30000, () => janela.lblPeso.Text == "1000 kg" && janela.lblMensagem.Text == "");
            Assert.Equal("1000 kg", janela.lblPeso.Text);
            Assert.Equal("", janela.lblMensagem.Text);

            sim.Counts[1] = sim.Counts[2] = 70000;
            Esperar(10000, () => janela.lblSobrecarga.Enabled);
            Assert.True(janela.lblSobrecarga.Enabled);
            Assert.Equal("-----", janela.lblPeso.Text);
        }

        private static void Esperar(int ms, Func<bool> ate)
        {
            var fim = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fim && !ate())
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void TwoIndicatorsOpenTwoWindowsAndTheTrayMenuListsBoth()
        {
            SemBalanca(0, 7);
            Balancas.AbrirIndicadores();
            Fechar();
            Escalar("INSERT INTO indicadores (codigo, Nome) VALUES (7, 'Rodoviária')");
            Escalar("UPDATE configuracoes SET HabilitaZero = 0 WHERE codigo = 0");

            Balancas.AbrirIndicadores();

            Assert.Equal(new[] { "0", "7" }, Balancas.lOFrmFenneRix.Select(f => f.Codigo));
            Assert.All(Balancas.lOFrmFenneRix, f => Assert.True(f.Visible && !f.ReconhecerPortaBal));
            Assert.False(Balancas.lOFrmFenneRix[0].btnZerar.Enabled);
            Assert.True(Balancas.lOFrmFenneRix[1].btnZerar.Enabled);
            var menu = (ContextMenuStrip)typeof(Balancas).GetField("oContextMenuStrip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Equal(5, menu.Items.Count);
            Assert.Equal("Rodoviária", menu.Items[1].Text);
            Balancas.lOFrmFenneRix[1].Hide();
            menu.Items[1].PerformClick();
            Assert.True(Balancas.lOFrmFenneRix[1].Visible);
        }

        [Fact]
        public void ConsoleConnectOpensTheLinksAndDisconnectClosesThem()
        {
            sim = new Simulador { TipoAd = TipoAD.HBM };
            Balancas.DadosDosIndicadores();
            Escalar("INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (0, 1, '127.0.0.1', " + sim.AbrirUdp() + ")");
            Balancas.AbrirIndicadores();
            var janela = Balancas.lOFrmFenneRix[0];
            // FennerixMain's handler, which SystemEvents.SessionSwitch calls on Windows (never under Mono).
            var main = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(FennerixMain));
            var trocar = typeof(FennerixMain).GetMethod("SystemEvents_SessionSwitch", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            trocar.Invoke(main, new object[] { null, new Microsoft.Win32.SessionSwitchEventArgs(Microsoft.Win32.SessionSwitchReason.ConsoleConnect) });
            Assert.True(janela.sdgBal.IsConectado());

            trocar.Invoke(main, new object[] { null, new Microsoft.Win32.SessionSwitchEventArgs(Microsoft.Win32.SessionSwitchReason.ConsoleDisconnect) });
            Assert.False(janela.sdgBal.IsConectado());
        }

        [Fact]
        public void PositionsSavedByFecharComeBackOnTheNextStart()
        {
            SemBalanca(0);
            Balancas.AbrirIndicadores();
            Balancas.lOFrmFenneRix[0].Location = new System.Drawing.Point(123, 45);
            Fechar();

            Balancas.AbrirIndicadores();

            Assert.Equal(123, Balancas.lOFrmFenneRix[0].Left);
            Assert.Equal(45, Balancas.lOFrmFenneRix[0].Top);
        }
    }
}
