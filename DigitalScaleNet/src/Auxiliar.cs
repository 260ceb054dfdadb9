using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DigitalScaleNet.Modelo;

namespace DigitalScaleNet.Auxiliar
{
    public static partial class Funcs
    {
        /// <summary>
        /// Tempo decorrido desde o início do sistema, em segundos
        /// </summary>
        public static double CTimer()
        {
            // Environment.TickCount is in milliseconds and wraps to negative after about 24.9 days
            // of uptime, so the seconds value wraps with it.
            return Environment.TickCount * Math.Pow(10, -3);
        }

        /// <summary>
        /// Cópia dos eventos, cada um clonado, para que a leitura seguinte não altere os enviados
        /// </summary>
        public static Evento[] CopiarEventos(Evento[] aEventos)
        {
            return aEventos.Select(e => (Evento)e?.Clone()).ToArray();
        }

        /// <summary>
        /// Divisão de verificação (e) em texto: incremento 20 com 1 casa decimal dá "2 kg";
        /// abaixo de 1 kg em gramas, como o peso mínimo
        /// </summary>
        public static string CalcularE(int aIntIncremento, int aIntCasasDecimais)
        {
            double lDblE = aIntIncremento * Math.Pow(10, -aIntCasasDecimais);
            if (lDblE >= 1)
                return lDblE.ToString() + " kg";
            return Math.Round(lDblE * 1000, 3).ToString() + " g";
        }

        /// <summary>
        /// Deixa passar só números e backspace (e uma vírgula, se aBlnPodeVirgula) na TextBox ou ComboBox
        /// </summary>
        public static bool Fu_TeclaNumerica(KeyPressEventArgs e, bool aBlnPodeVirgula, object aSender)
        {
            WTDigitar lDigitar = new WTDigitar();
            if (aSender is ComboBox lCombo)
                return lDigitar.TeclaNumerica(e, aBlnPodeVirgula, lCombo);
            return lDigitar.TeclaNumerica(e, aBlnPodeVirgula, (TextBox)aSender);
        }

        /// <summary>
        /// MD5 do arquivo em hexadecimal minúsculo; arquivo que não existe não tem MD5 (null)
        /// </summary>
        public static string CalculateMD5(string aStrArquivo)
        {
            if (!File.Exists(aStrArquivo))
                return null;
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(aStrArquivo))
            {
                return Hexa(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// MD5 do texto (UTF-8) em hexadecimal minúsculo
        /// </summary>
        public static string CalculateMD5DaString(string aStrTexto)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Hexa(md5.ComputeHash(Encoding.UTF8.GetBytes(aStrTexto)));
            }
        }

        private static string Hexa(byte[] aBytHash)
        {
            return BitConverter.ToString(aBytHash).Replace("-", "").ToLowerInvariant();
        }
    }
}
