/*
 * Binds a clsBanco to an existing connection, registers the codigo and Nome columns and builds
 * insert and update commands for the Indicadores table with codigo as the key; the connection is
 * assigned before the commands are prepared.
 */
using System.Data;
using clsBanco;

namespace FenneRix
{
    public class IndicadoresDao : clsBanco.clsBanco
    {
        public IndicadoresDao(IDbConnection aConnection, clsBanco.ConnectionManager.TiposDeBanco aTipoBanco) : base(aTipoBanco)
        {
            this.ActiveConnection = aConnection;
            prepararInsertUpdate();
        }

        private void prepararInsertUpdate()
        {
            base.AddCol("codigo", clsBanco.TiposDeDados.WtType.wt_Int, 255);
            base.AddCol("Nome", clsBanco.TiposDeDados.WtType.wt_Texto, 255);

            base.CriaInsertUpdateCommand("Indicadores", new string[] { "codigo" }, null);
        }

    }
}
