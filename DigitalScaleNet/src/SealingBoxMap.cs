using System;
namespace DigitalScaleNet
{
    /// <summary>
    /// gerencia o mapa da sealing box
    /// </summary>
    public class SealingBoxMap
    {
        /// <summary>
        /// Positions whose last two digits are 0 or 20 are skipped.
        /// </summary>
        int[] lIntEvitarPosicao = new int[] { 0, 20 };
        int lIntPosAtual = 0;
        int lIntDezena = 0;
        const int LINHA_MAX = 32;

        /// <summary>
        /// verifica se a posição aIntPosAtual deve ser evitada
        /// </summary>
        public bool EvitarPosicao(int aIntPosAtual)
        {
            // This sets the shared fields that constaNumero reads, so it is not a pure query.
            lIntPosAtual = aIntPosAtual;
            lIntDezena = Dezena(aIntPosAtual);

            // Array.Exists passes only the element to the predicate, so the value to compare
            // travels through lIntDezena.
            return Array.Exists(lIntEvitarPosicao, constaNumero);
        }
        /// <summary>
        /// verifica se a posição lIntPosAtual deve ser evitada
        /// </summary>
        private bool EvitarPosicao()
        {
            return Array.Exists(lIntEvitarPosicao, constaNumero);
        }

        /// <summary>
        /// Retorna a dezena do número, numero deve ser maior ou igual a 100
        /// </summary>
        private int Dezena(int aIntNumero)
        {
            // Takes the last two decimal digits, e.g. 1234 gives 34 and 7 gives 7.
            string StrNumbero = aIntNumero.ToString();
            int dezena = 0;

            if (StrNumbero.Length >= 3)
            {
                dezena = Convert.ToInt32(StrNumbero.Substring(StrNumbero.Length - 2, 2));
            }
            else
            {
                dezena = Convert.ToInt32(StrNumbero);
            }

            return dezena;

        }

        /// <summary>
        /// verifica se o valor "aIntPosicao" é a dezena atual
        /// </summary>
        private bool constaNumero(int aIntPosicao)
        {
            // lIntDezena must be set before Array.Exists calls this.
            if (lIntDezena == aIntPosicao)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Devolve a próxima posição válida utilizando a posição atual "lIntPosAtual"
        /// </summary>
        /// <returns>próxima posição válida</returns>
        public int ProximaPosicaoValida (int aIntPosAtual, int aIntZero)
        {
            // aIntZero is not read; e.g. 119 leads to 120, which is skipped, so the result is 121.
            lIntPosAtual = aIntPosAtual;
            do
            {
                lIntPosAtual = lIntPosAtual + 1;
                lIntDezena = Dezena(lIntPosAtual);

                // Past column 32 it moves to the start of the next hundred: 133 becomes 133 - 33 +
                // 100 = 200, which is skipped, so the result is 201.
                if (lIntDezena > LINHA_MAX) 
                {
                    lIntPosAtual = lIntPosAtual - lIntDezena + 100;
                    lIntDezena = Dezena(lIntPosAtual);
                }
            }
            while (EvitarPosicao());

            return lIntPosAtual;
        }
         
    }
}
