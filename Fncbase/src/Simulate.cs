using System;
using System.Text;

/// <summary>
/// Simula funções VB.NET para facilitar portabilidade do código
/// </summary>
public static class Simulate
{
    /// <summary>
    /// Simula função IsNumeric() do VB.NET
    /// Verifica se um objeto é numérico
    /// </summary>
    /// <param name="expression">Objeto a ser validado</param>
    /// <returns>True se for numérico, False caso contrário</returns>
    public static bool IsNumeric(object expression)
    {
        // A null argument is false here, never an exception.
        if (expression == null)
            return false;

        // Tenta converter para double
        if (double.TryParse(expression.ToString(), out _))
            return true;

        // Tenta converter para bool
        if (bool.TryParse(expression.ToString(), out _))
            return true;

        return false;
    }

    /// <summary>
    /// Simula função StrReverse() do VB.NET
    /// Reverte uma string caractere por caractere
    /// </summary>
    /// <param name="expression">String a ser invertida</param>
    /// <returns>String invertida</returns>
    public static string StrReverse(string expression)
    {
        if (string.IsNullOrEmpty(expression))
            return string.Empty;

        StringBuilder reversedString = new StringBuilder(expression.Length);

        // Reverses UTF-16 code units, so a surrogate pair comes out in swapped order.
        for (int i = expression.Length - 1; i >= 0; i--)
        {
            reversedString.Append(expression[i]);
        }

        return reversedString.ToString();
    }
}
