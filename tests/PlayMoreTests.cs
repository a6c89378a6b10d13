/*
 * More of play than PlayTests covers: bag pops, DoorPopPanel with DrawSpell and its gold skip, UIDETB, MoreGetOrSetItem and MoveBox, cursor and irregular button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayMoreTests
{
    [Fact]
    public void BagItemOpensItsPopWhoseCloseUnselectsItAndTheWaterGameLeadsToMission4()
    {
        // Play.Start(2) opens Mission3. The loop taps the story's background at most 20 times and
        // stops as soon as the story closes.
        Play.Start(2);
        Window_Illustration Story = ((Mission3)MissionManager.Instance.m_MissionNow).m_illustration;
        for (int i = 0; i < 20 && Story.gameObject.activeSelf; i++)
        {
            Game.Click(Story.transform.Find("Bg").gameObject);
        }
        BagItem Item = Play.Give("PlayMoreWaterGame", ItemType.BagPop);
        Play.EndChat();
        // Clicking a pop item opens the pop under the mission's pop panel, shows its backdrop and
        // keeps the item selected. Closing the pop hides it and clears the selection.
        Game.Click(Item.gameObject);
        M3SmallGame Pop = Game.Find("PlayMoreWaterGame").GetComponent<M3SmallGame>();
        Assert.Equal(MissionManager.Instance.m_PopPanel, Pop.transform.parent);
        Assert.True(UIRoot.Instance.m_PopsBg.gameObject.activeSelf);
        Assert.True(Play.Bag.IsSelect("PlayMoreWaterGame"));
        Pop.Btn_Close();
        Assert.False(Pop.gameObject.activeSelf);
        Assert.False(Play.Bag.IsSelectItem());

        // The second click shows the same pop object again.
        Game.Click(Item.gameObject);
        Assert.True(Pop.gameObject.activeSelf);
        Play.EndChat();
        // The restart button hides and the run begins.
        Pop.ButtonTouchStartAgain();
        Assert.False(Pop.m_startAgain.gameObject.activeSelf);
        // the player runs 2 px a frame at 30 fps from -292 to 370
        Game.Wait(12);
        // 662 px at 2 px a frame is 331 frames, about 11 s at 30 fps, so 12 s reaches the end and
        // its chat.
        Assert.True(Game.Window<Window_Chat>(WindowName.Window_Chat).gameObject.activeInHierarchy);
        Play.EndChat();
        // Ending that chat marks the water game done and moves on to Mission4.
        Assert.True(GameDataManager.IsCompleteTwoMission);
        Assert.IsType<Mission4>(MissionManager.Instance.m_MissionNow);
    }

    /// <summary>
    /// Cells holds column and row pairs and needs an even length. Each pair maps to the point
    /// (column*150, row*100) in m_Trans, so (-1, 1) becomes (-150, 100), and the main camera turns
    /// that into screen space. The first point begins the drag and the rest continue it. Then the
    /// drag ends and the pointer is released.
    /// </summary>
    static void DrawPath(DrawSpell Spell, params int[] Cells)
    {
        PointerEventData Data = new PointerEventData(EventSystem.current);
        for (int i = 0; i < Cells.Length; i += 2)
        {
            Data.position = RectTransformUtility.WorldToScreenPoint(Camera.main, Spell.m_Trans.TransformPoint(new Vector3(Cells[i] * 150, Cells[i + 1] * 100, 0)));
            EngineLoop.SetPointer(Data.position, true);
            if (i == 0) Spell.OnBeginDrag(Data);
            else Spell.OnDrag(Data);
        }
        Spell.OnEndDrag(Data);
        EngineLoop.SetPointer(Data.position, false);
        Game.Wait();
    }

    [Fact]
    public void DoorPopDrawsASpellOnlyAfterItsPanelAndSkipsForGold()
    {
        Play.Start();
        DoorPopPanel Door = Play.Content("PlayMoreDoor").GetComponent<DoorPopPanel>();
        Door.Init();
        Door.Btn_Open();
        Game.Wait();
        DrawSpell Spell = Door.GetComponentInChildren<DrawSpell>();
        int[] Spell2 = { -1, 1, 0, 1, 1, 1, 0, 0, -1, -1, 0, -1, 1, -1, 0, 0, -1, 1 };
        // Drawn before M2StoneTablePanel is saved, the full pattern is not recorded.
        DrawPath(Spell, Spell2);
        Assert.False(GameDataManager.GetOperationData("DrawSpell2"));

        GameDataManager.SaveOperationData("M2StoneTablePanel");
        // After that save, three points of the pattern still fail. The full nine record
        // DrawSpell2, show spell image 2 and hide image 0.
        DrawPath(Spell, -1, 1, 0, 1, 1, 1);
        Assert.False(GameDataManager.GetOperationData("DrawSpell2"));
        DrawPath(Spell, Spell2);
        Assert.True(GameDataManager.GetOperationData("DrawSpell2"));
        Assert.Equal(1, Door.m_SpellImages[2].color.a);
        Assert.Equal(0, Door.m_SpellImages[0].color.a);

        // The skip costs 3 gold. With 2 gold it opens the window and keeps both the gold and the
        // door shut. With 5 gold it leaves 2, opens the door and hides the skip image.
        GameDataManager.Gold = 2;
        Door.Skip();
        Assert.True(Game.Window<Window_CW>(WindowName.Window_CW).gameObject.activeInHierarchy);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.False(GameDataManager.GetOperationData("PlayMoreDoorOpen"));
        GameDataManager.Gold = 5;
        Door.Skip();
        Assert.Equal(2, GameDataManager.Gold);
        Assert.True(GameDataManager.GetOperationData("PlayMoreDoorOpen"));
        Assert.False(Door.m_skipImage.gameObject.activeSelf);
    }

    /// <summary>
    /// Dragging the dust with nothing selected is accepted but only shows the hint text. The cloth
    /// clears the dust and is used up, while the brush paints and stays in the bag.
    /// </summary>
    [Fact]
    public void ItemScratchesOffOrDrawsTheImage()
    {
        Play.Start();
        GameObject Obj = Play.Content("PlayMoreDust");
        Play.Init<UIDETB>(Obj);
        GameObject Dust = Obj.transform.Find("Dust").gameObject, Paint = Obj.transform.Find("Paint").gameObject;
        Assert.True(InputSimulator.Drag(Dust, new Vector2(10, 0)));
        Assert.Equal(LanguageManager.Instance.GetText("2_1"), UIRoot.Instance.m_TopText.text);
        Assert.False(GameDataManager.GetOperationData("PlayMoreDusted"));

        Game.Click(Play.Give("PlayMoreCloth").gameObject);
        InputSimulator.Drag(Dust, new Vector2(10, 0));
        Assert.True(GameDataManager.GetOperationData("PlayMoreDusted"));
        Assert.False(Play.Bag.IsContain("PlayMoreCloth"));
        Assert.False(Dust.GetComponent<Image>().enabled);

        Game.Click(Play.Give("PlayMoreBrush").gameObject);
        InputSimulator.Drag(Paint, new Vector2(10, 0));
        Assert.True(GameDataManager.GetOperationData("PlayMorePainted"));
        Assert.True(Play.Bag.IsContain("PlayMoreBrush"));
        Assert.False(Paint.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void MoreOperationAppliesItsExtraChangesOnceAllListedAreDoneAndTheBoxSlides()
    {
        Play.Start();
        GameObject Obj = Play.Content("PlayMoreOps");
        Play.Init<GetOrSetItem>(Obj);
        Game.Wait();
        Image MarkA = Obj.transform.Find("MarkA").GetComponent<Image>(), MarkB = Obj.transform.Find("MarkB").GetComponent<Image>();
        // A's click records PlayMoreA and shows MarkA. B's click leaves MarkB hidden and does not
        // clear MarkA.
        Game.Click(Obj.transform.Find("A").gameObject);
        Assert.True(GameDataManager.GetOperationData("PlayMoreA"));
        Assert.Equal(1, MarkA.color.a);
        Game.Click(Obj.transform.Find("B").gameObject);
        Assert.Equal(0, MarkB.color.a);
        Assert.Equal(1, MarkA.color.a);

        Transform Box = Obj.transform.Find("Box");
        GameObject Crate = Obj.transform.Find("Crate").gameObject;
        // The crate takes one click and then stops catching raycasts. The box slides to -145 and
        // is still between the ends half a second in.
        Assert.True(InputSimulator.Click(Crate));
        Assert.False(Crate.GetComponent<Image>().raycastTarget);
        Game.Wait(0.5f);
        Assert.InRange(Box.localPosition.x, -140f, 295f);
        Game.Wait();
        Assert.Equal(-145, Box.localPosition.x, 1);

        // After a restart and Init, the box is placed at -145 again, while MarkA is hidden.
        Game.Restart();
        GameManager.Instance.StartMission(1);
        Obj = Play.Content("PlayMoreOps");
        Play.Init<GetOrSetItem>(Obj);
        Game.Wait();
        Assert.Equal(0, Obj.transform.Find("MarkA").GetComponent<Image>().color.a);
        Assert.Equal(-145, Obj.transform.Find("Box").localPosition.x, 1);
    }

    /// <summary>
    /// The cursor swings, reaching 15 and then 0 after half-second steps. It holds still while
    /// inactive and moves again once shown.
    /// </summary>
    [Fact]
    public void CursorSwingsWhileShownAndIrregularButtonLetsClicksThroughClearPixels()
    {
        Play.Start();
        GameObject Obj = Play.Content("PlayMoreHelpers");
        RectTransform Cursor = Obj.transform.Find("Cursor") as RectTransform;
        Game.Wait(0.5f);
        Assert.Equal(15, Cursor.anchoredPosition.x, 0);
        Game.Wait(0.5f);
        Assert.Equal(0, Cursor.anchoredPosition.x, 0);
        Game.Wait(0.25f);
        Cursor.gameObject.SetActive(false);
        float Paused = Cursor.anchoredPosition.x;
        Game.Wait(0.5f);
        Assert.Equal(Paused, Cursor.anchoredPosition.x);
        Cursor.gameObject.SetActive(true);
        Game.Wait(0.1f);
        Assert.NotEqual(Paused, Cursor.anchoredPosition.x);

        GameObject Back = Obj.transform.Find("Back").gameObject;
        // Back sits under Shape, whose pixels catch the click. With every pixel set to alpha 0.05
        // the click passes through, so the button's cut-off is above 0.05.
        Assert.False(InputSimulator.Click(Back));
        Texture2D Tex = Obj.transform.Find("Shape").GetComponent<Image>().sprite.texture;
        for (int x = 0; x < Tex.width; x++)
        {
            for (int y = 0; y < Tex.height; y++)
            {
                Tex.SetPixel(x, y, new Color(1, 1, 1, 0.05f));
            }
        }
        Tex.Apply();
        Assert.True(InputSimulator.Click(Back));
    }
}
