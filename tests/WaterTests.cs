/*
 * The water: a device slower than 14 frames a second loses it on the menu, and later scenes keep
 * it off.
 */
using UnityEngine;
using Xunit;

public class WaterTests : Play
{
    [Theory]
    [InlineData(12, false)]
    [InlineData(60, true)]
    public void ASlowDeviceLosesTheWaterInTheMenuAndInLaterScenes(float framesPerSecond, bool shown)
    {
        Host.framesPerSecond = framesPerSecond;
        Restart();
        Scenes.Wait(1);
        Assert.Equal(shown, Host.IsActive(Host.Find("Water")));

        Click("btn2PlayerGame");
        Scenes.Wait(1);
        Assert.Equal("GameMode2Player", Host.sceneName);
        Assert.Equal(shown, Host.IsActive(Host.Find("Water")));
    }
}
