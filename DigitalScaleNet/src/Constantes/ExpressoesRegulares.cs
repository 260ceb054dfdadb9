/*
 * Collects regex patterns as string constants. Each is anchored with ^ and $, so the whole input
 * must match.
 */
namespace DigitalScaleNet.Constantes
{
    class ExpressoesRegulares
    {
        public const string zeroTres = @"^[0-3]$";
        public const string zeroQuatro = @"^[0-4]$";
        public const string baurate = @"^(1200|2400|4800|9600|19200|38400|57600|115200),(0|1|2)$";
        public const string dataSizeStopBits = @"^[8-9],[1-2]$";
        public const string quatroBytes = @"^[\s\S]{4}$";
        public const string doisBytes = @"^[\s\S]{2}$";
        public const string aut = zeroTres;
        public const string enc = zeroQuatro;
        /// <summary>
        /// Needs a fixed prefix, then printable text, then seven letters or digits, then P and a
        /// number of 21 or more. For example, P21 and P100 match, but P20 and P021 do not.
        /// </summary>
        public const string idn = @"^CYBERIA,[ -~]+,[A-Za-z0-9]{7},P(2[1-9]|[3-9][0-9]|[1-9][0-9]{2,})$";
        public ExpressoesRegulares() { }
    }
}
