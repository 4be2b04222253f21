using Xunit;

public class GeneralUtilsTests
{
    [Fact]
    public void FractionalPartKeepsTheLeadingZerosOfTheFraction()
    {
        Assert.NotEqual(GeneralUtils.FractionalPart(2.5f), GeneralUtils.FractionalPart(2.05f));
    }
}
