/*
 * Steps through positions numbered as hundreds plus a two-digit slot. Slots 0 and 20 are skipped,
 * and anything past slot 32 wraps to the next hundred. Both public methods write lIntPosAtual and
 * lIntDezena, which constaNumero and the private EvitarPosicao read.
 */
using System;

namespace DigitalScaleNet.SealingBox
{
    public class SealingBoxMap
    {
        int lIntPosAtual;
        int lIntDezena;
        private const int LINHA_MAX = 32;

        /// <summary>
        /// These are slot values, compared against the last two digits held in lIntDezena.
        /// </summary>
        int[] lIntEvitarPosicao = { 0, 20 }; //NUMEROS DE DEZENAS PARA PULAR

        public bool EvitarPosicao(int aIntPosAtual)
        {
            lIntPosAtual = aIntPosAtual;
            lIntDezena = Dezena(aIntPosAtual);
            return Array.Exists(lIntEvitarPosicao, constaNumero);
        }

        private bool EvitarPosicao()
        {
            return Array.Exists(lIntEvitarPosicao, constaNumero);
        }

        /// <summary>
        /// Returns the last two decimal digits: for example 1532 gives 32 and 7 gives 7.
        /// </summary>
        private int Dezena(int aIntNumero)
        {
            string lStrValor = aIntNumero.ToString();
            int lIntValor = 0;
            if (lStrValor.Length >= 3)
            {
                lIntValor = Convert.ToInt32(lStrValor.Substring(lStrValor.Length - 2, 2));
            }
            else
            {
                lIntValor = Convert.ToInt32(lStrValor);
            }
            return lIntValor;
        }

        private bool constaNumero(int aIntPosicao)
        {
            if (lIntDezena == aIntPosicao)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Trace: starting at 132, the next position is 133. Its slot 33 is above 32, so 133 − 33 +
        /// 100 = 200. Slot 0 is avoided, so the loop moves on and returns 201.
        /// </summary>
        public int ProximaPosicaoValida(int aIntPosAtual, int aIntZero)
        {
            lIntPosAtual = aIntPosAtual;
            do
            {
                lIntPosAtual++;
                lIntDezena = Dezena(lIntPosAtual);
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
