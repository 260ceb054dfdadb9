/*
 * Register addresses and counts for the Aien map: weight at 0–1, counts at 2–3, address at 4.
 */
namespace DigitalScaleNet.Constantes
{
    class MapaAien
    {
        public const int REG_PESO = 0;
        public const int REG_PESO_NUMREGS = 2;
        public const int REG_COUNTS = 2;
        public const int REG_COUNTS_NUMREGS = 2;
        public const int REG_ADDRESS = 4;
        public const int REG_ADDRESS_NUMREGS = 1;
    }
}
