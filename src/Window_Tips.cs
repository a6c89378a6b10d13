/*
 * Shows the hint screen for the current mission. Init parses per-mission hint costs and name ids
 * from the TipConsume game data, one entry per mission index. On Open the hint list is rebuilt
 * only when the mission changed, reusing pooled TipItem objects and creating more as needed; each
 * item shows a cover sprite and either just its name, when the "Level{m}Tip{i}" setting marks it
 * unlocked, or its name with its coin cost. Clicking an unlocked item shows the full hint image; a
 * locked one asks Window_CW to confirm spending coins, and the callback saves the unlock and opens
 * the image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Costs and name ids for one mission's hints; entry i of each array describes hint i.
/// </summary>
public class TipConsume  
{
    public int[] m_TipConsumes;
    public string[] m_TipNamesID;
}

public class Window_Tips : WindowBase
{
    public Image m_TipPic;
    public Text m_TitleText;
    public Text m_TitleText2;
    public Text m_GoldCountText;
    public RectTransform m_TipItemContent;
    public RectTransform m_TipPicContent;
    public GameObject m_SelectionPanel;
    public GameObject m_TipPanel;
    public GameObject m_TipItemPrefab;

    /// <summary>
    /// Indexed by mission number, so entry n must belong to MissionName value n.
    /// </summary>
    private TipConsume[] m_TipConsumeInfo;
    private AspectRatioFitter m_AspectRatioFitter;
    /// <summary>
    /// Item i is always bound to hint index i by the click listener added at creation, so items are
    /// reused by position and never reordered.
    /// </summary>
    private List<TipItem> m_TipItemPool = new List<TipItem>();

    private int m_NowLanguage;
    /// <summary>
    /// -1 matches no mission, so the first EnterMission always builds the list.
    /// </summary>
    private int m_NowMission = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_AspectRatioFitter = m_TipPic.GetComponent<AspectRatioFitter>();
         
        TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipConsume"); //获得游戏数据信息
        GameDatas tipDatas = JsonUtility.FromJson<GameDatas>( asset.text);
        m_TipConsumeInfo = new TipConsume[tipDatas.Infos.Length];
        for (int i = 0; i < tipDatas.Infos.Length; i++)
        {
            TipConsume temp = new TipConsume();
            m_TipConsumeInfo[i] = temp;

            // Texts[1] holds costs and Texts[2] name ids, each separated by ';', so "10;20;30"
            // gives costs 10, 20 and 30; int.Parse throws on any non-numeric part, and there must
            // be at least as many name ids as costs.
            string[] consumarr = tipDatas.Infos[i].Texts[1].Split(';');
            temp.m_TipConsumes = new int[consumarr.Length];
            for (int j = 0; j < consumarr.Length; j++)
            {
                temp.m_TipConsumes[j] = int.Parse(consumarr[j]);
            }

            temp.m_TipNamesID = tipDatas.Infos[i].Texts[2].Split(';');
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshLanguage();
        EnterMission();
        m_GoldCountText.text = GameDataManager.Gold.ToString();
        m_TipPanel.SetActive(false);
        m_SelectionPanel.SetActive(true);
    }

    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
            return;

        Extension.SetText(m_TitleText, TextID.TipTitle);
        m_TitleText2.text = m_TitleText.text;

        for (int i = 0; i < m_TipItemPool.Count; i++)
        {
            m_TipItemPool[i].RefershName();
        }

        m_NowLanguage = GameDataManager.Language;
    }

    public void EnterMission()
    {
        // An unchanged mission keeps the list, its scroll position and item states as they were;
        // UseGoldCallBack updates items that are unlocked in the meantime.
        if ((int)MissionManager.Instance.m_MissionNow.m_MissionName == m_NowMission)
            return;
        m_NowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;

        // A new mission's list starts scrolled back to its origin.
        m_TipItemContent.anchoredPosition = Vector2.zero;

        int i = 0;
        // When the mission needs more items than the pool holds, all pooled items are
        // reinitialised and the rest are created; otherwise only the needed ones are reinitialised
        // and the surplus is hidden. For example, after a 5-hint mission, a 3-hint mission reuses
        // items 0 to 2 and hides 3 and 4.
        if (m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length > m_TipItemPool.Count)
        {
            for (; i < m_TipItemPool.Count; i++)
            {
                Sprite tempSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);
                // An unlocked hint is initialised without a cost, a locked one with its cost from
                // the table.
                if (GameDataManager.GetSetttingData("Level" + m_NowMission  + "Tip" + i))
                {
                    m_TipItemPool[i].InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                }
                else
                {
                    m_TipItemPool[i].InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i],  m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                }
            }

            for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
            {
                Sprite tempSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);

                TipItem tempGo = Instantiate(m_TipItemPrefab).GetComponent<TipItem>();
                tempGo.transform.SetParent(m_TipItemContent, false);
                if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + i))
                {
                    tempGo.InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                }
                else
                {
                    tempGo.InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                }

                // Copying i into a local gives each lambda its own index; capturing the loop
                // variable would give every listener the final value of i.
                int temp = i;
                tempGo.m_Button.onClick.AddListener(() => { Btn_ItemClick(temp); });
                m_TipItemPool.Add(tempGo);
            }
        }
        else
        {
            for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
            {
                Sprite tempSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);

                if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + i))
                {
                    m_TipItemPool[i].InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                }
                else
                {
                    m_TipItemPool[i].InitTip(tempSprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                }
            }

            // Surplus items stay in the pool hidden so a later mission with more hints can reuse
            // them.
            for (; i < m_TipItemPool.Count; i++)
            {
                m_TipItemPool[i].gameObject.SetActive(false);
            }
        }
    }

    public void OpenTip(int index)
    {
        
        // The full hint image uses the "Tip" key while list items use "Cover", both numbered by
        // mission and hint.
        Sprite tempSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Tip" + index);
       
        m_TipPic.sprite = tempSprite;
        // The fitter's ratio follows the sprite's rect, so a 1024 by 512 image gives 2 and keeps
        // its proportions.
        m_AspectRatioFitter.aspectRatio = tempSprite.textureRect.width / tempSprite.textureRect.height;
        // Each hint opens with its image scrolled back to the same starting position.
        m_TipPicContent.anchoredPosition = Vector2.zero;
        m_SelectionPanel.SetActive(false);
        m_TipPanel.SetActive(true);
    }

    public void Btn_CloseTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_TipPanel.SetActive(false);
        m_SelectionPanel.SetActive(true);
    }

    public void Btn_ItemClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The saved setting, not the item's state, decides whether the hint is already paid for.
        if (GameDataManager.GetSetttingData("Level" + m_NowMission  + "Tip" + index))
        {
            OpenTip(index);
        }
        else
        {
            // The confirm shows the cost from the same table as the item label, and the unlock
            // happens only inside the callback passed with it.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUseGoldConfirm(m_TipConsumeInfo[m_NowMission].m_TipConsumes[index],()=> { UseGoldCallBack(index); });
        }
    }

    public void Btn_BuyGold()
    {
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        // The store opens first, then this window closes through the base class, which plays the
        // button sound and hides ads.
        Btn_CloseWindow();
    }

    private void UseGoldCallBack(int index) //使用金币解锁提示，并保存信息
    {
        // The flag is saved before the image opens, so the hint stays unlocked on later visits;
        // UnLockTip updates the list item without a rebuild.
        GameDataManager.SaveSetting("Level" + m_NowMission + "Tip" + index);
        OpenTip(index);
        m_TipItemPool[index].UnLockTip();
    }
}
