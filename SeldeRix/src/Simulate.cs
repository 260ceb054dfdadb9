/// <summary>
/// Static helpers that test whether a value's text parses as a number or a boolean, and that
/// reverse a string.
/// </summary>
public static class Simulate
{
	public static bool IsNumeric(object expression)
	{
		if (expression == null)
		{
			return false;
		}
		if (double.TryParse(expression.ToString(), out double num))
		{
			return true;
		}
		// Boolean text such as "True" also counts as numeric here.
		if (bool.TryParse(expression.ToString(), out bool flag))
		{
			return true;
		}
		return false;
	}

	public static string StrReverse(string expression)
	{
		// Null and empty input both give an empty string.
		if (string.IsNullOrEmpty(expression))
		{
			return string.Empty;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(expression.Length);
		for (int num = expression.Length - 1; num >= 0; num--)
		{
			stringBuilder.Append(expression[num]);
		}
		return stringBuilder.ToString();
	}
}
