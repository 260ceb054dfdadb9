/*
 * Numeric helpers for forms: rounding a value to a multiple of a step, and filtering key presses
 * so a TextBox or ComboBox accepts digits, backspace and, optionally, one decimal comma.
 */
using System;
using System.Windows.Forms;

namespace DigitalScaleNet.Auxiliar
{
    public class WTDigitar
    {
        //Função para calcular Erro de arredondamento
        public double fncMod(double dividend, double divisor)
        {
            // Remainder with the sign of the dividend: fncMod(-7.5, 2) is -(7.5 - 2*3) = -1.5. A
            // zero divisor gives NaN.
            return (Math.Abs(dividend) - Math.Abs(divisor) *
            Math.Floor(Math.Abs(dividend) / Math.Abs(divisor))) *
            Math.Sign(dividend);
        }

        /// <summary>
        /// Rounds to the nearest multiple of aDblRounder. For 7.3 with 0.5, the remainder 0.3 drops
        /// the value to 7.0, and since 0.3 &gt; 0.25 it steps up to 7.5. An exact half stays at the
        /// lower magnitude because the test is strictly greater.
        /// </summary>
        public double fncRoundFx(double aDblNumero, double aDblRounder)
        {           
            double resto = fncMod(aDblNumero, aDblRounder);
            aDblNumero -= resto;
            if (Math.Abs(resto) > aDblRounder / 2.0d)
            {
                if (resto < 0d)
                    aDblNumero -= aDblRounder;
                else
                    aDblNumero += aDblRounder;
            }
            return aDblNumero;

        }

        public bool TeclaNumerica(KeyPressEventArgs e, bool aBlnPodeVirgula, TextBox aTextBox)
        {
            bool lBlnNumericOrKeyBack;

            lBlnNumericOrKeyBack = Simulate.IsNumeric(e.KeyChar);
            lBlnNumericOrKeyBack = lBlnNumericOrKeyBack || e.KeyChar == 8; //Key Back

            // A '.' is rewritten to ','. A comma is accepted only when the text has none yet,
            // which overrides the digit test for that key.
            if (aBlnPodeVirgula)
            {
                if (e.KeyChar == '.')
                {
                    e.KeyChar = ',';
                }

                if (e.KeyChar == ',')
                {
                    lBlnNumericOrKeyBack = !aTextBox.Text.Contains(",");
                }
            }

            e.Handled = !lBlnNumericOrKeyBack;
            return lBlnNumericOrKeyBack;
        }

        public bool TeclaNumerica(KeyPressEventArgs e, bool aBlnPodeVirgula, ComboBox aComboBox)
        {
            bool lBlnNumericOrKeyBack;

            lBlnNumericOrKeyBack = Simulate.IsNumeric(e.KeyChar);
            lBlnNumericOrKeyBack = lBlnNumericOrKeyBack || e.KeyChar == 8; //Key Back
           
            // Same filter as the TextBox overload, but it checks the ComboBox text for an existing
            // comma.
            if (aBlnPodeVirgula)
            {
                if (e.KeyChar == '.')
                {
                    e.KeyChar = ',';
                }
                
                if (e.KeyChar == ',')
                {
                    lBlnNumericOrKeyBack = !aComboBox.Text.Contains(",");
                }
            }

            e.Handled = !lBlnNumericOrKeyBack;
            return lBlnNumericOrKeyBack;
        }
    }
}
