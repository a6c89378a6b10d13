/*
 * A mission root's chapter operations and locks, each GetOrSetItem subclass's own step, bag pops
 * and ComponentSkip's waiting path.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayRuleTests
{
    /// <summary>
    /// Boots, starts the mission, ends its opening chat and inits every OperationBase in the
    /// prefab, inactive ones included, so all saved state is applied before a test acts.
    /// </summary>
    static GameObject Start(string Prefab, int Mission = 1)
    {
        Game.Boot();
        GameManager.Instance.StartMission(Mission);
        Play.EndChat();
        GameObject Obj = Play.Content(Prefab);
        foreach (OperationBase Op in Obj.GetComponentsInChildren<OperationBase>(true))
        {
            Op.Init();
        }
        return Obj;
    }

    /// <summary>
    /// Throws if the child is missing, so a renamed child fails the test at once.
    /// </summary>
    static Image Img(GameObject Obj, string Name)
    {
        return Obj.transform.Find(Name).GetComponent<Image>();
    }

    [Fact]
    public void MissionRootRestoresItsChapterOperationsAndLocksWhenOpened()
    {
        Game.Boot();
        GameManager.Instance.StartMission(1);
        Play.EndChat();
        // Saved before the root opens, so Init and Open must restore it: the shelf hides, and the
        // door hides and stops catching taps.
        GameDataManager.SaveOperationData("PlayRuleTaken");
        MissionBase Root = Play.Content("PlayRuleRoot").GetComponent<MissionBase>();
        Root.Init(MissionName.Mission1);
        Root.Open();
        Assert.Equal(0, Img(Root.gameObject, "Shelf").color.a);
        Assert.False(Img(Root.gameObject, "Door").raycastTarget);
        Assert.Equal(0, Img(Root.gameObject, "Door").color.a);
    }

    [Fact]
    public void AnimatedOperationsApplyTheBaseChangesOnlyWhenTheirAnimationEnds()
    {
        GameObject Obj = Start("PlayRuleOps");
        // The pot takes the tap but records nothing yet; it saves only once the other operations
        // have run.
        Assert.True(InputSimulator.Click(Obj.transform.Find("Pot").gameObject));
        Assert.False(GameDataManager.GetOperationData("PlayRulePot"));
        foreach (string Name in new[] { "Bird", "Altar", "Bomb", "Mill" })
        {
            Assert.True(InputSimulator.Click(Obj.transform.Find(Name).gameObject), Name);
        }
        // the mill's animation blocks every tap until it ends
        Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.False(InputSimulator.Click(Obj.transform.Find("Pot").gameObject));
        // The bomb stops catching taps at once, and the lead image is full before any animation
        // ends.
        Assert.False(Img(Obj, "Bomb").raycastTarget);
        Assert.Equal(1, Img(Obj, "Lead").color.a);
        // At 2.5 s the spoon is gone, the grail is fading in, the lead is partly filled and the
        // four clicked images still show.
        Game.Wait(2.5f);
        Assert.False(Obj.transform.Find("Spoon").gameObject.activeSelf);
        Assert.True(Img(Obj, "Grail").color.a > 0);
        Assert.InRange(Img(Obj, "Lead").fillAmount, 0.01f, 0.99f);
        foreach (string Name in new[] { "Mill", "Bird", "Altar", "Bomb" })
        {
            Assert.Equal(1, Img(Obj, Name).color.a);
        }
        // At 5.5 s the block lifts and the base changes land together: the dropping moves to (475,
        // -70), the lead empties and the four images hide.
        Game.Wait(3);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.Equal(new Vector3(475, -70, 0), Obj.transform.Find("Dropping").localPosition);
        Assert.Equal(0, Img(Obj, "Lead").fillAmount);
        foreach (string Name in new[] { "Mill", "Bird", "Altar", "Bomb" })
        {
            Assert.Equal(0, Img(Obj, Name).color.a);
        }

        // Now the pot saves. It still shows at 4 s, and by 6 s it has hidden and shown the flower.
        Assert.True(InputSimulator.Click(Obj.transform.Find("Pot").gameObject));
        Assert.True(GameDataManager.GetOperationData("PlayRulePot"));
        Game.Wait(4);
        Assert.Equal(1, Img(Obj, "Pot").color.a);
        Game.Wait(2);
        Assert.Equal(0, Img(Obj, "Pot").color.a);
        Assert.Equal(1, Img(Obj, "Flower").color.a);
    }
}

public class PlayRuleMoreTests
{
    /// <summary>
    /// Same set-up as PlayRuleTests.Start, always on the PlayRuleMore prefab.
    /// </summary>
    static GameObject Start(int Mission = 1)
    {
        Game.Boot();
        GameManager.Instance.StartMission(Mission);
        Play.EndChat();
        GameObject Obj = Play.Content("PlayRuleMore");
        foreach (OperationBase Op in Obj.GetComponentsInChildren<OperationBase>(true))
        {
            Op.Init();
        }
        return Obj;
    }

    static void Tap(GameObject Obj, string Name)
    {
        Game.Click(Obj.transform.Find(Name).gameObject);
    }

    /// <summary>
    /// Adds the item when the bag lacks it, waiting one update for it to appear. It then clicks the
    /// item only if it is not already selected, so a repeated call sends no click.
    /// </summary>
    static void Select(string Item)
    {
        BagItem Bag;
        if (!Play.Bag.GetItem(Item, out Bag))
        {
            Bag = Play.Bag.GetItem(GameDataManager.GetItemInfo(Item), false);
            Game.Wait();
        }
        if (!Play.Bag.IsSelect(Item))
        {
            Game.Click(Bag.gameObject);
        }
    }

    [Fact]
    public void ExtrasShowOnlyOnceTheirOtherOperationsAreDone()
    {
        GameObject Obj = Start();
        // The rock saves its own operation, but its word appears only once PlayRuleRockDone is
        // also saved and the rock is tapped again.
        Tap(Obj, "Rock");
        Assert.True(GameDataManager.GetOperationData("PlayRuleRock"));
        Assert.Equal(0, Obj.transform.Find("Word").GetComponent<Image>().color.a);
        GameDataManager.SaveOperationData("PlayRuleRockDone");
        Tap(Obj, "Rock");
        Assert.Equal(1, Obj.transform.Find("Word").GetComponent<Image>().color.a);

        // The powder shows the dropper and a chat only after both M2 operations are saved.
        Tap(Obj, "Powder");
        Assert.False(Obj.transform.Find("Dropper").gameObject.activeSelf);
        GameDataManager.SaveOperationData("M2StoneTablePanel");
        GameDataManager.SaveOperationData("M2WoodenCabinetPane");
        Tap(Obj, "Powder");
        Assert.True(Obj.transform.Find("Dropper").gameObject.activeSelf);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Play.EndChat();

        Image Door = Obj.transform.Find("TowerDoor").GetComponent<Image>();
        // The red stone only brings a chat. The blue one records the tower operation and gives the
        // lens.
        Select("M5RedRoundMagicStone");
        Tap(Obj, "Tower");
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Play.EndChat();
        Assert.False(GameDataManager.GetOperationData("PlayRuleTower"));
        Select("M5BlueRoundMagicStone");
        Tap(Obj, "Tower");
        Assert.True(GameDataManager.GetOperationData("PlayRuleTower"));
        // the lighthouse gives its items but never removes any
        Assert.True(Play.Bag.IsContain("PlayRuleLens"));
        // The door stays untappable until PlayRuleLit is saved and the blue stone is used again.
        Assert.False(Door.raycastTarget);
        GameDataManager.SaveOperationData("PlayRuleLit");
        Select("M5BlueRoundMagicStone");
        Tap(Obj, "Tower");
        Assert.True(Door.raycastTarget);
        Assert.Equal(1, Door.color.a);
    }

    /// <summary>
    /// Each chat's end moves to another mission and stores a finish flag as a string. The grail
    /// moves from Mission2 to Mission9 and stores "8"; the egg moves to Mission7 and stores "6".
    /// </summary>
    [Fact]
    public void GrailAndEggEndTheirMissionWhenTheirChatEnds()
    {
        GameObject Obj = Start();
        Tap(Obj, "Grail");
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Assert.IsType<Mission2>(MissionManager.Instance.m_MissionNow);
        Play.EndChat();
        Assert.IsType<Mission9>(MissionManager.Instance.m_MissionNow);
        Assert.Equal("8", GameDataManager.GetSetttingData("Mission8Finish", ""));

        Obj = Play.Content("PlayRuleMore");
        Tap(Obj, "Egg");
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Play.EndChat();
        Assert.IsType<Mission7>(MissionManager.Instance.m_MissionNow);
        Assert.Equal("6", GameDataManager.GetSetttingData("Mission6Finish", ""));
    }

    [Fact]
    public void BowlFillsEachSlotFromItsOwnItemAndGivesItsItemsWhenFull()
    {
        GameObject Obj = Start();
        Image Rice = Obj.transform.Find("Rice").GetComponent<Image>(), Bean = Obj.transform.Find("Bean").GetComponent<Image>();
        Assert.Equal(0, Rice.color.a);
        // Tapping with nothing selected does nothing. Rice fills only its own slot and is used up,
        // and the soup waits for the bean.
        Tap(Obj, "Bowl");
        Assert.False(GameDataManager.GetOperationData("PlayRuleRiceIn"));
        Select("PlayRuleRice");
        Tap(Obj, "Bowl");
        Assert.False(Play.Bag.IsContain("PlayRuleRice"));
        Assert.True(GameDataManager.GetOperationData("PlayRuleRiceIn"));
        Assert.Equal(1, Rice.color.a);
        Assert.Equal(0, Bean.color.a);
        Assert.False(Play.Bag.IsContain("PlayRuleSoup"));

        // After a restart, Init alone restores the filled rice slot. The bean then completes the
        // bowl, giving the soup and saving PlayRuleBowl.
        Game.Restart();
        GameManager.Instance.StartMission(1);
        Obj = Play.Content("PlayRuleMore");
        Obj.transform.Find("Bowl").GetComponent<GetBowlOrSetItem>().Init();
        Assert.Equal(1, Obj.transform.Find("Rice").GetComponent<Image>().color.a);
        Assert.Equal(0, Obj.transform.Find("Bean").GetComponent<Image>().color.a);
        Select("PlayRuleBean");
        Tap(Obj, "Bowl");
        Assert.True(Play.Bag.IsContain("PlayRuleSoup"));
        Assert.True(GameDataManager.GetOperationData("PlayRuleBowl"));
    }
}

public class PlayRulePopTests
{
    /// <summary>
    /// Builds a BagPop item whose sprite comes from the textures bundle under the same name, adds
    /// it, waits one update and clicks it. The pop is then found by that name.
    /// </summary>
    static T Open<T>(string Name) where T : BagPopBase
    {
        BagItem Item = Play.Bag.GetItem(new ItemInfo(Name, null, ItemType.BagPop, AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Name)), false);
        Game.Wait();
        Game.Click(Item.gameObject);
        T Pop = Game.Find(Name).GetComponent<T>();
        Assert.True(Pop.gameObject.activeInHierarchy);
        return Pop;
    }

    static Image Img(Component Pop, string Name)
    {
        return Pop.transform.Find(Name).GetComponent<Image>();
    }

    [Fact]
    public void MirrorShowsItsCirclesOnlyAfterTheMagicStone()
    {
        Game.Boot();
        // Mission index 4 is Mission5. The mirror and stone are linked to the mission and panel by
        // hand before acting.
        GameManager.Instance.StartMission(4);
        Play.EndChat();
        Mission5 Mission = (Mission5)MissionManager.Instance.m_MissionNow;
        MirrorFacePanel Mirror = Open<MirrorFacePanel>("PlayRuleMirror");
        Mirror.m_mission = Mission;
        M5RhombMagicStoneGetOrItem Stone = Mirror.GetComponentInChildren<M5RhombMagicStoneGetOrItem>();
        Stone.m_mission = Mission;
        Stone.m_panel = Mirror;
        // Before the stone is used, each action shows the clew on both the mirror and the mission.
        Mirror.StartAction();
        Game.Wait(1.5f);
        Assert.Equal(1, Img(Mirror, "Clew").color.a);
        Assert.Equal(1, Mission.m_main_clewImage.color.a);

        // The stone sets m_isShowCircle. From then on an action hides both clews and shows the
        // circle, and 18 s later the circle is gone and the mirror's clew is back.
        Game.Click(Stone.gameObject);
        Assert.True(Mission.m_isShowCircle);
        Mirror.StartAction();
        Game.Wait(1.5f);
        Assert.Equal(0, Img(Mirror, "Clew").color.a);
        Assert.Equal(0, Mission.m_main_clewImage.color.a);
        Assert.True(Img(Mirror, "Circle").color.a > 0);
        Game.Wait(18);
        Assert.Equal(1, Img(Mirror, "Clew").color.a);
        Assert.Equal(0, Img(Mirror, "Circle").color.a);
    }

    [Fact]
    public void MillGrindsOnlyWithTheRollerAndKeepsItsCompound()
    {
        Game.Boot();
        GameManager.Instance.StartMission(4);
        Play.EndChat();
        StoneMillPanel Mill = Open<StoneMillPanel>("PlayRuleMill");
        // Without the roller, the button stays tappable and only a chat appears.
        Mill.MillAction();
        Assert.True(Img(Mill, "Button").raycastTarget);
        Assert.True(Play.Chat.gameObject.activeInHierarchy);
        Play.EndChat();

        Play.Bag.GetItem(GameDataManager.GetItemInfo("M6Roller"), false);
        Game.Wait();
        BagItem Roller;
        Play.Bag.GetItem("M6Roller", out Roller);
        // With the roller selected, the button locks, the roller is used up and the mill runs. The
        // operation is saved between 4 s and 7 s, when the compound replaces the garlic and
        // becomes tappable.
        Game.Click(Roller.gameObject);
        Mill.MillAction();
        Assert.False(Img(Mill, "Button").raycastTarget);
        Assert.False(Play.Bag.IsContain("M6Roller"));
        Assert.True(Mill.m_millObject.activeSelf);
        Game.Wait(4);
        Assert.False(GameDataManager.GetOperationData("StoneMillPanel"));
        Game.Wait(3);
        Assert.True(GameDataManager.GetOperationData("StoneMillPanel"));
        Assert.False(Mill.m_millObject.activeSelf);
        Assert.True(Img(Mill, "Compound").raycastTarget);
        Assert.Equal(1, Img(Mill, "Compound").color.a);
        Assert.Equal(0, Img(Mill, "Garlic").color.a);
    }

    [Fact]
    public void SpellPaperShowsEachSpellOnceAndClosesItsDrawPanel()
    {
        Game.Boot();
        GameManager.Instance.StartMission(4);
        Play.EndChat();
        M5SpellPaper Paper = Open<M5SpellPaper>("PlayRuleSpell");
        // InitSpell(1) shows spell 1 only, closes the draw panel and records DrawSpell1. A second
        // call finds it recorded and leaves a reopened panel alone.
        Paper.InitSpell(1);
        Game.Wait();
        Assert.Equal(1, Img(Paper, "S1").color.a);
        Assert.Equal(0, Img(Paper, "S0").color.a);
        Assert.False(Paper.m_DrawPanel.activeSelf);
        Assert.True(GameDataManager.GetOperationData("DrawSpell1"));
        Paper.m_DrawPanel.SetActive(true);
        Paper.InitSpell(1);
        Assert.True(Paper.m_DrawPanel.activeSelf);
        // Closing hides the panel and the paper and clears the bag selection.
        Paper.Btn_Close();
        Assert.False(Paper.m_DrawPanel.activeSelf);
        Assert.False(Paper.gameObject.activeSelf);
        Assert.False(Play.Bag.IsSelectItem());
    }
}

public class PlayRuleSkipTests
{
    [Fact]
    public void SkipWaitsForItsOperationBeforeItAppears()
    {
        Game.Boot();
        GameManager.Instance.StartMission(7);
        Game.Wait(2);
        // The prefab is placed under the current mission by hand, then inited and opened.
        BoxLock Box = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "PlayRuleSkip"), MissionManager.Instance.m_MissionNow.transform).GetComponent<BoxLock>();
        Box.Init();
        Box.Btn_Open();
        Game.Wait(2);
        GameObject Skip = UIRoot.Instance.m_SkipReset.m_BtnSkip.gameObject;
        // The skip button stays hidden until PlayRuleReady is saved, and it shows two frames later
        // at a cost of 5.
        Assert.False(Skip.activeSelf);
        GameDataManager.SaveOperationData("PlayRuleReady");
        EngineLoop.RunFrames(2);
        Assert.True(Skip.activeSelf);
        Assert.Equal("5", UIRoot.Instance.m_SkipReset.m_SkipNumText.text);
        // With 9 gold the skip leaves 4, opens the lock, saves its operation and hides the button.
        GameDataManager.Gold = 9;
        Game.Click(Skip);
        Assert.True(Box.m_LockOpend);
        Assert.Equal(4, GameDataManager.Gold);
        Assert.True(GameDataManager.GetOperationData("PlayRuleSkipOpen"));
        Assert.False(Skip.activeSelf);
    }
}
