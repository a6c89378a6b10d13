// Jobs 20-22, 24 beyond PlayTests: bag pops, DoorPopPanel with DrawSpell and its gold skip, UIDETB, MoreGetOrSetItem and MoveBox, cursor and irregular button.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public static class PlayMore
{
    public static Window_Bag Bag { get { return Game.Window<Window_Bag>(WindowName.Window_Bag); } }

    public static void Start(int Mission = 1)
    {
        Game.Boot();
        GameManager.Instance.StartMission(Mission);
        EndChat();
    }

    public static void EndChat()
    {
        Window_Chat Chat = Game.Window<Window_Chat>(WindowName.Window_Chat);
        while (Chat != null && Chat.gameObject.activeInHierarchy)
        {
            Game.Click(Chat.m_MaskImage.gameObject);
        }
    }

    public static GameObject Content(string Name)
    {
        return Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name), MissionManager.Instance.m_MissionNow.transform);
    }

    public static T Init<T>(GameObject Obj) where T : OperationBase
    {
        foreach (T Op in Obj.GetComponentsInChildren<T>(true))
        {
            Op.Init();
        }
        return Obj.GetComponentInChildren<T>(true);
    }

    public static BagItem Give(string Name, ItemType Type = ItemType.Normal)
    {
        BagItem Item = Bag.GetItem(new ItemInfo(Name, null, Type, AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name)), false);
        Game.Wait();
        return Item;
    }
}

public class PlayMoreTests
{
    [Fact]
    public void BagItemOpensItsPopWhoseCloseUnselectsItAndTheWaterGameStarts()
    {
        PlayMore.Start(2);
        BagItem Item = PlayMore.Give("PlayMoreWaterGame", ItemType.BagPop);
        PlayMore.EndChat();
        PlayMore.Bag.SelectItem(Item);
        Game.Wait();
        M3SmallGame Pop = Game.Find("PlayMoreWaterGame").GetComponent<M3SmallGame>();
        Assert.Equal(MissionManager.Instance.m_PopPanel, Pop.transform.parent);
        Assert.True(UIRoot.Instance.m_PopsBg.gameObject.activeSelf);
        Assert.True(PlayMore.Bag.IsSelect("PlayMoreWaterGame"));
        Pop.Btn_Close();
        Assert.False(Pop.gameObject.activeSelf);
        Assert.False(PlayMore.Bag.IsSelectItem());

        PlayMore.Bag.SelectItem(Item);
        Game.Wait();
        Assert.True(Pop.gameObject.activeSelf);
        Pop.ButtonTouchStartAgain();
        Assert.False(Pop.m_startAgain.gameObject.activeSelf);
    }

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
        PlayMore.Start();
        DoorPopPanel Door = PlayMore.Content("PlayMoreDoor").GetComponent<DoorPopPanel>();
        Door.Init();
        Door.Btn_Open();
        Game.Wait();
        DrawSpell Spell = Door.GetComponentInChildren<DrawSpell>();
        int[] Spell2 = { -1, 1, 0, 1, 1, 1, 0, 0, -1, -1, 0, -1, 1, -1, 0, 0, -1, 1 };
        DrawPath(Spell, Spell2);
        Assert.False(GameDataManager.GetOpreationData("DrawSpell2"));

        GameDataManager.SaveOperationData("M2StoneTablePanel");
        DrawPath(Spell, -1, 1, 0, 1, 1, 1);
        Assert.False(GameDataManager.GetOpreationData("DrawSpell2"));
        DrawPath(Spell, Spell2);
        Assert.True(GameDataManager.GetOpreationData("DrawSpell2"));
        Assert.Equal(1, Door.m_SpellImages[2].color.a);
        Assert.Equal(0, Door.m_SpellImages[0].color.a);

        GameDataManager.Gold = 2;
        Door.Skip();
        Assert.True(Game.Window<Window_CW>(WindowName.Window_CW).gameObject.activeInHierarchy);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.False(GameDataManager.GetOpreationData("PlayMoreDoorOpen"));
        GameDataManager.Gold = 5;
        Door.Skip();
        Assert.Equal(2, GameDataManager.Gold);
        Assert.True(GameDataManager.GetOpreationData("PlayMoreDoorOpen"));
        Assert.False(Door.m_skipImage.gameObject.activeSelf);
    }

    [Fact]
    public void ItemScratchesOffOrDrawsTheImage()
    {
        PlayMore.Start();
        GameObject Obj = PlayMore.Content("PlayMoreDust");
        PlayMore.Init<UIDETB>(Obj);
        GameObject Dust = Obj.transform.Find("Dust").gameObject, Paint = Obj.transform.Find("Paint").gameObject;
        Assert.True(InputSimulator.Drag(Dust, new Vector2(10, 0)));
        Assert.Equal(LanguageManager.Instance.GetText("2_1"), UIRoot.Instance.m_TopText.text);
        Assert.False(GameDataManager.GetOpreationData("PlayMoreDusted"));

        Game.Click(PlayMore.Give("PlayMoreCloth").gameObject);
        InputSimulator.Drag(Dust, new Vector2(10, 0));
        Assert.True(GameDataManager.GetOpreationData("PlayMoreDusted"));
        Assert.False(PlayMore.Bag.IsContain("PlayMoreCloth"));
        Assert.False(Dust.GetComponent<Image>().enabled);

        Game.Click(PlayMore.Give("PlayMoreBrush").gameObject);
        InputSimulator.Drag(Paint, new Vector2(10, 0));
        Assert.True(GameDataManager.GetOpreationData("PlayMorePainted"));
        Assert.True(PlayMore.Bag.IsContain("PlayMoreBrush"));
        Assert.False(Paint.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void MoreOperationAppliesItsExtraChangesOnceAllListedAreDoneAndTheBoxSlides()
    {
        PlayMore.Start();
        GameObject Obj = PlayMore.Content("PlayMoreOps");
        PlayMore.Init<GetOrSetItem>(Obj);
        Game.Wait();
        Image MarkA = Obj.transform.Find("MarkA").GetComponent<Image>(), MarkB = Obj.transform.Find("MarkB").GetComponent<Image>();
        Game.Click(Obj.transform.Find("A").gameObject);
        Assert.True(GameDataManager.GetOpreationData("PlayMoreA"));
        Assert.Equal(1, MarkA.color.a);
        Game.Click(Obj.transform.Find("B").gameObject);
        Assert.Equal(0, MarkB.color.a);
        Assert.Equal(1, MarkA.color.a);

        Transform Box = Obj.transform.Find("Box");
        GameObject Crate = Obj.transform.Find("Crate").gameObject;
        Assert.True(InputSimulator.Click(Crate));
        Assert.False(Crate.GetComponent<Image>().raycastTarget);
        Game.Wait(0.5f);
        Assert.InRange(Box.localPosition.x, -140f, 295f);
        Game.Wait();
        Assert.Equal(-145, Box.localPosition.x, 1);

        Game.Restart();
        GameManager.Instance.StartMission(1);
        Obj = PlayMore.Content("PlayMoreOps");
        PlayMore.Init<GetOrSetItem>(Obj);
        Game.Wait();
        Assert.Equal(0, Obj.transform.Find("MarkA").GetComponent<Image>().color.a);
        Assert.Equal(-145, Obj.transform.Find("Box").localPosition.x, 1);
    }

    [Fact]
    public void CursorSwingsWhileShownAndIrregularButtonLetsClicksThroughClearPixels()
    {
        PlayMore.Start();
        GameObject Obj = PlayMore.Content("PlayMoreHelpers");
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
