/*
 * Pairs a filter type and level. Clm8Settigs packs them into one integer.
 */
namespace DigitalScaleNet.Modelo
{
    class Filtro
    {
        public int Tipo { get; set; }
        public int Nivel { get; set; }
    }
}
