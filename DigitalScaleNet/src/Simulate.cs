using System.Text;
/// <summary>
/// Simula funções do VB6
/// </summary>
public static class Simulate
{
    /// <summary>
    /// Simula o uso da função IsNumeric do VB6
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static bool IsNumeric(object expression)
    {
        // A null input counts as not numeric, so callers need not check for null first.
        if (expression == null)
        {
            return false;
        }
        double number;
        // double.TryParse uses the current culture, so whether "1,5" or "1.5" parses depends on
        // the machine's regional settings.
        if (double.TryParse(expression.ToString(), out number))
        {
            return true;
        }
        else
        {
            //compatibilidade de -1 com -1,00
            bool result;
            // "True" and "False" also count as numeric, so any caller that converts the text to a
            // number afterwards must be able to handle them.
            if (bool.TryParse(expression.ToString(), out result))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Simula o uso da função StrReverse do VB6
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static string StrReverse(string expression)
    {
        // Null and empty both return an empty string, never null.
        if (string.IsNullOrEmpty(expression))
        {
            return string.Empty;
        }
        StringBuilder builder = new StringBuilder(expression.Length);
        // The string is reversed one UTF-16 char at a time, so a surrogate pair comes out with its
        // halves swapped.
        for (int index = expression.Length - 1; index >= 0; index--)
        {
            builder.Append(expression[index]);
        }
        return builder.ToString();
    }
}
