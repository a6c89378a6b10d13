/*
 * Locks by their own rule (tile board, snake heads, puzzle tags, ant cave, moai balls, scale, safe keys, office box, code case guide, cabinet).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers locks whose rule depends on the selected bag item, on drag input or on operation data
/// saved by other panels. Each test builds its prefab through LockTests.Lock, passing false to
/// check the state after a restart.
/// </summary>
public class LockRuleTests
{
    /// <summary>
    /// Fetched anew on each use, so after Game.Restart it reads whatever window Game.Window then
    /// returns.
    /// </summary>
    static Window_Bag Bag => Game.Window<Window_Bag>(WindowName.Window_Bag);

    static void Select(string Name)
    {
        BagItem Item;
        // When the lookup fails, its out value is overwritten by adding the item with
        // GetItem(info, false). The click that follows selects the item.
        if (!Bag.GetItem(Name, out Item)) Item = Bag.GetItem(GameDataManager.GetItemInfo(Name), false);
        Item.Btn_ItemClick();
    }

    /// <summary>
    /// Null-conditional access gives null when there is no chat window, and null == true is false,
    /// so a missing window counts as not chatting.
    /// </summary>
    static bool Chatting => Game.Window<Window_Chat>(WindowName.Window_Chat)?.gameObject.activeInHierarchy == true;

    static void EndChat()
    {
        // Each mask click advances the chat. The cap of 50 stops the loop if the chat never
        // closes, and the assertion then fails instead of hanging.
        for (int i = 0; i < 50 && Chatting; i++)
            Game.Click(Game.Window<Window_Chat>(WindowName.Window_Chat).m_MaskImage.gameObject);
        Assert.False(Chatting);
    }

    [Fact]
    public void TileBoardSnapsBackOffTheSlotsAndOpensWhenASwapCompletesTheGroup()
    {
        PeristeleLock Board = LockTests.Lock<PeristeleLock>("LockRulePeristele");
        GameObject Tile = Board.m_Triggers[0].gameObject;
        Assert.Equal("S1", Board.m_Triggers[0].sprite.name);
        // A downward drag of 60 ends off the slots, so the tile snaps back to zero and m_mykey
        // keeps [1,0,3,2].
        Assert.True(InputSimulator.Drag(Tile, new Vector2(0, -60)));
        Game.Wait();
        Assert.Equal(new[] { 1, 0, 3, 2 }, Board.m_mykey);
        Assert.Equal(Vector2.zero, Board.m_Triggers[0].rectTransform.anchoredPosition);
        Assert.False(Board.m_LockOpend);

        // the tile trails the pointer by half: 80 moves it onto the next slot, 40 along
        Assert.True(InputSimulator.Drag(Tile, new Vector2(80, 0)));
        Game.Wait();
        // The swap turns [1,0,3,2] into [0,1,3,2], lights tile 1's colour bar and disables the
        // dragged tile's PeristeleItemLock.
        Assert.Equal(new[] { 0, 1, 3, 2 }, Board.m_mykey);
        Assert.Equal(1, Board.m_Triggers[1].transform.Find("colourBarImage").GetComponent<Image>().color.a, 3);
        Assert.False(Tile.GetComponent<PeristeleItemLock>().enabled);

        // reset brings back the start with the first group open again
        Board.LockReset();
        Game.Wait();
        // The bar alpha back at 0 shows that the reset undid the first swap before the same drag
        // is repeated.
        Assert.Equal(0, Board.m_Triggers[1].transform.Find("colourBarImage").GetComponent<Image>().color.a, 3);
        Assert.True(InputSimulator.Drag(Tile, new Vector2(80, 0)));
        Game.Wait();
        Assert.False(Tile.GetComponent<PeristeleItemLock>().enabled);
        // Dragging tile 2 right swaps the last pair to give [0,1,2,3], which opens the board and
        // returns tile 0 to S0 at zero.
        Assert.True(InputSimulator.Drag(Board.m_Triggers[2].gameObject, new Vector2(80, 0)));
        Game.Wait();
        Assert.True(Board.m_LockOpend);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Board.m_mykey);
        Assert.Equal("S0", Board.m_Triggers[0].sprite.name);
        Assert.Equal(Vector2.zero, Board.m_Triggers[0].rectTransform.anchoredPosition);
    }

    [Fact]
    public void SnakeHeadsForgetTheirOrderAfterFiveWrongTouches()
    {
        FiveHeadSnakeLock Snake = LockTests.Lock<FiveHeadSnakeLock>("LockRuleSnake");
        // The touches 0, 1, 0 leave the heads shut, and 0, 0, 1, 0 after them open the lock once
        // Game.Wait(2) has run. The dot then shows and the mission's rock sits at x 407.
        Snake.Btn_TriggerClick(0);
        Snake.Btn_TriggerClick(1);
        Snake.Btn_TriggerClick(0);
        Assert.False(Snake.m_LockOpend);
        Snake.Btn_TriggerClick(0);
        Snake.Btn_TriggerClick(0);
        Snake.Btn_TriggerClick(1);
        Snake.Btn_TriggerClick(0);
        Game.Wait(2);
        Assert.True(Snake.m_LockOpend);
        Assert.Equal(1, Snake.m_dotImage.color.a, 3);
        Assert.Equal(407, Snake.m_mission.m_rockImage.transform.localPosition.x, 3);
    }

    [Fact]
    public void PuzzleTagsFollowTheSelectedItemAndOpeningTakesBothTags()
    {
        PuzzlePameLock Puzzle = LockTests.Lock<PuzzlePameLock>("LockRulePuzzle");
        // The princess tags are selected last, so these clicks use them: 1 sets key [0,1], a
        // second 1 puts that entry back to 0, and 0 shows S1 on trigger 0.
        Select("M1PrinceTags");
        Select("M1PrincessTags");
        Puzzle.Btn_TriggerClick(1);
        Assert.Equal(new[] { 0, 1 }, Puzzle.m_MyKey);
        Puzzle.Btn_TriggerClick(1);
        Assert.Equal(0, Puzzle.m_MyKey[1]);
        Puzzle.Btn_TriggerClick(0);
        Assert.Equal("S1", Puzzle.m_Triggers[0].sprite.name);

        // Switching to the prince tags and clicking 1 opens the puzzle. Both tag items leave the
        // bag, trigger 0 stops taking clicks, and the background tilts to 8 degrees.
        Select("M1PrinceTags");
        Puzzle.Btn_TriggerClick(1);
        Game.Wait();
        Assert.True(Puzzle.m_LockOpend);
        Assert.False(Bag.IsContain("M1PrincessTags"));
        Assert.False(Bag.IsContain("M1PrinceTags"));
        Assert.False(Puzzle.m_Triggers[0].raycastTarget);
        Assert.Equal(8, Puzzle.m_puzzleBgImage.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void AntCaveWaterOnlyReachesTheAntOnceEveryPlugIsSet()
    {
        AntCavePanel Cave = LockTests.Lock<AntCavePanel>("LockRuleAnt");
        // Watering with nothing selected leaves the entrance clickable. With the tome selected,
        // the entrance is disabled while the water runs and enabled again after the wait, with the
        // first water image hidden and the lock still shut.
        Cave.WateringButtonTouch();
        Assert.True(Cave.m_entranceIButton.raycastTarget);

        Select("M3TomeOfWaterMagic");
        Cave.WateringButtonTouch();
        Assert.False(Cave.m_entranceIButton.raycastTarget);
        Game.Wait(2);
        Assert.Equal(0, Cave.m_waterObject1[0].color.a, 3);
        Assert.True(Cave.m_entranceIButton.raycastTarget);
        Assert.False(Cave.m_LockOpend);

        // Once all four plug steps are saved, watering opens the lock: the fifth water image
        // shows, the ant moves to (195,158,0) and the entrance stays disabled.
        for (int i = 1; i <= 4; i++) GameDataManager.SaveOperationData("SetM3PlugButton" + i);
        Cave.WateringButtonTouch();
        Game.Wait(2);
        Assert.True(Cave.m_LockOpend);
        Assert.Equal(1, Cave.m_waterObject5[0].color.a, 3);
        Assert.Equal(new Vector3(195, 158, 0), Cave.m_antImage.transform.localPosition);
        Assert.False(Cave.m_entranceIButton.raycastTarget);

        // LockReset clears the saved plug steps and makes plug 0 clickable again.
        Cave.LockReset();
        Assert.False(GameDataManager.GetOperationData("SetM3PlugButton1"));
        Assert.True(Cave.plugButton[0].raycastTarget);
    }

    [Fact]
    public void MoaiTakesOnlyTheSelectedBallShowsTheBridgeAndGivesTheBallBack()
    {
        LeftMoaiPanel Moai = LockTests.Lock<LeftMoaiPanel>("LockRuleMoai");
        // With nothing selected and no done flag saved, setting the ball only shows text 30901.
        Moai.Btn_SetCrystalBall();
        Assert.Equal(LanguageManager.Instance.GetText("30901"), UIRoot.Instance.m_TopText.text);

        // With LockRuleMoaiDone saved and the roller selected, the ball leaves the bag and text
        // 30706 shows. After Game.Wait(3) the lock is open with the bridge shown, the tree
        // clickable and a chat running.
        GameDataManager.SaveOperationData("LockRuleMoaiDone");
        Select("M6Roller");
        Moai.Btn_SetCrystalBall();
        Assert.False(Bag.IsContain("M6Roller"));
        Assert.Equal(LanguageManager.Instance.GetText("30706"), UIRoot.Instance.m_TopText.text);
        Game.Wait(3);
        Assert.True(Moai.m_LockOpend);
        Assert.Equal(1, Moai.m_bridgeImage.color.a, 3);
        Assert.True(Moai.m_treeImage.raycastTarget);
        Assert.True(Game.Window<Window_Chat>(WindowName.Window_Chat).gameObject.activeInHierarchy);

        // Taking the ball back undoes the opening: the roller returns to the bag, LockRuleMoaiOpen
        // is cleared, the bridge hides and the lake takes clicks again.
        Moai.Btn_GetCrystalBall();
        Game.Wait();
        Assert.True(Bag.IsContain("M6Roller"));
        Assert.False(GameDataManager.GetOperationData("LockRuleMoaiOpen"));
        Assert.Equal(0, Moai.m_bridgeImage.color.a, 3);
        Assert.True(Moai.m_lakeImage.raycastTarget);
    }

    [Fact]
    public void RightMoaiKeepsItsLockOnceTheMoaiLockIsDoneAndMarksTheBallTakenDown()
    {
        RightMoaiPanel Moai = LockTests.Lock<RightMoaiPanel>("LockRuleMoaiRight");
        Select("M6Mattock");
        Moai.Btn_SetCrystalBall();
        Game.Wait(3);
        Assert.True(Moai.m_LockOpend);
        Assert.False(GameDataManager.GetOperationData("LockRuleTakeDown"));
        EndChat();

        // Once M7MoaiLock is saved, taking the mattock back keeps LockRuleMoaiRightOpen set, saves
        // LockRuleTakeDown and starts a chat. The EndChat above ensures that this chat is a new
        // one.
        GameDataManager.SaveOperationData("M7MoaiLock");
        Moai.Btn_GetCrystalBall();
        Game.Wait();
        Assert.True(Bag.IsContain("M6Mattock"));
        Assert.True(GameDataManager.GetOperationData("LockRuleMoaiRightOpen"));
        Assert.True(GameDataManager.GetOperationData("LockRuleTakeDown"));
        Assert.True(Chatting);
    }

    [Fact]
    public void ScaleCountsTheTenWeightAsOneTipsToTheHeavierPanAndOpensOnTheKeyTotal()
    {
        BalanceScalePanel Scale = LockTests.Lock<BalanceScalePanel>("LockRuleScale");
        Select("M6Roller");
        Scale.Btn_LeftWeight();
        Select("M6Mattock");
        Scale.Btn_RightWeight();
        Game.Wait(2);
        // localEulerAngles reports angles from 0 to 360, so a tilt of -20 reads 340, and
        // Mathf.DeltaAngle(0, 340) turns it back into -20 for the comparison.
        Assert.Equal(-20, Mathf.DeltaAngle(0, Scale.m_middleImage.transform.localEulerAngles.z), 1);
        Assert.Equal(20, Mathf.DeltaAngle(0, Scale.m_leftBalance.transform.localEulerAngles.z), 1);
        Assert.False(Bag.IsContain("M6Roller"));

        // Pressing each pan again takes its weight off: the roller returns to the bag and the
        // right weight image hides.
        Scale.Btn_LeftWeight();
        Scale.Btn_RightWeight();
        Assert.True(Bag.IsContain("M6Roller"));
        Assert.False(Scale.m_rightWeightImage[0].gameObject.activeSelf);

        Select("M6Roller");
        // On trigger 0 the roller shows as W10 and does not open the lock. Adding the mattock
        // there opens it and raises the top weight to y 116.
        Scale.Btn_TriggerClick(0);
        Assert.Equal("W10", Scale.m_weightImage[0].sprite.name);
        Assert.False(Scale.m_LockOpend);
        Select("M6Mattock");
        Scale.Btn_TriggerClick(0);
        Game.Wait();
        Assert.True(Scale.m_LockOpend);
        Assert.Equal(116, Scale.m_topWeightImage.transform.localPosition.y, 3);
    }

    [Fact]
    public void SafeKeysStartFromTheirFixedRowAndTheLightsFollowEveryKey()
    {
        SekikenPanel Safe = LockTests.Lock<SekikenPanel>("LockRuleSekiken");
        Assert.Equal(new[] { 3, 4, 1, 3 }, Safe.m_MyKey);
        Assert.Equal(new Vector2(20, 40), Safe.m_lightMoveTrans[1].anchoredPosition);
        // One click sends piece 1, whose key starts at 4, to y 0. LockReset brings the key back to
        // 4 and main piece 1 back to (20,40).
        Safe.Btn_TriggerClick(1);
        Game.Wait();
        Assert.Equal(new Vector2(20, 0), Safe.m_MoveTrans[1].anchoredPosition);
        Safe.LockReset();
        Assert.Equal(4, Safe.m_MyKey[1]);
        Assert.Equal(new Vector2(20, 40), Safe.m_mainSekikenMoveTrans[1].anchoredPosition);

        // A single click on key 0, which starts at 3, opens the SekikenPanel, and both its light
        // and its main piece end at (0,40).
        Safe.Btn_TriggerClick(0);
        Assert.True(Safe.m_LockOpend);
        Assert.Equal(new Vector2(0, 40), Safe.m_lightMoveTrans[0].anchoredPosition);
        Assert.Equal(new Vector2(0, 40), Safe.m_mainSekikenMoveTrans[0].anchoredPosition);
    }

    [Fact]
    public void OfficeBoxTurnsOnlyWithTheTomeAndOpensShowingItsOwnCode()
    {
        OfficeBoxPanel Box = LockTests.Lock<OfficeBoxPanel>("LockRuleOffice");
        // Without the tome, the click only shows text 30300 and key 0 stays at 0.
        Box.Btn_TriggerClick(0);
        Assert.Equal(LanguageManager.Instance.GetText("30300"), UIRoot.Instance.m_TopText.text);
        Assert.Equal(0, Box.m_MyKey[0]);

        Select("M3TomeOfWaterMagic");
        Box.Btn_TriggerClick(0);
        Assert.True(Box.m_LockOpend);
        Assert.True(Box.m_boxOnObject.activeSelf);
        Assert.False(Box.m_boxOffObject.activeSelf);
        Assert.Equal(new Vector2(20, 20), Box.m_MoveTrans[1].anchoredPosition);

        // The reload is expected to bring back both the opened box and the code [4,2,2,3].
        Box = LockTests.Lock<OfficeBoxPanel>("LockRuleOffice", false);
        Assert.True(Box.m_boxOnObject.activeSelf);
        Assert.Equal(new[] { 4, 2, 2, 3 }, Box.m_MyKey);
    }

    [Fact]
    public void CodeCaseGuideComesBackOnEachOpeningUntilItsCircleIsTaken()
    {
        M1CodeCaseLock Case = LockTests.Lock<M1CodeCaseLock>("LockRuleM1Case");
        // Opening saves guidGetM1Code, and the guide circle is checked at (132,20) once the chat
        // has ended.
        Case.Btn_TriggerClick(0);
        Game.Wait();
        Assert.True(Case.m_LockOpend);
        Assert.True(GameDataManager.GetQuidData("guidGetM1Code"));
        EndChat();
        GuideClick Guide = UIRoot.Instance.m_Guide;
        Assert.True(Guide.gameObject.activeSelf);
        Assert.Equal(new Vector2(132, 20), Guide.m_Circle.anchoredPosition);

        // Guide is read from UIRoot again after the restart instead of reusing the earlier
        // reference. Clicking its circle saves guid06 and moves the circle to (-465,0).
        Case = LockTests.Lock<M1CodeCaseLock>("LockRuleM1Case", false);
        Guide = UIRoot.Instance.m_Guide;
        EndChat();
        Game.Click(Guide.m_BtnCircle.gameObject);
        Assert.True(GameDataManager.GetQuidData("guid06"));
        EndChat();
        Assert.Equal(new Vector2(-465, 0), Guide.m_Circle.anchoredPosition);

        // A third load, made after guid06 is saved, starts no chat.
        LockTests.Lock<M1CodeCaseLock>("LockRuleM1Case", false);
        Assert.False(Chatting);
    }

    [Fact]
    public void CabinetShowsItsHiddenThingOnlyOnceTableAndPowderAreDone()
    {
        M2WoodenCabinetPane Cabinet = LockTests.Lock<M2WoodenCabinetPane>("LockRuleCabinet");
        // With only the table step saved, the cabinet opens but keeps its hidden object off.
        // Saving the powder step and reloading shows the object and starts a chat.
        GameDataManager.SaveOperationData("M2StoneTablePanel");
        Cabinet.Btn_TriggerClick(0);
        Assert.True(Cabinet.m_LockOpend);
        Assert.False(Cabinet.m_invincibilityObject.activeSelf);

        GameDataManager.SaveOperationData("M2UserPowderButton");
        Cabinet = LockTests.Lock<M2WoodenCabinetPane>("LockRuleCabinet", false);
        Assert.True(Cabinet.m_invincibilityObject.activeSelf);
        Assert.True(Chatting);
    }
}
