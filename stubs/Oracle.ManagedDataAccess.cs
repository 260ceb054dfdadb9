// Stand-in for Oracle.ManagedDataAccess (Oracle's ODP.NET managed driver), which is not served for net48 here,
// with only the OracleConnection and OracleDataAdapter members clsBanco uses. There is no Oracle server here:
// like the real driver when no server answers, the connection refuses to open and gives no commands.
// Compiled into clsBanco (clsBanco/clsBanco.csproj).
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDbConnection
    {
        const string SemServidor = "Oracle.ManagedDataAccess: nenhum servidor Oracle disponível.";

        public OracleConnection() { }

        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public int ConnectionTimeout { get { return 15; } }
        public string Database { get { return ""; } }
        public ConnectionState State { get { return ConnectionState.Closed; } }

        public void Open() { throw new InvalidOperationException(SemServidor); }
        public IDbCommand CreateCommand() { throw new InvalidOperationException(SemServidor); }
        public IDbTransaction BeginTransaction() { throw new InvalidOperationException(SemServidor); }
        public IDbTransaction BeginTransaction(IsolationLevel il) { throw new InvalidOperationException(SemServidor); }
        public void ChangeDatabase(string databaseName) { throw new InvalidOperationException(SemServidor); }
        public void Close() { }
        public void Dispose() { }
    }

    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            IDbCommand oCmd = selectConnection.CreateCommand();
            oCmd.CommandText = selectCommandText;
            ((IDbDataAdapter)this).SelectCommand = oCmd;
        }
    }
}
