/*
 * Drives the start screen: it restores the last played mission as the selection, cycles through
 * mission cards with wraparound, shows a lock unless the mission's "Mission" + index setting is
 * true, and starts a mission behind a one-second fade while input is blocked. It also toggles
 * sound with a matching sprite, swaps the title art by language, opens the store, settings,
 * rating, more-games and policy links, and wipes saves either for one mission or for the whole
 * game.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_MissionImage;
    public Image m_MissionLock;
    public Image m_MoreGameTrigger;
    public Image m_soundImage;
    public Text m_MissionName;
    public Text m_RestoreText;
    public Sprite[] m_MissionSprites;
    public RectTransform m_BgTrans;
    public RectTransform m_MaskTrans;
    public GameObject m_MissionSelectPanel;

    /// <summary>
    /// Index of the shown mission card; it indexes m_MissionSprites and forms both the text key
    /// 3000 + index and the unlock key "Mission" + index.
    /// </summary>
    private int m_SelectIndex;
    /// <summary>
    /// Language the title sprite and mission name were last set for; RefreshLanguage compares it
    /// with GameDataManager.Language to skip repeated work.
    /// </summary>
    private int m_NowLanguage;

    public Image m_titleImage; //标题图片
    public Sprite[] soundSprite; //声音背景
    public Sprite[] m_titleSprite;

    public Image m_shadeImage; //黑幕遮罩

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // -1 means no mission is being returned from; otherwise the last played mission's card
        // stays selected, else the field keeps its default 0.
        if (GameDataManager.LastMission != -1) //从关卡返回
        {
            m_SelectIndex = GameDataManager.LastMission;
        }
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];

        SoundManager.Instance.PlayBGM(SoundName.startBgm); //播放的背景
        //是否开启声音
        if (GameDataManager.IsOpenSound)
        {
            // Sprite 0 stands for sound on and 1 for off, the same pairing Btn_SoundClick uses.
            m_soundImage.sprite = soundSprite[0];
        }
        else
        {
            m_soundImage.sprite = soundSprite[1];
        }

        setLanguage();
    }

    public void setLanguage()
    {
        m_NowLanguage = GameDataManager.Language;
        Debug.Log("m_NowLanguage =" + m_NowLanguage);
        // Language 1 gets title sprite 0, language 6 keeps whatever sprite is already set, and
        // every other value gets sprite 1.
        if (m_NowLanguage == 1)
        {
            m_titleImage.sprite = m_titleSprite[0];
        }
        else if (m_NowLanguage == 6)
        {

        }
        else
        {
            m_titleImage.sprite = m_titleSprite[1];

        }
        m_titleImage.SetNativeSize();
    }

    public override void Open()
    {
        base.Open();
        RefreshLanguage();

        // The more-games trigger is only ever enabled here, when both flags are true; nothing in
        // this class disables it again.
        if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
        {//控制关联推广的按钮显示和隐藏,通过推广开关控制
            m_MoreGameTrigger.enabled = true;
        }

        UIRoot.Instance.m_fingerHint.stopShowFinger();
        Ad_Manager.Instance.SelfBannerHiden();

        m_shadeImage.InVisiable(); //渐变显示Ui
    }

    public void RefreshLanguage()
    {
        // Because Init already recorded the language, the mission name is only rewritten when the
        // language changed since then.
        if (m_NowLanguage == GameDataManager.Language)
            return;
        // Mission names live under numeric text keys offset by 3000, matching TextID.MissionName;
        // index 2 gives key "3002".
        m_MissionName.text = LanguageManager.Instance.GetText(((int)TextID.MissionName + m_SelectIndex).ToString());

        m_NowLanguage = GameDataManager.Language;
        setLanguage();
    }

    public void DeleteSave()
    {
        // Only the selected mission's data is cleared; Btn_DeleteMissionInfo passes this window to
        // Window_CW.ShowDeleteSave.
        GameDataManager.ClearMissionDatas(m_SelectIndex);
        MissionManager.Instance.ClearAll();
        // Resetting LastMission keeps the next Init from reselecting a mission whose data was just
        // wiped.
        GameDataManager.LastMission = -1;
    }

    public void RefreshMission(int index)
    {
        m_SelectIndex = index;
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
        m_MissionName.text = LanguageManager.Instance.GetText(((int)TextID.MissionName + m_SelectIndex).ToString());

        // A mission counts as unlocked once its "Mission" + index setting is true; otherwise the
        // lock overlay is shown.
        if (GameDataManager.GetSetttingData("Mission" + index))
        {
            m_MissionLock.enabled = false;
        }
        else
        {
            m_MissionLock.enabled = true;
        }
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    } //给个好评

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }//更多游戏

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }//打开商店界面 进行内购

    public void Btn_SettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
    } //设置按钮

    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.RestoreTransaction();
    }//内购还原功能

    public void Btn_MissionNext(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Adding the array length before the modulo keeps the result non-negative, since C# %
        // keeps the sign of the dividend: with 9 missions, index 0 and value -1 give (0 - 1 + 9) %
        // 9 = 8.
        m_SelectIndex = (m_SelectIndex + value + m_MissionSprites.Length) % m_MissionSprites.Length;
        RefreshMission(m_SelectIndex);
    }//开始界面左右关卡选择

    public void Btn_MissionClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // A locked mission ignores the click apart from the button sound.
        if (GameDataManager.GetSetttingData("Mission" + m_SelectIndex))
        {
            // Turning on raycasts for the loading background lets it catch clicks during the fade;
            // the callback turns them off again once the mission starts.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;

            
            Sequence seq = DOTween.Sequence();

            // The shade fades to fully opaque over one second, and only after that does the
            // callback start the mission, so the switch happens behind the opaque shade.
            seq.Append(m_shadeImage.DOFade(1, 1));
            seq.AppendCallback(new TweenCallback(() =>
            {
                GameManager.Instance.StartMission(m_SelectIndex);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            }));
        }
    }//点击对应的关卡进入对应的游戏关卡

    public void Btn_SoundClick()
    {
        if (GameDataManager.IsOpenSound)
        {
      
            GameDataManager.IsOpenSound = false;
            SoundManager.Instance.PauseBGM();
            m_soundImage.sprite = soundSprite[1];
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            SoundManager.Instance.PlayBGM();
            m_soundImage.sprite = soundSprite[0];
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
    }

    public void Btn_DeleteMissionInfo()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
    }//删除关卡存档

    public void Btn_OpenMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Before the first mission is finished the panel is skipped and mission 0 starts directly,
        // with the same fade and input block as Btn_MissionClick.
        if (GameDataManager.GetSetttingData("Mission1Finish"))
        {
            m_MissionSelectPanel.SetActive(true);
        }
        else
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Sequence seq = DOTween.Sequence();

            seq.Append(m_shadeImage.DOFade(1,1));
            seq.AppendCallback(new TweenCallback(() =>
            {
                GameManager.Instance.StartMission((int)MissionName.Mission1);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            }));
        }

        // The name text is set on both paths, including the direct start.
        m_MissionName.text = LanguageManager.Instance.GetText(((int)TextID.MissionName + m_SelectIndex).ToString());
    }//打开到关卡的界面

    public void Btn_CloseMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MissionSelectPanel.SetActive(false);
    }//关闭到关卡的界面

    public void Btn_DeleteInfos()
    {
        // The sound preference is read first because the settings file and dictionary are wiped
        // below; it is written back at the end.
        bool IsOpenSound = GameDataManager.IsOpenSound;

        FileManager.DeleteFile("Setting");
        FileManager.DeleteFile("TipConsume");
        // The cast to int[] works because MissionName has int as its underlying type; its values 0
        // to 8 are the mission indices to clear.
        int[] values = (int[])(System.Enum.GetValues(typeof(MissionName)));
        for (int i = 0; i < values.Length; i++)
        {
            GameDataManager.ClearMissionDatas(values[i]);
        }
        // Clearing the in-memory dictionary keeps entries from the deleted file from surviving in
        // memory.
        GameDataManager.m_SettingDic.Clear();
        MissionManager.Instance.ClearAll();
        // Mission 0 is unlocked again so the start screen still has a playable mission after the
        // wipe.
        GameDataManager.SaveSetting("Mission0", "1");

        GameDataManager.IsOpenSound = IsOpenSound;
        GameDataManager.LastMission = -1;
    }//游戏设置清空记录

    public void Btn_addGold()
    {
        GameDataManager.Gold += 100;
    } 

    public void Btn_OpenConsolo()
    {
        // Adds the on-screen log component on first use and later just reopens its window; the
        // method also marks the first mission finished, unlocks missions 0 to 8 and shows the
        // center banner.
        if (GameManager.Instance.GetComponent<LogToScreen>() == null)
        {
            GameManager.Instance.gameObject.AddComponent<LogToScreen>();
        }
        else
        {
            GameManager.Instance.GetComponent<LogToScreen>().m_DrawWindow = true;
        }

        GameDataManager.SaveSetting("Mission1Finish", "1");
        for (int i = 0; i < 9; i++)
        {
            GameDataManager.SaveSetting("Mission" + i, "1");
        }

        Ad_Manager.Instance.ShowCenterBanner();
    }

    public void Btn_OpenPolicy()
    {//打开隐私政策的按钮
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.UrlPolicy);
    }
}
