/*
 * Modbus RTU frame sizes, function codes and register addresses used by ModbusClm8 to talk to the
 * CLM8 device.
 */
namespace CLM8.Constantes
{
    class MapaClm8
    {
        public const int BYTES_EXTRUTURA = 1 + 1 + 1 + 2; //ENDERECO + FUNCAO +  NUM_BYTES + 2BYTES_CRC
        /// <summary>
        /// 8 bytes, the size of the frame ComandoDeLeitura builds.
        /// </summary>
        public const int BYTES_PERGUNTA = 1 + 1 + 2 + 2 + 2; //ENDERECO + FUNCAO + 2BYTES_REGISTRADOR + 2BYTES_QUANTIDADE_DADOS + 2BYTES_CRC
        public const int BYTES_ESCRITA = 1 + 1 + 2 + 2 + 2; //ENDERECO + FUNCAO + 2BYTES_REGISTRADOR + 2BYTES_QUANTIDADE_DE_COILS/REGIST + 2BYTES_CRC

        #region Funções de comando
        /// <summary>
        /// Standard Modbus function codes: read coils, read holding registers, write single coil,
        /// write single register, write multiple registers, read/write multiple registers.
        /// </summary>
        public const int MB_RD_COILS = 1;
        public const int MB_RD_REGS = 3;
        public const int MB_WR_FSCOIL = 5;
        public const int MB_WR_REG = 6;
        public const int MB_WR_REGS = 16;
        public const int MB_RDWR_REGS = 23;
        #endregion

        #region Registradores Especiais
        public const int REG_REG6 = 5;
        /// <summary>
        /// Counts for four cells start at register 50, each two registers (one 32-bit value) apart,
        /// so one read of 8 registers returns all four.
        /// </summary>
        public const int REG_COUNTS = 50;
        public const int REG_COUNT_1 = 50;
        public const int REG_COUNT_2 = 52;
        public const int REG_COUNT_3 = 54;
        public const int REG_COUNT_4 = 56;
        public const int REG_COUNTS_NUMREGS = 8;
        #endregion
    }
}
