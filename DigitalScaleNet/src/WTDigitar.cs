/*
 * Helpers for numeric input in a Windows Forms UI. fncRoundFx uses fncMod to round a value to a
 * multiple of a step. The TeclaNumerica overloads filter KeyPress events so that only digits,
 * backspace and at most one comma reach a TextBox or ComboBox.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
namespace DigitalScaleNet
{
    public class WTDigitar
    {
        /// <summary>
        /// The magnitude comes from the absolute values, and the sign is the dividend's. For
        /// example, (-7, 3) gives 7 - 3*2 = 1, then times -1 = -1. A divisor of 0 yields NaN,
        /// because 0 * Infinity is NaN.
        /// </summary>
        public double fncMod(double dividend, double divisor)
        {
            return (Math.Abs(dividend) - Math.Abs(divisor) * Math.Floor(Math.Abs(dividend) / Math.Abs(divisor))) * Math.Sign(dividend);
        }
        /// <summary>
        /// Rounds to the nearest multiple of aDblRounder. For example, 7.3 with 0.5 gives mod 0.3
        /// and base 7.0, and 0.3 &gt; 0.25 so the result is 7.5. For -7.3 the result is -7.5. An
        /// exact half such as 7.25 stays at 7.0, because the test is strictly greater.
        /// </summary>
        public double fncRoundFx(double aDblNumero, double aDblRounder)
        {
            double lDblMod = 0.0D;
            lDblMod = fncMod(aDblNumero, aDblRounder);
            aDblNumero = aDblNumero - lDblMod;
            if (System.Math.Abs(lDblMod) > aDblRounder / 2.0)
            {
                if (lDblMod < 0.0D)
                {
                    aDblNumero = aDblNumero - aDblRounder;
                }
                else
                {
                    aDblNumero = aDblNumero + aDblRounder;
                }
            }
            return aDblNumero;
        }

        public bool TeclaNumerica(System.Windows.Forms.KeyPressEventArgs e, bool aBlnPodeVirgula, System.Windows.Forms.TextBox aTextBox)
        {
            bool lBlnTeclaOK = false;
            lBlnTeclaOK = Information.IsNumeric(e.KeyChar);
            // 8 is the backspace character, accepted so the user can still delete.
            lBlnTeclaOK = lBlnTeclaOK || e.KeyChar == 8;
            if (aBlnPodeVirgula)
            {
                // A '.' (46) is turned into ',' (44) before the comma check below, so both keys
                // follow the single-comma rule.
                if (e.KeyChar==46)
                {
                    e.KeyChar = Convert.ToChar(",");
                }
                if (e.KeyChar==44)
                {
                    // This replaces the earlier result, so a comma is accepted only while the text
                    // has none yet.
                    lBlnTeclaOK = !aTextBox.Text.Contains(",");
                }
            }
            // Setting Handled to true stops a rejected key from reaching the control.
            e.Handled = !lBlnTeclaOK;            
            return lBlnTeclaOK;
        }
        public bool TeclaNumerica(System.Windows.Forms.KeyPressEventArgs e, bool aBlnPodeVirgula, System.Windows.Forms.ComboBox aComboBox)
        {
            bool lBlnTeclaOK = false;
            lBlnTeclaOK = Information.IsNumeric(e.KeyChar);
            lBlnTeclaOK = lBlnTeclaOK || e.KeyChar == 8;
            if (aBlnPodeVirgula)
            {
                if (e.KeyChar == 46)
                {
                    e.KeyChar = Convert.ToChar(",");
                }
                if (e.KeyChar == 44)
                {
                    lBlnTeclaOK = !aComboBox.Text.Contains(",");
                }
            }
            e.Handled = !lBlnTeclaOK;
            return lBlnTeclaOK;
        }
    }
}
