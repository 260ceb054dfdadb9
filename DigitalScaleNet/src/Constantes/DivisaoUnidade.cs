/*
 * Static table of divisions and unit names that maps code numbers to divisions and back; both
 * arrays must be assigned before any lookup.
 */
using DigitalScaleNet.Modelo;
using System;
namespace DigitalScaleNet.Constantes
{
    class DivisaoUnidade
    {
        public static Divisao[] divisoes { set; get; }
        public static string[] unidades { set; get; }

        public static Divisao GetDivisao(int codDivisao)
        {
            // Codes outside the array fall back to index 9, so divisoes needs at least ten
            // entries.
            if (codDivisao < 0 || codDivisao >= divisoes.Length)
                return divisoes[9];
            return divisoes[codDivisao];
        }

        public static int GetCodDivisao(Divisao divisao)
        {
            for (int i = 0; i < divisoes.Length; i++)
            {
                // Linear search that returns the first index whose entry Equals the argument.
                if (divisoes[i].Equals(divisao)) return i;
            }
            throw new ArgumentOutOfRangeException("Código de unidade inválido");
        }

    }
}
