namespace clsBanco
{
    public class ConnectionManager
    {
        // 0 (default) is the SQLite settings database; Access and OleDb name the same Jet database as Mdb.
        public enum TiposDeBanco
        {
            SQLite = 0,
            sqlite = SQLite,
            Mdb,
            Access = Mdb,
            OleDb = Mdb,
            SqlServer,
            Oracle,
            MySql
        }
    }
}
