/*
 * Holds settings as raw integers and exposes converted views of them. Capacidade is Mass scaled by
 * the current Divisao. Filtro is the packed Filter split into level and type.
 */
using DigitalScaleNet.Constantes;
using System;

namespace DigitalScaleNet.Modelo
{
    class Clm8Settigs
    {
        public static int GetFilter(int nivel, int tipo)
        {
            // Puts nivel in the low 16 bits and tipo above them. For nivel 3 and tipo 2 this gives
            // 3 | 131072 = 131075, and the Filtro getter splits it back into 3 and 2.
            return (int)nivel | ((int)tipo << 16);
        }

        public int Fsteo { get; set; }
        /// <summary>
        /// Reads as Mass times 10 to the minus CasasDecimais, so Mass 5000 with 2 places gives 50.
        /// Setting goes back through decimal and truncates to int. Divis must be set first, because
        /// both directions use the current Divisao.
        /// </summary>
        public double Capacidade { get { return Mass * Math.Pow(10, -Divisao.CasasDecimais); } set { Mass = (int)((decimal)value * (decimal)Math.Pow(10, Divisao.CasasDecimais)); } }
        public int Mass { get; set; }
        public int Divis { get; set; }
        public int Acr { get; set; }
        public Divisao Divisao { get { return DivisaoUnidade.GetDivisao(Divis); } set { Divis = DivisaoUnidade.GetCodDivisao(value); } }
        public int TipoEstabilidade { get; set; }
        public int TempoEstabilidade { get; set; }
        public int Filter { get; internal set; }
        public Filtro Filtro
        {
            get
            {
                return new Filtro() { Nivel = Filter & 0xFFFF, Tipo = Filter >> 16 };
            }
            set { Filter = GetFilter(value.Nivel, value.Tipo); }
        }
        public int AntiPico { get; set; }
        public int AutoZero { get; set; }
        public int ZeroInicial { get; set; }
        public int ZeroManual { get; set; }
        public int? DivisParaSalvar { get; internal set; }

        internal string AcrFormatado()
        {
            // Counts the set bits of Acr by removing the zeros from its binary text. For example,
            // 13 gives "1101" and a count of 3.
            var bit = Convert.ToString(Acr, 2);
            int ret = bit.Replace("0", "").Length;
            return string.Format("Acr:{0} ({1})", ret, bit);
        }
    }
}
