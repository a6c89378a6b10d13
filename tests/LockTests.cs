/*
 * Locks opened by their own puzzle, by the gold skip, reset, and the chat on opening.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Covers shared lock behaviour: opening by trigger order, the skip and reset buttons on UIRoot's
/// m_SkipReset, reopening after a restart, and locks that use a selected bag item. Lock&lt;T&gt; is
/// the builder the other lock test classes call.
/// </summary>
public class LockTests
{
    // A lock prefab opened in a mission (index 7 opens no chat), as a mission's panel would be.
    internal static T Lock<T>(string Prefab, bool Boot = true) where T : LockBase
    {
        // Passing Boot as true starts a new game. Passing false uses Game.Restart, which the
        // reload tests use to see what a lock kept after opening.
        if (Boot) Game.Boot();
        else Game.Restart();
        GameManager.Instance.StartMission(7);
        Game.Wait(2);
        // The prefab comes from the prefabs bundle and is placed under the current mission's
        // transform. Init is called before Btn_Open, and one wait then lets the opening run.
        GameObject Template = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Prefab);
        T Panel = Object.Instantiate(Template, MissionManager.Instance.m_MissionNow.transform).GetComponent<T>();
        Panel.Init();
        Panel.Btn_Open();
        Game.Wait();
        return Panel;
    }

    [Fact]
    public void CodeLockOpensOnItsDigitsAndStaysOpenAfterReload()
    {
        BoxLock Box = Lock<BoxLock>("LockCode");
        // The skip button shows while the lock is shut and hides once it opens.
        Assert.True(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject.activeSelf);
        // Digits 0 and 1 leave the lock shut. A further 0 opens it, shows 2 in the first text and
        // starts a chat.
        Box.Btn_TriggerClick(0);
        Box.Btn_TriggerClick(1);
        Assert.False(Box.m_LockOpend);
        Box.Btn_TriggerClick(0);
        Game.Wait();

        Assert.True(Box.m_LockOpend);
        Assert.Equal("2", Box.m_Texts[0].text);
        Assert.True(Box.m_openObject.activeSelf);
        Assert.False(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject.activeSelf);
        Assert.True(Game.Window<Window_Chat>(WindowName.Window_Chat).gameObject.activeInHierarchy);
        GameDataManager.GetMissionDatas(7);
        Assert.True(GameDataManager.GetOperationData("LockCodeOpen"));
    }

    [Fact]
    public void SpriteLockSkipsForGoldOnlyWhenPaidAndResetsToItsStart()
    {
        LockSpriteBase Sprites = Lock<LockSpriteBase>("LockSprite");
        // Pressing m_BtnReset after one click brings back key [0,0] and S0 on trigger 0.
        Sprites.Btn_TriggerClick(0);
        Game.Click(UIRoot.Instance.m_SkipReset.m_BtnReset.gameObject);
        Assert.Equal(new[] { 0, 0 }, Sprites.m_MyKey);
        Assert.Equal("S0", Sprites.m_Triggers[0].sprite.name);

        // The skip costs 5 here. With 4 gold it is refused and Window_CW opens; with 12 gold it
        // opens the lock and leaves 7.
        GameDataManager.Gold = 4;
        Game.Click(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject);
        Assert.False(Sprites.m_LockOpend);
        Assert.Equal(4, GameDataManager.Gold);
        Window_CW Tip = Game.Window<Window_CW>(WindowName.Window_CW);
        Assert.True(Tip.gameObject.activeInHierarchy);
        Game.Click(Tip.m_BtnNo.gameObject);

        GameDataManager.Gold = 12;
        Game.Click(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject);
        Assert.True(Sprites.m_LockOpend);
        Assert.Equal(7, GameDataManager.Gold);
        Assert.Equal("S2", Sprites.m_Triggers[1].sprite.name);
        Assert.False(UIRoot.Instance.m_SkipReset.m_BtnReset.gameObject.activeSelf);

        Sprites = Lock<LockSpriteBase>("LockSprite", false);
        Assert.True(Sprites.m_LockOpend);
        Assert.Equal("S1", Sprites.m_Triggers[0].sprite.name);
        Assert.False(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject.activeSelf);
    }

    [Fact]
    public void SwapLockOpensWhenTwoPickedDigitsSpellTheKey()
    {
        LockSwapBase Swap = Lock<LockSwapBase>("LockSwap");
        // Clicking 1 marks that trigger as selected in grey. Clicking 0 then swaps the two, clears
        // m_NowSelect to -1 and opens the lock.
        Swap.Btn_TriggerClick(1);
        Assert.Equal(Color.grey, Swap.m_Triggers[1].color);
        Swap.Btn_TriggerClick(0);
        Assert.Equal("2", Swap.m_Texts[0].text);
        Assert.Equal(-1, Swap.m_NowSelect);
        Assert.True(Swap.m_LockOpend);
        Assert.True(GameDataManager.GetOperationData("LockSwapOpen"));
    }

    [Fact]
    public void MoveLockStepsPiecesWrappingAndResetPutsThemBack()
    {
        LockMoveBase Move = Lock<LockMoveBase>("LockMove");
        // Four clicks on piece 0 leave it at y 10 rather than further along, and LockReset brings
        // it back to y 0.
        for (int i = 0; i < 4; i++) Move.Btn_TriggerClick(0);
        Game.Wait();
        Assert.Equal(10, Move.m_MoveTrans[0].anchoredPosition.y, 3);
        Move.LockReset();
        Assert.Equal(0, Move.m_MoveTrans[0].anchoredPosition.y, 3);

        // The clicks 0, 1, 1 open the lock with piece 1 at (50,20), the same order and place as in
        // the organ cylinder lock.
        Move.Btn_TriggerClick(0);
        Move.Btn_TriggerClick(1);
        Assert.False(Move.m_LockOpend);
        Move.Btn_TriggerClick(1);
        Assert.True(Move.m_LockOpend);
        Assert.Equal(new Vector2(50, 20), Move.m_MoveTrans[1].anchoredPosition);
    }

    [Fact]
    public void RockerLockOpensAfterTheStickIsDraggedThroughTheKeyCells()
    {
        LockRockerBase Rocker = Lock<LockRockerBase>("LockRocker");
        GameObject Stick = Rocker.m_Rocker.gameObject;
        // A drag of 100 to the right moves the stick to (100,0) without opening the lock.
        Assert.True(InputSimulator.Drag(Stick, new Vector2(100, 0)));
        Game.Wait();
        Assert.False(Rocker.m_LockOpend);
        Assert.Equal(new Vector2(100, 0), Rocker.m_Rocker.m_trans.anchoredPosition);

        // a reset while the stick settles leaves it at the start cell
        Rocker.LockReset();
        Assert.True(InputSimulator.Drag(Stick, new Vector2(60, 0)));
        Rocker.LockReset();
        Game.Wait();
        Assert.Equal(Vector2.zero, Rocker.m_Rocker.m_trans.anchoredPosition);

        // back at the start cell the stick moves either way again
        Assert.True(InputSimulator.Drag(Stick, new Vector2(-100, 0)));
        Game.Wait();
        Assert.Equal(new Vector2(-100, 0), Rocker.m_Rocker.m_trans.anchoredPosition);
        Rocker.LockReset();
        // From a reset, dragging right 100 and then up 100 opens the lock and leaves the stick in
        // row 0.
        Assert.True(InputSimulator.Drag(Stick, new Vector2(100, 0)));
        Game.Wait();
        Assert.True(InputSimulator.Drag(Stick, new Vector2(0, 100)));
        Game.Wait();
        Assert.True(Rocker.m_LockOpend);
        Assert.Equal(0, Rocker.m_Rocker.m_NowRowIndex);
    }

    [Fact]
    public void DrawingLockSwapsOnlyNeighbourPagesThenOpensItsDoor()
    {
        DrawingLock Drawing = Lock<DrawingLock>("LockDrawing");
        // Clicks 0 then 2 give [1,0,2]. After 1 and 0, trigger 0 shows S0, but the lock opens only
        // after Game.Wait(2), which moves the door to y 129.
        Drawing.Btn_TriggerClick(0);
        Drawing.Btn_TriggerClick(2);
        Assert.Equal(new[] { 1, 0, 2 }, Drawing.m_MyKey);
        Drawing.Btn_TriggerClick(1);
        Drawing.Btn_TriggerClick(0);
        Assert.Equal("S0", Drawing.m_Triggers[0].sprite.name);
        Assert.False(Drawing.m_LockOpend);
        Game.Wait(2);
        Assert.True(Drawing.m_LockOpend);
        Assert.Equal(129, Drawing.m_doorImage.transform.localPosition.y, 3);
    }

    [Fact]
    public void JigsawOpensThenItsChoosePanelTakesTheSkip()
    {
        JigsawLock Jigsaw = Lock<JigsawLock>("LockJigsaw");
        JigsawChoosePanel Choose = Jigsaw.m_jigsawChoosePanel;
        // The choose panel gets its own Init call here, since Lock<T> initialises only the jigsaw.
        Choose.Init();
        Jigsaw.Btn_TriggerClick(0);
        Jigsaw.Btn_TriggerClick(1);
        // LockReset after two clicks brings back the start, [1,0,2,3] with S1 on trigger 0.
        Jigsaw.LockReset();
        Assert.Equal(new[] { 1, 0, 2, 3 }, Jigsaw.m_MyKey);
        Assert.Equal("S1", Jigsaw.m_Triggers[0].sprite.name);

        Jigsaw.Btn_TriggerClick(1);
        Jigsaw.Btn_TriggerClick(0);
        Game.Wait();
        Assert.True(Jigsaw.m_LockOpend);
        // Once the jigsaw opens, the skip text shows 6, which is the price paid below: gold goes
        // from 6 to 0 and the choose panel opens with piece 6 shown.
        Assert.Equal("6", UIRoot.Instance.m_SkipReset.m_SkipNumText.text);

        Choose.Btn_TriggerClick(0);
        Choose.Btn_TriggerClick(1);
        Assert.Equal(0, Choose.m_Triggers[0].color.a, 3);
        GameDataManager.Gold = 6;
        Game.Click(UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject);
        Assert.True(Choose.m_LockOpend);
        Assert.Equal(0, GameDataManager.Gold);
        Assert.Equal(1, Choose.m_Triggers[6].color.a, 3);
    }

    [Fact]
    public void JigsawClosedHalfDoneReopensAtTheStartItShows()
    {
        JigsawLock Jigsaw = Lock<JigsawLock>("LockJigsaw");
        Jigsaw.Btn_TriggerClick(2);
        Jigsaw.Btn_TriggerClick(3);
        // Closing through the mission panel and opening again shows the start, S2 on trigger 2,
        // rather than the half-done swap of 2 and 3.
        MissionManager.Instance.m_MissionNow.Btn_ClosePanel();
        Game.Wait();
        Jigsaw.Btn_Open();
        Game.Wait();
        Assert.Equal("S2", Jigsaw.m_Triggers[2].sprite.name);
        Jigsaw.Btn_TriggerClick(0);
        Jigsaw.Btn_TriggerClick(1);
        Game.Wait();
        Assert.True(Jigsaw.m_LockOpend);
    }

    static Window_Bag Bag => Game.Window<Window_Bag>(WindowName.Window_Bag);

    /// <summary>
    /// Unlike LockRuleTests.Select, this adds the item through GetItem(info, false) without looking
    /// it up first, then clicks it so it is selected.
    /// </summary>
    static BagItem Item(string Name)
    {
        BagItem Item = Bag.GetItem(GameDataManager.GetItemInfo(Name), false);
        Item.Btn_ItemClick();
        return Item;
    }

    [Fact]
    public void MetalBoxTakesTheClawOnlyWithItsDialsSetElseTurnsThemBack()
    {
        MetalBoxLock Box = Lock<MetalBoxLock>("LockMetalBox");
        Item("M9AnimalClawRes");
        Box.Btn_TriggerClick(0);
        // Using the claw with the dials wrong turns them back to [0,0], shows text 30901 and keeps
        // the claw selected.
        Box.UserAnimalClawRes();
        Assert.Equal(new[] { 0, 0 }, Box.m_MyKey);
        Assert.Equal(LanguageManager.Instance.GetText("30901"), UIRoot.Instance.m_TopText.text);
        Assert.True(Bag.IsSelect("M9AnimalClawRes"));

        // Dialling 0 once and 1 six times is the setting that takes the claw: the claw leaves the
        // bag and the lock opens after the wait.
        Box.Btn_TriggerClick(0);
        for (int i = 0; i < 6; i++) Box.Btn_TriggerClick(1);
        Box.UserAnimalClawRes();
        Assert.False(Bag.IsContain("M9AnimalClawRes"));
        Game.Wait(2);
        Assert.True(Box.m_LockOpend);
        Assert.Equal(1, Box.m_animalClawResImage.color.a, 3);
    }

    [Fact]
    public void StoneTabletWantsEachTriggersOwnStoneThenOpensItsDoor()
    {
        StoneTabletLock Tablet = Lock<StoneTabletLock>("LockStoneTablet");
        Item("M5BlueRoundMagicStone");
        // The blue stone on trigger 1 is refused with text 30903 and pattern 1 stays hidden, while
        // the same stone on trigger 0 lights pattern 0.
        Tablet.Btn_TriggerClick(1);
        Assert.Equal(LanguageManager.Instance.GetText("30903"), UIRoot.Instance.m_TopText.text);
        Assert.Equal(0, Tablet.m_patternImage[1].color.a, 3);

        Tablet.Btn_TriggerClick(0);
        Game.Wait();
        Assert.Equal(1, Tablet.m_patternImage[0].color.a, 3);
        // The red stone on trigger 1 completes the tablet. The blue stone is gone from the bag,
        // and the lock opens only after Game.Wait(2), with the door at y 75.
        Item("M5RedRoundMagicStone");
        Tablet.Btn_TriggerClick(1);
        Assert.False(Bag.IsContain("M5BlueRoundMagicStone"));
        Assert.False(Tablet.m_LockOpend);
        Game.Wait(2);
        Assert.True(Tablet.m_LockOpend);
        Assert.Equal(75, Tablet.m_doorImage.transform.localPosition.y, 3);
    }
}
