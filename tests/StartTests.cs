/*
 * The game boots to the start screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootReachesTheStartScreenWithItsMusic()
    {
        Game.Boot();

        // The boot must show the start window, play the start music, save the Mission0 setting,
        // use language 2 and write the settings file under the persistent data path.
        Window_Start Start = Game.Window<Window_Start>(WindowName.Window_Start);
        Assert.True(Start.gameObject.activeInHierarchy);
        Assert.Equal(SoundName.startBgm.ToString(), SoundManager.Instance.m_ASBGM.clip.name);
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.True(GameDataManager.GetSetttingData("Mission0"));
        Assert.Equal(2, GameDataManager.Language);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Setting")));
    }
}
