/*
 * Tests clsBanco against SQLite and, when a server is configured, MySQL. Geral builds a clsBanco
 * with four typed columns and insert/update commands for table geral. AddNewUpdateDelete takes a
 * row of geral through insert, change and delete, and checks each step with a fresh read or a
 * scalar query. A separate SQLite test runs CDATE and TOP 1 queries and expects them to work
 * there.
 */
using System;
using System.Data;
using System.IO;
using clsBanco;
using Mono.Data.Sqlite;
using MySql.Data.MySqlClient;
using Xunit;
using static clsBanco.ConnectionManager;
using static clsBanco.TiposDeDados;

namespace Tests
{
    public class BancoTests
    {
        // Columns as GeralDao registers them, keyed on codigo.
        static clsBanco.clsBanco Geral(IDbConnection cnn, TiposDeBanco tipo)
        {
            var banco = new clsBanco.clsBanco(tipo) { ActiveConnection = cnn };
            banco.AddCol("codigo", WtType.wtdNumICurle);
            banco.AddCol("Porta", WtType.wtdNum);
            banco.AddCol("PesoSpan", WtType.wtdNumCurle);
            banco.AddCol("RtsEnabled", WtType.wtdLogico);
            // Builds the write commands for geral from the four columns added above, with codigo
            // as the key column.
            banco.CriaInsertUpdateCommand("geral", new string[] { "codigo" });
            return banco;
        }

        static SqliteConnection NovoSQLite()
        {
            // A new GUID file per call gives each test an empty database, so CREATE TABLE geral
            // finds no earlier table.
            return new SqliteConnection("Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
        }

        // Insert, write back and delete through the DataTable, as the settings screens do.
        static void AddNewUpdateDelete(IDbConnection cnn, TiposDeBanco tipo)
        {
            var banco = Geral(cnn, tipo);
            banco.Execultar("CREATE TABLE geral (codigo INTEGER, Porta VARCHAR(50), PesoSpan DOUBLE, RtsEnabled BOOLEAN)");
            // At this point the table was just created, so the query returns no rows and AddNew
            // starts from an empty result.
            banco.Open("SELECT * FROM geral WHERE codigo = 7");
            Assert.Equal(0, banco.RecordCount);
            banco.AddNew();
            banco.SetFields("codigo", "7");
            banco.SetFields("Porta", "COM1");
            banco.SetDouble("PesoSpan", 1.5);
            banco.SetBoolean("RtsEnabled", true);
            banco.Update();
            // Reopening reads back what Update stored in the database rather than the row still
            // held in memory.
            banco.Open("SELECT * FROM geral WHERE codigo = 7");
            Assert.Equal(1, banco.RecordCount);
            Assert.Equal("COM1", banco.GetString("Porta"));
            Assert.Equal(1.5, banco.GetDouble("PesoSpan", 0));
            Assert.True(banco.GetBoolean("RtsEnabled", false));

            // A second Update on the same open row writes the change, and the scalar query reads
            // the stored value directly.
            banco.SetFields("Porta", "/dev/ttyS0");
            banco.Update();
            Assert.Equal("/dev/ttyS0", banco.ExecutarEscalar("SELECT Porta FROM geral WHERE codigo = 7"));

            // Delete only marks the row; the Update after it removes it, so COUNT over the whole
            // table must give 0.
            banco.Delete();
            banco.Update();
            Assert.Equal(0, Convert.ToInt32(banco.ExecutarEscalar("SELECT COUNT(*) FROM geral")));
            banco.Close();
        }

        [Fact]
        public void SQLite_AddNewUpdateDelete()
        {
            using (var cnn = NovoSQLite())
            {
                AddNewUpdateDelete(cnn, TiposDeBanco.SQLite);
            }
        }

        [Fact]
        public void SQLite_ExecutarInsertUpdateEscalar_WithJetSql()
        {
            using (var cnn = NovoSQLite())
            {
                // As HistoricoDao: SQL text built by MontaSql, the connection left for clsBanco to open.
                var banco = new clsBanco.clsBanco(cnn, TiposDeBanco.SQLite);
                banco.Execultar("CREATE TABLE historico (data DATETIME, codigo INTEGER, manterAlerta INTEGER)");
                for (int dia = 1; dia <= 2; dia++)
                {
                    // Empties the column and value list so that each insert carries only its own
                    // three values.
                    banco.ClearCampoEValor();
                    banco.AddColValDate("data", new DateTime(2026, 1, dia, 8, 0, 0));
                    banco.AddColValInt("codigo", 3);
                    banco.AddColValComoNum("manterAlerta", "1");
                    Assert.Equal(1, banco.ExecutarInsert("historico"));
                }
                banco.ClearCampoEValor();
                banco.AddColValComoNum("manterAlerta", "0");
                // Two rows were inserted at 08:00, one on each day; the condition matches only the
                // first day's row, so one row is updated.
                Assert.Equal(1, banco.ExecultarUpdate("historico", "data = CDATE('2026-01-01 08:00:00') AND codigo = 3"));

                // Only the updated first-day row has manterAlerta 0, so the count is 1.
                Assert.Equal(1, Convert.ToInt32(banco.ExecutarEscalar("SELECT COUNT(*) FROM historico WHERE manterAlerta = 0 AND data BETWEEN CDATE('2026-01-01 00:00:00') AND CDATE('2026-01-01 23:59:59')")));
                // Sorted newest first, TOP 1 returns the second day's row.
                Assert.Equal(new DateTime(2026, 1, 2, 8, 0, 0), Convert.ToDateTime(banco.ExecutarEscalar("SELECT TOP 1 data FROM historico WHERE codigo=3 ORDER BY data DESC")));
            }
        }

        // .ci/run starts MariaDB on loopback and sets FENNERIX_MYSQL; there it must run.
        [Fact]
        public void MySql_AddNewUpdateDelete()
        {
            string conexao = Environment.GetEnvironmentVariable("FENNERIX_MYSQL");
            if (string.IsNullOrEmpty(conexao))
            {
                // Without the variable the test returns at once and passes without touching a
                // server.
                return;
            }
            using (var cnn = new MySqlConnection(conexao))
            {
                // A server database keeps tables between runs, unlike the SQLite temp file, so the
                // old geral is dropped first.
                new clsBanco.clsBanco(cnn, TiposDeBanco.MySql).Execultar("DROP TABLE IF EXISTS geral");
                AddNewUpdateDelete(cnn, TiposDeBanco.MySql);
            }
        }
    }
}
