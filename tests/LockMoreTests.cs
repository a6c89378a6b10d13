/*
 * More locks, each by its own rule (board chess box, garden, moai, desk lights, box keypad, colour panel, organ cylinder).
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds one lock through LockTests.Lock and drives it with trigger clicks, drags or
/// saved operation data, then reads the visible result. Passing false to LockTests.Lock reloads
/// after Game.Restart to check what stays opened.
/// </summary>
public class LockMoreTests
{
    /// <summary>
    /// Fading images carry their shown state in alpha, so the tests compare it to 0 or 1 at three
    /// decimal places.
    /// </summary>
    static float Alpha(Image Img) => Img.color.a;

    [Fact]
    public void ChessBoxOpensWhenTheBigPieceSlidesIntoTheFreedCorner()
    {
        M7BoxLock Box = LockTests.Lock<M7BoxLock>("LockMoreBox");
        HeroChess Cao = Box.m_CaoCaoHero;
        // free the two cells left of the piece on the board the pieces share
        bool[,] Board = (bool[,])typeof(M7BoxLock).GetField("m_Checkerboard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
        Board[0, 3] = Board[0, 4] = true;
        // The upward drag reports success yet leaves the piece at (48,0), the spot LockReset
        // restores, so the lock stays shut. Only the leftward drag reaches (0,0) in column 0,
        // which opens the lock and saves LockMoreBoxOpen.
        Assert.True(InputSimulator.Drag(Cao.gameObject, new Vector2(0, 60)));
        Game.Wait();
        Assert.Equal(new Vector2(48, 0), Cao.m_trans.anchoredPosition);
        Assert.False(Box.m_LockOpend);

        Assert.True(InputSimulator.Drag(Cao.gameObject, new Vector2(-60, 0)));
        Game.Wait();
        Assert.Equal(new Vector2(0, 0), Cao.m_trans.anchoredPosition);
        Assert.Equal(0, Cao.m_NowPosX);
        Assert.True(Box.m_LockOpend);
        Assert.True(GameDataManager.GetOperationData("LockMoreBoxOpen"));

        Box.LockReset();
        Assert.Equal(new Vector2(48, 0), Cao.m_trans.anchoredPosition);
        Assert.Equal(1, Cao.m_NowPosX);
    }

    [Fact]
    public void GardenFlipsEachTriggersListAndResetRestoresTheStart()
    {
        GardenPanel Garden = LockTests.Lock<GardenPanel>("LockMoreGarden");
        Assert.Equal("F0", Garden.m_Triggers[0].sprite.name);
        Assert.Equal("B1", Garden.m_Triggers[1].sprite.name);
        // One click on trigger 0 changes both entries of m_MyKey, from [0,1] to [1,0], and flips
        // both sprites, F0 to B0 and B1 to F1.
        Garden.Btn_TriggerClick(0);
        Assert.Equal(new[] { 1, 0 }, Garden.m_MyKey);
        Assert.Equal("B0", Garden.m_Triggers[0].sprite.name);
        Assert.Equal("F1", Garden.m_Triggers[1].sprite.name);
        Garden.LockReset();
        Assert.Equal(new[] { 0, 1 }, Garden.m_MyKey);

        Garden.Btn_TriggerClick(1);
        Assert.False(Garden.m_LockOpend);
        Garden.Btn_TriggerClick(0);
        Assert.True(Garden.m_LockOpend);
        Assert.Equal("B1", Garden.m_Triggers[1].sprite.name);
    }

    [Fact]
    public void MoaiTurnsEveryOtherHeadAndOnceTheLeftMoaiIsDoneShowsTheBridge()
    {
        M7MoaiLock Moai = LockTests.Lock<M7MoaiLock>("LockMoreMoai");
        // Clicking head 2 alone yields [1,1,0] and turns head 0's sprite to S1, which LockReset
        // turns back to S0.
        Moai.Btn_TriggerClick(2);
        Assert.Equal(new[] { 1, 1, 0 }, Moai.m_MyKey);
        Assert.Equal("S1", Moai.m_Triggers[0].sprite.name);
        Moai.LockReset();
        Assert.Equal("S0", Moai.m_Triggers[0].sprite.name);

        // With LeftMoaiPanel saved, heads 2 then 1 open the lock. The bridge then shows, the tree
        // takes clicks and the lake does not.
        GameDataManager.SaveOperationData("LeftMoaiPanel");
        Moai.Btn_TriggerClick(2);
        Moai.Btn_TriggerClick(1);
        Game.Wait();
        Assert.True(Moai.m_LockOpend);
        Assert.Equal(1, Alpha(Moai.m_bridgeImage), 3);
        Assert.True(Moai.m_treeImage.raycastTarget);
        Assert.False(Moai.m_lakeImage.raycastTarget);
        Assert.Equal(LanguageManager.Instance.GetText("30706"), UIRoot.Instance.m_TopText.text);
    }

    [Fact]
    public void DeskLightsWaitForBothRocksThenJudgeEveryThirdLight()
    {
        WoodenDeskPanel Desk = LockTests.Lock<WoodenDeskPanel>("LockMoreDesk");
        // Before both rock steps are saved, a click lights nothing and light 0 stays at alpha 0.
        Desk.Btn_TriggerClick(0);
        Game.Wait();
        Assert.Equal(0, Alpha(Desk.m_lightImage[0]), 3);

        GameDataManager.SaveOperationData("M2RockLeftButton");
        GameDataManager.SaveOperationData("M2RockRightButton");
        Desk.Btn_TriggerClick(0);
        Desk.Btn_TriggerClick(1);
        Game.Wait();
        Assert.Equal(1, Alpha(Desk.m_mainLightImage[1]), 3);
        // After 0 and 1, this third click turns light 0 back off and leaves the lock shut, while
        // the run 0, 2, 3 that follows opens it with light 3 on.
        Desk.Btn_TriggerClick(2);
        Game.Wait();
        Assert.Equal(0, Alpha(Desk.m_lightImage[0]), 3);
        Assert.False(Desk.m_LockOpend);

        Desk.Btn_TriggerClick(0);
        Desk.Btn_TriggerClick(2);
        Desk.Btn_TriggerClick(3);
        Game.Wait();
        Assert.True(Desk.m_LockOpend);
        Assert.Equal(1, Alpha(Desk.m_lightImage[3]), 3);
    }

    [Fact]
    public void BoxKeypadTogglesLightsClearsOnFourWrongAndShowsItsKeyAfterReload()
    {
        M5BoxPanel Box = LockTests.Lock<M5BoxPanel>("LockMoreM5Box");
        // Clicking 0 twice cancels itself, then 1, 2 and 4 leave light 4 on. The next click on 0
        // turns light 4 off with the lock still shut, and 0, 1, 3 afterwards opens it.
        Box.Btn_TriggerClick(0);
        Box.Btn_TriggerClick(0);
        Box.Btn_TriggerClick(1);
        Box.Btn_TriggerClick(2);
        Box.Btn_TriggerClick(4);
        Game.Wait();
        Assert.Equal(1, Alpha(Box.m_lightImages[4]), 3);
        Box.Btn_TriggerClick(0);
        Game.Wait();
        Assert.Equal(0, Alpha(Box.m_lightImages[4]), 3);
        Assert.False(Box.m_LockOpend);

        Box.Btn_TriggerClick(0);
        Box.Btn_TriggerClick(1);
        Box.Btn_TriggerClick(3);
        Assert.True(Box.m_LockOpend);

        // After the restart, light 3 from the opening key is on, while light 2 from the earlier
        // failed attempt is off.
        Box = LockTests.Lock<M5BoxPanel>("LockMoreM5Box", false);
        Assert.Equal(1, Alpha(Box.m_lightImages[3]), 3);
        Assert.Equal(0, Alpha(Box.m_lightImages[2]), 3);
    }

    [Fact]
    public void ColorPanelMirrorsEachColourOnTheMainButtons()
    {
        ColorPanel Colors = LockTests.Lock<ColorPanel>("LockMoreColor");
        // Click 1 shows S1 on main button 1, and then 0 and 1 open the lock. The reloaded panel
        // shows S2 on that button, so the second click on 1 advanced it.
        Colors.Btn_TriggerClick(1);
        Assert.Equal("S1", Colors.m_mainTriggers[1].sprite.name);
        Colors.Btn_TriggerClick(0);
        Assert.False(Colors.m_LockOpend);
        Colors.Btn_TriggerClick(1);
        Assert.True(Colors.m_LockOpend);

        Colors = LockTests.Lock<ColorPanel>("LockMoreColor", false);
        Assert.True(Colors.m_LockOpend);
        Assert.Equal("S2", Colors.m_mainTriggers[1].sprite.name);
    }

    [Fact]
    public void OrganCylinderResetDropsEveryPieceToItsFirstStepAndOpeningLocksTheTriggers()
    {
        M6OrganCylinder Organ = LockTests.Lock<M6OrganCylinder>("LockMoreOrgan");
        // Piece 0 starts at y 10, and LockReset puts every piece at (0,0) with key [0,0]. Then 0,
        // 1, 1 opens the lock, leaving piece 1 at (50,20) and trigger 0 no longer clickable.
        Assert.Equal(10, Organ.m_MoveTrans[0].anchoredPosition.y, 3);
        Organ.Btn_TriggerClick(1);
        Organ.LockReset();
        Assert.Equal(new[] { 0, 0 }, Organ.m_MyKey);
        Assert.Equal(new Vector2(0, 0), Organ.m_MoveTrans[0].anchoredPosition);

        Organ.Btn_TriggerClick(0);
        Organ.Btn_TriggerClick(1);
        Organ.Btn_TriggerClick(1);
        Assert.True(Organ.m_LockOpend);
        Assert.Equal(new Vector2(50, 20), Organ.m_MoveTrans[1].anchoredPosition);
        Assert.False(Organ.m_Triggers[0].raycastTarget);
    }
}
