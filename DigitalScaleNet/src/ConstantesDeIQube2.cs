/*
 * Holds the fixed strings for the iQube2 diagnostic keys and an enum of its failure kinds. There
 * is no logic here, only constants that other code compares against or sends.
 */
namespace DigitalScaleNet
{
    /// <summary>
    /// Constantes do iQube2
    /// </summary>
    static class ConstantesDeIQube2
    {
        /// <summary>
        /// nenhuma is listed first, so it has value 0 and is what a default or uninitialised
        /// FalhaDoIqube2 holds.
        /// </summary>
        public enum FalhaDoIqube2
        {
            nenhuma, PowerSupply, Excitation, MSConnect, CellConnect
        }
        public const string DIA_FLAGS = "DIA.FLAGS";
        /// <summary>
        /// Same key as DIA_FLAGS, followed by "=OK", so it compares against a whole key-and-value
        /// line rather than the bare key.
        /// </summary>
        public const string DIA_FLAGS_OK = "DIA.FLAGS=OK";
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
    }
}
