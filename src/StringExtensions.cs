using System.Globalization;

public static class StringExtensions {

	/// <summary>
	/// Groups the digits in threes with commas: 1234567 gives "1,234,567".
	/// </summary>
	public static string ThousandSeperate(this int value) {
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}
}
