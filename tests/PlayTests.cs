/*
 * Dialogue, mission-1 guide, stories and ending, bag, item operations, panels and pops, scene helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared helpers for the play tests; Bag and Chat look the window up again on each read, so they
/// follow whatever instance is current after a restart.
/// </summary>
public static class Play
{
    public static Window_Bag Bag { get { return Game.Window<Window_Bag>(WindowName.Window_Bag); } }

    public static Window_Chat Chat { get { return Game.Window<Window_Chat>(WindowName.Window_Chat); } }

    /// <summary>
    /// Instantiates the named prefab under the running mission's transform, so it needs a mission
    /// started first, and waits once so the new object's start-up code has run before the caller
    /// inspects it.
    /// </summary>
    public static GameObject Content(string Name)
    {
        GameObject Obj = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name), MissionManager.Instance.m_MissionNow.transform);
        Game.Wait();
        return Obj;
    }

    /// <summary>
    /// Each click on the mask either finishes the typing of the current line or moves on, so the
    /// loop repeats until the chat window is gone or hidden. A chat that never closes keeps this
    /// loop running.
    /// </summary>
    public static void EndChat()
    {
        while (Chat != null && Chat.gameObject.activeInHierarchy)
        {
            Game.Click(Chat.m_MaskImage.gameObject);
        }
    }

    /// <summary>
    /// Boots, starts the mission (1 by default) and dismisses any chat that opens with it, leaving
    /// the scene ready for input.
    /// </summary>
    public static void Start(int Mission = 1)
    {
        Game.Boot();
        GameManager.Instance.StartMission(Mission);
        EndChat();
    }

    /// <summary>
    /// Calls Init on every component of type T under Obj, inactive ones included, so saved state is
    /// applied to all of them. It returns only the first one found.
    /// </summary>
    public static T Init<T>(GameObject Obj) where T : OperationBase
    {
        foreach (T Op in Obj.GetComponentsInChildren<T>(true))
        {
            Op.Init();
        }
        return Obj.GetComponentInChildren<T>(true);
    }

    /// <summary>
    /// Adds an item whose sprite has the same name as the item. The false argument is passed the
    /// same way in the other tests when an item is added directly. It waits once so the bag entry
    /// exists before it is returned.
    /// </summary>
    public static BagItem Give(string Name, ItemType Type = ItemType.Normal)
    {
        BagItem Item = Bag.GetItem(new ItemInfo(Name, null, Type, AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name)), false);
        Game.Wait();
        return Item;
    }
}

public class PlayChatTests
{
    [Fact]
    public void DialogueTypesTapsThroughSavesAndCallsBack()
    {
        Game.Boot();
        GameManager.Instance.StartMission(1);
        // Waits a few frames without clicking, so the first line is still being typed when
        // checked.
        EngineLoop.RunFrames(3);

        Window_Chat Window = Play.Chat;
        Assert.True(Window.gameObject.activeInHierarchy);
        string Full = LanguageManager.Instance.GetText("2_1");
        // Only part of the text is shown while typing, so the full text must not match yet.
        Assert.NotEqual(Full, Window.m_ContentText.text);
        // The first click completes the line rather than advancing it.
        Assert.True(InputSimulator.Click(Window.m_MaskImage.gameObject));
        Assert.Equal(Full, Window.m_ContentText.text);
        string FirstSpeaker = Window.m_ChNameTexts[0].text + Window.m_ChNameTexts[1].text;
        Assert.NotEmpty(FirstSpeaker);

        Game.Click(Window.m_MaskImage.gameObject);
        Game.Wait(3);
        Assert.Equal(LanguageManager.Instance.GetText("2_2"), Window.m_ContentText.text);
        Assert.NotEmpty(Window.m_ChNameTexts[0].text);
        Assert.NotEmpty(Window.m_ChNameTexts[1].text);
        // The chat is saved as watched only when it closes, not while its last line is showing.
        Assert.False(GameDataManager.GetOperationData("WatchChat2"));

        Game.Click(Window.m_MaskImage.gameObject);
        Assert.False(Window.gameObject.activeInHierarchy);
        Assert.True(GameDataManager.GetOperationData("WatchChat2"));

        int Called = 0;
        // Chat 2 was just watched, so starting it again returns false. Passing false for chat 3
        // lets it start, and it is then not saved as watched.
        Assert.False(Window_Chat.ChargeStartChat("2", () => Called++));
        Assert.True(Window_Chat.ChargeStartChat("3", () => Called++, false));
        Game.Wait(10);
        Play.EndChat();
        // Of the two callbacks passed above, only one ran by the time chat 3 closed.
        Assert.Equal(1, Called);
        Assert.False(GameDataManager.GetOperationData("WatchChat3"));

        // a chat over a picture runs no callback of an earlier chat
        Assert.True(Window_Chat.ChargeStartChat("4", (Sprite)null, false));
        Game.Wait(10);
        Play.EndChat();
        Assert.Equal(1, Called);
    }
}

public class PlayOperationTests
{
    [Fact]
    public void GetOrSetItemChecksPrerequisitesAndItemThenChangesTheSceneAndIsRestored()
    {
        Game.Boot();
        GameManager.Instance.StartMission(1);
        Play.EndChat();
        Window_Bag Bag = Play.Bag;
        // The map is given first because the door's result shows it taken from the bag.
        Bag.GetItem(GameDataManager.GetItemInfo("PlayMap"), false);
        GameObject Ops = Play.Content("PlayOps");
        GameObject Key = Ops.transform.Find("Key").gameObject, Door = Ops.transform.Find("Door").gameObject;

        // Clicking the door before the key is found only shows a top text and saves nothing.
        Game.Click(Door);
        Assert.Equal(LanguageManager.Instance.GetText("2_1"), UIRoot.Instance.m_TopText.text);
        Assert.False(GameDataManager.GetOperationData("PlayDoor"));

        // The key counts as found and goes into the bag at once. Its scene object still shows and
        // hides only after about 1.5 s.
        Assert.True(InputSimulator.Click(Key));
        Assert.True(GameDataManager.GetOperationData("PlayKeyFound"));
        Assert.True(Bag.IsContain("PlayKey"));
        Assert.True(Key.activeSelf);
        Game.Wait(1.5f);
        Assert.False(Key.activeSelf);

        // With the key in the bag but not selected, the door gives a different text and stays
        // closed.
        Game.Click(Door);
        Assert.Equal(LanguageManager.Instance.GetText("2_2"), UIRoot.Instance.m_TopText.text);
        Assert.False(GameDataManager.GetOperationData("PlayDoor"));

        BagItem KeyItem;
        Assert.True(Bag.GetItem("PlayKey", out KeyItem));
        // Tapping the bag item selects it, and clicking the door while it is selected opens the
        // door.
        Game.Click(KeyItem.gameObject);
        Assert.True(Bag.IsSelect("PlayKey"));
        Game.Click(Door);
        Assert.True(GameDataManager.GetOperationData("PlayDoor"));
        // Opening takes both the key and the map, gives the gem, shows the open state, makes the
        // door image see-through and unclickable, and starts a chat.
        Assert.False(Bag.IsContain("PlayKey"));
        Assert.False(Bag.IsContain("PlayMap"));
        Assert.True(Bag.IsContain("PlayGem"));
        Assert.True(Ops.transform.Find("Open").gameObject.activeSelf);
        Assert.False(Door.GetComponent<Image>().raycastTarget);
        Assert.Equal(0, Door.GetComponent<Image>().color.a);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);

        // After a restart nothing in the scene has been reset yet; the bag comes from saved data,
        // and Init rebuilds the scene from the saved operation flags.
        Game.Restart();
        GameManager.Instance.StartMission(1);
        Assert.True(Play.Bag.IsContain("PlayGem"));
        Assert.False(Play.Bag.IsContain("PlayMap"));
        Ops = Play.Content("PlayOps");
        foreach (GetOrSetItem Op in Ops.GetComponentsInChildren<GetOrSetItem>(true))
        {
            Op.Init();
        }
        Assert.False(Ops.transform.Find("Key").gameObject.activeSelf);
        Assert.True(Ops.transform.Find("Open").gameObject.activeSelf);
        Assert.Equal(0, Ops.transform.Find("Door").GetComponent<Image>().color.a);
    }
}

public class PlayBagTests
{
    /// <summary>
    /// Builds item info whose sprite is the "Big" picture for that name.
    /// </summary>
    static ItemInfo Info(string Name, ItemType Type)
    {
        return new ItemInfo(Name, null, Type, AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name + "Big"));
    }

    /// <summary>
    /// Finds the bag entry by name, failing the test if it is missing, and clicks it.
    /// </summary>
    static void Tap(string Name)
    {
        BagItem Item;
        Assert.True(Play.Bag.GetItem(Name, out Item));
        Game.Click(Item.gameObject);
    }

    [Fact]
    public void BagSelectsShowsBigPictureCombinesSplitsAndUses()
    {
        Game.Boot();
        GameManager.Instance.StartMission(1);
        Play.EndChat();
        Window_Bag Bag = Play.Bag;
        // Combination and split rules are set on the bag directly, so this test does not rely on
        // any configured recipes.
        Bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "PlayRod", m_Part2Name = "PlayLine", m_CombiName = new[] { "PlayFishingRod" } } };
        Bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "PlayBox", m_CombiName = new[] { "PlayLid", "PlayCoin" } } };
        Bag.GetItem(Info("PlayRod", ItemType.Combi));
        Bag.GetItem(Info("PlayLine", ItemType.Combi));
        Bag.GetItem(Info("PlayBox", ItemType.Split));
        Bag.GetItem(GameDataManager.GetItemInfo("M3TomeOfWaterMagic"), false);
        Game.Wait(2);

        // Tapping a selected item again deselects it and hides the combine or split icon.
        Tap("PlayRod");
        Assert.True(Bag.m_CSIcon.enabled);
        Tap("PlayRod");
        Assert.False(Bag.m_CSIcon.enabled);
        Assert.Null(Bag.m_SelectedItem);

        // With the rod selected, tapping the line selects the line. The big-icon button then
        // combines the pair into the fishing rod, selects it and saves its flag.
        Tap("PlayRod");
        Tap("PlayLine");
        Assert.True(Bag.IsSelect("PlayLine"));
        Bag.Btn_BigIconClick();
        Assert.False(Bag.IsContain("PlayRod"));
        Assert.False(Bag.IsContain("PlayLine"));
        Assert.True(Bag.IsSelect("PlayFishingRod"));
        Assert.True(GameDataManager.GetOperationData("PlayFishingRod"));
        Assert.False(Bag.m_CSIcon.enabled);

        // A split item shows the icon too, and using it replaces the box with both of its parts.
        Tap("PlayBox");
        Assert.True(Bag.m_CSIcon.enabled);
        Bag.Btn_BigIconClick();
        Assert.False(Bag.IsContain("PlayBox"));
        Assert.True(Bag.IsContain("PlayLid") && Bag.IsContain("PlayCoin"));

        // This item shows the icon, but the big-icon button keeps it in the bag. Only closing the
        // big view hides the icon.
        Tap("M3TomeOfWaterMagic");
        Assert.True(Bag.m_CSIcon.enabled);
        Bag.Btn_BigIconClick();
        Assert.True(Bag.IsContain("M3TomeOfWaterMagic"));
        Bag.Btn_CloseBig();
        Assert.False(Bag.m_CSIcon.enabled);

        // a removed item leaves no big picture and is no longer the first part of a combination
        Bag.GetItem(Info("PlayRod", ItemType.Combi), false);
        Bag.GetItem(Info("PlayLine", ItemType.Combi), false);
        Bag.GetItem(Info("PlayHook", ItemType.Combi), false);
        Tap("PlayRod");
        Tap("PlayLine");
        // After the rod is deleted while the line is selected, tapping the hook must only select
        // the hook, with nothing combined.
        Bag.DeleteItem("PlayRod");
        Tap("PlayHook");
        Assert.True(Bag.IsSelect("PlayHook"));
        Bag.RemoveItemForName("PlayHook");
        Assert.False(Bag.m_CSIcon.enabled);
        Bag.DeleteItem("PlayLine");

        Tap("PlayCoin");
        // UseItem(false) clears the selection but keeps the item; UseItem() removes it.
        Bag.UseItem(false);
        Assert.True(Bag.IsContain("PlayCoin"));
        Assert.False(Bag.IsSelectItem());
        Tap("PlayCoin");
        Bag.UseItem();
        Assert.False(Bag.IsContain("PlayCoin"));
        Bag.RemoveItemForName("PlayLid");
        Assert.False(Bag.IsContain("PlayLid"));
        // The saved bag data holds only the two items left, compared in sorted order.
        Assert.Equal(new[] { "M3TomeOfWaterMagic", "PlayFishingRod" }, GameDataManager.m_BagData.OrderBy(n => n));

        // Bag contents are kept per mission: mission 2 does not show the fishing rod, and back in
        // mission 1 it is there again.
        GameManager.Instance.BackToStart();
        GameManager.Instance.StartMission(2);
        Play.EndChat();
        Assert.False(Play.Bag.IsContain("PlayFishingRod"));
        GameManager.Instance.BackToStart();
        GameManager.Instance.StartMission(1);
        Assert.True(Play.Bag.IsContain("PlayFishingRod"));
    }
}

public class PlaySceneTests
{
    /// <summary>
    /// Boots into mission 1, adds the test scene and runs Init on every operation in it, inactive
    /// ones included.
    /// </summary>
    static GameObject Scene()
    {
        Game.Boot();
        GameManager.Instance.StartMission(1);
        Play.EndChat();
        GameObject Obj = Play.Content("PlayScene");
        foreach (OperationBase Op in Obj.GetComponentsInChildren<OperationBase>(true))
        {
            Op.Init();
        }
        return Obj;
    }

    [Fact]
    public void PanelsFadeThroughBlackAndPopsShowTheirBackdrop()
    {
        GameObject Obj = Scene();
        PanelBase Panel = Obj.transform.Find("Panel").GetComponent<PanelBase>();
        Panel.Btn_Open();
        // Two frames in, the black cover is up and the panel is not shown yet. After a wait the
        // panel is shown and the cover is gone.
        EngineLoop.RunFrames(2);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(UIRoot.Instance.m_BlackImage.gameObject.activeSelf);
        Game.Wait();
        Assert.True(Panel.gameObject.activeSelf);
        Assert.False(UIRoot.Instance.m_BlackImage.gameObject.activeSelf);
        MissionManager.Instance.m_MissionNow.Btn_ClosePanel();
        Game.Wait();
        Assert.False(Panel.gameObject.activeSelf);

        PopBase Pop = Obj.transform.Find("Pop").GetComponent<PopBase>();
        Pop.Btn_Open();
        Assert.True(Pop.gameObject.activeSelf);
        // Opening moves the pop under the mission's pop panel and shows the shared backdrop at a
        // fixed size. Closing hides both.
        Assert.Equal(MissionManager.Instance.m_PopPanel, Pop.transform.parent);
        Assert.True(UIRoot.Instance.m_PopsBg.gameObject.activeSelf);
        Assert.Equal(new Vector2(440, 340), UIRoot.Instance.m_PopsFg.sizeDelta);
        Assert.True(MissionManager.Instance.isHavePop());
        Pop.Btn_Close();
        Assert.False(Pop.gameObject.activeSelf);
        Assert.False(UIRoot.Instance.m_PopsBg.gameObject.activeSelf);
    }

    [Fact]
    public void SceneHelpersStartChatsAndShowTexts()
    {
        GameObject Obj = Scene();
        // With no item selected, the hint only shows a top text and starts no chat.
        Game.Click(Obj.transform.Find("Hint").gameObject);
        Assert.Equal(LanguageManager.Instance.GetText("2_1"), UIRoot.Instance.m_TopText.text);
        Assert.False(Play.Chat.gameObject.activeInHierarchy);

        Game.Click(Obj.transform.Find("Talk").gameObject);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Play.EndChat();
        // The chat started by the scene is not saved as watched.
        Assert.False(GameDataManager.GetOperationData("WatchChat3"));

        // With the lamp selected, the same hint starts a chat instead.
        BagItem Lamp = Play.Bag.GetItem(GameDataManager.GetItemInfo("PlayLamp"), false);
        Game.Click(Lamp.gameObject);
        Game.Click(Obj.transform.Find("Hint").gameObject);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ItemsAreTakenAndPutBackAndMovesRewind()
    {
        GameObject Obj = Scene();
        GameObject Shelf = Obj.transform.Find("Shelf").gameObject;
        Image Vase = Shelf.transform.Find("Vase").GetComponent<Image>();
        // The first click takes the vase into the bag and hides it on the shelf. A click with
        // nothing selected changes nothing.
        Game.Click(Shelf);
        Assert.True(Play.Bag.IsContain("PlayVase"));
        Assert.Equal(0, Vase.color.a);
        Game.Click(Shelf);
        Assert.True(Play.Bag.IsContain("PlayVase"));
        BagItem Item;
        Play.Bag.GetItem("PlayVase", out Item);
        Game.Click(Item.gameObject);
        // With the vase selected the click puts it back, shows it again and saves 0 for the shelf;
        // -1 is the fallback returned when nothing is saved.
        Game.Click(Shelf);
        Assert.False(Play.Bag.IsContain("PlayVase"));
        Assert.Equal(1, Vase.color.a);
        Assert.Equal(0, GameDataManager.GetMissionData("PlayShelf", -1));

        RectTransform Rug = Obj.transform.Find("Rug") as RectTransform;
        Game.Click(Rug.gameObject);
        Game.Wait(1.5f);
        // The rug slides to x = 300, checked to one decimal place, and its flag is set. A second
        // click slides it back to 0 and clears the flag.
        Assert.Equal(300, Rug.anchoredPosition.x, 1);
        Assert.True(GameDataManager.GetOperationData("PlayRug"));
        Game.Click(Rug.gameObject);
        Game.Wait(1.5f);
        Assert.Equal(0, Rug.anchoredPosition.x, 1);
        Assert.False(GameDataManager.GetOperationData("PlayRug"));
    }
}

public class PlayMission1Tests
{
    /// <summary>
    /// Clicks through a story up to 50 times, waiting after each click. The cap stops the loop if
    /// the story never closes, and the assert then fails.
    /// </summary>
    static void PlayStory(Window_Illustration Story)
    {
        for (int i = 0; i < 50 && Story.gameObject.activeSelf; i++)
        {
            Story.Btn_ContentClick();
            Game.Wait();
        }
        Assert.False(Story.gameObject.activeSelf);
    }

    [Fact]
    public void Mission1PlaysItsStoriesThenGuidesToTheHintWithAGoldGift()
    {
        Game.Boot();
        // Opening the mission panel from the start window starts mission 1 with its first story
        // showing.
        Game.Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        Game.Wait();
        Mission1 Mission = (Mission1)MissionManager.Instance.m_MissionNow;
        Assert.True(Mission.m_illustration.gameObject.activeSelf);
        PlayStory(Mission.m_illustration);
        Assert.True(Mission.m_illustration2.gameObject.activeSelf);
        PlayStory(Mission.m_illustration2);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        // Two chats are dismissed in turn, with a wait between them, before the guide appears.
        Play.EndChat();
        Game.Wait();
        Play.EndChat();

        GuideClick Guide = UIRoot.Instance.m_Guide;
        Assert.True(Guide.gameObject.activeSelf);
        int Gold = GameDataManager.Gold;
        // The first guide step saves guid01, adds 1 gold and opens the already-bought tip while
        // the guide stays up. The next step saves guid03, and gold is back to its starting amount.
        Game.Click(Guide.m_BtnCircle.gameObject);
        Assert.True(GameDataManager.GetQuidData("guid01"));
        Assert.Equal(Gold + 1, GameDataManager.Gold);
        Assert.True(Game.Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip).gameObject.activeInHierarchy);
        Assert.True(Guide.gameObject.activeSelf);
        Game.Click(Guide.m_BtnCircle.gameObject);
        Assert.True(GameDataManager.GetQuidData("guid03"));
        Assert.Equal(Gold, GameDataManager.Gold);
    }
}

public class PlayEndingTests
{
    /// <summary>
    /// Clicks the ending up to 80 times until Done holds, then asserts it holds.
    /// </summary>
    static void PlayTo(IllustrationOver Over, System.Func<bool> Done)
    {
        for (int i = 0; i < 80 && !Done(); i++)
        {
            Over.Btn_ContentClick();
            Game.Wait();
        }
        Assert.True(Done());
    }

    [Fact]
    public void EndingHasTwoOutcomesAndGoesHome()
    {
        Game.Boot();
        // Mission number 8 runs the Mission9 class, so its ending can be opened directly.
        GameManager.Instance.StartMission(8);
        Game.Wait();
        IllustrationOver Over = ((Mission9)MissionManager.Instance.m_MissionNow).m_illustration;
        // Outcome 0 ends when the third background becomes clickable, with its hint text and no
        // button. Outcome 1 ends with the button shown.
        Over.Open(0);
        PlayTo(Over, () => Over.m_bgImage3.raycastTarget);
        Assert.Equal(LanguageManager.Instance.GetText("10280"), Over.m_hintText.text);
        Assert.False(Over.m_buttonObject.gameObject.activeSelf);

        Over.Open(1);
        PlayTo(Over, () => Over.m_buttonObject.gameObject.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetText("10281"), Over.m_hintText.text);
        // Home returns to the start window and clears the current mission.
        Over.Btn_Home();
        Game.Wait();
        Assert.True(Game.Window<Window_Start>(WindowName.Window_Start).gameObject.activeInHierarchy);
        Assert.Null(MissionManager.Instance.m_MissionNow);
    }
}
