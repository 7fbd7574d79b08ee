using UnityEngine;
using Xunit;

public class ApplicationManagerTests
{
    [Fact]
    public void NumberTextIsTheMantissaWithTwoDecimalsAndTheUnitSuffix()
    {
        Fresh.Start();
        Engine.LoadScene(() => new GameObject("app").AddComponent<ApplicationManager>());
        Assert.Empty(Engine.Errors);
        ApplicationManager app = ApplicationManager.Instance;

        Assert.Equal("1.5K", app.AppendDoubleFromUnit(1.5, 1));
        Assert.Equal("12.35M", app.AppendFloatFromUnit(12.346f, 2));
        Assert.Equal("100", app.AppendFromUnit(100f, 0));

        // Coins that carry into the next unit show with its suffix.
        double coins = 999; int unit = 0;
        Helper.AddValue(ref coins, ref unit, 1, 0);
        Assert.Equal("1K", app.AppendDoubleFromUnit(coins, unit));
    }
}
