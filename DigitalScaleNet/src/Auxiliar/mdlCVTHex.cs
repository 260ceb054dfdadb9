using System;
using System.Globalization;

namespace DigitalScaleNet.Auxiliar
{
    static class mdlCVTHex
    {
        /// <summary>
        /// Converte a string recebida em formatado como xx.xxx para double
        /// Usado principalmente por converter capacidades
        /// </summary>
        /// <param name="aStrNum"></param>
        /// <returns></returns>
        public static double StrToDouble(string aStrNum)
        {          
                // Invariant culture reads '.' as the decimal point on any system locale. Commas
                // count as group separators, so "1,5" parses as 15. Null returns 0.
                return Convert.ToDouble(aStrNum, CultureInfo.InvariantCulture);           
        }

        /// <summary>
        /// Converte a string recebida para inteiro
        /// Usado principalmente por converter capacidades
        /// </summary>
        /// <param name="aStrNum"></param>
        /// <returns></returns>
        public static int StrToInt(string aStrNum)
        {
            // Null returns 0. Text with a decimal point throws FormatException.
            return Convert.ToInt32(aStrNum, CultureInfo.InvariantCulture); 
        }

        /// <summary>
        /// Converte o texto recebido em string hexadecimal para o valor em double
        /// Ja que é hexadecimal, cada caracter é usado pra montar o número byte a byte
        /// </summary>
        /// <param name="aStrNum"></param>
        /// <returns></returns>
        public static double StrToDoubleHex(string aStrNum, bool isHex = true)
        {
            //Caso não seja hexadecimal, então converte para double convencional
            if (!isHex)
                return Convert.ToDouble(aStrNum, CultureInfo.InvariantCulture);

            // BitConverter needs 8 bytes from index 0. The extra slot lets 7 characters work with
            // a zero last byte, while fewer than 7 throws ArgumentException. Bytes past the eighth
            // are ignored.
            byte[] byteArray = new byte[aStrNum.Length + 1];
            double lDblreturn;

            //Converte o array de string hex em array de bytes
            for(int i = 0; i < aStrNum.Length; i++)
            {
                // The cast keeps only the low 8 bits of each character.
                byteArray[i] = (byte)aStrNum[i];
            }

            //Converte o array de bytes em double
            lDblreturn = BitConverter.ToDouble(byteArray, 0);

            return lDblreturn;
        }

        /// <summary>
        /// Converte o texto recebido em string hexadecimal para inteiro
        /// Ja que é hexadecimal, então cada caracter é usado pra montar o número byte a byte
        /// Usado principalmente por converter capacidades
        /// </summary>
        /// <param name="aStrNum"></param>
        /// <returns></returns>
        public static int StrToIntHex(string aStrNum, bool isHex = true)
        {
            //Caso não seja hexadecimal, então converte para inteiro convencional
            if (!isHex)
                return Convert.ToInt32(aStrNum, CultureInfo.InvariantCulture);

            byte[] byteArray = new byte[aStrNum.Length];
            int lIntret;

            //O inteiro precisa de no minimo 4 bytes para sua conversão, caso receba um numero menor retorna 0
            if (aStrNum.Length < 4)
                return 0;

            //Converte o array de string hex em array de bytes
            for (int i = 0; i < aStrNum.Length; i++)
            {
                byteArray[i] = (byte)aStrNum[i];
            }

            //Converte o array de bytes em inteiro
            lIntret = BitConverter.ToInt32(byteArray, 0);

            return lIntret;
        }

        /// <summary>
        /// Converte um valor double para string, usado principalmente para enviar dados a balança
        /// que requer o separador decimal como "."
        /// </summary>
        /// <param name="aDBlNum"></param>
        /// <returns></returns>
        public static string DoubleToStr(double aDBlNum)
        {
            // Writes '.' and no group separators whatever the locale. For example, 1234.5 becomes
            // "1234.5".
            return aDBlNum.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converte um valor inteiro para string, usado principalmente para enviar dados a balança
        /// que requer o separador decimal como "."
        /// </summary>
        /// <param name="aLngNum"></param>
        /// <returns></returns>
        public static string IntToStr(int aLngNum)
        {
            // Keeps the output free of locale-specific signs or digits.
            return aLngNum.ToString(CultureInfo.InvariantCulture);
        }
    }
}
