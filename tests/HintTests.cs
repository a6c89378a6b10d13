/*
 * Hints to buy (Window_AlreadyBuyTip) and the hint list (Window_Tips).
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the hint windows through their own button handlers and reads GameDataManager.Gold after
/// each step. Each test begins with StartMission, which boots the game before setting the gold it
/// needs.
/// </summary>
public class HintTests
{
    /// <summary>
    /// Gold is assigned after the mission starts and Game.Wait(2) has run, so the amount passed in
    /// is the one in place when the window is fetched.
    /// </summary>
    static Window_Common StartMission(int Index, int Gold)
    {
        Game.Boot();
        GameManager.Instance.StartMission(Index);
        Game.Wait(2);
        GameDataManager.Gold = Gold;
        return Game.Window<Window_Common>(WindowName.Window_Common);
    }

    static Window_AlreadyBuyTip OpenBuyTip(Window_Common Common)
    {
        Common.Btn_Hint();
        Game.Wait();
        return Game.Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    /// <summary>
    /// Transform.Find yields null for a missing child, so a wrong name throws instead of returning
    /// false. activeInHierarchy also reads false when any parent is inactive.
    /// </summary>
    static bool Shown(Component Window, string Child)
    {
        return Window.transform.Find(Child).gameObject.activeInHierarchy;
    }

    static string GoldNotEnough()
    {
        Window_CW CW = Game.Window<Window_CW>(WindowName.Window_CW);
        // Gives null while Window_CW is hidden, so comparing the result to the gold message fails
        // if the window never opened.
        return CW.gameObject.activeInHierarchy ? CW.m_ContentText.text : null;
    }

    [Fact]
    public void BuyFirstHintBrowseBuyTheNextUntilGoldRunsShort()
    {
        // With 7 gold, the first hint costs 2 and leaves 5, and the next costs 3 and leaves 2. The
        // one after that costs 4, which is more than is left.
        Window_AlreadyBuyTip Tip = OpenBuyTip(StartMission(1, 7));
        Assert.True(Shown(Tip, "FirstBuyPanel"));
        Assert.Equal("Buy a hint for 2 gold?", Tip.firstCcontentText.text);

        Tip.Btn_FirstPanelBuyTip();
        Assert.Equal(5, GameDataManager.Gold);
        Assert.True(Shown(Tip, "TipsPanel"));
        Assert.Equal("2000", Tip.m_PicName.text);
        Assert.Equal("3", Tip.m_NextTipGold.text);

        Tip.OnBtnNextTouch();
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Equal("2001", Tip.m_PicName.text);
        // Paging back to a hint already bought charges nothing and hides m_NextBuyImage. Paging
        // forward again to 2001 shows the next price, 4.
        Tip.OnBtnPreTouch();
        Assert.Equal("2000", Tip.m_PicName.text);
        Assert.False(Tip.m_NextBuyImage.activeSelf);
        Tip.OnBtnNextTouch();
        Assert.Equal("2001", Tip.m_PicName.text);
        Assert.Equal("4", Tip.m_NextTipGold.text);

        // With 2 gold against a price of 4, the buy is refused: gold stays 2, the buy-tip window
        // closes, and 2002 stays locked while 2001 keeps its unlock.
        Tip.OnBtnNextTouch();
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Equal("Not enough gold. Visit the store?", GoldNotEnough());
        Assert.False(Tip.gameObject.activeInHierarchy);
        Assert.True(GameDataManager.tipData.GetTipInfoByID(2001).unlock);
        Assert.False(GameDataManager.tipData.GetTipInfoByID(2002).unlock);
    }

    [Fact]
    public void FirstHintShortOfGoldAndNoHintLeftToBuy()
    {
        Window_Common Common = StartMission(1, 1);
        Window_AlreadyBuyTip Tip = OpenBuyTip(Common);
        Tip.Btn_FirstPanelBuyTip();
        Assert.Equal("Not enough gold. Visit the store?", GoldNotEnough());
        Assert.False(Tip.gameObject.activeInHierarchy);
        Assert.Equal(1, GameDataManager.Gold);

        // After Btn_No, saving these five operation steps makes the window show noHintPanel, and
        // pressing buy there with 5 gold spends nothing.
        Game.Window<Window_CW>(WindowName.Window_CW).Btn_No();
        foreach (string Step in new[] { "M2WoodenCabinetPane", "M2StoneTablePanel", "DrawSpell0", "DrawSpell1", "DrawSpell2" })
            GameDataManager.SaveOperationData(Step);
        Tip = OpenBuyTip(Common);
        Assert.True(Tip.noHintPanel.activeInHierarchy);
        GameDataManager.Gold = 5;
        Tip.Btn_FirstPanelBuyTip();
        Assert.Equal(5, GameDataManager.Gold);

        Tip.Btn_CloseWindow();
        // The same Common window is reused after mission 2 starts, and the first-buy panel shows
        // again, so the no-hint state follows the current mission.
        GameManager.Instance.StartMission(2);
        Game.Wait(2);
        Tip = OpenBuyTip(Common);
        Assert.False(Tip.noHintPanel.activeInHierarchy);
        Assert.True(Shown(Tip, "FirstBuyPanel"));
    }

    static TipItem[] Items(Window_Tips Tips)
    {
        return Enumerable.Range(0, Tips.m_TipItemContent.childCount).Select(i => Tips.m_TipItemContent.GetChild(i).GetComponent<TipItem>()).ToArray();
    }

    [Fact]
    public void HintListShowsCostsUnlocksWithGoldAndOpensThePicture()
    {
        StartMission(1, 5).Btn_Tips();
        Game.Wait();
        Window_Tips Tips = Game.Window<Window_Tips>(WindowName.Window_Tips);
        TipItem[] List = Items(Tips);
        Assert.Equal(new[] { "2", "3", "4" }, List.Select(i => i.m_ConsumeText.text));
        Assert.Equal("5", Tips.m_GoldCountText.text);

        // With 5 gold, the first item costs 2 once Window_CW's yes button confirms it. That leaves
        // 3 in both GameDataManager.Gold and m_GoldCountText, and the bought item's price text is
        // disabled.
        Tips.Btn_ItemClick(0);
        Game.Click(Game.Window<Window_CW>(WindowName.Window_CW).m_BtnYes.gameObject);
        Assert.Equal(3, GameDataManager.Gold);
        Assert.Equal("3", Tips.m_GoldCountText.text);
        Assert.True(Tips.m_TipPanel.activeInHierarchy);
        Assert.Equal("Level1Tip0", Tips.m_TipPic.sprite.name);
        Assert.False(List[0].m_ConsumeText.enabled);

        Tips.Btn_CloseTip();
        // A second click on an item already bought opens the picture with no confirmation and no
        // charge.
        Tips.Btn_ItemClick(0);
        Assert.True(Tips.m_TipPanel.activeInHierarchy);
        Assert.Equal(3, GameDataManager.Gold);
    }

    [Fact]
    public void HintListShortOfGoldStaysLockedAndFollowsTheMission()
    {
        StartMission(1, 3).Btn_Tips();
        Game.Wait();
        Window_Tips Tips = Game.Window<Window_Tips>(WindowName.Window_Tips);
        // Item 2 costs 4 against 3 gold, so after yes the gold message shows, gold stays 3,
        // Level1Tip2 stays unset, and no picture opens.
        Tips.Btn_ItemClick(2);
        Game.Click(Game.Window<Window_CW>(WindowName.Window_CW).m_BtnYes.gameObject);
        Assert.Equal("Not enough gold. Visit the store?", GoldNotEnough());
        Assert.Equal(3, GameDataManager.Gold);
        Assert.False(GameDataManager.GetSetttingData("Level1Tip2"));
        Assert.False(Tips.m_TipPanel.activeInHierarchy);

        Game.Window<Window_CW>(WindowName.Window_CW).Btn_No();
        Tips.Btn_CloseWindow();
        GameManager.Instance.StartMission(3);
        Game.Wait(2);
        Game.Window<Window_Common>(WindowName.Window_Common).Btn_Tips();
        Game.Wait();
        // Tips still points at the window fetched in mission 1. After mission 3 starts, only two
        // items are active and their prices read 3 and 4.
        TipItem[] List = Items(Tips);
        Assert.Equal(new[] { true, true, false }, List.Select(i => i.gameObject.activeSelf));
        Assert.Equal(new[] { "3", "4" }, List.Take(2).Select(i => i.m_ConsumeText.text));
    }
}
