/*
 * Gathers date, time and number format patterns: the const ones are inlined into callers at build
 * time, while the static ones are read at run time.
 */
namespace Fennerix.Constantes
{
    public class DataHora
    {
        public const string FormatoDataHoraISO8601 = "yyyy-MM-ddTHH:mm:ss";
        public const string FormatoDataHoraISOGeral = "yyyy-MM-dd HH:mm:ss";
        public const string FormatoDataHoraOracle = "'dd/mm/yyyy HH24:MI:SS'";
        public static string FORMATO_DATA_HORA_CURTA = "dd/MM/yy HH:mm";
        public static string FORMATO_DATA_HORA = "dd/MM/yyyy HH:mm:ss";
        public static string FORMATO_DATA = "dd/MM/yyyy";
        public static string FORMATO_DATA_CURTA = "dd/MM/yy";
        public static string FORMATO_HORA = "HH:mm:ss";
        public static string FORMATO_HORA_CURTA = "HH:mm";        
        /// <summary>
        /// A numeric pattern, not a date one: 2.5 formats as "2.50".
        /// </summary>
        public static string FORMATO_METROS_CUBICOS = "0.00";
    }
}
