/*
 * Runs SQL on the provider chosen at construction and builds the parameterized INSERT, UPDATE and
 * DELETE commands for a table described by a CampoEValor. That provider decides which command
 * class is created and whether SQL text is rewritten: on SQLite a leading TOP becomes LIMIT, and
 * Jet's CDATE is registered as a SQLite function. Statements are executed through CriaComando,
 * which opens a closed connection and attaches the caller's transaction. The built insert, update
 * and delete commands come back with no connection attached.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using MySql.Data.MySqlClient;

namespace clsBanco
{
    public class Comandos
    {
        ConnectionManager.TiposDeBanco lTipoBanco;

        /// <summary>
        /// A static constructor runs once, before the first instance or static member is used, so
        /// the function is registered once however many Comandos are made.
        /// </summary>
        static Comandos()
        {
            SqliteFunction.RegisterFunction(typeof(CDate));
        }

        public Comandos(ConnectionManager.TiposDeBanco aTipoBanco)
        {
            lTipoBanco = aTipoBanco;
        }

        /// <summary>
        /// Returns the affected-row count from the provider; the command is disposed, but a
        /// connection opened by CriaComando stays open.
        /// </summary>
        public int Execultar(string aStrSql, IDbConnection aIdbConnection, IDbTransaction aIdbTransaction)
        {
            using (IDbCommand oCmd = CriaComando(aStrSql, aIdbConnection, aIdbTransaction)) {
                return oCmd.ExecuteNonQuery();
            }
        }

        public object ExecutarEscalar(string aStrSql, IDbConnection aIdbConnection, IDbTransaction aIdbTransaction)
        {
            using (IDbCommand oCmd = CriaComando(aStrSql, aIdbConnection, aIdbTransaction)) {
                return oCmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Only a Closed connection is opened here, and every executed statement passes through
        /// AjustaSql first.
        /// </summary>
        private IDbCommand CriaComando(string aStrSql, IDbConnection aIdbConnection, IDbTransaction aIdbTransaction)
        {
            if (aIdbConnection.State == ConnectionState.Closed) {
                aIdbConnection.Open();
            }
            IDbCommand oCmd = aIdbConnection.CreateCommand();
            oCmd.CommandText = AjustaSql(aStrSql);
            oCmd.Transaction = aIdbTransaction;
            return oCmd;
        }

        // The SQL of the callers is Jet's: in SQLite "SELECT TOP n ..." is read as "SELECT ... LIMIT n".
        public string AjustaSql(string aStrSql)
        {
            if (lTipoBanco != ConnectionManager.TiposDeBanco.SQLite) {
                return aStrSql;
            }
            // Example: "SELECT TOP 5 * FROM t ORDER BY x" becomes "SELECT * FROM t ORDER BY x
            // LIMIT 5". Only a TOP right after the first SELECT matches, and Singleline lets the
            // rest span line breaks.
            return Regex.Replace(aStrSql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public IDbCommand CriaInsertCommand(string aStrTabela, CampoEValor oCampoEValor, string campoIdentity)
        {
            IDbCommand oCmd = NovoComando();
            StringBuilder aStrCampos = new StringBuilder();
            StringBuilder aStrValores = new StringBuilder();
            for (int i = 0; i < oCampoEValor.Count; i++) {
                // Autoincrement columns and the named identity column are left out so the database
                // assigns them.
                if (oCampoEValor.AutoIncrement(i) || string.Equals(oCampoEValor.Campo(i), campoIdentity, StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                aStrCampos.Append((aStrCampos.Length == 0 ? "" : ", ") + oCampoEValor.Campo(i));
                aStrValores.Append((aStrValores.Length == 0 ? "" : ", ") + oCampoEValor.Valor(i));
                // The same Valor(i) text is written into VALUES and used as the parameter name, so
                // the two match, and the parameter is bound to the row's Current value.
                AddParametro(oCmd, oCampoEValor.Valor(i), oCampoEValor, i, DataRowVersion.Current);
            }
            oCmd.CommandText = "INSERT INTO " + aStrTabela + " (" + aStrCampos + ") VALUES (" + aStrValores + ")";
            return oCmd;
        }

        public IDbCommand CriaUpdateCommand(string aStrTabela, string[] aStrCampoChave, CampoEValor oCampoEValor)
        {
            IDbCommand oCmd = NovoComando();
            StringBuilder aStrSet = new StringBuilder();
            for (int i = 0; i < oCampoEValor.Count; i++) {
                // Key fields are also set here from Current values, while CriaWhere binds them to
                // Original values, so a row whose key changed is still found. SET parameters are
                // added first, in text order, which OleDb's positional "?" depends on.
                aStrSet.Append((aStrSet.Length == 0 ? "" : ", ") + oCampoEValor.Campo(i) + " = " + oCampoEValor.Valor(i));
                AddParametro(oCmd, oCampoEValor.Valor(i), oCampoEValor, i, DataRowVersion.Current);
            }
            oCmd.CommandText = "UPDATE " + aStrTabela + " SET " + aStrSet + CriaWhere(oCmd, aStrCampoChave, oCampoEValor);
            return oCmd;
        }

        public IDbCommand CriaDeleteCommand(string aStrTabela, string[] aStrCampoChave, CampoEValor oCampoEValor)
        {
            IDbCommand oCmd = NovoComando();
            // Only key parameters are added. An empty key array gives no WHERE, so the statement
            // covers the whole table.
            oCmd.CommandText = "DELETE FROM " + aStrTabela + CriaWhere(oCmd, aStrCampoChave, oCampoEValor);
            return oCmd;
        }

        // Key parameters get their own names (MySql refuses a name given twice) and the row's original values.
        private string CriaWhere(IDbCommand oCmd, string[] aStrCampoChave, CampoEValor oCampoEValor)
        {
            StringBuilder aStrWhere = new StringBuilder();
            foreach (string aStrChave in aStrCampoChave) {
                int i = 0;
                while (!string.Equals(oCampoEValor.Campo(i), aStrChave, StringComparison.OrdinalIgnoreCase)) {
                    i++;
                }
                // For Mdb each key becomes a positional "?". Other providers get the field's
                // placeholder plus "_Original", so a placeholder of @Codigo becomes
                // @Codigo_Original.
                string aStrParametro = (lTipoBanco == ConnectionManager.TiposDeBanco.Mdb) ? "?" : oCampoEValor.Valor(i) + "_Original";
                aStrWhere.Append((aStrWhere.Length == 0 ? " WHERE " : " AND ") + aStrChave + " = " + aStrParametro);
                AddParametro(oCmd, aStrParametro, oCampoEValor, i, DataRowVersion.Original);
            }
            return aStrWhere.ToString();
        }

        private void AddParametro(IDbCommand oCmd, string aStrNome, CampoEValor oCampoEValor, int i, DataRowVersion aVersao)
        {
            IDbDataParameter oParametro = oCmd.CreateParameter();
            oParametro.ParameterName = aStrNome;
            oParametro.SourceColumn = oCampoEValor.Campo(i);
            // SourceColumn and SourceVersion let a data adapter fill the parameter from the row.
            // Type(i) is cast straight to DbType.
            oParametro.DbType = (DbType)oCampoEValor.Type(i);
            oParametro.Size = oCampoEValor.Size(i);
            oParametro.SourceVersion = aVersao;
            oCmd.Parameters.Add(oParametro);
        }

        private IDbCommand NovoComando()
        {
            // Returns a command with no connection, of the provider's own class; Oracle and any
            // unlisted value throw.
            switch (lTipoBanco) {
                case ConnectionManager.TiposDeBanco.SQLite: {
                    return new SqliteCommand();
                }
                case ConnectionManager.TiposDeBanco.Mdb: {
                    return new OleDbCommand();
                }
                case ConnectionManager.TiposDeBanco.SqlServer: {
                    return new SqlCommand();
                }
                case ConnectionManager.TiposDeBanco.MySql: {
                    return new MySqlCommand();
                }
                default: {
                    throw new Exception("Tipo de banco não implentado");
                }
            }
        }
    }

    // Jet's CDATE in the SQL of the callers, for SQLite: Mono.Data.Sqlite binds it on each connection it opens once
    // this assembly is loaded (it looks for the attribute) or a Comandos was made.
    // The date comes out as clsBanco.AddColValDate writes dates outside Mdb, so they compare as text.
    [SqliteFunction(Name = "CDATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class CDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            // Convert.ToDateTime reads a string argument in the current culture.
            return Convert.ToDateTime(args[0]).ToString("yyyy-MM-ddTHH:mm:ss");
        }
    }
}
