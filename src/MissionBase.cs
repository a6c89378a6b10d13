/*
 * Base for a mission scene. Init stores the mission name, caches the common and bag windows,
 * initializes the configured pops and panels, picks background music by mission and may show an
 * interstitial ad. Open reloads per-chapter operations and trigger locks only when the saved
 * chapter index differs from the last one loaded, then brings the scene to the front and closes
 * loading. Close hides the scene and closes all panels and pops through MissionManager.
 * ChapterLocks and ChapterLock are serialized data that reset trigger images to a stored color and
 * raycast state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    public MissionName m_MissionName { get; private set; }
    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
        m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The null checks let a mission have no pops or panels configured.
        if (m_Pops != null)
        {
            for (int i = 0; i < m_Pops.Length; i++)
            {
                m_Pops[i].Init();
            }
        }
        if (m_Panels != null)
        {
            for (int i = 0; i < m_Panels.Length; i++)
            {
                m_Panels[i].Init();
            }
        }

        // Missions share tracks in pairs, e.g. Mission4 and Mission5 both use mission4_5Bgm; a
        // name not listed starts no track here.
        if(Name == MissionName.Mission1 || Name == MissionName.Mission2)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission1_2Bgm);
        }
        else if (Name == MissionName.Mission3)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission3Bgm);
        }
        else if (Name == MissionName.Mission4 || Name == MissionName.Mission5)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission4_5Bgm);
        }
        else if (Name == MissionName.Mission6 || Name == MissionName.Mission7)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission6_7Bgm);
        }
        else if (Name == MissionName.Mission8)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission8Bgm);
        }
        else if (Name == MissionName.Mission9)
        {
            SoundManager.Instance.PlayBGM(SoundName.mission9Bgm);
        }
        // Mission1, Mission3 and Mission6 skip the interstitial ad, but every mission hides the
        // self banner.
        if(m_MissionName!=MissionName.Mission1 && m_MissionName != MissionName.Mission3 && m_MissionName != MissionName.Mission6)
        {
            Ad_Manager.Instance.ShowInterstitialAd();
        }
        Ad_Manager.Instance.SelfBannerHiden();
        UIRoot.Instance.m_fingerHint.setShowFinger();
    }

    public void ShowTip(string tipId)
    {
        UIRoot.Instance.ShowTop(tipId);
    }
    [HideInInspector]
    public ChapterOperationDatas[] m_OperationDatas;
    [HideInInspector]
    public ChapterLocks[] m_ChapterLocks;
    public bool m_CloseDestroy;
    public PopBase[] m_Pops;
    public PanelBase[] m_Panels;
    public Window_Common m_Common { get; private set; }
    public Window_Bag m_Bag { get; private set; }
    /// <summary>
    /// Starts at 0, so the first Open runs InitOperation whenever the saved chapter index is not 0.
    /// </summary>
    int m_ChapterIndex=0;//当前加载的章节
    public virtual void InitOperation()
    {
        m_ChapterIndex = GameDataManager.ChapterIndex;
        // Chapter indices are 1-based, so chapter 2 uses element 1; a chapter beyond the array's
        // length skips this block.
        if (m_OperationDatas.Length >= m_ChapterIndex)
        {
            OperationBase[] Operations = m_OperationDatas[m_ChapterIndex - 1].m_ChapterOperationDatas;
            for (int i = 0; i < Operations.Length; i++)
            {
                Operations[i].Init();
            }
        }
        if (m_ChapterLocks.Length >= m_ChapterIndex)
        {
            ChapterLock[] Locks = m_ChapterLocks[m_ChapterIndex - 1].m_Locks;
            for (int i = 0; i < Locks.Length; i++)
            {
                Locks[i].Init();
            }
        }
    }
    public virtual void Open()
    {
        // Reinitializing is skipped while the chapter is unchanged, so state set during play in
        // that chapter stays.
        if (m_ChapterIndex != GameDataManager.ChapterIndex)
        {
            InitOperation();
        }
        // As the last sibling, the scene draws on top of its siblings in the UI hierarchy.
        transform.SetAsLastSibling();
        this.gameObject.SetActive(true);
        // Updates the common window's displayed name from this mission.
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
        UIRoot.Instance.CloseLoading(true);
    }
    public virtual void Close()
    {
        this.gameObject.SetActive(false);
        MissionManager.Instance.CloseAllPanel();
        MissionManager.Instance.CloseAllPop();
    }
    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }
    public void Btn_GoToMission(int Missionindex)
    {
        GameManager.Instance.GoTo(Missionindex, true);
    }
}

[System.Serializable]
public class ChapterLocks
{
    public ChapterLock[] m_Locks;
}
[System.Serializable]
public class ChapterLock
{
    public Image m_Trigger;
    /// <summary>
    /// The default is white with zero alpha, so the trigger image is invisible.
    /// </summary>
    public Color m_Color = new Color(1, 1, 1, 0);
    public bool m_RayCast;
    public void Init()
    {
        // Reapplies the configured raycast flag and color each time the chapter's locks are
        // loaded.
        m_Trigger.raycastTarget = m_RayCast;
        m_Trigger.color = m_Color;
    }
}
