/*
 * Register addresses and block lengths for the Clm8 map. Each *_NUMREGS constant gives how many
 * registers a block read starting at its paired address covers, and several names share one
 * address because they name a field inside a block.
 */
namespace DigitalScaleNet.Constantes
{
    class MapaClm8
    {
        /// <summary>
        /// The instrument block reads 4 registers from 0, covering firmware version, instrument
        /// type, year and serial number at 0..3.
        /// </summary>
        public const int REG_DADOS_INSTRUMENTO = 0;
        public const int REG_FIRMWARE_VERSION = 0;
        public const int REG_INSTUMENT_TYPE = 1;
        public const int REG_ANO_DE_FABRICACAO = 2;
        public const int REG_SERIAL_NUMBER = 3;
        public const int REG_DADOS_INSTRUMENTO_NUMREGS = 4;

        public const int REG_REG6 = 5;
        /// <summary>
        /// The weight block reads 8 registers from 6, covering 6..13. That includes the status,
        /// gross weight at 7..8, net weight at 9..10 and division/unit at 13.
        /// </summary>
        public const int REG_DADOS_PESO = 6;
        public const int REG_STATUS_SR1 = 6;
        public const int REG_PESO_BRUTO = 7;
        public const int REG_PESO_LIQUIDO = 9;
        public const int REG_DIVISAO_UNIDADE = 13;
        public const int REG_DADOS_PESO_NUMREGS = 8;

        public const int REG_COUNTS = 50;
        /// <summary>
        /// The counts block reads 8 registers from 50: four two-register values at 50, 52, 54 and
        /// 56. REG_R1W1 reads only the first of them.
        /// </summary>
        public const int REG_COUNT_1 = 50;
        public const int REG_COUNT_2 = 52;
        public const int REG_COUNT_3 = 54;
        public const int REG_COUNT_4 = 56;
        public const int REG_COUNTS_NUMREGS = 8;
        public const int REG_R1W1 = 50;
        public const int REG_R1W1_NUMREGS = 2;

        /// <summary>
        /// Reads 3 registers from 61, covering 61..63, which holds REG_AEXC, NADA and REG_EXC.
        /// </summary>
        public const int REG_RESULTADOS_CMDR = 61;
        public const int REG_AEXC = 61;
        public const int NADA = 62;
        public const int REG_EXC = 63;
        public const int REG_RESULTADOS_CMDR_NUMREGS = 3;
        public const int REG_CALW = 64;
        public const int REG_CALW_NUMREGS = 2;
        /// <summary>
        /// The blocks that follow are separate single reads at their own addresses.
        /// </summary>
        public const int REG_PT = 72;
        public const int REG_PT_NUMREGS = 2;
        public const int REG_MILIVOLTS_DAS_CELULAS = 295;
        public const int REG_PERCENTUAL_DAS_CELULAS = 287;
        public const int REG_STATUS_DAS_CELULAS = 385;

    }
}
