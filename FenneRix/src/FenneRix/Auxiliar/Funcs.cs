/*
 * Converts serial and indicator settings saved as small numeric codes into the values the scale
 * code uses. When isFormatoNovo is true, the saved number already is the enum value and is cast as
 * is; otherwise it is mapped from the older numbering. adaptarBaudRate and adaptarDataBits take no
 * flag: a value smaller than the length of their table is read as an index into it, and any other
 * value is returned unchanged.
 */
namespace FenneRix.Auxiliar
{
    internal static class Funcs
    {
        /// <summary>
        /// Adapta o StopBit da balança do formato antigo para o formato simplificado 
        /// </summary>
        /// <param name="StopBits">Tipo de StopBit antigo</param>
        /// <returns>Tipo novo de StopBit</returns>
        public static System.IO.Ports.StopBits adaptarStopBits(int StopBits, bool isFormatoNovo)
        {
            // In the new format the saved int is the StopBits value itself.
            if (isFormatoNovo)
            {
                return (System.IO.Ports.StopBits)StopBits;
            }
            else
            {
                // In the old format the value is one below the enum, so 0 becomes One (1), 1
                // becomes Two (2) and 2 becomes OnePointFive (3).
                return (System.IO.Ports.StopBits)StopBits + 1;
            }
        }

        /// <summary>
        /// Adapta o Indicador da balança do formato antigo para o formato simplificado 
        /// </summary>
        /// <param name="formato">Formato antigo</param>
        /// <returns>Formato novo</returns>
        public static SeldeRix.FormatoTransmissao.Indicadores AdaptarIndicador(int formato, bool isFormatoNovo)
        {
            if (isFormatoNovo)
            {
                // No range check: an int outside the enum still casts to an enum value with no
                // name.
                return (SeldeRix.FormatoTransmissao.Indicadores)formato;
            }
            else
            {
                // Codes 0 to 19 are mapped. Both 6 and 7 give WT1000_W01, and both 9 and 10 give
                // W10. Any other code, negative ones included, falls back to WT21_W02, the same as
                // code 0.
                switch (formato)
                {
                    case 0:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT21_W02;
                    case 1:
                        return SeldeRix.FormatoTransmissao.Indicadores.Dutyweight;
                    case 2:
                        return SeldeRix.FormatoTransmissao.Indicadores.Muller;
                    case 3:
                        return SeldeRix.FormatoTransmissao.Indicadores.Dutyweight_2;
                    case 4:
                        return SeldeRix.FormatoTransmissao.Indicadores.WtRodo;
                    case 5:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT21_W09;
                    case 6:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT1000_W01;
                    case 7:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT1000_W01;
                    case 8:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT3000_W04;
                    case 9:
                        return SeldeRix.FormatoTransmissao.Indicadores.W10;
                    case 10:
                        return SeldeRix.FormatoTransmissao.Indicadores.W10;
                    case 11:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT3000ABS_W03;
                    case 12:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT27W07;
                    case 13:
                        return SeldeRix.FormatoTransmissao.Indicadores.UranoUDP10000_CH;
                    case 14:
                        return SeldeRix.FormatoTransmissao.Indicadores.UranoUDP10000_TMS;
                    case 15:
                        return SeldeRix.FormatoTransmissao.Indicadores.UranoUR10000_12;
                    case 16:
                        return SeldeRix.FormatoTransmissao.Indicadores.UranoUR10000_C;
                    case 17:
                        return SeldeRix.FormatoTransmissao.Indicadores.SaturnoSB_140;
                    case 18:
                        return SeldeRix.FormatoTransmissao.Indicadores.SartoriusQC;
                    case 19:
                        return SeldeRix.FormatoTransmissao.Indicadores.EPM_SP6000;
                    default:
                        return SeldeRix.FormatoTransmissao.Indicadores.WT21_W02;
                }
            }
        }

        /// <summary>
        /// Indexed by the saved code: 0 gives 600, 4 gives 9600 and 9 gives 115200.
        /// </summary>
        public static int[] baudRatesRef = { 600, 1200, 2400, 4800, 9600, 19200, 38400, 56000, 57600, 115200 };

        public static int adaptarBaudRate(int baudRate)
        {
            // Values 0 to 9 are indexes, so 4 returns 9600, while a literal rate such as 9600 is
            // returned as is. A negative value passes this test, and indexing it throws
            // IndexOutOfRangeException.
            if (baudRate < baudRatesRef.Length)
                return baudRatesRef[baudRate];
            else
                return baudRate;
        }

        /// <summary>
        /// Code 0 gives 7 data bits and code 1 gives 8; a saved 7 or 8 is not below 2, so it is
        /// returned unchanged.
        /// </summary>
        public static int[] dataBitsRef = { 7, 8 };
        public static int adaptarDataBits(int dataBits)
        {
            if (dataBits < dataBitsRef.Length)
                return dataBitsRef[dataBits];
            else
                return dataBits;
        }

    }
}
