/*
 * Repeats the frame sizes and Modbus function codes of MapaClm8, without register addresses.
 */
namespace SeldeRix.Constantes
{
    internal class MapaModbus
    {
        public const int BYTES_EXTRUTURA = 5, BYTES_PERGUNTA = 8, BYTES_ESCRITA = 8;

        public const int MB_RD_COILS = 0x01, MB_RD_REGS = 0x03, MB_WR_FSCOIL = 0x05,
                    MB_WR_REG = 0x06, MB_WR_REGS = 0x10, MB_RDWR_REGS = 0x17;
    }
}
