/*
 * Static helpers: a numeric test, string reversal, combo-box selection that falls back to the
 * first item, an IP address test, and a spaced hex dump of bytes or characters.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows.Forms;

namespace Fncbase
{
    public class Funcoes
    {
        /// <summary>
        /// Also accepts "True" or "False", so a bool argument counts as numeric. double.TryParse
        /// uses the current culture.
        /// </summary>
        public static bool IsNumeric(object expression)
        {
            if (expression == null)
                return false;

            string texto = expression.ToString();

            double numero;
            if (double.TryParse(texto, out numero))
                return true;

            bool logico;
            if (bool.TryParse(texto, out logico))
                return true;

            return false;
        }

        public static string StrReverse(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return string.Empty;

            StringBuilder invertido = new StringBuilder(expression.Length);

            // Reverses UTF-16 code units, so "abc" becomes "cba" but a surrogate pair gets split.
            for (int pos = expression.Length - 1; pos >= 0; pos--)
                invertido.Append(expression[pos]);

            return invertido.ToString();
        }

        public static void ColocarValorNoCombo(ComboBox combo, string valor)
        {
            try
            {
                combo.Text = valor;
            }
            catch (Exception ex )
            {
                combo.SelectedIndex = 0;
            }
            // Covers text that matched no item: if items exist, the first one is selected.
            if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        public static void ColocarValorNoCombo(ComboBox combo, int valor)
        {
            try
            {
                // An index past the end throws and lands in the catch. An index of -1 clears the
                // selection, and the check below then selects item 0.
                combo.SelectedIndex = valor;
            }
            catch (Exception ex)
            {
                if (combo.Items.Count > 0)
                    combo.SelectedIndex = 0;
            }

            if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        public static bool IsIp(string ip)
        {
            try
            {
                // Accepts IPv4 and IPv6 text. A null argument throws and gives false.
                IPAddress.Parse(ip);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static string exibirBytes(byte[] dado)
        {
            string retorno = "";


            foreach (byte b in dado)
            {
                // Example: {10, 255} gives " 0A FF", with a leading space.
                retorno = retorno + " " + ((int)b).ToString("X2");
            }

            return retorno;
        }

        public static string exibirBytes(string dado)
        {
            string retorno = "";

            foreach (char c in dado)
            {
                // Characters above 0xFF print more than two digits, e.g. 0x100 gives " 100".
                retorno = retorno + " " + ((int)c).ToString("X2");
            }

            return retorno;
        }
    }
}
