/*
 * Builds a one-byte checksum over parameter text; the running sum ShCs carries over between calls
 * until Clear resets it.
 */
using Microsoft.VisualBasic;

namespace DigitalScaleNet
{
    public class ChecksumDosParametros
    {
        private byte ShCs;
        private clsDigitalScale lDados;
        public ChecksumDosParametros(clsDigitalScale aDados)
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

     
        private char ComplementoDe1(string buff)
        {
            int I = 0;
            byte Ch = 0;
            

            for (I = 0; I < buff.Length; I++)
            {
                Ch = (byte)buff[I];
                // The sum wraps modulo 256, and the result is its bitwise complement; for example,
                // "A" from a cleared sum gives 65, whose complement is 190, returned as a
                // character.
                ShCs = (byte)(ShCs + Ch);
            }
            return Strings.Chr((int)((byte)~ShCs));

        }
    }
}
