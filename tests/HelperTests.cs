/*
 * Checks the Helper routines for a number kept as a mantissa plus a unit index, where each unit is
 * a thousand times the one below, along with its time strings and duration formats. The tests call
 * the static methods directly with ref and out arguments and set up no game. Adding carries into a
 * higher unit, subtracting borrows from one, comparisons work across units, and FixUnit
 * renormalizes the mantissa.
 */
using System;
using Xunit;

public class HelperTests
{
    [Fact]
    public void AddValueCarriesIntoTheNextUnit()
    {
        double value = 999.5; int unit = 0;
        // 999.5 + 0.5 reaches 1000 in unit 0, which carries to 1 in unit 1.
        Helper.AddValue(ref value, ref unit, 0.5, 0);
        Assert.Equal(1d, value, 9); Assert.Equal(1, unit);

        value = 600; unit = 1;
        // 600 + 500 in unit 1 makes 1100, which carries to 1.1 in unit 2.
        Helper.AddValue(ref value, ref unit, 500, 1);
        Assert.Equal(1.1, value, 9); Assert.Equal(2, unit);

        value = 1; unit = 2;
        // The added 500 in unit 1 is 0.5 in unit 2, so the sum stays in the larger of the two
        // units.
        Helper.AddValue(ref value, ref unit, 500, 1);
        Assert.Equal(1.5, value, 9); Assert.Equal(2, unit);
    }

    [Fact]
    public void MinusValueBorrowsAcrossUnits()
    {
        // The first pair is reduced by the second: 1 in unit 1 is 1000, and 1000 - 1 leaves 999 in
        // unit 0.
        Helper.MinusValue(1, 1, 1, 0, out double result, out int unit);
        Assert.Equal(999d, result, 9); Assert.Equal(0, unit);

        // 1.5 in unit 2 is 1500 in unit 1, and 1500 - 600 leaves 900 in unit 1.
        Helper.MinusValue(1.5, 2, 600, 1, out result, out unit);
        Assert.Equal(900d, result, 9); Assert.Equal(1, unit);

        // Equal operands give zero, and the unit drops back to 0.
        Helper.MinusValue(5, 1, 5, 1, out result, out unit);
        Assert.Equal(0d, result); Assert.Equal(0, unit);
    }

    [Fact]
    public void ComparisonsWorkAcrossUnitsAndOnEqualValues()
    {
        Assert.True(Helper.IsSmaller(999, 0, 1, 1));
        Assert.False(Helper.IsSmaller(1, 1, 999, 0));
        // Equal amounts (1 in unit 1 and 1000 in unit 0) are not smaller.
        Assert.False(Helper.IsSmaller(1, 1, 1000, 0));
        // Coins (first) cover the price (second) when equal or above.
        Assert.True(Helper.IsEqualOrSmaller(1, 1, 1000, 0));
        // 1 in unit 2 is 1000 in unit 1, which covers a price of 999.
        Assert.True(Helper.IsEqualOrSmaller(1, 2, 999, 1));
        Assert.False(Helper.IsEqualOrSmaller(999, 0, 1, 1));
    }

    [Fact]
    public void FixUnitKeepsTheMantissaBetweenOneAndAThousand()
    {
        double value = 1500000; int unit = 0;
        // 1,500,000 is divided by 1000 twice, giving 1.5 in unit 2.
        Helper.FixUnit(ref value, ref unit);
        Assert.Equal(1.5, value, 9); Assert.Equal(2, unit);

        value = 0.5; unit = 1;
        // A mantissa below one moves down a unit: 0.5 in unit 1 becomes 500 in unit 0.
        Helper.FixUnit(ref value, ref unit);
        Assert.Equal(500d, value, 9); Assert.Equal(0, unit);

        value = 0.5; unit = 0;
        // Unit 0 has no lower unit, so 0.5 is left as it is.
        Helper.FixUnit(ref value, ref unit);
        Assert.Equal(0.5, value); Assert.Equal(0, unit);
    }

    [Fact]
    public void TimeStringsParseBackAndDurationsAreFormatted()
    {
        Assert.Equal(new DateTime(2000, 1, 1), DateTime.Parse(Helper.GetDefaultUTCTimeString()));
        // The range allows a second of clock skew in one direction and five seconds of lag in the
        // other.
        Assert.InRange((DateTime.UtcNow - DateTime.Parse(Helper.GetUtcTimeString())).TotalSeconds, -1, 5);
        Assert.InRange((DateTime.Now - DateTime.Parse(Helper.GetNowToString())).TotalSeconds, -1, 5);

        // Under an hour the duration shows two-digit minutes and seconds; from an hour on, hours
        // are added in front.
        Assert.Equal("01:05", Helper.ConvertToTime(65));
        Assert.Equal("1:02:05", Helper.ConvertToTime(3725));
        // Hours do not roll over into days: 90061 seconds is 25 h, 1 min, 1 s.
        Assert.Equal("25:01:01", Helper.GetTime(90061f));
    }
}
