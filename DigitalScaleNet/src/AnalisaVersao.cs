/*
 * Reads a version number from text shaped like "V12|...": the characters after the leading V, up
 * to the first '|' or the end, must pass Simulate.IsNumeric. That text gives versao 12 and
 * versaoValida true; any other input leaves versao 0 and versaoValida false.
 */
using System;

namespace DigitalScaleNet
{
    public class AnalisaVersao
    {
        private int versao;
        private bool versaoValida;

        public AnalisaVersao(string dadosDeVersao)
        {
            if (!dadosDeVersao.StartsWith("V") || dadosDeVersao.Length < 2)
            {
                versaoValida = false;
                return;
            }
            string num = "";
            for (int i = 1; i < dadosDeVersao.Length; i++)
            {
                if (dadosDeVersao[i] == '|')
                {
                    break;
                }
                num += dadosDeVersao[i];
            }
            
            // For "V|x", num is empty, and IsNumeric rejects an empty string.
            if(!Simulate.IsNumeric(num))
            {
                versaoValida = false;
                versao = 0;
                return;
            }

            versaoValida = true;
            versao = Convert.ToInt32(num);
        }

        public int getVersao()
        {
            return versao;
        }

        public bool isVersaoValida()
        {
            return versaoValida;
        }
    }
}
