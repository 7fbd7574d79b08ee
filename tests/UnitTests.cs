using UnityEngine;
using Xunit;

public class UnitTests
{
    [Fact]
    public void ExtensionIsTheSuffixAtTheUnitAndTheLastOnePastTheEnd()
    {
        Fresh.Start();
        Unit unit = Resources.Load<Unit>("Unit");
        Assert.Equal("", unit.GetExtensionWithIndex(0));
        Assert.Equal("B", unit.GetExtensionWithIndex(3));
        Assert.Equal("az", unit.GetExtensionWithIndex(30));
        Assert.Equal("az", unit.GetExtensionWithIndex(45));
    }
}
