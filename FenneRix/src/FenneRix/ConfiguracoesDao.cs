/*
 * Maps the Configuracoes table onto the clsBanco base. The constructor attaches a connection, then
 * declares every column with its type and asks the base to build insert and update commands keyed
 * on codigo. The columns cover three sets of port settings (unsuffixed, 2 and 3), TCP addresses
 * and ports, tare, zero and close switches, and text file output options.
 */
using clsBanco;
using System.Data;

namespace FenneRix
{
    public class ConfiguracoesDao : clsBanco.clsBanco
    {
        /// <summary>
        /// Sets ActiveConnection before prepararInsertUpdate runs, so column setup and command
        /// creation happen with a connection already attached; the database type goes to the base
        /// constructor.
        /// </summary>
        public ConfiguracoesDao(IDbConnection aConnection,ConnectionManager.TiposDeBanco aTipoBanco) : base(aTipoBanco)
        {
            base.ActiveConnection = aConnection;
            prepararInsertUpdate();
        }

        private void prepararInsertUpdate()
        {
            // Each AddCol call pairs a column name with a WtType, in the order listed; codigo
            // comes first and is also the key named below.
            base.AddCol("codigo", TiposDeDados.WtType.wtInteger);
            base.AddCol("TransmiteTcp", TiposDeDados.WtType.wtBoolean);
            base.AddCol("PortaCom3", TiposDeDados.WtType.wtInteger);
            base.AddCol("BaudRate3", TiposDeDados.WtType.wtInteger);
            base.AddCol("Paridade3", TiposDeDados.WtType.wtInteger);
            base.AddCol("DataBits3", TiposDeDados.WtType.wtInteger);
            base.AddCol("StopBits3", TiposDeDados.WtType.wtInteger);
            base.AddCol("Formato", TiposDeDados.WtType.wtInteger);
            base.AddCol("PortaTcp", TiposDeDados.WtType.wtInteger);
            base.AddCol("ip3", TiposDeDados.WtType.wtText);
            base.AddCol("IpRemoto", TiposDeDados.WtType.wtText);
            base.AddCol("FormatoTcp", TiposDeDados.WtType.wtInteger);
            // Ends the third set; the unsuffixed set follows, then the set suffixed 2.
            base.AddCol("tipo_comunicacao3", TiposDeDados.WtType.wtInteger);
            base.AddCol("TransmiteSerial", TiposDeDados.WtType.wtBoolean);
            base.AddCol("PortaCom", TiposDeDados.WtType.wtInteger);
            base.AddCol("BaudRate", TiposDeDados.WtType.wtInteger);
            base.AddCol("Paridade", TiposDeDados.WtType.wtInteger);
            base.AddCol("DataBits", TiposDeDados.WtType.wtInteger);
            base.AddCol("StopBits", TiposDeDados.WtType.wtInteger);
            base.AddCol("FormatoSerial", TiposDeDados.WtType.wtInteger);
            base.AddCol("ip", TiposDeDados.WtType.wtText);
            base.AddCol("porta_tcp", TiposDeDados.WtType.wtInteger);
            base.AddCol("tipo_comunicacao", TiposDeDados.WtType.wtInteger);
            base.AddCol("TransmiteSerial2", TiposDeDados.WtType.wtInteger);
            base.AddCol("PortaCom2", TiposDeDados.WtType.wtInteger);
            base.AddCol("BaudRate2", TiposDeDados.WtType.wtInteger);
            base.AddCol("Paridade2", TiposDeDados.WtType.wtInteger);
            base.AddCol("DataBits2", TiposDeDados.WtType.wtInteger);
            base.AddCol("StopBits2", TiposDeDados.WtType.wtInteger);
            base.AddCol("FormatoSerial2", TiposDeDados.WtType.wtInteger);
            base.AddCol("ip2", TiposDeDados.WtType.wtText);
            base.AddCol("porta_tcp2", TiposDeDados.WtType.wtInteger);
            base.AddCol("tipo_comunicacao2", TiposDeDados.WtType.wtInteger);
            // Three boolean switches come next, then the text file options and the three
            // taxa_transmissao values.
            base.AddCol("HabilitaTara", TiposDeDados.WtType.wtBoolean);
            base.AddCol("HabilitaZero", TiposDeDados.WtType.wtBoolean);
            base.AddCol("HabilitaFechar", TiposDeDados.WtType.wtBoolean);
            base.AddCol("criar_arquivo_texto", TiposDeDados.WtType.wtInteger);
            base.AddCol("forma_atualizacao", TiposDeDados.WtType.wtInteger);
            base.AddCol("local_arquivo_texto", TiposDeDados.WtType.wtText);
            base.AddCol("prefixo_txt", TiposDeDados.WtType.wtText);
            base.AddCol("sufixo_txt", TiposDeDados.WtType.wtText);
            base.AddCol("taxa_transmissao", TiposDeDados.WtType.wtInteger);
            base.AddCol("taxa_transmissao2", TiposDeDados.WtType.wtInteger);
            base.AddCol("taxa_transmissao3", TiposDeDados.WtType.wtInteger);
            // Called after all AddCol calls, with "Configuracoes" as the table and a one-element
            // array naming codigo as the key column.
            base.CriaInsertUpdateCommand("Configuracoes", new string[] { "codigo" });
        }

    }
}
