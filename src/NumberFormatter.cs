/// <summary>
/// Short forms of large counts for the HUD: 12500 is "12.5" with the unit "K".
/// </summary>
public static class NumberFormatter
{
    static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Returns the short number and writes its unit to unit; with appendUnit the unit is also
    /// appended to the result.
    /// </summary>
    public static string GetHumanReadableNumber(long number, bool appendUnit, ref string unit)
    {
        double value = number;
        int index = 0;
        while (System.Math.Abs(value) >= 1000 && index < units.Length - 1)
        {
            value /= 1000;
            index++;
        }
        unit = units[index];
        string text = index == 0 ? number.ToString() : (System.Math.Floor(value * 10) / 10).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
        return appendUnit ? text + unit : text;
    }

    public static string getHumanReadableInt(long number)
    {
        string unit = string.Empty;
        return GetHumanReadableNumber(number, true, ref unit);
    }
}
