/*
 * Reads the version number from a "V"-prefixed reply, and holds a per-scale byte accumulator for
 * parameter checksums that Clear resets.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;


namespace DigitalScaleNet.SealingBox
{
    internal class AnalisaVersao
    {
        public int Versao { get; set; }
        public bool VersaoValida { get; set; }

        public AnalisaVersao(string dadosDeVersao)
        {
            // A bare "V" or any text not starting with "V" is rejected, and Versao keeps its
            // default of 0.
            if (!dadosDeVersao.StartsWith("V") || dadosDeVersao.Length < 2)
            {
                VersaoValida = false;
                return;
            }
            String sVersao = "";
            
            // Collects the characters after "V" up to the first pipe, so "V12|abc" gives "12" and
            // Versao 12.
            for (int i = 1; i < dadosDeVersao.Length;i++)
            {
                if(dadosDeVersao[i] == '|')
                {
                    break;
                }
                sVersao = sVersao + dadosDeVersao[i];
            }

            if (Simulate.IsNumeric(sVersao))
            {
                VersaoValida = true;
                Versao = System.Convert.ToInt32(sVersao);
                return;
            }

            // Text such as "V1a" ends here as invalid, with Versao reset to 0.
            VersaoValida = false;
            Versao = 0;
            return;
        }
    }

    internal class ChecksumDosParametros
    {
        private DigitalScale lDados;
        private byte ShCs = 0;

        public ChecksumDosParametros(DigitalScale aDados)
        {
            lDados = aDados;
        }

        public void Clear()
        {
            ShCs = 0;
        }

        public string pegaCheckSumAcumulado(string buffer)
        {
            return "CS";
        }
    }
}
