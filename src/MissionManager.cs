/*
 * Manages missions, panels and popups inside UIRoot's mission and pop panels. Init starts an
 * asynchronous load of every MissionName prefab into a cache; OpenMission instantiates from that
 * cache, or loads synchronously if the prefab has not arrived, and keeps the instance by name.
 * Panels close in reverse order through a stack, while popups sit in an ordered list whose last
 * item is on top, and the shared backdrop shows whenever any open popup asks for it. ClearAll
 * destroys cached missions and popups but keeps the loaded prefabs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Added to the GameManager object, so GameManager.Instance must exist.
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Bag popups instantiated by OpenBagPop, keyed by prefab name.
    /// </summary>
    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();

    /// <summary>
    /// Popups registered on first OpenPop, keyed by GameObject name.
    /// </summary>
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
    /// <summary>
    /// Loaded mission prefabs keyed by asset name; filled by both the async callback and
    /// OpenMission.
    /// </summary>
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
    /// <summary>
    /// Open popups in opening order; the last entry is the top one.
    /// </summary>
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    public RectTransform m_MissionPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }

    public MissionBase m_MissionNow { get; private set; }

    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        #region 异步加载
        LoadFinishCallBack CallBack = (Object asset) =>
        {
            lock (m_MissionPrefabDic)
            {
                // Skips names already added by a synchronous load in OpenMission, which would make
                // Add throw.
                if (!m_MissionPrefabDic.ContainsKey(asset.name))
                {
                    m_MissionPrefabDic.Add(asset.name, asset as GameObject);
                }
            }
        };
        string[] AllMissionNames = System.Enum.GetNames(typeof(MissionName));
        for (int i = 0; i < AllMissionNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, AllMissionNames[i], CallBack));
        }
        #endregion
    }


    /// <summary>
    /// 清除所有任务常驻内存的对象
    /// </summary>
    public void ClearAll()
    {
        foreach (var BagPopBase in m_BagPopDic)
        {
            Destroy(BagPopBase.Value.gameObject);
        }

        foreach (var Mission in m_MissionDic)
        {
            Destroy(Mission.Value.gameObject);
        }

        foreach (var Pop in m_PopDic)
        {
            Destroy(Pop.Value.gameObject);
        }

        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();

    }


    /// <summary>
    /// 开启一个任务
    /// </summary>
    /// <param name="Name">任务枚举名称</param>
    public void OpenMission(MissionName Name)
    {
        UIRoot.Instance.ShowLoading(true);

        // Only one mission is live at a time.
        if (m_MissionNow != null)
        {
            CloseMissionNow();
        }

        MissionBase Mission;
        if (!m_MissionDic.TryGetValue(Name, out Mission))
        {
            GameObject PrefabRes;
            lock (m_MissionPrefabDic)
            {
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out PrefabRes))//如果已经被加载过，那么久从字典里读取
                {
                    PrefabRes = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    // Once added here, a later async arrival for the same name is skipped by the
                    // callback.
                    m_MissionPrefabDic.Add(Name.ToString(), PrefabRes);
                }
            }
            Mission = Instantiate(PrefabRes).GetComponent<MissionBase>();
            Mission.transform.SetParent(m_MissionPanel, false);
            // Init runs once per instance; reopening a cached mission only calls Open.
            Mission.Init(Name);
            //缓存下来
            m_MissionDic.Add(Name, Mission);
        }

        m_MissionNow = Mission;
        Mission.Open();
    }

    /// <summary>
    /// 关闭当前任务
    /// </summary>
    public void CloseMissionNow()
    {
        m_MissionNow.Close();
        // Missions flagged to destroy on close leave the cache, so the next OpenMission builds a
        // new one; expects a current mission.
        if (m_MissionNow.m_CloseDestroy)
        {
            m_MissionDic.Remove(m_MissionNow.m_MissionName);
            Destroy(m_MissionNow.gameObject);
        }
        m_MissionNow = null;
    }

    /// <summary>
    /// 开启对话框
    /// </summary>
    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);
        // When m_IsDrakOpenClose[0] is set, the panel opens inside the ShowBlack callback.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Open();
        }
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void ClosePanel()
    {
        // Stack.Pop throws InvalidOperationException when no panel is open.
        PanelBase PanelBase = m_PanelCloseStacks.Pop();
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Close();
        }
    }

    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            // Closes at once, without the black screen step.
            m_PanelCloseStacks.Pop().Close();
        }
    }

    public void OpenPop(PopBase PopBase)
    {
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }
        // Removing first moves a reopened popup to the top without listing it twice.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        bool ShowFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            // E.g. popup A with m_ShowFg false under popup B with it true still shows the
            // backdrop.
            ShowFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(ShowFg, PopBase.GetComponent<RectTransform>().sizeDelta);
        PopBase.Open();
    }

    public void OpenBagPop(string BagPopName)
    {
        BagPopBase Pop;
        if (!m_BagPopDic.TryGetValue(BagPopName, out Pop))
        {
            GameObject PopObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            Pop = Instantiate(PopObj).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, Pop);
            Pop.Init(BagPopName);
            Pop.transform.SetParent(m_PopPanel, false);
        }
        m_OpenedPops.Remove(Pop);
        m_OpenedPops.Add(Pop);
        bool ShowFg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            ShowFg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(ShowFg, Pop.GetComponent<RectTransform>().sizeDelta);
        Pop.Open();
    }

    public void ClosePop()
    {
        // In Mission1 before the "guidGetM1Code" flag is set, closing starts the "guid9" chat
        // instead; expects a current mission.
        if (!GameDataManager.GetQuidData("guidGetM1Code") && m_MissionNow.m_MissionName == MissionName.Mission1)
        {
            Window_Chat.ChargeStartChat("guid9", () => { });
            return;
        }
        if (m_OpenedPops.Count > 0)
        {
            // Only the top popup closes, and the backdrop is recomputed for those still open,
            // sized to the new top.
            m_OpenedPops[m_OpenedPops.Count - 1].Close();
            m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
            if (m_OpenedPops.Count <= 0)
            {
                UIRoot.Instance.HidePops();
            }
            else
            {
                bool ShowFg = false;
                for (int i = 0; i < m_OpenedPops.Count; i++)
                {
                    ShowFg |= m_OpenedPops[i].m_ShowFg;
                }
                UIRoot.Instance.ShowPops(ShowFg, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
            }
        }
    }
    public bool isHavePop()
    {
        return m_OpenedPops.Count > 0;
    }

    public void CloseAllPop()
    {
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            // Popups are closed but not destroyed, so they stay registered for reuse.
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void DestroyBagPop(string Name)
    {
        if (m_BagPopDic.ContainsKey(Name))
        {
            // Removed from the dictionary too, so the next OpenBagPop instantiates it again.
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }
    }

}
