using System;
using Microsoft.VisualBasic;

namespace DigitalScaleNet
{
	internal static class mdlCVTHex
    {
        /// <summary>
        /// converte a string repassada em double
        /// </summary>
        /// <param name="aStrNum">string em hexa a ser convertida em double</param>
        /// <returns>double convertido</returns>
        public static double StrToDouble(string aStrNum)
        {
            // Each character becomes one byte, keeping only the low 8 bits of its code.
            byte[] HEX = new byte[aStrNum.Length + 1];
            int I = 0;

            for (I = 0; I < aStrNum.Length; I++)
            {
                HEX[I] = (byte)aStrNum[I];
            }

            // Reads 8 bytes, so input shorter than 7 characters throws; a 7-character string gets
            // a zero eighth byte, and characters past the 8th are ignored.
            return BitConverter.ToDouble(HEX, 0);
        }
        
        /// <summary>
        /// converte a string hexa em inteiro
        /// </summary>
        /// <param name="aStrNum">string hexa a ser convertida</param>
        /// <returns>inteiro convertido a partir da string</returns>
        public static int StrToInt(string aStrNum)
        {
            byte[] HEX = new byte[aStrNum.Length];
            int I = 0;

            // Fewer than 4 characters gives 0; characters past the 4th are ignored.
            if (aStrNum.Length < 4)
                return 0;

            for (I = 0; I < aStrNum.Length; I++)
            {
                HEX[I] = (byte)aStrNum[I];
            }

            return BitConverter.ToInt32(HEX, 0);
        }

        /// <summary>
        /// Converter double para string hexa
        /// </summary>
        /// <param name="aDBlNum">valor em double para converter</param>
        /// <returns>Valor string formatado procurado</returns>
        public static string DoubleToStr(double aDBlNum)
        {
            int L;
            int X;
            string HEX = "";
            byte[] Str;

            // The byte order is the machine's; DoubleToStr yields 8 characters, the inverse of
            // StrToDouble.
            Str = BitConverter.GetBytes(aDBlNum);
            for (L = 0; L < Str.Length; L++)
            {
                X = Str[L];
                HEX = HEX + (char)X;
            }
            
            return HEX;
           
        }

        /// <summary>
        /// Converter inteiro para string hexa
        /// </summary>
        /// <param name="aLngNum">Valor inteiro</param>
        /// <returns>Valor em hexa convertido com o valor inteiro repassado</returns>
        public static string IntToStr(int aLngNum)
        {
          int L;
          int X;
          string HEX = "";
          byte[] Str;


            // This yields 4 characters with codes 0 to 255, read back by StrToInt.
            Str = BitConverter.GetBytes(aLngNum);
            for (L = 0; L < Str.Length; L++)
            {
                X = Str[L];
                HEX = HEX + (char)X;
            }

            return HEX;

        } 	
	}
}
