/*
 * Maps the division and unit codes reported by the weighing module to display settings. The low
 * byte of the division/unit register indexes the division table and the high byte indexes the unit
 * names, so each entry's position in the table is its wire code.
 */
using System;
using SeldeRix.Modelo;

namespace SeldeRix.Constantes
{
    class DivisaoUnidade
    {
        // Array com as divisões possíveis
        public static Divisao[] divisoes { get; set; } = new[] 
        {
            new Divisao(){Incremento = 100, CasasDecimais = 0}, // 0
			new Divisao(){Incremento =  50, CasasDecimais = 0}, // 1
			new Divisao(){Incremento =  20, CasasDecimais = 0}, // 2
            new Divisao(){Incremento =  10, CasasDecimais = 0}, // 3
			new Divisao(){Incremento =   5, CasasDecimais = 0}, // 4
			new Divisao(){Incremento =   2, CasasDecimais = 0}, // 5
			new Divisao(){Incremento =   1, CasasDecimais = 0}, // 6
			new Divisao(){Incremento =   5, CasasDecimais = 1}, // 7
			new Divisao(){Incremento =   2, CasasDecimais = 1}, // 8
			new Divisao(){Incremento =   1, CasasDecimais = 1}, // 9
			new Divisao(){Incremento =   5, CasasDecimais = 2}, // 10
			new Divisao(){Incremento =   2, CasasDecimais = 2}, // 11
			new Divisao(){Incremento =   1, CasasDecimais = 2}, // 12
			new Divisao(){Incremento =   5, CasasDecimais = 3}, // 13
			new Divisao(){Incremento =   2, CasasDecimais = 3}, // 14
			new Divisao(){Incremento =   1, CasasDecimais = 3}, // 15
			new Divisao(){Incremento =   5, CasasDecimais = 4}, // 16
			new Divisao(){Incremento =   2, CasasDecimais = 4}, // 17
			new Divisao(){Incremento =   1, CasasDecimais = 4}  // 18
        };

        /// <summary>
        /// Indexed by the unit code; ModbusClm8 takes it from the high byte and uses index 0 when
        /// the code is outside this array.
        /// </summary>
        public static string[] unidades { get; set; } = new[] { "kg", "g", "t", "lb", "N", "l", "bar", "atm", "Pçs", "n/m", "kg/m", "other" };

        /// <summary>
        /// Recuperar a divisão a partir de seu código
        /// </summary>
        /// <param name="codDivisao">código da divisão passada pelo módulo</param>
        /// <returns>Divisão</returns>
        public static Divisao GetDivisao(int codDivisao)
        {
            // A code outside 0 to 18 does not throw; it falls back to entry 9, which has increment
            // 1 and one decimal place.
            if (codDivisao < 0 || codDivisao >= divisoes.Length) {
                return divisoes[9];
            }
            // Example: code 10 gives increment 5 with 2 decimal places, so readings step by 0.05.
            return divisoes[codDivisao];
        }

        /// <summary>
        /// Converter uma divisão em um código de divisão que será passado pelo módulo  
        /// </summary>
        /// <param name="divisao"></param>
        /// <returns></returns>
        public static int GetCodDivisao(Divisao divisao)
        {
            // Linear search that returns the first matching index; whether an entry matches
            // depends on how Divisao defines Equals.
            for (int i = 0; i < divisoes.Length; i++) {
                if (divisoes[i].Equals(divisao)) {
                    return i;
                }
            }
            // When nothing matches, this throws instead of returning a default code, unlike
            // GetDivisao.
            throw new ArgumentOutOfRangeException("Código de unidade inválido");
        }
    }
}
