/*
 * Frame sizes, Modbus function codes and register addresses for the weighing module.
 */
namespace SeldeRix.Constantes
{
    internal class MapaClm8
    {
        public const int BYTES_EXTRUTURA = 5, BYTES_PERGUNTA = 8, BYTES_ESCRITA = 8;
        public const int MB_RD_COILS = 0x01, MB_RD_REGS = 0x03, MB_WR_FSCOIL = 0x05,
        MB_WR_REG = 0x06, MB_WR_REGS = 0x10, MB_RDWR_REGS = 0x17;
        public const int REG_REG6 = 5;
        /// <summary>
        /// Several names share one address: the weight block and the status word both start at
        /// register 6.
        /// </summary>
        public const int REG_DADOS_PESO = 6, REG_STATUS_SR1 = 6, REG_PESO_BRUTO = 7, REG_PESO_LIQUIDO = 9, REG_DIVISAO_UNIDADE = 13,
                    REG_DADOS_PESO_NUMREGS = 8;
        public const int REG_COUNTS = 50, REG_COUNT_1 = 50, REG_COUNT_2 = 52, REG_COUNT_3 = 54, REG_COUNT_4 = 56, REG_COUNTS_NUMREGS = 8;
        public const int REG_R1W1 = 50, REG_R1W1_NUMREGS = 2;
        /// <summary>
        /// Registers 61 to 63 hold the command result and are read together as three registers.
        /// </summary>
        public const int REG_RESULTADOS_CMDR = 61, REG_AEXC = 61, NADA = 62, REG_EXC = 63, REG_RESULTADOS_CMDR_NUMREGS = 3;

    }
}
