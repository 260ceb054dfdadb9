/*
 * Sets up a data access object for the Geral settings table on top of the clsBanco base class. The
 * constructor hands the database type to the base, attaches the caller's connection, then
 * registers every column and builds one combined insert/update command. Registration has to finish
 * before the command is created, so adding or renaming a column means editing
 * prepararInsertUpdate.
 */
using clsBanco;
using System.Data;
using static clsBanco.TiposDeDados;

namespace DigitalScaleNet.Dao
{
    /// <summary>
    /// Maps the columns of the Geral settings table. Rows are keyed by codigo in the generated
    /// insert/update command.
    /// </summary>
    public class GeralDao: clsBanco.clsBanco
	{
		/// <summary>
		/// The connection is assigned before prepararInsertUpdate runs, so the object is ready to
		/// use as soon as construction returns.
		/// </summary>
		public GeralDao(IDbConnection aConnection, ConnectionManager.TiposDeBanco aTipoBanco): base(aTipoBanco)
		{
			ActiveConnection = aConnection;
			prepararInsertUpdate();
		}

		/// <summary>
		/// Each AddCol pairs a column name with the WtType used for its value, and all of them run
		/// before CriaInsertUpdateCommand.
		/// </summary>
		private void prepararInsertUpdate()
		{
			AddCol("codigo", WtType.wtdNumICurle);
			AddCol("RtsEnabled", WtType.wtdLogico);
			AddCol("PortaDisplay", WtType.wtdNumICurle);
			AddCol("AtivarDisplay", WtType.wtdLogico);
			AddCol("MemTaraZero", WtType.wtdLogico);
			AddCol("EstabF", WtType.wtdNumCurle);
			AddCol("EstabT", WtType.wtdNumCurle);
			AddCol("AutoZeroF", WtType.wtdNumCurle);
			AddCol("AutoZeroT", WtType.wtdNumCurle);
			AddCol("ZeroInicial", WtType.wtdNumICurle);
			AddCol("Filtro", WtType.wtdNumICurle);
			AddCol("ModoAnimal", WtType.wtdNumICurle);
			AddCol("AnimalPP", WtType.wtdNumICurle);
			AddCol("AnimalTempoColeta", WtType.wtdNumICurle);
			AddCol("FiltroDigi", WtType.wtdNumICurle);
			AddCol("FiltroDigi2", WtType.wtdNumICurle);
			AddCol("TaraZeroInstab", WtType.wtdLogico);
			AddCol("TaraSucessiva", WtType.wtdLogico);
			AddCol("Id", WtType.wtdNum);
			AddCol("Porta", WtType.wtdNum);
			AddCol("PesoSpan", WtType.wtdNumCurle);
			AddCol("PesoSpanCell", WtType.wtdNumCurle);
			AddCol("PorSecao", WtType.wtdLogico);
			AddCol("ErroNasCelulas", WtType.wtdNum);
			AddCol("ErroSobreCarga", WtType.wtdLogico);
			AddCol("Tara", WtType.wtdNum);
			AddCol("ZeroManual", WtType.wtdNum);
			AddCol("NaoReconhecerPortaBal", WtType.wtdLogico);
			AddCol("zeromanualf", WtType.wtdNumCurle);
			AddCol("porta_tcp_bal", WtType.wtdNumICurle);
			AddCol("ip_bal", WtType.wtdNum);
			AddCol("tipo_comunicacao_bal", WtType.wtdNumICurle);
			// The key array names codigo, which was registered above.
			CriaInsertUpdateCommand("Geral", new string[] { "codigo" });
		}
    }
}
