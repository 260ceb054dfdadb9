/*
 * Gives each of the program's field-type names one of five ADO.NET DbType values, so a WtType can
 * be cast straight to the DbType that a data parameter needs.
 */
using System.Data;

namespace clsBanco
{
    public class TiposDeDados
    {
        // Each type has the value of the DbType it stands for: (DbType)oWtType.
        public enum WtType
        {
            /// <summary>
            /// Names that share a value compare equal, so turning a value back into text gives one
            /// of its aliases, and not always the name written here.
            /// </summary>
            tTexto = (int)DbType.String,
            tMemo = (int)DbType.String,
            wtText = (int)DbType.String,
            wt_Texto = (int)DbType.String,
            wtdbVarChar = (int)DbType.String,
            wtdNum = (int)DbType.String,
            tNumerico = (int)DbType.Double,
            wtdbDouble = (int)DbType.Double,
            wtdNumCurle = (int)DbType.Double,
            wtInteger = (int)DbType.Int32,
            wt_Int = (int)DbType.Int32,
            wtdbInt = (int)DbType.Int32,
            wtdNumICurle = (int)DbType.Int32,
            tLogico = (int)DbType.Boolean,
            wtBoolean = (int)DbType.Boolean,
            wtdbBoolean = (int)DbType.Boolean,
            wtdLogico = (int)DbType.Boolean,
            wtdtime = (int)DbType.DateTime
        }
    }
}
