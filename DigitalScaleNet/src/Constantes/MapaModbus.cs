namespace DigitalScaleNet.Constantes
{
    /// <summary>
    /// Modbus function codes. A read request and a single-register write are both 8 bytes: address,
    /// function, two-byte register, two-byte value or count, and two-byte CRC.
    /// </summary>
    class MapaModbus
    {
        public const int BYTES_EXTRUTURA = 5;
        public const int BYTES_PERGUNTA = 8;
        public const int BYTES_ESCRITA = 8;
        public const int MB_RD_COILS = 0x01;    //ler Rele / LedVermelho / LedVerde
        public const int MB_RD_REGS = 0x03;     //ler registradores
        public const int MB_WR_FSCOIL = 0x05;   //escrita de rele / LedVermelho / LedVerde
        public const int MB_WR_REG = 0x06;      //escrita de um registrador
        public const int MB_WR_REGS = 0x10;     //escrita de varios registradores
        public const int MB_RDWR_REGS = 0x17;   //teste de estabilidade / setpoints
    }
}
