using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DigitalScaleNet;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Dao;
using DigitalScaleNet.Modelo;
using Fennerix.Constantes;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Events recorded in Historico by the scale control, the alert status read back
    /// at start, and the history screen with its report, on a temporary SQLite settings database.
    /// </summary>
    public class HistoricoTests : IDisposable
    {
        /// <summary>
        /// The scales of all tests share one queue of events to record (DigitalScale.filaDeEventosBal),
        /// and a scale's event timer stops only on its next tick (1 s) after the queue empties: until
        /// then it would write a later test's event into its own database. So each test starts and
        /// ends with a pause of two ticks (a busy machine may run a tick late).
        /// </summary>
        public HistoricoTests()
        {
            Thread.Sleep(2000);
        }

        public void Dispose()
        {
            Thread.Sleep(2000);
        }

        /// <summary>
        /// One settings database for the tests, as the program has one for all its scales (the
        /// scales share the queue of events to record): made as FenneRix makes it, with indicators 1
        /// and 2.
        /// </summary>
        private static readonly Lazy<SqliteConnection> banco = new Lazy<SqliteConnection>(() =>
        {
            var cnn = new SqliteConnection("Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            cnn.Open();
            // As FenneRix opens its settings database (Balancas.ConectarAoBanco).
            var atualiza = new FenneRix.AtualizaVersaoDoBanco(new clsBanco.clsBanco(cnn, clsBanco.ConnectionManager.TiposDeBanco.SQLite), "Testes") { TipoBanco = (int)clsBanco.ConnectionManager.TiposDeBanco.SQLite };
            Assert.True(atualiza.precisaAtulizar());
            atualiza.atualizar();
            using (var cmd = new SqliteCommand("INSERT INTO indicadores (codigo, Nome) VALUES (1, 'Rodoviária'), (2, 'Gado')", cnn))
                cmd.ExecuteNonQuery();
            return cnn;
        });

        /// <summary>The scale control of an indicator loaded from it, as the control's Conectar does.</summary>
        private static DigitalScale Balanca(string codigo = "1")
        {
            var dados = new DigitalScale { cnnSettings = banco.Value, pStrCodigo = codigo, pStrTitulo = "Balança " + codigo };
            dados.CarregarConfiguracao();
            return dados;
        }

        /// <summary>Read on a connection of its own, while the scale writes on the shared one.</summary>
        private static int ContarEventos(TipoEvento tipo, string condicao)
        {
            using (var cnn = new SqliteConnection(banco.Value.ConnectionString))
            using (var cmd = new SqliteCommand("SELECT COUNT(*) FROM Historico WHERE tipoEvento = @tipo AND " + condicao, cnn))
            {
                cmd.Parameters.AddWithValue("@tipo", (int)tipo);
                cnn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        private static bool Esperar(Func<bool> condicao, int ms = 20000)
        {
            var fim = DateTime.Now.AddMilliseconds(ms);
            while (!condicao())
            {
                if (DateTime.Now > fim)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        [Fact]
        public void CalibracaoDeZeroFicaNoHistorico()
        {
            var dados = Balanca();
            dados.pIntCount[0] = 51234;
            dados.pBlnCelOk[0] = true;
            // As frmScaleDigital's zero timer ends: the calibration is registered for every cell.
            dados.RegistraCalibracao(TipoEvento.CalibracaoZero);
            Assert.True(Esperar(() => ContarEventos(TipoEvento.CalibracaoZero, "adCount = 51234 AND sincronizado = 0 AND codigo = 1 AND adr = 1") == 1));
        }

        [Fact]
        public void HistoricoFiltraODiaEOTipoEMostraORelatorio()
        {
            // The second indicator: the screen starts on it, not on the first.
            var dados = Balanca("2");
            dados.pIntCount[0] = 40960;
            dados.pBlnCelOk[0] = true;
            dados.RegistraCalibracao(TipoEvento.CalibracaoZero);
            Assert.True(Esperar(() => ContarEventos(TipoEvento.CalibracaoZero, "adCount = 40960") == 1));

            string[] colunas = null;
            string[][] linhas = null;
            int avisosVazio = 0, relatoriosDoOutroTipo = -1;
            using (var frm = new FrmHistorico(dados, null))
            {
                // An empty result shows a message box: it is closed and counted.
                var fechar = new System.Windows.Forms.Timer { Interval = 200 };
                fechar.Tick += (s, e) =>
                {
                    Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (caixa != null)
                    {
                        avisosVazio++;
                        caixa.Close();
                    }
                };
                frm.Shown += (s, e) =>
                {
                    fechar.Start();
                    frm.dtpDataI.Value = DateTime.Today;
                    frm.dtpDataF.Value = DateTime.Today;
                    frm.chkCalibracaoDeZero.Checked = true;
                    frm.btnMostrarRelatorio.PerformClick();
                    FrmExibeRelatorio relatorio = Application.OpenForms.OfType<FrmExibeRelatorio>().FirstOrDefault();
                    if (relatorio != null)
                    {
                        Application.DoEvents();
                        DataGridView grade = relatorio.ReportViewer1.Controls.OfType<DataGridView>().Single();
                        colunas = grade.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                        linhas = grade.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)).ToArray()).ToArray();
                        relatorio.Close();
                    }

                    // Another event type: the screen says nothing was found and opens no report.
                    frm.chkCalibracaoDeZero.Checked = false;
                    frm.chkCalibracaoDeSpan.Checked = true;
                    frm.btnMostrarRelatorio.PerformClick();
                    relatoriosDoOutroTipo = Application.OpenForms.OfType<FrmExibeRelatorio>().Count();
                    fechar.Stop();
                    frm.Close();
                };
                frm.ShowDialog();
            }
            Assert.Equal(1, avisosVazio);
            Assert.Equal(0, relatoriosDoOutroTipo);
            Assert.Equal(new[] { "Data", "Célula", "Count", "Peso", "Evento" }, colunas);
            // Only zero calibrations of the day; this one has one row per cell (celQtde 1).
            Assert.All(linhas, l => Assert.Equal("Ajuste de zero", l[4]));
            string[] linha = linhas.Single(l => l[2] == "40960");
            Assert.Equal(DateTime.Today, DateTime.Parse(linha[0]).Date);
            Assert.Equal("1", linha[1]);
        }

        [Fact]
        public void SobrecargaFicaEmAlertaAteDarBaixa()
        {
            var dados = Balanca();
            // As the reading loop marks a cell overload and RegistrarFalha records it.
            dados.pEventoLeitura[0].Count = 1200000;
            dados.pEventoLeitura[0].Classificacao = "alerta";
            dados.pEventoLeitura[0].TipoEvento = TipoEvento.SobreCargaCelula;
            dados.pEventoLeitura[0].ManterAlerta = true;
            Assert.True(dados.AdicionarCounts(Funcs.CopiarEventos(dados.pEventoLeitura)));
            Assert.True(Esperar(() => ContarEventos(TipoEvento.SobreCargaCelula, "manterAlerta = 1") == 1));

            // Loaded again until the scale's own recording task has let go of the shared connection.
            Assert.True(Esperar(() => Balanca().pStausDeAlerta.SobreCargaCelula(0)));

            // As the return to zero below 80% of the cell's counts does.
            dados.rscmdHistorico.darBaixaNoAlerta(new Evento(1, 1, TipoEvento.SobreCargaCelula));
            Assert.False(Balanca().pStausDeAlerta.SobreCargaCelula(0));
        }
    }
}
