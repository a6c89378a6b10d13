/*
 * The start screen and its menus (missions, sound, saves, links, settings, console), progress across
 * missions and restarts, and app pause and time scale, with the save rules they rest on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up again on every use, so after Game.Boot or Game.Restart each test reaches the start
    /// window that is live at that moment.
    /// </summary>
    static Window_Start Start => Game.Window<Window_Start>(WindowName.Window_Start);

    /// <summary>
    /// Returns false both when the window was never created and when it exists but is hidden, so a
    /// test can assert a closed window without its own null check.
    /// </summary>
    static bool Active(WindowName Name)
    {
        WindowBase Window = Game.Window<WindowBase>(Name);
        return Window != null && Window.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// The handler stays subscribed after the method returns, so the list keeps every message
    /// logged from then on. Tests look for exact strings in it, such as the OpenURL lines and the
    /// banner line.
    /// </summary>
    static List<string> CaptureLogs()
    {
        List<string> Logs = new List<string>();
        Application.logMessageReceived += (Message, Stack, Type) => Logs.Add(Message);
        return Logs;
    }

    /// <summary>
    /// Saves the mission 1 finish flag and the unlock key for Index, opens the panel, calls
    /// Btn_MissionNext(Index), clicks the card and waits two seconds for loading. With Index 1 this
    /// opens Mission2 and sets LastMission to 1, as the tests that use it assert.
    /// </summary>
    static void OpenMission(int Index)
    {
        GameDataManager.SaveSetting("Mission1Finish");
        GameDataManager.SaveSetting("Mission" + Index);
        Start.Btn_OpenMissionPanel();
        Start.Btn_MissionNext(Index);
        Start.Btn_MissionClick();
        Game.Wait(2);
    }

    /// <summary>
    /// With mission 1 finished, Play opens the select panel instead of a mission, and the panel
    /// starts on card 0, which is unlocked on a fresh boot.
    /// </summary>
    [Fact]
    public void MissionCardsWrapOverNineAndShowTheirLock()
    {
        Game.Boot();
        GameDataManager.SaveSetting("Mission1Finish");
        Game.Click(Game.Find("BtnPlay"));
        Assert.True(Start.m_MissionSelectPanel.activeSelf);
        Assert.False(Start.m_MissionLock.enabled);

        // The nine cards wrap. Prev from card 0 lands on card 8, whose lock shows because no
        // Mission8 key is saved. Next from card 8 wraps back to card 0.
        Game.Click(Game.Find("BtnPrev"));
        Assert.Equal("MissionCover8", Start.m_MissionImage.sprite.name);
        Assert.Equal(LanguageManager.Instance.GetText("3008"), Start.m_MissionName.text);
        Assert.True(Start.m_MissionLock.enabled);

        Game.Click(Game.Find("BtnNext"));
        Assert.Equal("MissionCover0", Start.m_MissionImage.sprite.name);
        Assert.False(Start.m_MissionLock.enabled);
    }

    /// <summary>
    /// Without the mission 1 finish flag, Play skips the select panel and starts Mission1 straight
    /// away.
    /// </summary>
    [Fact]
    public void PlayStartsMissionOneUntilItIsFinished()
    {
        Game.Boot();
        Game.Click(Game.Find("BtnPlay"));
        Game.Wait(1);

        Assert.False(Active(WindowName.Window_Start));
        Assert.NotNull(Game.Window<Window_Bag>(WindowName.Window_Bag));
        Assert.NotNull(Game.Window<Window_Common>(WindowName.Window_Common));
        Mission1 Mission = (Mission1)MissionManager.Instance.m_MissionNow;
        Assert.True(Mission.gameObject.activeInHierarchy);
        // mission 1 opens on its picture story, which hides the bag and bar until it ends
        Assert.True(Mission.m_illustration.gameObject.activeInHierarchy);
        Assert.False(Active(WindowName.Window_Bag));
        // LastMission holds the zero-based card index: Mission1 records 0, Mission2 records 1, and
        // the delete buttons reset it to -1.
        Assert.Equal(0, GameDataManager.LastMission);
        // Once loading ends, the loading background no longer catches raycasts, so taps reach the
        // mission again.
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
    }

    [Fact]
    public void ALockedCardIgnoresTheClickAndAnUnlockedOneOpensItsMission()
    {
        Game.Boot();
        GameDataManager.SaveSetting("Mission1Finish");
        Start.Btn_OpenMissionPanel();
        Start.Btn_MissionNext(1);
        // Card 1 needs the Mission1 key, and Mission1Finish alone does not unlock it. The click
        // changes nothing: the start window stays up and no mission is created.
        Game.Click(Game.Find("Mission"));
        Assert.True(Active(WindowName.Window_Start));
        Assert.Null(MissionManager.Instance.m_MissionNow);

        // Saving the key is enough. The open panel reads it on the next click, and the card then
        // starts Mission2 with its own music.
        GameDataManager.SaveSetting("Mission1");
        Game.Click(Game.Find("Mission"));
        Game.Wait(1);
        Assert.False(Active(WindowName.Window_Start));
        Assert.True(Active(WindowName.Window_Bag));
        Assert.True(Active(WindowName.Window_Common));
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Equal(1, GameDataManager.LastMission);
        Assert.Equal("mission1_2Bgm", SoundManager.Instance.m_ASBGM.clip.name);
    }

    /// <summary>
    /// Both sound buttons flip the one saved flag, IsOpenSound, and both icons follow it, so a
    /// toggle in settings also updates the start screen's icon.
    /// </summary>
    [Fact]
    public void SoundTogglesFromTheStartScreenAndFromSettings()
    {
        Game.Boot();
        AudioSource Music = SoundManager.Instance.m_ASBGM;
        Assert.Equal("startBgm", Music.clip.name);
        Assert.True(Music.isPlaying);

        Game.Click(Game.Find("BtnSound"));
        Assert.False(GameDataManager.IsOpenSound);
        Assert.False(Music.isPlaying);
        Assert.Equal("SoundOff", Start.m_soundImage.sprite.name);

        // Opened after muting, the settings window reads the saved flag and shows the off icon at
        // once.
        Start.Btn_SettingClick();
        Window_Setting Setting = Game.Window<Window_Setting>(WindowName.Window_Setting);
        Assert.Equal("SoundOff", Setting.m_SoundImage.sprite.name);
        Game.Click(Setting.m_BtnSound.gameObject);
        Assert.True(GameDataManager.IsOpenSound);
        Assert.True(Music.isPlaying);
        Assert.Equal("SoundOn", Start.m_soundImage.sprite.name);
        Assert.Equal("SoundOn", Setting.m_SoundImage.sprite.name);
    }

    [Fact]
    public void WithSoundOffAMissionSetsItsMusicButDoesNotPlayIt()
    {
        Game.Boot();
        // Muting first shows that a mission still swaps in its clip; only playback is held back.
        Start.Btn_SoundClick();
        OpenMission(1);
        Assert.Equal("mission1_2Bgm", SoundManager.Instance.m_ASBGM.clip.name);
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
    }

    [Fact]
    public void DeleteSaveAsksFirstThenClearsOnlyTheSelectedMission()
    {
        Game.Boot();
        // Progress to delete: Mission2 is played, an operation is recorded under it, and the game
        // returns to the start screen with LastMission still 1.
        OpenMission(1);
        GameDataManager.SaveOperationData("MenuOp");
        GameManager.Instance.BackToStart();
        string Saves = Application.persistentDataPath;
        // Counting the files under persistentDataPath shows that answering No writes and deletes
        // nothing.
        int FilesBefore = Directory.GetFiles(Saves).Length;

        Start.Btn_DeleteMissionInfo();
        Window_CW CW = Game.Window<Window_CW>(WindowName.Window_CW);
        Game.Click(CW.m_BtnNo.gameObject);
        Assert.Equal(FilesBefore, Directory.GetFiles(Saves).Length);
        Assert.Equal(1, GameDataManager.LastMission);

        Start.Btn_DeleteMissionInfo();
        Game.Click(CW.m_BtnYes.gameObject);
        Assert.False(Active(WindowName.Window_CW));
        Assert.Equal(-1, GameDataManager.LastMission);
        // Loads the stored data of mission index 1, so the next check reads that mission's
        // operations. Its recorded operation is gone, while the Mission1 unlock key, a setting, is
        // kept.
        GameDataManager.GetMissionDatas(1);
        Assert.False(GameDataManager.GetOperationData("MenuOp"));
        Assert.True(GameDataManager.GetSetttingData("Mission1"));
    }

    /// <summary>
    /// A full wipe resets gold, the unlock and finish keys and LastMission. It keeps Mission0
    /// unlocked and leaves the sound flag as the player set it.
    /// </summary>
    [Fact]
    public void WipingAllSavesKeepsMissionOneAndTheSoundSetting()
    {
        Game.Boot();
        OpenMission(1);
        GameDataManager.SaveOperationData("MenuOp");
        GameDataManager.Gold = 50;
        GameManager.Instance.BackToStart();
        Start.Btn_SoundClick();

        Start.Btn_DeleteInfos();
        Assert.Equal(0, GameDataManager.Gold);
        Assert.False(GameDataManager.GetSetttingData("Mission1"));
        Assert.False(GameDataManager.GetSetttingData("Mission1Finish"));
        Assert.True(GameDataManager.GetSetttingData("Mission0"));
        Assert.False(GameDataManager.IsOpenSound);
        Assert.Equal(-1, GameDataManager.LastMission);

        // The restart shows that the wipe reached stored data and not only memory.
        Game.Restart();
        Assert.False(GameDataManager.GetSetttingData("Mission1"));
        GameDataManager.GetMissionDatas(1);
        Assert.False(GameDataManager.GetOperationData("MenuOp"));
    }

    /// <summary>
    /// Each link button is checked through the log line "OpenURL " followed by its link constant,
    /// as collected by CaptureLogs.
    /// </summary>
    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Game.Boot();
        List<string> Logs = CaptureLogs();
        Game.Click(Game.Find("BtnLike"));
        Game.Click(Game.Find("BtnPolicy"));
        Start.Btn_MoreGame();
        Assert.Contains("OpenURL " + AppConst.LikeUrl, Logs);
        Assert.Contains("OpenURL " + AppConst.UrlPolicy, Logs);
        Assert.Contains("OpenURL " + AppConst.MoreGameUrl, Logs);
    }

    /// <summary>
    /// Opened from the start screen, the settings window hides m_HorizontalGo. Later in this test
    /// it shows that group when opened from the bag during a mission.
    /// </summary>
    [Fact]
    public void SettingsChangeLanguageAndLeadBackToStartFromAMission()
    {
        Game.Boot();
        Game.Click(Game.Find("BtnSetting"));
        Window_Setting Setting = Game.Window<Window_Setting>(WindowName.Window_Setting);
        Assert.True(Setting.gameObject.activeInHierarchy);
        Assert.False(Setting.m_HorizontalGo.activeSelf);

        // Prev from language 0 gives 1, and the start screen's title sprite and card name change
        // at once.
        Game.Click(Setting.m_BtnLanguagePrev.gameObject);
        Assert.Equal(1, GameDataManager.Language);
        Assert.Equal("中文", Setting.m_LanguageText.text);
        Assert.Equal("TitleZh", Start.m_titleImage.sprite.name);
        Assert.Equal(LanguageManager.Instance.GetText("3000"), Start.m_MissionName.text);
        Game.Click(Setting.m_BtnClose.gameObject);
        Assert.False(Setting.gameObject.activeInHierarchy);

        OpenMission(1);
        // The bag's back-to-start button opens settings in its mission layout. That window's
        // BackToStart button closes the mission, the bag and the common bar, and brings back the
        // start music.
        Game.Window<Window_Bag>(WindowName.Window_Bag).Btn_BackToStart();
        Assert.True(Setting.m_HorizontalGo.activeSelf);
        Game.Click(Setting.m_BtnBackToStart.gameObject);
        Assert.False(Setting.gameObject.activeInHierarchy);
        Assert.True(Active(WindowName.Window_Start));
        Assert.False(Active(WindowName.Window_Bag));
        Assert.False(Active(WindowName.Window_Common));
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.Equal("startBgm", SoundManager.Instance.m_ASBGM.clip.name);
    }

    /// <summary>
    /// Btn_OpenConsolo adds a LogToScreen to the game manager, which keeps each logged line in
    /// m_Lines. It also saves the unlock keys Mission0 to Mission8.
    /// </summary>
    [Fact]
    public void ConsoleLogsOnScreenUnlocksEveryMissionAndAddsGold()
    {
        Game.Boot();
        Start.Btn_OpenConsolo();
        LogToScreen Console = GameManager.Instance.GetComponent<LogToScreen>();
        Debug.Log("menu console line");
        Assert.Contains("menu console line", Console.m_Lines);
        for (int i = 0; i < 9; i++)
        {
            Assert.True(GameDataManager.GetSetttingData("Mission" + i));
        }
        Start.Btn_OpenMissionPanel();
        Assert.True(Start.m_MissionSelectPanel.activeSelf);

        // A second press with the window hidden shows it again instead of adding another
        // component.
        Console.m_DrawWindow = false;
        Start.Btn_OpenConsolo();
        Assert.True(Console.m_DrawWindow);
        Assert.Single(GameManager.Instance.GetComponents<LogToScreen>());

        // One press leaves 100 gold after a fresh boot.
        Start.Btn_addGold();
        Assert.Equal(100, GameDataManager.Gold);
    }

    /// <summary>
    /// Mission1's Btn_Next records both the unlock and the finish flag and starts Mission2. It
    /// already moves the start screen to unlocked card 1, so going back shows the new card.
    /// </summary>
    [Fact]
    public void NextUnlocksTheNextMissionAndRecordsTheFinish()
    {
        Game.Boot();
        Game.Click(Game.Find("BtnPlay"));
        Game.Wait(1);
        ((Mission1)MissionManager.Instance.m_MissionNow).Btn_Next();
        Game.Wait(1);

        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.True(GameDataManager.GetSetttingData("Mission1"));
        Assert.True(GameDataManager.GetSetttingData("Mission1Finish"));
        Assert.Equal(1, GameDataManager.LastMission);
        Assert.Equal("MissionCover1", Start.m_MissionImage.sprite.name);
        Assert.False(Start.m_MissionLock.enabled);

        GameManager.Instance.BackToStart();
        Assert.True(Active(WindowName.Window_Start));
        Assert.Null(MissionManager.Instance.m_MissionNow);
    }

    [Fact]
    public void ProgressSurvivesARestartAndReselectsTheLastMission()
    {
        Game.Boot();
        OpenMission(1);
        // A bag item is stored so that the restart can show it is restored.
        GameDataManager.SaveGetBagData("MenuItem");
        // GoTo(2, false) saves the Mission2 unlock key but leaves LastMission at 1, as the asserts
        // on both sides of the restart show.
        GameManager.Instance.GoTo(2, false);
        Assert.Equal(1, GameDataManager.LastMission);

        Game.Restart();
        Assert.Equal("MissionCover1", Start.m_MissionImage.sprite.name);
        Assert.True(GameDataManager.GetSetttingData("Mission2"));
        Assert.True(GameDataManager.GetSetttingData("Mission1Finish"));
        // The panel reopens on card 1, so clicking without stepping starts Mission2 with the
        // stored item back in the bag.
        Start.Btn_OpenMissionPanel();
        Start.Btn_MissionClick();
        Game.Wait(2);
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Contains("MenuItem", GameDataManager.m_BagData);
    }

    /// <summary>
    /// The center banner line appears only when the app pauses inside a mission after guid06 is
    /// saved through SaveQuidData, and with no store window open.
    /// </summary>
    [Fact]
    public void PauseShowsTheCenterBannerOnlyMidMissionAfterTheGuide()
    {
        Game.Boot();
        List<string> Logs = CaptureLogs();
        OpenMission(1);
        // In a mission but before guid06: no banner.
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);

        GameDataManager.SaveQuidData("guid06");
        GameManager.Instance.BackToStart();
        // With guid06 saved but on the start screen: no banner.
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);

        // Back in the reselected mission with the store open: no banner.
        Start.Btn_MissionClick();
        Game.Wait(2);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);

        Game.Window<Window_Store>(WindowName.Window_Store).Btn_CloseWindow();
        // Resuming never shows the banner; the next pause, with the store closed, does.
        EngineLoop.ApplicationPause(false);
        Assert.DoesNotContain("Ad: center banner shown", Logs);
        EngineLoop.ApplicationPause(true);
        Assert.Contains("Ad: center banner shown", Logs);
    }

    /// <summary>
    /// While a purchase is open, the banner is held back, and after it ends it stays held for a
    /// while. A pause 1 second after the success shows nothing, and one 4 seconds after does.
    /// </summary>
    [Fact]
    public void NoCenterBannerWhilePurchasingUntilThreeSecondsAfterThePurchaseOrItsFailure()
    {
        Game.Boot();
        List<string> Logs = CaptureLogs();
        OpenMission(1);
        GameDataManager.SaveQuidData("guid06");
        IAPManager.Instance.BuyProduct(ProductName.planc_coin_1.ToString());
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);

        ((IStoreListener)IAPManager.Instance).ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(ProductName.planc_coin_1.ToString(), ProductType.Consumable), null)));
        Game.Wait(1);
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);
        Game.Wait(3);
        EngineLoop.ApplicationPause(true);
        Assert.Contains("Ad: center banner shown", Logs);

        // the unpaid store fails the next purchase
        Game.Window<Window_CW>(WindowName.Window_CW).Btn_CloseWindow();
        // Cleared so that the banner line from the first purchase cannot satisfy the checks on the
        // second.
        Logs.Clear();
        IAPManager.Instance.BuyProduct(ProductName.planc_coin_1.ToString());
        EngineLoop.ApplicationPause(true);
        Assert.DoesNotContain("Ad: center banner shown", Logs);
        // Three seconds after the failing BuyProduct, the hold has ended.
        Game.Wait(3);
        EngineLoop.ApplicationPause(true);
        Assert.Contains("Ad: center banner shown", Logs);
    }

    /// <summary>
    /// One scale value drives Time.timeScale and the pitch of both the music and the effect source.
    /// </summary>
    [Fact]
    public void GameTimeScaleSlowsTimeAndMusicAlike()
    {
        Game.Boot();
        GameManager.Instance.GameTimeScale(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.5f, SoundManager.Instance.m_ASBGM.pitch);
        Assert.Equal(0.5f, SoundManager.Instance.m_ASEffect.pitch);
        float Before = Time.time;
        // Thirty frames of one thirtieth of a second each make one real second, so at scale 0.5
        // game time moves 0.5, checked to two decimals.
        EngineLoop.RunFrames(30);
        Assert.Equal(0.5f, Time.time - Before, 2);
    }
}
