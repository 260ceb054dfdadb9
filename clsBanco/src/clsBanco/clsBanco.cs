/*
 * Wraps one ADO.NET connection behind a recordset-style cursor that works with OleDb (Mdb),
 * Oracle, SQL Server, MySQL and SQLite, chosen by ConnectionManager.TiposDeBanco. Open fills a
 * DataTable through a provider-specific data adapter and binds it to a BindingSource. Move*, EOF,
 * Fields, Get* and Set* then read or write either the current row or a row by position, and Update
 * sends changes back through the same adapter. CampoEValor collects column entries of two kinds:
 * literal values, which MontaSql turns into INSERT/UPDATE text, and parameter placeholders, which
 * Comandos turns into insert, update and delete commands. Commands built by Cria*Command reach the
 * adapter only at the next Open, and Close needs a prior successful Open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ClsIni;
using Microsoft.VisualBasic;
using System.Data.OleDb;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using MySql.Data.MySqlClient;
using Mono.Data.Sqlite;

namespace clsBanco
{
    /// <summary>
    /// Only holds a path string for an Mdb file; nothing else in this file reads it.
    /// </summary>
    public class BancoMdb
    {
        string lStrArquivoMdb;

        public string ArquivoMdb
        {
            get { return lStrArquivoMdb; }
            set { lStrArquivoMdb = value; }
        }

        public BancoMdb() { }

        public BancoMdb(string aStrArquivoMdb) {
            ArquivoMdb = aStrArquivoMdb;
        }
    }

    /// <summary>
    /// Keeps parallel arrays in which entry i of each array describes the same column. Each Add
    /// grows the arrays it touches by one. The typed Add fills all five arrays, but the name/value
    /// Add touches only the name and value arrays, so Type, Size and AutoIncrement are meaningful
    /// only for entries added through the typed overload.
    /// </summary>
    public class CampoEValor
    {
        string[]                lStrCampoNome;
        string[]                lStrCampoValor;
        TiposDeDados.WtType[]   lWtType;
        /// <summary>
        /// This is the number of logical entries. Until the next Add, the arrays can still be
        /// longer than this, holding entries from before Clear.
        /// </summary>
        int                     lIntCount                       = 0;
        int[]                   lIntSize;
        bool[]                  lBlnAutoIncrement;

        public int Count
        {
            get { return lIntCount; }
        }

        /// <summary>
        /// Indexes the array directly. An index past the array length throws
        /// IndexOutOfRangeException, and an index between Count and the array length returns
        /// leftovers from before Clear.
        /// </summary>
        public string Campo(int index)
        {
            return lStrCampoNome[index];
        }

        public string Valor(int index)
        {
            return lStrCampoValor[index];
        }

        public bool AutoIncrement(int index)
        {
            return lBlnAutoIncrement[index];
        }

        public TiposDeDados.WtType Type(int index)
        {
            return lWtType[index];
        }

        public int Size(int index)
        {
            return lIntSize[index];
        }

        public void Add(string aStrCampoNome, TiposDeDados.WtType oWtType, int aIntSize, bool aBlnAutoIncrement, ConnectionManager.TiposDeBanco aTipoBanco)
        {
            // Array.Resize on a null array creates a new one, so the first Add needs no prior
            // initialisation.
            Array.Resize(ref lStrCampoNome, lIntCount + 1);
            Array.Resize(ref lStrCampoValor, lIntCount + 1);
            Array.Resize(ref lWtType, lIntCount + 1);
            Array.Resize(ref lIntSize, lIntCount + 1);
            Array.Resize(ref lBlnAutoIncrement, lIntCount + 1);
            lStrCampoNome[lIntCount] = aStrCampoNome;
            switch (aTipoBanco) {
                case ConnectionManager.TiposDeBanco.Mdb: {
                    lStrCampoValor[lIntCount] = "?";
                    break;
                }
                case ConnectionManager.TiposDeBanco.Oracle: {
                    lStrCampoValor[lIntCount] = ":" + aStrCampoNome;
                    break;
                }
                default: {
                    lStrCampoValor[lIntCount] = "@" + aStrCampoNome;
                    break;
                }
            }
            lWtType[lIntCount] = oWtType;
            lIntSize[lIntCount] = aIntSize;
            lBlnAutoIncrement[lIntCount] = aBlnAutoIncrement;
            lIntCount = lIntCount + 1;
        }

        /// <summary>
        /// Stores the value text verbatim. The AddColVal* wrappers in clsBanco quote or normalise
        /// it first, because it is later placed straight into SQL text.
        /// </summary>
        public void Add(string aStrCampoNome, string aStrCampoValor)
        {
            Array.Resize(ref lStrCampoNome, lIntCount + 1);
            Array.Resize(ref lStrCampoValor, lIntCount + 1);
            lStrCampoNome[lIntCount] = aStrCampoNome;
            lStrCampoValor[lIntCount] = aStrCampoValor;
            lIntCount = lIntCount + 1;
        }

        /// <summary>
        /// Resets only the count. Old entries are discarded when the next Add resizes the arrays it
        /// touches down to Count+1.
        /// </summary>
        public void Clear()
        {
            lIntCount = 0;
        }


    }

    /// <summary>
    /// Open sets lIntState to 1 and Close sets it back to 0. Cursor, field and update members all
    /// work on the objects created by the latest Open.
    /// </summary>
    public class clsBanco
    {
        /// <summary>
        /// Holds string copies of the rows that PreencheCombo loaded into a combo. Row i matches
        /// combo item i, and CampoVinculado reads from it.
        /// </summary>
        DataTable lTabelaVinculada;
        BindingSource lBindingSource;
        /// <summary>
        /// Filled by Coluna and stays null until Coluna is first called.
        /// </summary>
        string[] lStrColunaVinculada;
        string[] lStrColuna;
        /// <summary>
        /// Becomes true only when MoveNext is called on the last row or Find misses. MoveFirst,
        /// MoveLast, a successful MovePrevious, AddNew, Position and Close reset it to false.
        /// </summary>
        bool lBlnEof;
        int lIntState;
        /// <summary>
        /// This is the query run by the parameterless Open, which PreencheCombo also calls.
        /// </summary>
        string lStrConsultaPadrao;
        /// <summary>
        /// This is the last query given to Open, which ReOpen runs again.
        /// </summary>
        string lStrSql;
        DataTable lDataTable;
        CampoEValor oCampoEValor;
        IDbConnection lIdbConnection;        
        IDbCommand lIdbInsertCommand;
        IDbCommand lIdbUpdateCommand;
        IDbCommand lIdbDeleteCommand;
        IDbTransaction lIdbTransaction;
        IDbDataAdapter lIdbAdapter;
        ConnectionManager.TiposDeBanco lTipoBanco;
        Comandos lComandos;
        MontaSql lMontaSql;
        /// <summary>
        /// "T" is not a custom format specifier, so it is copied literally, and HH gives a 24-hour
        /// clock. Only AddColValDate uses this, and only when the database type is not Mdb.
        /// </summary>
        string FormatoDataHoraISO8601 = "yyyy-MM-ddTHH:mm:ss";

        public clsBanco(ConnectionManager.TiposDeBanco aTipoBanco)
        {
            lTipoBanco = aTipoBanco;
            inicializarVariaveis();
        }

        /// <summary>
        /// Defaults to Mdb, so Open casts the connection to OleDbConnection.
        /// </summary>
        public clsBanco()
        {
            lTipoBanco = ConnectionManager.TiposDeBanco.Mdb;
            inicializarVariaveis();
        }

        /// <summary>
        /// The helpers are created after lTipoBanco is assigned, so they receive the type passed in
        /// here.
        /// </summary>
        public clsBanco(IDbConnection activeConnection, ConnectionManager.TiposDeBanco tipoBanco)
        {
            ActiveConnection = activeConnection;
            lTipoBanco = tipoBanco;
            inicializarVariaveis();
        }

        /// <summary>
        /// Comandos and MontaSql take the database type at construction. The TipoBanco setter later
        /// changes only the field, so these helpers and CampoEValor placeholders keep the type they
        /// were built with.
        /// </summary>
        private void inicializarVariaveis()
        {
            lComandos = new Comandos(lTipoBanco);
            lMontaSql = new MontaSql(lTipoBanco);
            oCampoEValor = new CampoEValor();
        }

        public IDbTransaction Transaction
        {
            get { return lIdbTransaction; }
            set { lIdbTransaction = value; }
        }

        public IDbConnection ActiveConnection
        {
            get { return lIdbConnection; }
            set { lIdbConnection = value; }
        }

        /// <summary>
        /// Close throws if nothing is open. Open then builds a new BindingSource, so anything bound
        /// to the previous DataSource() must be bound again.
        /// </summary>
        public void ReOpen()
        {
            Close();
            Open(lStrSql);
        }

        /// <summary>
        /// Uses ConsultaPadrao and the current ActiveConnection.
        /// </summary>
        public void Open()
        {
            Open(lStrConsultaPadrao,lIdbConnection);
        }

        public void Open(string aStrSql)
        {
            Open(aStrSql, lIdbConnection);
        }

        public ConnectionManager.TiposDeBanco TipoBanco
        {
            get { return lTipoBanco;}
            set { lTipoBanco= value;}
        }

        /// <summary>
        /// The DataTable and BindingSource are replaced before the try block, so a failing query
        /// still discards the previous ones. lIntState becomes 1 only after a successful fill. The
        /// current Transaction is put on the select command so the fill runs inside it.
        /// </summary>
        public void Open(string aStrSql, IDbConnection aIdbConnection)
        {
            
            this.lStrSql = aStrSql;
            this.lIdbConnection = aIdbConnection;
            this.lDataTable = new DataTable();            
            this.lBindingSource = new BindingSource();

            try {
                // Only a Closed connection is opened here, and it stays open afterwards; Close
                // does not close it.
                if (lIdbConnection.State == ConnectionState.Closed) {
                    lIdbConnection.Open();
                }
                              
                switch (lTipoBanco) {
                    case ConnectionManager.TiposDeBanco.Mdb: {
                        // The connection must be the matching provider class, or the cast throws
                        // InvalidCastException, which the catch below wraps.
                        lIdbAdapter = new OleDbDataAdapter(aStrSql, (OleDbConnection)lIdbConnection);
                        lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
                        ((OleDbDataAdapter)lIdbAdapter).Fill(lDataTable);
                        break;
                    }
                    case ConnectionManager.TiposDeBanco.Oracle: {
                        lIdbAdapter = new OracleDataAdapter(aStrSql, (OracleConnection)lIdbConnection);
                        lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
                        ((OracleDataAdapter)lIdbAdapter).Fill(lDataTable);
                        break;
                    }
                    case ConnectionManager.TiposDeBanco.SqlServer: {
                        lIdbAdapter = new SqlDataAdapter(aStrSql, (SqlConnection)lIdbConnection);
                        lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
                        ((SqlDataAdapter)lIdbAdapter).Fill(lDataTable);
                        break;
                    }
                    case ConnectionManager.TiposDeBanco.MySql:{
                        setaMySqlAdapter(aStrSql);
                        break;
                    }
                    case ConnectionManager.TiposDeBanco.SQLite: {
                        // Only the SQLite path passes the SQL through lComandos.AjustaSql before
                        // building the adapter.
                        lIdbAdapter = new SqliteDataAdapter(lComandos.AjustaSql(aStrSql), (SqliteConnection)lIdbConnection);
                        lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
                        ((SqliteDataAdapter)lIdbAdapter).Fill(lDataTable);
                        break;
                    }
                    default: {
                        // An unlisted type throws here, and the catch below rewraps it like any
                        // other failure.
                        throw new Exception("Tipo de banco não implentado");
                    }
                }
                // Copies whatever insert, update and delete commands the fields hold at this
                // moment. A command that is null here leaves the adapter without it, and the
                // adapter's Update throws for rows that need that command.
                lIdbAdapter.InsertCommand = this.lIdbInsertCommand;
                lIdbAdapter.UpdateCommand = this.lIdbUpdateCommand;
                lIdbAdapter.DeleteCommand = this.lIdbDeleteCommand;
                this.lBindingSource.DataSource = this.lDataTable;
                lIntState = 1;
            } catch (Exception exc) {
                // The wrapped exception's message carries the inner message and stack trace, and
                // the original exception is kept as InnerException.
                throw new ApplicationException("Erro ao executar a consulta\n" + exc.Message + "\n" + exc.StackTrace, exc);
            }
        }

        private void setaMySqlAdapter(string aStrSql)
        {
            lIdbAdapter = new MySqlDataAdapter(aStrSql, (MySqlConnection)lIdbConnection);
            lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
            ((MySqlDataAdapter)lIdbAdapter).Fill(lDataTable);
        }

        /// <summary>
        /// Reads the adapter directly, so it throws NullReferenceException before the first Open.
        /// </summary>
        public IDbCommand SelectComand
        {
            get { return this.lIdbAdapter.SelectCommand; }
            set { this.lIdbAdapter.SelectCommand = value; }
        }

        /// <summary>
        /// The setter stores only the field; the adapter picks it up at the next Open.
        /// </summary>
        public IDbCommand InsertCommand
        {
            get { return this.lIdbInsertCommand; }
            set { this.lIdbInsertCommand = value; }
        }

        /// <summary>
        /// Like InsertCommand, a new value takes effect only after the next Open.
        /// </summary>
        public IDbCommand UpdateCommand
        {
            get { return this.lIdbUpdateCommand; }
            set { this.lIdbUpdateCommand = value; }
        }

        /// <summary>
        /// EndEdit commits any pending edit of the current row into the DataTable first; without
        /// it, that row's change would not be sent. The Transaction is then copied again onto each
        /// command, so a transaction set after Open is still used. The adapter runs insert, update
        /// or delete for each row by its RowState. Unlike Open, errors here are not wrapped.
        /// </summary>
        public void Update()
        {
            lBindingSource.EndEdit();

            lIdbAdapter.SelectCommand.Transaction = this.lIdbTransaction;
            if (lIdbAdapter.InsertCommand != null) lIdbAdapter.InsertCommand.Transaction = this.lIdbTransaction;
            if (lIdbAdapter.UpdateCommand != null) lIdbAdapter.UpdateCommand.Transaction = this.lIdbTransaction;
            if (lIdbAdapter.DeleteCommand != null) lIdbAdapter.DeleteCommand.Transaction = this.lIdbTransaction;
            switch (lTipoBanco) {
                case ConnectionManager.TiposDeBanco.Mdb: {
                    ((OleDbDataAdapter)lIdbAdapter).Update(lDataTable);
                    break;
                }
                case ConnectionManager.TiposDeBanco.Oracle: {
                    ((OracleDataAdapter)lIdbAdapter).Update(lDataTable);
                    break;
                }
                case ConnectionManager.TiposDeBanco.SqlServer: {
                    ((SqlDataAdapter)lIdbAdapter).Update(lDataTable);
                    break;
                }
                case ConnectionManager.TiposDeBanco.MySql: {
                    updateMySql();
                    break;
                }
                case ConnectionManager.TiposDeBanco.SQLite: {
                    ((SqliteDataAdapter)lIdbAdapter).Update(lDataTable);
                    break;
                }
                default: {
                    throw new Exception("Tipo de banco não implentado");
                }
            }
        }

        private void updateMySql()
        {
            ((MySqlDataAdapter)lIdbAdapter).Update(lDataTable);
        }

        /// <summary>
        /// Throws when nothing is open. Disposes the adapter, DataTable and BindingSource but not
        /// the connection, then sets State to 0 so Open or ReOpen can run again.
        /// </summary>
        public void Close()
        {
            if (lIntState == 0) {
                throw new ApplicationException("clsBanco: A tabela ainda não foi aberta. State = 0.");
            }
            this.lBlnEof = false;
            switch (lTipoBanco) {
                case ConnectionManager.TiposDeBanco.Mdb: {
                    ((OleDbDataAdapter)lIdbAdapter).Dispose();
                    break;
                }
                case ConnectionManager.TiposDeBanco.Oracle: {
                    ((OracleDataAdapter)lIdbAdapter).Dispose();
                    break;
                }
                case ConnectionManager.TiposDeBanco.SqlServer: {
                    ((SqlDataAdapter)lIdbAdapter).Dispose();
                    break;
                }
                case ConnectionManager.TiposDeBanco.MySql: {
                    ((MySqlDataAdapter)lIdbAdapter).Dispose();
                    break;
                }
                case ConnectionManager.TiposDeBanco.SQLite: {
                    ((SqliteDataAdapter)lIdbAdapter).Dispose();
                    break;
                }
                default: {
                    throw new Exception("Tipo de banco não implentado");
                }
            }
            lDataTable.Dispose();
            lBindingSource.Dispose();
            lIntState = 0;
        }

        /// <summary>
        /// Runs against the current connection and Transaction and does not touch the loaded
        /// DataTable.
        /// </summary>
        public object ExecutarEscalar(string aStrCommandText)
        {
            return lComandos.ExecutarEscalar(aStrCommandText, lIdbConnection, lIdbTransaction);
        }

        public int Execultar(string aStrSql)
        {
            return lComandos.Execultar(aStrSql, lIdbConnection, lIdbTransaction);
        }

        /// <summary>
        /// Builds INSERT text from the collected entries, so they should come from the AddColVal*
        /// methods, which store literal values. The entries are not cleared afterwards, so call
        /// ClearCampoEValor before collecting the next statement.
        /// </summary>
        public int ExecutarInsert(string aStrTabela)
        {
            return Execultar(lMontaSql.CriaSqlInsert(aStrTabela, oCampoEValor, null));
        }

        /// <summary>
        /// aStrCriterio is passed on as text, together with the collected literal entries.
        /// </summary>
        public int ExecultarUpdate(string aStrTabela, string aStrCriterio)
        {
            return Execultar(lMontaSql.CriaSqlUpdate(aStrTabela, aStrCriterio, oCampoEValor));
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles embedded quotes, so O'Brien becomes
        /// 'O''Brien'. A null value throws NullReferenceException from Replace. AddColValString
        /// below behaves the same way.
        /// </summary>
        public void AddColValComoStr(string aStrCampoNome, string aStrCampoValor)
        {
            string aStrAspa = "'";
            oCampoEValor.Add(aStrCampoNome, aStrAspa + aStrCampoValor.Replace("'", "''") + aStrAspa);
        }

        public void AddColValString(string aStrCampoNome, string aStrCampoValor)
        {
            string aStrAspa = "'";
            oCampoEValor.Add(aStrCampoNome, aStrAspa + aStrCampoValor.Replace("'", "''") + aStrAspa);
        }

        /// <summary>
        /// The value is used unquoted, with commas turned into periods: "1,5" becomes 1.5.
        /// </summary>
        public void AddColValComoNum(string aStrCampoNome, string aStrCampoValor)
        {
            oCampoEValor.Add(aStrCampoNome, aStrCampoValor.Replace(",", "."));
        }

        public void AddColValInt(string aStrCampoNome, int valor)
        {
            oCampoEValor.Add(aStrCampoNome, valor.ToString().Replace(",", "."));
        }

        /// <summary>
        /// ToString uses the current culture, so under a comma-decimal culture 2.5 renders as "2,5"
        /// and is stored as 2.5.
        /// </summary>
        public void AddColValDouble(string aStrCampoNome, double valor)
        {
            oCampoEValor.Add(aStrCampoNome, valor.ToString().Replace(",", "."));
        }

        /// <summary>
        /// Mdb gets the culture's default DateTime text; the other types get the ISO pattern. Both
        /// are single-quoted.
        /// </summary>
        public void AddColValDate(string aStrCampoNome, DateTime valor)
        {
            const string aStrAspa = "'";
            string aStrValor;
            if (lTipoBanco == ConnectionManager.TiposDeBanco.Mdb) {
                aStrValor = valor.ToString();
            } else {
                aStrValor = valor.ToString(this.FormatoDataHoraISO8601);
            }
            oCampoEValor.Add(aStrCampoNome, aStrAspa + aStrValor + aStrAspa);
        }

        /// <summary>
        /// The value goes into SQL exactly as given, so the caller must do any quoting.
        /// </summary>
        public void AddColVal(string aStrCampoNome, string aStrCampoValor)
        {
            oCampoEValor.Add(aStrCampoNome, aStrCampoValor);
        }

        /// <summary>
        /// Adds a placeholder entry, not a value, with size 0 and no auto-increment. The
        /// Cria*Command methods consume these entries.
        /// </summary>
        public void AddCol(string aStrCampoNome, TiposDeDados.WtType oWtType)
        {
            oCampoEValor.Add(aStrCampoNome, oWtType, 0, false, lTipoBanco);
        }

        public void AddCol(string aStrCampoNome, TiposDeDados.WtType oWtType, int aIntSize)
        {
            oCampoEValor.Add(aStrCampoNome, oWtType, aIntSize, false, lTipoBanco);
        }

        public void AddCol(string aStrCampoNome, TiposDeDados.WtType oWtType, int aIntSize, bool aBlnAutoIncrement)
        {
            oCampoEValor.Add(aStrCampoNome, oWtType, aIntSize, aBlnAutoIncrement, lTipoBanco);
        }

        public void ClearCampoEValor()
        {
            oCampoEValor.Clear();
        }

        public string StrSql
        {
            get { return this.lStrSql; }
            set { this.lStrSql = value; }
        }

        public string ConsultaPadrao
        {
            get { return lStrConsultaPadrao; }
            set { lStrConsultaPadrao = value; }
        }

        /// <summary>
        /// The connection is attached at creation, so ActiveConnection must already be set, and a
        /// later connection change does not reach this command. A delete command is created with
        /// the same key columns.
        /// </summary>
        public void CriaUpdateDeleteCommand(string aStrTabela, string[] aStrCampoChave)
        {
            lIdbUpdateCommand = lComandos.CriaUpdateCommand(aStrTabela, aStrCampoChave, oCampoEValor);
            lIdbUpdateCommand.Connection = lIdbConnection;

            CriaDeleteCommand(aStrTabela, aStrCampoChave);
        }

        public void CriaDeleteCommand(string aStrTabela, string[] aStrCampoChave)
        {
            lIdbDeleteCommand = lComandos.CriaDeleteCommand(aStrTabela, aStrCampoChave, oCampoEValor);
            lIdbDeleteCommand.Connection = lIdbConnection;
        }

        public void CriaInsertUpdateCommand(string aStrTabela, string[] aStrCampoChave)
        {
            CriaInsertUpdateCommand(aStrTabela, aStrCampoChave, null);
        }

        /// <summary>
        /// Insert is built first, then update and delete, all from the same CampoEValor entries.
        /// The two-argument overload passes null for campoIdentity.
        /// </summary>
        public void CriaInsertUpdateCommand(string aStrTabela, string[] aStrCampoChave, string campoIdentity)
        {
            CriaInsertCommand(aStrTabela, campoIdentity);
            CriaUpdateDeleteCommand(aStrTabela, aStrCampoChave);
        }

        public void CriaInsertCommand(string aStrTabela, string campoIdentity)
        {
            lIdbInsertCommand = lComandos.CriaInsertCommand(aStrTabela, oCampoEValor, campoIdentity);
            lIdbInsertCommand.Connection = lIdbConnection;
        }

        /// <summary>
        /// Forwards to the connection object, so it throws NullReferenceException when none is set.
        /// </summary>
        public string ConnectionString
        {
            get { return lIdbConnection.ConnectionString; }
            set { lIdbConnection.ConnectionString = value; }
        }

        public int State
        {
            get { return lIntState; }
        }

        /// <summary>
        /// DBNull becomes null and then the default. If both are null the result is null; otherwise
        /// "{0:fmt}" is applied. For example, 3.5 with "N2" gives "3.50" under en-US.
        /// </summary>
        public string Fields(string aStrField, object valorPadrao, string aStrFormat)
        {
            object valRet = Fields(aStrField) ?? valorPadrao;
            return (valRet == null) ? null : string.Format("{0:" + aStrFormat + "}", valRet);
        }

        public string GetString(string aStrField, string valorPadrao, string aStrFormat)
        {
            return Fields(aStrField, valorPadrao, aStrFormat);
        }
        /// <summary>
        /// The default replaces a null value before formatting, so the result is never null.
        /// </summary>
        public string GetDouble(string aStrField, double valorPadrao, string formato)
        {
            return GetDouble(aStrField, valorPadrao)
                        .ToString(formato);
        }
        public string GetInt(string aStrField, int valorPadrao, string formato)
        {
            return GetInt(aStrField, valorPadrao)
                        .ToString(formato);
        }
        public string GetDateTime(string aStrField, DateTime valorPadrao, string formato)
        {
            return GetDateTime(aStrField, valorPadrao)
                        .ToString(formato);
        }

        /// <summary>
        /// Returns the default only for DBNull. A column missing from the row is not treated as
        /// null here.
        /// </summary>
        public object Fields(string aStrField, object aValorPadrao)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? aValorPadrao : valRet;
        }

        public string GetString(string aStrField, string valorPadrao)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? valorPadrao : Convert.ToString(valRet);
        }

        /// <summary>
        /// Convert throws on values it cannot convert, for example non-numeric text.
        /// </summary>
        public double GetDouble(string aStrField, double valorPadrao)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? valorPadrao : Convert.ToDouble(valRet);
        }

        public int GetInt(string aStrField, int valorPadrao)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? valorPadrao : Convert.ToInt32(valRet);
        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" and "False" text but throws FormatException on "1". The
        /// fallback then converts through Int32, so "1" gives true and "0" gives false.
        /// </summary>
        public bool GetBoolean(string aStrField, bool valorPadrao)
        {
            object valRet = Fields(aStrField);
            if (valRet == null) {
                return valorPadrao;
            } else {
                try {
                    return Convert.ToBoolean(valRet);
                } catch (Exception) {
                    return Convert.ToBoolean(Convert.ToInt32(valRet));
                }
            }
        }

        public DateTime GetDateTime(string aStrField, DateTime valorPadrao)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? valorPadrao : Convert.ToDateTime(valRet);
        }

        /// <summary>
        /// Every getter without P goes through this. It reads the BindingSource's current row,
        /// which follows Filter and Sort, and maps DBNull to null. With no current row the cast
        /// yields null and the indexer throws NullReferenceException.
        /// </summary>
        public object Fields(string aStrField)
        {
            object oRet;
            oRet = ((DataRowView)lBindingSource.Current)[aStrField];
            if (Convert.IsDBNull(oRet)) {
                oRet = null;
            }
            return oRet;
        }

        public string GetString(string aStrField)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? null : Convert.ToString(valRet);
        }
        public double? GetDouble(string aStrField)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? (double?)null : Convert.ToDouble(valRet);
        }

        public int? GetInt(string aStrField)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? (int?)null : Convert.ToInt32(valRet);
        }

        public DateTime? GetDateTime(string aStrField)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? (DateTime?)null : Convert.ToDateTime(valRet);
        }

        /// <summary>
        /// Unlike the defaulted overload, this has no Int32 fallback, so text such as "1" throws
        /// FormatException.
        /// </summary>
        public bool? GetBoolean(string aStrField)
        {
            object valRet = Fields(aStrField);
            return (valRet == null) ? (bool?)null : Convert.ToBoolean(valRet);
        }

        /// <summary>
        /// Writes to the current row of the BindingSource. Update's EndEdit commits the edit before
        /// sending it.
        /// </summary>
        public void SetFields(string aStrField, object value)
        {
            ((DataRowView)lBindingSource.Current)[aStrField] = value;
        }

        /// <summary>
        /// The typed setters only box the value for SetFields. The P variants pass a BindingSource
        /// position, which follows Filter and Sort and is not a DataTable row index.
        /// </summary>
        public void SetInt(string aStrField, int value)
        {
            SetFields(aStrField, value);
        }

        public void SetIntP(string aStrField, int position, int value)
        {
            SetFieldsP(aStrField, position, value);
        }

        public void SetDouble(string aStrField, double value)
        {
            SetFields(aStrField, value);
        }

        public void SetDoubleP(string aStrField, int position, double value)
        {
            SetFieldsP(aStrField, position, value);
        }

        public void SetDate(string aStrField, DateTime value)
        {
            SetFields(aStrField, value);
        }

        public void SetDateP(string aStrField, int position, DateTime value)
        {
            SetFieldsP(aStrField, position, value);
        }

        public void SetBoolean(string aStrField, bool value)
        {
            SetFields(aStrField, value);
        }

        public void SetBooleanP(string aStrField, int position, bool value)
        {
            SetFieldsP(aStrField, position, value);
        }

        public void SetString(string aStrField, string value)
        {
            SetFields(aStrField, value);
        }

        public void SetStringP(string aStrField, int position, string value)
        {
            SetFieldsP(aStrField, position, value);
        }

        /// <summary>
        /// Valid only after PreencheCombo has built lTabelaVinculada. Its columns were added by
        /// name only, so they are string columns, and values come back as text copies that later
        /// edits do not change.
        /// </summary>
        public object CampoVinculado(string aStrField, int aIntPosition)
        {
            return lTabelaVinculada.Rows[aIntPosition][aStrField];
        }

        /// <summary>
        /// DBNull returns the default as text; any other value is formatted with "{0:fmt}".
        /// </summary>
        public string CampoVinculado(string aStrField, int aIntPosition, object aValorPadrao, string aStrFormat)
        {
            if (Convert.IsDBNull(CampoVinculado(aStrField, aIntPosition))) {
                return Convert.ToString(aValorPadrao);
            } else {
                return string.Format("{0:" + aStrFormat + "}", CampoVinculado(aStrField, aIntPosition));
            }
        }

        public object CampoVinculado(string aStrField, int aIntPosition, object aValorPadrao)
        {
            return Convert.IsDBNull(CampoVinculado(aStrField,aIntPosition)) ? aValorPadrao : CampoVinculado(aStrField, aIntPosition);
        }

        /// <summary>
        /// Same as Fields, but for the row at aIntPosition in the filtered and sorted view. A
        /// position outside 0..RecordCount-1 throws.
        /// </summary>
        public object FieldsP(string aStrField, int aIntPosition)
        {
            object oRet;
            oRet = ((DataRowView)lBindingSource[aIntPosition])[aStrField];
            if (Convert.IsDBNull(oRet)) {
                oRet = null;
            }
            return oRet;
        }

        /// <summary>
        /// Uses null as the default, so a DBNull cell returns null.
        /// </summary>
        public string GetStringP(string aStrField, int aIntPosition)
        {
            return GetStringP(aStrField, aIntPosition, null);
        }
        public double? GetDoubleP(string aStrField, int aIntPosition)
        {
            object valRet = FieldsP(aStrField, aIntPosition);
            return (valRet == null) ? (double?)null : Convert.ToDouble(valRet);
        }

        public int? GetIntP(string aStrField, int aIntPosition)
        {
            object valRet = FieldsP(aStrField, aIntPosition);
            return (valRet == null) ? (int?)null : Convert.ToInt32(valRet);
        }

        public bool? GetBooleanP(string aStrField, int aIntPosition)
        {
            object valRet = FieldsP(aStrField, aIntPosition);
            return (valRet == null) ? (bool?)null : Convert.ToBoolean(valRet);
        }

        public DateTime? GetDateTimeP(string aStrField, int aIntPosition)
        {
            object valRet = FieldsP(aStrField, aIntPosition);
            return (valRet == null) ? (DateTime?)null : Convert.ToDateTime(valRet);
        }

        public void SetFieldsP(string aStrField, int aIntPosition, object value)
        {
            ((DataRowView)lBindingSource[aIntPosition])[aStrField] = value;
        }

        /// <summary>
        /// The default replaces null before formatting, so null is returned only when the cell and
        /// the default are both null.
        /// </summary>
        public string FieldsP(string aStrField, int aIntPosition, object aValorPadrao, string aStrFormat)
        {
            object valRet = FieldsP(aStrField, aIntPosition, aValorPadrao);
            return (valRet == null) ? 
                null :
                string.Format("{0:" + aStrFormat + "}", valRet);
        }

        /// <summary>
        /// FieldsP has already substituted the default, so oValor is null only when the default is
        /// null too, and that null is returned.
        /// </summary>
        public string GetStringP(string aStrField, int aIntPosition, string aValorPadrao, string aStrFormat)
        {
            object oValor = FieldsP(aStrField, aIntPosition, aValorPadrao);
            return (oValor == null) ?
                aValorPadrao :
                string.Format("{0:" + aStrFormat + "}", oValor);
        }

        public string GetDoubleP(string aStrField, int aIntPosition, double aValorPadrao, string aStrFormat)
        {
            return GetDoubleP(aStrField, aIntPosition, aValorPadrao).ToString(aStrFormat);
        }

        public string GetIntP(string aStrField, int aIntPosition, int aValorPadrao, string aStrFormat)
        {
            return GetIntP(aStrField, aIntPosition, aValorPadrao).ToString(aStrFormat);
        }

        public string GetDateTimeP(string aStrField, int aIntPosition, DateTime aValorPadrao, string aStrFormat)
        {
            return GetDateTimeP(aStrField, aIntPosition, aValorPadrao).ToString(aStrFormat);
        }

        /// <summary>
        /// Reads the cell twice, once for the null test and once for the result.
        /// </summary>
        public object FieldsP(string aStrField, int aIntPosition, object aValorPadrao)
        {
            return (FieldsP(aStrField, aIntPosition) == null) ? aValorPadrao : FieldsP(aStrField, aIntPosition);
        }

        public string GetStringP(string aStrField, int aIntPosition, string aValorPadrao)
        {
            object valRet = FieldsP(aStrField, aIntPosition);
            return (valRet == null) ? aValorPadrao : valRet.ToString();
        }

        /// <summary>
        /// GetValueOrDefault returns the default when the cell is DBNull. Conversion errors still
        /// throw.
        /// </summary>
        public double GetDoubleP(string aStrField, int aIntPosition, double aValorPadrao)
        {
            return GetDoubleP(aStrField, aIntPosition).GetValueOrDefault(aValorPadrao);
        }

        public int GetIntP(string aStrField, int aIntPosition, int aValorPadrao)
        {
            return GetIntP(aStrField, aIntPosition).GetValueOrDefault(aValorPadrao);
        }

        public bool GetBooleanP(string aStrField, int aIntPosition, bool aValorPadrao)
        {
            return GetBooleanP(aStrField, aIntPosition).GetValueOrDefault(aValorPadrao);
        }

        public DateTime GetDateTimeP(string aStrField, int aIntPosition, DateTime aValorPadrao)
        {
            return GetDateTimeP(aStrField, aIntPosition).GetValueOrDefault(aValorPadrao);
        }

        /// <summary>
        /// Open replaces this object on every call, and Close disposes it.
        /// </summary>
        public BindingSource DataSource()
        {
            return lBindingSource;
        }

        /// <summary>
        /// Returns null entries for rows where Coluna was called without a linked field, and for
        /// the extra final slot.
        /// </summary>
        public string ColunaVinculada(int index)
        {
            return lStrColunaVinculada[index];
        }

        public string[] ColunaVinculada()
        {
            return lStrColunaVinculada;
        }

        /// <summary>
        /// With a non-empty combo text and filtering on, only rows whose field contains the text
        /// are kept; otherwise only rows whose field is not ''. If nothing matches, the typed text
        /// and caret are restored and the &lt;&gt; '' filter is tried. If that is empty too, the
        /// method returns with the combo empty and lTabelaVinculada unchanged. The filter stays on
        /// the BindingSource afterwards, so RecordCount, Fields and Move* see only the listed rows.
        /// </summary>
        public void PreencheCombo(ComboBox aCombo, string aStrCampo, bool aBlnFiltrar)
        {
            string aStrTextAtual;
            string aStrFiltro;
            int aIntSelectionStar;
            clsBanco oClsBanco = this;
            
            if (oClsBanco.State == 0) {
                oClsBanco.Open();
            }

            aIntSelectionStar = aCombo.SelectionStart;
            // Clearing the selected part leaves only the unselected text, which is then read as
            // the search text.
            aCombo.SelectedText = "";
            aStrTextAtual = aCombo.Text;
            if (!(string.IsNullOrEmpty(aCombo.Text)) & aBlnFiltrar) {
                // For field NOME and text d'a this yields NOME LIKE '%d''a%'.
                aStrFiltro = aStrCampo + " LIKE '%" + aCombo.Text.Replace("'", "''") + "%'";
            } else {
                aStrFiltro = aStrCampo + " <> ''";
            }
            oClsBanco.Filter = aStrFiltro;
            aCombo.Items.Clear();
            if (oClsBanco.RecordCount == 0) {
                aCombo.Text = aStrTextAtual;
                aCombo.SelectionStart = aIntSelectionStar;
                oClsBanco.Filter = aStrCampo + " <> ''";
                if (oClsBanco.RecordCount == 0) {
                    return ;
                }
            }
            // Rebuilt on every fill, so row i always matches combo item i and
            // CampoVinculado(field, i).
            this.lTabelaVinculada = new DataTable();
            for (int aIntCol = 0; aIntCol < lDataTable.Columns.Count; aIntCol++) {
                this.lTabelaVinculada.Columns.Add(lDataTable.Columns[aIntCol].Caption);
            }
            for (int aIntPosIni = 0; aIntPosIni < oClsBanco.RecordCount; aIntPosIni++ ) {
                aCombo.Items.Add(oClsBanco.FieldsP(aStrCampo, aIntPosIni));
                DataRow oNovaLinha = this.lTabelaVinculada.NewRow();
                for (int aIntCol = 0; aIntCol < lDataTable.Columns.Count; aIntCol++) {
                    // Copies by column index; assigning into the string columns stores each value
                    // as text.
                    oNovaLinha[aIntCol] = ((DataRowView)lBindingSource[aIntPosIni])[aIntCol];
                }
                this.lTabelaVinculada.Rows.Add(oNovaLinha);
            }
            aStrFiltro = aStrCampo + " <> ''";
            aCombo.Text = aStrTextAtual;
            aCombo.SelectionStart = aIntSelectionStar;
        }

        /// <summary>
        /// Both arrays get Count+1 slots, and the last slot stays null. Values follow the current
        /// filter and sort, and DBNull.ToString() turns nulls into "".
        /// </summary>
        public string[] Coluna(string aStrCampo, string aStrCampoVinculado)
        {
            lStrColuna = new string[lBindingSource.Count + 1];
            lStrColunaVinculada = new string[lBindingSource.Count + 1];
            for (int aIntCount = 0; aIntCount < lBindingSource.Count; aIntCount++) {
                lStrColuna[aIntCount] = ((DataRowView)lBindingSource[aIntCount])[aStrCampo].ToString();
                if (!string.IsNullOrEmpty(aStrCampoVinculado)) {
                    lStrColunaVinculada[aIntCount] = ((DataRowView)lBindingSource[aIntCount])[aStrCampoVinculado].ToString();
                }
            }
            return lStrColuna;
        }

        /// <summary>
        /// EOF means a MoveNext was tried on the last row, and the position stays there. A loop of
        /// "while not EOF: read, MoveNext" over 3 rows reads positions 0, 1 and 2, then stops. EOF
        /// starts false, so an empty result needs a RecordCount check.
        /// </summary>
        public bool EOF
        {
            get {
                return lBlnEof;
            }
        }

        public int RecordCount
        {
            get { return lBindingSource.Count; }
        }

        /// <summary>
        /// Throws on an empty view instead of leaving the position at -1.
        /// </summary>
        public void MoveFirst()
        {
            if (lBindingSource.Count == 0) {
                throw new ApplicationException("clsBanco: Count = 0");
            }
            lBlnEof = false;
            lBindingSource.MoveFirst();
        }

        public void MoveLast()
        {
            this.lBlnEof = false;
            lBindingSource.MoveLast();
        }

        /// <summary>
        /// Throws if EOF is already set; otherwise moves, or at the last row sets EOF without
        /// moving.
        /// </summary>
        public void MoveNext()
        {
            if (lBlnEof) {
                throw new ApplicationException("clsBanco: EOF = true");
            }

            if ((lBindingSource.Position + 1) < lBindingSource.Count) {
                lBlnEof = false;
                lBindingSource.MoveNext();
            } else {
                lBlnEof = true;
            }
        }

        /// <summary>
        /// At position 0 nothing changes, and EOF keeps its value.
        /// </summary>
        public void MovePrevious()
        {
            if (lBindingSource.Position > 0) {
                lBlnEof = false;
                lBindingSource.MovePrevious();
            }
        }

        /// <summary>
        /// The new row is pending on the BindingSource until EndEdit, which Update calls.
        /// CancelUpdate before that discards it.
        /// </summary>
        public void AddNew()
        {
            lBindingSource.AddNew();
            lBindingSource.MoveLast();
            lBlnEof = false;
        }

        public void CancelUpdate()
        {
            lBindingSource.CancelEdit();
        }

        /// <summary>
        /// "0" or empty removes the filter, "3" leaves the current filter as it is, and any other
        /// text is used as a DataView row-filter expression.
        /// </summary>
        public string Filter
        {
            get { return lBindingSource.Filter; }
            set {
                if (value == "0" || string.IsNullOrEmpty(value)) {
                    lBindingSource.RemoveFilter();
                } else if (value == "3") {
                    // Nada é feito!
                } else {
                    lBindingSource.Filter = value;
                }
            }
        }

        public void RemoveFilter()
        {
            lBindingSource.RemoveFilter();
        }

        public string Sort
        {
            get { return lBindingSource.Sort; }
            set { lBindingSource.Sort = value; }
        }

        /// <summary>
        /// Upper-cases the whole criterion, strips quotes and splits on '='. For example, "nome =
        /// 'ana'" searches field NOME for "ANA". Text without '=' throws IndexOutOfRangeException.
        /// </summary>
        public int Find(string aStrCriterio)
        {
            string[] aStrVetorExpressao;
            aStrCriterio = aStrCriterio.ToUpper().Replace("'", "");
            aStrVetorExpressao = aStrCriterio.Split('=');

            return Find(aStrVetorExpressao[0].Trim(), aStrVetorExpressao[1].Trim());
        }

        /// <summary>
        /// A hit moves to the row and clears EOF. A miss sets EOF without moving and returns -1.
        /// </summary>
        public int Find(string aStrCampo, object aObjKey)
        {
            int aIntRetorno = 0;
            aIntRetorno = lBindingSource.Find(aStrCampo, aObjKey);
            if (aIntRetorno >= 0) {
                lBlnEof = false;
                lBindingSource.Position = aIntRetorno;
            } else {
                lBlnEof = true;
            }
            return aIntRetorno; 
        }

        /// <summary>
        /// Removes the rows visible through the current filter one by one. Rows loaded from the
        /// database become Deleted and are sent as deletes by Update.
        /// </summary>
        public void DeleteAll()
        {
            while (lBindingSource.Count > 0) {
                lBindingSource.RemoveCurrent();
            }
        }

        public void Delete()
        {
            lBindingSource.RemoveCurrent();
        }

        /// <summary>
        /// Walks the underlying DataTable rather than the BindingSource, so Filter is ignored.
        /// Deleted rows are skipped because reading their values throws, and DBNull cells are
        /// skipped. For example, 2, null and 3.5 add up to 5.5.
        /// </summary>
        public double Soma(string aStrCampos)
        {
            int aIntPosition;
            double aDblRetorno = 0;
            DataTable oDataTable;
            oDataTable = (DataTable)lBindingSource.DataSource;
            for (aIntPosition = 0; aIntPosition < oDataTable.Rows.Count; aIntPosition++) {
                if (oDataTable.Rows[aIntPosition].RowState != DataRowState.Deleted && !Convert.IsDBNull(oDataTable.Rows[aIntPosition][aStrCampos])) {
                    aDblRetorno = aDblRetorno + Convert.ToDouble(oDataTable.Rows[aIntPosition][aStrCampos]);
                }
            }
            return aDblRetorno;
        }

        /// <summary>
        /// On error the setter shows a MessageBox and returns normally, so the caller gets no
        /// exception and EOF keeps its old value.
        /// </summary>
        public int Position
        {
            get { return lBindingSource.Position; }
            set {
                try {
                    lBindingSource.Position = value;
                    lBlnEof = false;
                } catch (Exception exc) {
                    MessageBox.Show("Erro ao determinar Position."  + "\n" + exc.Message);
                }
            }
        }
    }
}
