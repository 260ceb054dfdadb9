/*
 * Data access for the Geral table. The constructor takes a connection and registers the table's
 * columns with the clsBanco base class. It then has the base build the insert/update command keyed
 * by codigo.
 */
using clsBanco;
using System.Data;

namespace DigitalScaleNet
{
    public class geralDao : clsBanco.clsBanco
    {
        public geralDao(IDbConnection aConnection, ConnectionManager.TiposDeBanco aTipoBanco)
            : base(aTipoBanco)
        {
            // Assigned before prepararInsertUpdate, so the column setup runs with the connection
            // already in place.
            base.ActiveConnection = aConnection;
            prepararInsertUpdate();
        }

        private void prepararInsertUpdate()
        {
            // Each column gets a name, a clsBanco data type and the size 255, which every column
            // here is given whatever its type.
            base.AddCol("codigo", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("RtsEnabled", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("PortaDisplay", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("AtivarDisplay", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("MemTaraZero", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("EstabF", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("EstabT", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("AutoZeroF", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("AutoZeroT", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("ZeroInicial", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("Filtro", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("ModoAnimal", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("AnimalPP", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("AnimalTempoColeta", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("FiltroDigi", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("FiltroDigi2", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("TaraZeroInstab", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("TaraSucessiva", clsBanco.TiposDeDados.WtType.tLogico, 255);
            // Id, ErroNasCelulas, Tara and ZeroManual are the memo columns; the others are text,
            // logical or numeric.
            base.AddCol("Id", clsBanco.TiposDeDados.WtType.tMemo, 255);
            base.AddCol("Porta", clsBanco.TiposDeDados.WtType.tTexto, 255);
            base.AddCol("PesoSpan", clsBanco.TiposDeDados.WtType.tNumerico, 255);
            base.AddCol("PesoSpanCell", clsBanco.TiposDeDados.WtType.tNumerico, 255);
            base.AddCol("PorSecao", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("ErroNasCelulas", clsBanco.TiposDeDados.WtType.tMemo, 255);
            base.AddCol("ErroSobreCarga", clsBanco.TiposDeDados.WtType.tLogico, 255);
            base.AddCol("Tara", clsBanco.TiposDeDados.WtType.tMemo, 255);
            base.AddCol("ZeroManual", clsBanco.TiposDeDados.WtType.tMemo, 255);
            base.AddCol("NaoReconhecerPortaBal", clsBanco.TiposDeDados.WtType.tLogico, 255);
            // Runs after all 28 AddCol calls and names Geral as the table and codigo as the only
            // key column.
            base.CriaInsertUpdateCommand("Geral", new string[] { "codigo" });
        }
    }
}
