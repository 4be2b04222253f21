using System;
using Xunit;

/// <summary>The saved timers that no screen of the host reaches, read back as the game reads them.</summary>
public class SaveLoadTests : GameTest
{
    [Fact]
    public void AFieldPlayedLongAfterItsLastTimerRanOutWaitsItsRestoreTimeFromNow()
    {
        Saved("FieldTypeTimeLeft1", DateTime.Now.AddHours(-1).ToBinary());
        SaveLoadController.SpenFieldLife(1);
        Assert.InRange(SaveLoadController.GetTimeLeft(1, SaveLoadController.FieldType), 59, 60);
    }
}
