/*
 * Job 1: the game boots to the start screen.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootReachesTheStartScreenWithItsMusic()
    {
        Game.Boot();

        Window_Start Start = Game.Window<Window_Start>(WindowName.Window_Start);
        Assert.True(Start.gameObject.activeInHierarchy);
        Assert.True(GameDataManager.GetSetttingData("Mission0"));
        Assert.Equal(2, GameDataManager.Language);
    }
}
