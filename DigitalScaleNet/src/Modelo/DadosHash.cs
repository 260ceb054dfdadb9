/*
 * Instrument data that is reduced to an MD5 hash through Funcs.
 */
using DigitalScaleNet.Auxiliar;

namespace DigitalScaleNet.Modelo
{
    class DadosHash
    {
        public int Capacidade { get; set; }
        public int Incremento { get; set; }
        public int CasasDecimais { get; set; }
        public string NumeroDeSerie { get; set; }
        public int CelQtde { get; internal set; }
        public string VersaoFennerix { get; internal set; }
        public string TipoAd { get; set; }

        /// <summary>
        /// Joins capacity, decimal places, serial number, cell count, AD type and version with no
        /// separators before hashing. Incremento is not included, and a null string adds nothing.
        /// </summary>
        internal string CalcularHash()
        {
            return Funcs.CalculateMD5DaString(
                $"{Capacidade}" +
                $"{CasasDecimais}" +
                NumeroDeSerie +
                $"{CelQtde}" +
                TipoAd +
                VersaoFennerix
                );
        }
    }
}
