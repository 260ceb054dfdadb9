/*
 * Groups text constants that all begin with "DIA." together with the FalhaDoIqube2 enum, in a
 * static internal class that only this assembly can see.
 */
namespace DigitalScaleNet.Constantes
{
    internal static class ConstantesDeIQube2
    {
        public const string DIA_FLAGS = "DIA.FLAGS";
        public const string DIA_FLAGS_OK = "DIA.FLAGS=OK";
        /// <summary>
        /// DIA_FLAGS_OK and this constant each extend DIA_FLAGS with "=" and a suffix. This one
        /// ends in "0x", the usual hex prefix.
        /// </summary>
        public const string DIA_FLAGS_FALHA = "DIA.FLAGS=SC1 0x";
        public const string DIA_PS = "DIA.PS";
        public const string DIA_MSCONNECT = "DIA.MSCONNECT";
        public const string DIA_PSCEXC = "DIA.PSCEXC";
        public const string DIA_CELLCONNECT = "DIA.CELLCONNECT";
        public const string DIA_CELLCONNECT_FALHA = "DIA.CELLCONNECT=SC1 ";
        public const string DIA_OVERLOAD = "DIA.OVERLOAD";
        public const string DIA_UNDERLOAD = "DIA.UNDERLOAD";
        public const string DIA_ZREF = "DIA.ZREF";
        public const string DIA_DRIFT = "DIA.DRIFT";
        public const string DIA_NOISE = "DIA.NOISE";
        public const string DIA_UNBAL = "DIA.UNBAL";
        /// <summary>
        /// nenhuma has the code 0, which is also the enum's default value.
        /// </summary>
        public enum FalhaDoIqube2
        {
            nenhuma = 0,
            PowerSupply = 1,
            Excitation = 2,
            MSConnect = 3,
            CellConnect = 4
        }
    }
}
