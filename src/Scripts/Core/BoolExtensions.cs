/// <summary>
/// Formats a bool as 1 or 0, as the achievement save string uses it, or as Yes or No.
/// </summary>
public static class BoolExtensions
{
	public static string ToBit(this bool value)
	{
		return value ? "1" : "0";
	}
	
	public static string ToYesNoString(this bool value)
	{
		return value ? "Yes" : "No";
	}
}
