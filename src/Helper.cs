using System;
using System.Globalization;

/// <summary>
/// Big numbers are a mantissa and a unit: the value is mantissa * 1000^unit, the mantissa kept
/// below 1000 (and at least 1 while the unit is above 0). Times are stored as
/// "yyyy-MM-dd HH:mm:ss" strings, which DateTime.Parse reads back.
/// </summary>
public static class Helper
{
    private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

    public static void FixUnit(ref double value, ref int unit)
    {
        while (Math.Abs(value) >= 1000d)
        {
            value /= 1000d;
            unit++;
        }
        while (unit > 0 && Math.Abs(value) < 1d)
        {
            value *= 1000d;
            unit--;
        }
    }

    public static void FixUnit(ref float value, ref int unit)
    {
        double temp = value;
        FixUnit(ref temp, ref unit);
        value = (float)temp;
    }

    /// <summary>
    /// A price read from data as a float, brought to the same form as FixUnit.
    /// </summary>
    public static void FixNumber(ref float value, ref int unit)
    {
        FixUnit(ref value, ref unit);
    }

    private static double ToUnit(double value, int fromUnit, int toUnit)
    {
        return value * Math.Pow(1000d, fromUnit - toUnit);
    }

    public static void AddValue(ref double value, ref int unit, double addValue, int addUnit)
    {
        int max = Math.Max(unit, addUnit);
        value = ToUnit(value, unit, max) + ToUnit(addValue, addUnit, max);
        unit = max;
        FixUnit(ref value, ref unit);
    }

    /// <summary>
    /// result = value - minusValue, fixed to a unit.
    /// </summary>
    public static void MinusValue(double value, int unit, double minusValue, int minusUnit, out double result, out int resultUnit)
    {
        int max = Math.Max(unit, minusUnit);
        result = ToUnit(value, unit, max) - ToUnit(minusValue, minusUnit, max);
        resultUnit = max;
        FixUnit(ref result, ref resultUnit);
    }

    /// <summary>
    /// Is the first value (1st, 2nd) below the second (3rd, 4th)?
    /// </summary>
    public static bool IsSmaller(double value, int unit, double otherValue, int otherUnit)
    {
        int max = Math.Max(unit, otherUnit);
        return ToUnit(value, unit, max) < ToUnit(otherValue, otherUnit, max);
    }

    /// <summary>
    /// Is the price (3rd, 4th) at most the amount (1st, 2nd)?
    /// </summary>
    public static bool IsEqualOrSmaller(double amount, int amountUnit, double price, int priceUnit)
    {
        return !IsSmaller(amount, amountUnit, price, priceUnit);
    }

    public static DateTime GetUtcTime()
    {
        return DateTime.UtcNow;
    }

    public static string GetUtcTimeString()
    {
        return GetUtcTime().ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    public static DateTime GetDefaultUTCTime()
    {
        return new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    public static string GetDefaultUTCTimeString()
    {
        return GetDefaultUTCTime().ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    public static string GetNowToString()
    {
        return GetTime().ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    public static DateTime GetTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// A duration as "h:mm:ss", hours counted past 24.
    /// </summary>
    public static string GetTime(float seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(seconds);
        return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>
    /// A countdown as "mm:ss", or "h:mm:ss" from an hour up.
    /// </summary>
    public static string ConvertToTime(int seconds)
    {
        if (seconds >= 3600)
        {
            return GetTime(seconds);
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
