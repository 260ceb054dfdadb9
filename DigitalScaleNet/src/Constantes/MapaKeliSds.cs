/*
 * Byte positions and command bytes for frames of the KeliSds protocol; each command byte is paired
 * with a *_numbytes byte, and BROADCAST is 0xFF.
 */
namespace DigitalScaleNet.Constantes
{
    class MapaKeliSds
    {
        public const int BYTES_EXTRUTURA = 4;
        public const int POSICAO_ENDERECO = 3;
        public const int POSICAO_PARAMETRO = 6;

        public const byte cmd_peso = 0x30;
        public const byte cmd_peso_numbytes = 0xB4;
        public const byte cmd_adr = 0x61;
        public const byte cmd_adr_numbytes = 0xA5;
        public const byte cmd_bdr = 0x20;
        public const byte cmd_bdr_numbytes = 0xA5;
        public const byte BROADCAST = 0xFF;

    }
}
