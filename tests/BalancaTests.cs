using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using clsBanco;
using FenneRix;
using Fennerix.Constantes;
using Mono.Data.Sqlite;
using SimuladorBalanca;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The DigitalScaleNet control as a weighing window hosts it (settings database, CodBal,
    /// PastaProgramData, Conectar), against the scale stand-in (stubs/SimuladorBalanca) on
    /// 127.0.0.1: sealing box over UDP, a pseudo-terminal or TCP cells.
    /// </summary>
    public class BalancaTests : IDisposable
    {
        Simulador sim;
        SqliteConnection cnn;
        Form janela;
        DigitalScaleNet.DigitalScaleNet bal;
        string pasta;

        // Capacity 60000, increment 10, span 0.5 kg per count, no calibration zero.
        const int CAPACIDADE = 60000;
        const double SPAN = 0.5;

        /// <summary>Starts the stand-in with the parameters of a sealing box and connects the control to it.</summary>
        void Conectar(TipoAD tipo, int celulas, int counts, string meio = "udp", string checksum = "CS", Action<Simulador> preparar = null, int portaDisplay = 0)
        {
            sim = new Simulador { TipoAd = tipo };
            preparar?.Invoke(sim);
            for (int i = 1; i <= celulas; i++) sim.Counts[i] = counts;
            int portaTcp = meio == "tcp" ? sim.AbrirTcp(celulas) : 5005;
            sim.CarregarParametros(Simulador.ParametrosV8(tipo, celulas, CAPACIDADE, 10, 0, SPAN, 0, meio == "tcp", "127.0.0.1", portaTcp, checksum));

            pasta = Path.Combine(Path.GetTempPath(), "balanca-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(pasta);
            cnn = new SqliteConnection("Data Source=" + pasta + "Settings.db");
            cnn.Open();
            // The program's tables, as Balancas.ConectarAoBanco makes them, then this window's settings row.
            var banco = new AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnn, ConnectionManager.TiposDeBanco.SQLite), "Testes") { TipoBanco = (int)ConnectionManager.TiposDeBanco.SQLite };
            if (banco.precisaAtulizar()) banco.atualizar();
            if (meio == "serial")
            {
                sim.AbrirSerial(pasta + "bal");
                Executar("INSERT INTO geral (codigo, porta, tipo_comunicacao_bal) VALUES (1, '" + pasta + "bal', 0)");
            }
            else
            {
                Executar("INSERT INTO geral (codigo, tipo_comunicacao_bal, ip_bal, porta_tcp_bal) VALUES (1, 1, '127.0.0.1', " + sim.AbrirUdp() + ")");
            }

            if (portaDisplay > 0)
            {
                // The display repeater's port number n is /dev/ttyS(n-1): a pseudo-terminal linked there.
                sim.AbrirSerial("/dev/ttyS" + (portaDisplay - 1), true);
                Executar("UPDATE geral SET PortaDisplay = " + portaDisplay + ", AtivarDisplay = 1");
            }

            janela = new Form();
            bal = new DigitalScaleNet.DigitalScaleNet { CodBal = "1", PastaProgramData = pasta, DataConnection = cnn };
            janela.Controls.Add(bal);
            janela.Show();
            bal.Conectar();
        }

        void Executar(string sql)
        {
            using (var cmd = cnn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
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

        /// <summary>Lets a few readings pass (a zero or tare takes the next one as its new base), then waits for a stable weight.</summary>
        bool Estavel()
        {
            Esperar(() => false, 300);
            return Esperar(() => bal.Status == "ST");
        }

        /// <summary>Sets every cell's counts and waits for the stable weight they give.</summary>
        bool Pesar(int counts, double peso)
        {
            for (int i = 1; i <= bal.CelQtde; i++) sim.Counts[i] = counts;
            return Esperar(() => bal.Peso == peso && bal.Status == "ST");
        }

        /// <summary>The control's scale data, where the calibration screen and the alerts work.</summary>
        DigitalScaleNet.DigitalScale Dados()
        {
            return (DigitalScaleNet.DigitalScale)typeof(DigitalScaleNet.DigitalScaleNet).GetField("lDados", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bal);
        }

        string Estado()
        {
            return "peso " + bal.Peso + ", tara " + bal.Tara + ", bruto " + bal.Bruto + ", " + bal.Status + ", " + bal.CellsError;
        }

        public void Dispose()
        {
            if (bal != null)
            {
                bal.FecharConexao();
                bal.Encerrar();
                janela.Close();
            }
            sim?.Dispose();
            cnn?.Close();
        }

        [Theory]
        [InlineData(TipoAD.HBM, "udp")]
        [InlineData(TipoAD.PDCC, "tcp")]
        [InlineData(TipoAD.DHS, "udp")]
        [InlineData(TipoAD.DSC, "udp")]
        [InlineData(TipoAD.iQube2, "udp")]
        [InlineData(TipoAD.SDS, "udp")]
        [InlineData(TipoAD.MPRP_D, "tcp")]
        public void ConectaELeOPesoDasCelulas(TipoAD tipo, string meio)
        {
            // Two cells of 1000 counts are the start-up zero (1000 kg, within 2% of capacity);
            // 11000 counts each then give (22000 - 2000) x 0.5 = 10000 kg.
            Conectar(tipo, 2, 1000, meio);
            Assert.True(bal.IsConectado());
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            Assert.True(bal.LeuSealingBox);
            Assert.Equal(CAPACIDADE, bal.Capacidade);
            Assert.True(Pesar(11000, 10000), Estado());
            Assert.Equal(11000, bal.Count[0]);
            Assert.True(bal.CelOk[0] && bal.CelOk[1]);
            Assert.Equal("+", bal.Sinal);
            Assert.False(bal.InZero);
            bal.FecharConexao();
            Assert.False(bal.IsConectado());
        }

        [Fact]
        public void ConectaPelaPortaSerial()
        {
            Conectar(TipoAD.HBM, 2, 1000, "serial");
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            Assert.True(Pesar(3000, 2000), Estado());
        }

        [Fact]
        public void ZeraDentroDoLimiteETara()
        {
            Conectar(TipoAD.HBM, 2, 1000);
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);

            // 2000 kg is within the 4% (2400 kg) the manual zero allows: zeroed.
            Assert.True(Pesar(3000, 2000), Estado());
            Assert.True(bal.PodeZerar());
            bal.Zerar();
            Assert.True(Esperar(() => bal.Peso == 0 && bal.InZero), Estado());

            // 5000 kg more is past the limit: not zeroed, but tared.
            Assert.True(Pesar(8000, 5000), Estado());
            Assert.False(bal.PodeZerar());
            bal.Zerar();
            Assert.True(Estavel() && bal.Peso == 5000, Estado());
            bal.Tarar();
            Assert.True(Esperar(() => bal.Peso == 0 && bal.Tara == 5000 && bal.Bruto == 5000 && bal.IsLiquido), Estado());

            // A manual tare replaces it, rounded to the increment.
            Assert.True(Estavel());
            bal.TaraManual(1234);
            Assert.True(Esperar(() => bal.Tara == 1230 && bal.Peso == 3770), Estado());
        }

        [Fact]
        public void ODisplayRecebeOPesoEZeraPelaTecla()
        {
            try
            {
                Conectar(TipoAD.HBM, 2, 1000, portaDisplay: 8);
                Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
                // 2340 kg goes to the display as "=" and its 7 digits reversed.
                Assert.True(Pesar(3340, 2340), Estado());
                Assert.True(Esperar(() => sim.QuadrosDoDisplay.Contains("=0432000")), string.Join(" ", sim.QuadrosDoDisplay));
                // The display's Z key zeroes the scale.
                sim.TeclaDoDisplay(new[] { (byte)'Z' });
                Assert.True(Esperar(() => bal.Peso == 0 && bal.InZero), Estado());
            }
            finally
            {
                File.Delete("/dev/ttyS7");
                File.Delete("/dev/ttyS7.sim");
            }
        }

        [Fact]
        public void GravaOsParametrosNaSealingBoxComOJumper()
        {
            Conectar(TipoAD.HBM, 2, 1000);
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            var dados = Dados();
            // As the calibration screen saves: the block goes to the box position by position once
            // its jumper is in the calibration position (JMP? answers 1).
            sim.Jumper = "1";
            dados.capacidade = 50000;
            Assert.True(dados.GravarSealingBox());
            Assert.True(Esperar(() => dados.pBlnGravouParametros && sim.Parametros().TrimEnd() == dados.pStrBkpCalib), bal.CellsError);
            Assert.Contains("|50000|", sim.Parametros());
        }

        /// <summary>A CLM8 of two cells: its status, gross, net and division registers (stable, 1234 kg)
        /// and its capacity parameter (read command 6512, 30000).</summary>
        void ConectarClm8()
        {
            Conectar(TipoAD.CLM8, 2, 1000, preparar: s =>
            {
                s.ParametrosClm8[6512] = 30000;
                s.EscreverRegistrador(1, 6, 2048);
                s.EscreverRegistrador(1, 8, 1234);
                s.EscreverRegistrador(1, 10, 1234);
                s.EscreverRegistrador(1, 13, 6);
            });
        }

        [Fact]
        public void Clm8LeSeusParametrosEOPesoEGravaAConfiguracao()
        {
            // The CLM8 weighs by itself: its status, gross, net and division registers, and its
            // capacity parameter (read command 6512), which the control takes after its first weight.
            ConectarClm8();
            Assert.True(Esperar(() => bal.Capacidade == 30000 && bal.Peso == 1234 && bal.Status == "ST"), Estado());
            var dados = Dados();
            // A setting is written with its write command (6511, capacity), then read back as 6512.
            dados.clm8.ExecutarComando(6511, 40000);
            Assert.True(Esperar(() => dados.clm8.EscritaConcluida && sim.ParametrosClm8[6512] == 40000), Estado());
        }

        [Fact]
        public void Clm8ReiniciaEOControleLeDeNovo()
        {
            ConectarClm8();
            Assert.True(Esperar(() => bal.Capacidade == 30000 && bal.Peso == 1234), Estado());
            // The settings screen's restart button: command 9999, then the control reads the weight and all parameters again.
            sim.ParametrosClm8[6512] = 35000;
            Dados().clm8.ExecutarComando(9999, null);
            Assert.True(Esperar(() => sim.Reinicios == 1 && bal.Capacidade == 35000), Estado());
            sim.EscreverRegistrador(1, 8, 2345);
            sim.EscreverRegistrador(1, 10, 2345);
            Assert.True(Esperar(() => bal.Peso == 2345), Estado());
        }

        [Fact]
        public void CelulaQueParaDeResponderFicaComFalha()
        {
            Conectar(TipoAD.HBM, 2, 1000);
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            var dados = Dados();
            sim.Calada[2] = true;
            Assert.True(Esperar(() => !bal.CelOk[1] && bal.CellsError.EndsWith(" 2")), bal.CellsError);
            Assert.True(bal.CelOk[0]);
            Assert.Equal(TipoEvento.FalhaCell, dados.pEventoLeitura[1].TipoEvento);

            // The whole sealing box silent: its failure is recorded once for each cell, not again
            // every round of timeouts (about 18 s each here).
            Assert.True(Esperar(() => dados.tokenRepo?.SoftkeyToken != null));
            sim.Dispose();
            Func<long> falhasDaSealingBox = () =>
            {
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM Historico WHERE tipoEvento = " + (int)TipoEvento.FalhaSealingBox;
                    return (long)cmd.ExecuteScalar();
                }
            };
            Assert.True(Esperar(() => falhasDaSealingBox() == 2, 60000), bal.CellsError);
            Esperar(() => false, 30000);
            Assert.Equal(2, falhasDaSealingBox());
        }

        [Fact]
        public void SobrecargaDeCelulaGeraSeuEvento()
        {
            Conectar(TipoAD.HBM, 2, 1000);
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            var dados = Dados();
            // Past the 1000000 counts of an HBM cell (CountsMax): that cell's event turns into an
            // overload alert, and the weight, past capacity, shows OL.
            sim.Counts[1] = 1500000;
            Assert.True(Esperar(() => dados.pEventoLeitura[0].TipoEvento == TipoEvento.SobreCargaCelula && bal.Status == "OL"));
            Assert.True(dados.pStausDeAlerta.SobreCargaCelula(0));
            Assert.False(dados.pStausDeAlerta.SobreCargaCelula(1));
        }

        [Fact]
        public void PesoNegativoAlemDaCapacidadeESobrecarga()
        {
            Conectar(TipoAD.HBM, 2, 1000);
            Assert.True(Esperar(() => bal.Inicializado), bal.CellsError);
            // (-120000 - 2000) x 0.5 = -61000 kg, below -(60000 + 9 x 10): OL, as above capacity.
            sim.Counts[1] = sim.Counts[2] = -60000;
            Assert.True(Esperar(() => bal.Status == "OL"), Estado());
        }

        [Fact]
        public void ChecksumErradoDaSealingBoxERecusado()
        {
            Conectar(TipoAD.HBM, 2, 1000, checksum: "XX");
            Assert.True(Esperar(() => bal.LeuSealingBox));
            Assert.True(Esperar(() => bal.CellsError.Contains("checksum")), bal.CellsError);
            Thread.Sleep(500);
            Application.DoEvents();
            Assert.False(bal.PesoOk);
            // The box read again a while later (as after the configuration screen closes) now holds
            // a good block: the read timer takes it up and the weight comes back.
            Esperar(() => false, 1000);
            sim.CarregarParametros(Simulador.ParametrosV8(TipoAD.HBM, 2, CAPACIDADE, 10, 0, SPAN, 0, false, "127.0.0.1", 5005, "CS"));
            Dados().IniciarLerSealingBox();
            Assert.True(Esperar(() => bal.PesoOk), bal.CellsError);
            Assert.True(Pesar(2000, 2000), Estado());
        }
    }
}
