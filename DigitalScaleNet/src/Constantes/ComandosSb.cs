/*
 * Keeps one shared CmdInfo for each three-letter command, built from the command name. Some also
 * get a regex from ExpressoesRegulares that text for that command can be matched against. The
 * fixed-length byte fields also get a Tamanho.
 */
using DigitalScaleNet.Modelo;
using System.Text.RegularExpressions;

namespace DigitalScaleNet.Constantes
{
    class ComandosSb
    {

        public ComandosSb() { }
        public static readonly CmdInfo IDN = new CmdInfo("IDN") { regExp = new Regex(ExpressoesRegulares.idn) };
        public static readonly CmdInfo BDR = new CmdInfo("BDR") { regExp = new Regex(ExpressoesRegulares.baurate) };
        public static readonly CmdInfo BIT = new CmdInfo("BIT") { regExp = new Regex(ExpressoesRegulares.dataSizeStopBits) };
        /// <summary>
        /// Tamanho must agree with the length fixed in the pattern: four characters here, two for
        /// PRT. Change both together.
        /// </summary>
        public static readonly CmdInfo SIP = new CmdInfo("SIP") { regExp = new Regex(ExpressoesRegulares.quatroBytes, RegexOptions.Singleline), Tamanho = 4 };
        public static readonly CmdInfo PRT = new CmdInfo("PRT") { regExp = new Regex(ExpressoesRegulares.doisBytes, RegexOptions.Singleline), Tamanho = 2 };
        public static readonly CmdInfo MSK = new CmdInfo("MSK") { regExp = new Regex(ExpressoesRegulares.quatroBytes, RegexOptions.Singleline), Tamanho = 4 };
        public static readonly CmdInfo GTW = new CmdInfo("GTW") { regExp = new Regex(ExpressoesRegulares.quatroBytes, RegexOptions.Singleline), Tamanho = 4 };
        /// <summary>
        /// These five commands set neither regExp nor Tamanho.
        /// </summary>
        public static readonly CmdInfo SID = new CmdInfo("SID");
        public static readonly CmdInfo PWW = new CmdInfo("PWW");
        public static readonly CmdInfo AUT = new CmdInfo("AUT");
        public static readonly CmdInfo ENC = new CmdInfo("ENC");
        public static readonly CmdInfo JMP = new CmdInfo("JMP");
    }
}
