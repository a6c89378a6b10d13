/*
 * Runs the inventory panel: a scrolling column of BagItem slots that is filled from saved bag data
 * and takes new items with a flying-icon animation. The player selects items to see a large image,
 * open a pop-up, or combine and split them. Selection lives in m_SelectedItem and
 * m_LastItemSelect. A combination needs the first item held in m_LastItemSelect while the second
 * is selected; a click on the large image then runs the matching CSInfo recipe. m_ItemCount counts
 * filled slots and sets how far the column scrolls past six. Pickups and removals are written
 * through GameDataManager unless SaveData is false, as in ResetBagInfo.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组合／拆解信息
/// </summary>
[System.Serializable]
public class CSInfo
{
    //组合：使用时的第一个物品名 拆解：使用的物品名
    public string m_Part1Name;

    //组合：使用时的第二个物品名 拆解：不需要填
    public string m_Part2Name;

    //组合／拆解后会出现的道具名字
    public string[] m_CombiName;
    /// <summary>
    /// The destroy flags only matter for two-part combinations: Btn_BigIconClick removes item1, the
    /// slot named m_Part1Name, when m_Destroy1 is set, and item2 when m_Destroy2 is set. An entry
    /// with an empty m_Part2Name is handled as a split, which removes the used item regardless of
    /// these flags.
    /// </summary>
    public bool m_Destroy1 = true;
    public bool m_Destroy2 = true;
}

public class Window_Bag : WindowBase
{
    /// <summary>
    /// 组合道具的信息
    /// </summary>
    public CSInfo[] m_CombiInfos;

    /// <summary>
    /// 拆解道具的信息
    /// </summary>
    public CSInfo[] m_SplitInfos;

    public Image m_CSBg;

    /// <summary>
    /// 道具详情图标
    /// </summary>
    public Image m_CSIcon;

    /// <summary>
    /// Its movement type is switched to Unrestricted while the content is tweened and back to
    /// Elastic on completion, so the elastic pull-back does not fight the tween.
    /// </summary>
    public ScrollRect m_ScroolRect;
    public RectTransform m_VerticalTrans;
    public GameObject m_BagItemPrefab;

    /// <summary>
    /// 最后被选中的道具
    /// </summary>
    private BagItem m_LastItemSelect;

    /// <summary>
    /// Slots created at Init, and the number of filled slots the column holds before it scrolls;
    /// each filled slot past this moves the content up by m_ItemSpacing.
    /// </summary>
    private const int ItemCount = 6;
    /// <summary>
    /// Filled-slot count, raised by GetItem, lowered by RemoveItem and reset to zero by Clear.
    /// </summary>
    private int m_ItemCount;

    /// <summary>
    /// Pool of fly-in images: FloatingImage pops one or creates one, and its tween pushes it back
    /// on landing, so overlapping pickups each get their own image.
    /// </summary>
    private Stack<Image> m_FloatingImageStack = new Stack<Image>();

    #region 描述信息

    /// <summary>
    /// 所有格子
    /// </summary>
    private List<BagItem> m_ItemList = new List<BagItem>();

    /// <summary>
    /// 间距
    /// </summary>
    private int m_ItemSpacing;

    /// <summary>
    /// 当前选中的格子
    /// </summary>
    public BagItem m_SelectedItem { get; private set; }

    public Text m_missionNameText;

    #endregion

    #region Override

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Row pitch is the prefab height plus the layout spacing, e.g. 100 + 10 = 110; with 8
        // filled slots GetItem scrolls to 110 × (8 − 6) = 220.
        m_ItemSpacing = (int) ((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.
            GetComponent<VerticalLayoutGroup>().spacing);

        // Six slots exist before saved items load; extra saved items grow the list through
        // AddItem.
        for (int i = 0; i < ItemCount; i++)
        {
            AddItem();
        }

        ResetBagInfo();
    }

    public void RestMissionName(string name)
    {
        m_missionNameText.text = name;
    }

    #endregion

    #region Public

    /// <summary>
    /// 重置背包
    /// </summary>
    public void ResetBagInfo()
    {
        // Replays GameDataManager.m_BagData without animation or re-saving; Clear first sets
        // m_ItemCount to zero so the count rebuilds from scratch.
        Clear();
        for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
        {
            ItemInfo info = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
            GetItem(info, false, false);
        }
    }

    /// <summary>
    /// 选中道具
    /// </summary>
    /// <param name="Item">要选中的道具</param>
    public void SelectItem(BagItem Item)
    {
        // With nothing selected, the tapped item opens its view. With something selected, a tap on
        // the same slot toggles everything off, while a tap on another slot shows its view or, for
        // a Combi pair that has a recipe, keeps the first item pending.
        ItemInfo info = Item.m_Info;
        if (m_SelectedItem == null)
        {
            // Combi and Split items without a large sprite open nothing but are still selected
            // below; m_LastItemSelect is set after OpenBig because OpenBig clears it.
            if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
            {
                if (info.m_BigSprite != null)
                {
                    OpenBig(info);
                    m_LastItemSelect = Item;
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            // The current slot is unselected first; if it is the tapped one, the tap closes the
            // large image or the mission pop-up and leaves nothing selected.
            m_SelectedItem.UnSelect();
            if (m_SelectedItem == Item)
            {
                if (m_CSIcon.enabled)
                {
                    CloseBig();
                }
                else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    MissionManager.Instance.ClosePop();
                }

                m_SelectedItem = null;
                return;
            }

            // Tip and Split show their large image, and OpenBig drops any pending Combi first
            // part.
            if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Split)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Combi)
            {
                if (info.m_BigSprite != null)
                {
                    // If the earlier Combi item and this one form a recipe in either order, the
                    // earlier item's large image stays up and stays in m_LastItemSelect for
                    // Btn_BigIconClick; otherwise this item becomes the new pending first part.
                    if (m_LastItemSelect == null || !ContainCombiInfo(m_LastItemSelect.m_Info, info))
                    {
                        OpenBig(info);
                        m_LastItemSelect = Item;
                    }
                }
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
            else if (m_CSIcon.enabled)
            {
                // Other types hide a large image left from the previous selection.
                CloseBig();
            }
        }

        // Every path except the toggle-off return ends here, so the tapped slot ends up selected
        // even when CloseBig just cleared the selection.
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
    {
        // ResetBagInfo passes false because it replays names already saved.
        if (SaveData)
        {
            GameDataManager.SaveGetBagData(Info.m_ItemName);
        }

        // The count rises before the slot is chosen, so the scroll below already includes the new
        // item.
        m_ItemCount++;
        // Slot choice order: an empty visible slot, then an empty slot that RemoveItem
        // deactivated, and only then a new slot from AddItem.
        BagItem Item = m_ItemList.Find(a => a.m_Info == null && a.gameObject.activeInHierarchy);
        if (Item == null)
        {
            Item = m_ItemList.Find(a => a.m_Info == null);
        }

        if (Item == null)
        {
            Item = AddItem();
        }

        Item.Refresh(Info);
        Sort();
        // Past six filled slots the content scrolls to show the newest row, e.g. spacing 110 with
        // 7 items gives 110 × 1 = 110; DOKill stops an earlier scroll tween first.
        if (m_ItemCount > ItemCount)
        {
            m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
            int ver = m_ItemSpacing * (m_ItemCount - ItemCount);
            m_VerticalTrans.DOKill(false);
            m_VerticalTrans.DOAnchorPosY(ver, 0.1f).
                OnComplete(() => m_ScroolRect.movementType = ScrollRect.MovementType.Elastic);
        }

        if (Floating)
        {
            SoundManager.Instance.PlayEffect(SoundName.pickup);
            // With animation the slot icon stays off until the flying copy lands in FloatingImage;
            // without it the icon is switched on at once.
            CoroutineManager.Instance.DelayStart(1, () => FloatingImage(Item));
            UIRoot.Instance.ShowTop(Info.m_ItemName);
        }
        else
        {
            Item.m_Icon.enabled = true;
        }

        return Item;
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="Destroy">使用后是否销毁道具</param>
    public void UseItem(bool Destroy = true)
    {
        // Needs a selected slot; with Destroy false the item stays in the bag but is still
        // unselected and the large image closed.
        m_SelectedItem.UnSelect();
        if (Destroy)
        {
            RemoveItem(m_SelectedItem);
            Sort();
        }

        m_SelectedItem = null;
        CloseBig();
    }

    /// <summary>
    /// 是否选中某一道具
    /// </summary>
    /// <returns></returns>
    public bool IsSelectItem()
    {
        if (m_SelectedItem != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否选中某一道具
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool IsSelect(string name)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否获得了某一个道具
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool IsContain(string name)
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 从背包中删除物品
    /// </summary>
    /// <param name="name"></param>
    public void RemoveItemForName(string name)
    {
        // A selected match goes through UseItem so the selection and large image are cleared as
        // well; otherwise only the first slot with that name is removed.
        if (m_SelectedItem && m_SelectedItem.m_Info.m_ItemName.Equals(name))
        {
            UseItem();
        }
        else
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
                {
                    RemoveItem(m_ItemList[i]);
                    Sort();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 获取背包物品
    /// </summary>
    /// <param name="name"></param>
    /// <param name="item"></param>
    /// <returns>是否存在</returns>
    public bool GetItem(string name, out BagItem item)
    {
        // First filled slot with that name; when there is none, item is null and the result false.
        item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
        return item == null ? false : true;
    }

    /// <summary>
    /// 删除道具
    /// </summary>
    /// <param name="name"></param>
    public void DeleteItem(string name)
    {
        BagItem Item;
        if (GetItem(name, out Item))
        {
            // The selection is cleared here because RemoveItem never touches m_SelectedItem.
            if (m_SelectedItem == Item)
            {
                Item.UnSelect();
                m_SelectedItem = null;
                CloseBig();
            }
            RemoveItem(Item);
            Sort();
        }
    }

    /// <summary>
    /// 格子排序
    /// </summary>
    public void Sort()
    {
        // Moves each empty slot to the end of the sibling order, so filled slots keep their order
        // at the top: siblings [A, empty, B] become [A, B, empty].
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info == null)
            {
                m_ItemList[i].transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// 清除格子
    /// </summary>
    public void Clear()
    {
        // 关闭大图
        CloseBig();

        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        // Only filled slots are emptied; all slots stay in the list, deactivated ones stay
        // inactive, and m_ItemCount restarts at zero.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info != null)
            {
                m_ItemList[i].Clear();
            }
        }
        m_ItemCount = 0;
    }

    #endregion

    #region Private

    /// <summary>
    /// 新增一个道具格子
    /// </summary>
    private BagItem AddItem()
    {
        Transform Root = Instantiate(m_BagItemPrefab).transform;
        // Parenting with worldPositionStays false keeps the prefab's local layout, and the
        // VerticalLayoutGroup puts the new row last.
        Root.SetParent(m_VerticalTrans, false);
        BagItem Item = Root.GetComponent<BagItem>();
        Item.Init(this);
        m_ItemList.Add(Item);
        return Item;
    }

    /// <summary>
    /// 获取道具的移动动画
    /// </summary>
    /// <param name="Item">道具格子</param>
    private void FloatingImage(BagItem Item)
    {
        Image Floating;
        // New images are parented to this window and made non-raycast so they do not take clicks
        // meant for the slots.
        if (m_FloatingImageStack.Count > 0)
        {
            Floating = m_FloatingImageStack.Pop();
        }
        else
        {
            Floating =
                new GameObject("Floating", typeof (Image)).GetComponent<Image>();
            Floating.raycastTarget = false;
            Floating.transform.SetParent(transform, false);
        }
        Floating.sprite = Item.m_Info.m_Sprite;
        Floating.enabled = true;

        RectTransform FloatingTrans = Floating.rectTransform;
        Floating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // SetNativeSize plus a uniform scale fits the larger side to 80: a 160 × 40 sprite gives
        // rateX 0.5 and rateY 2, so scale 0.5 and an 80 × 20 image.
        Floating.SetNativeSize();
        //缩放图片
        float rateX = 80 / Floating.rectTransform.sizeDelta.x;
        float rateY = 80 / Floating.rectTransform.sizeDelta.y;
        float rate = rateX < rateY ? rateX : rateY;
        Floating.rectTransform.localScale = new Vector3(rate, rate, 1);
        Floating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The image flies from the pointer, converted through the main camera, to the slot icon in
        // 0.4 s; on landing the icon appears and the image goes back to the pool.
        FloatingTrans.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
        {
            Item.m_Icon.enabled = true;
            Floating.enabled = false;
            m_FloatingImageStack.Push(Floating);
        });
    }

    /// <summary>
    /// 移走道具
    /// </summary>
    /// <param name="Item"></param>
    private void RemoveItem(BagItem Item)
    {
        // Records the use and drops the slot as pending Combi part; callers handle m_SelectedItem.
        GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
        if (m_LastItemSelect == Item)
        {
            m_LastItemSelect = null;
        }
        m_ItemCount--;
        Item.Clear();
        // While six or more items remain, the emptied slot is hidden and the content scrolled to
        // spacing × (count − 6), so 8 → 7 items scrolls to one row; below six it stays as a blank
        // row.
        if (m_ItemCount >= ItemCount)
        {
            Item.gameObject.SetActive(false);
            m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
            int ver = m_ItemSpacing * (m_ItemCount - ItemCount);
            m_VerticalTrans.DOKill(false);
            m_VerticalTrans.DOAnchorPosY(ver, 0.1f).
                OnComplete(() => m_ScroolRect.movementType = ScrollRect.MovementType.Elastic);
        }
    }

    /// <summary>
    /// 弹窗式道具
    /// </summary>
    void OpenBagPop(ItemInfo info)
    {
        // Hides the large image directly rather than through CloseBig, so the selection stays
        // while the pop-up is open.
        if (m_CSIcon.enabled)
        {
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }

        MissionManager.Instance.OpenBagPop(info.m_ItemName);
    }

    /// <summary>
    /// 关闭背包pop道具
    /// </summary>
    public void CloseBagPop(string ItemName)
    {
        // Only the selected item's pop-up clears the selection; ItemName must not be null.
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }

    /// <summary>
    /// 打开大图
    /// </summary>
    private void OpenBig(ItemInfo Info)
    {
        // Clears the pending Combi part; callers that want the item pending set m_LastItemSelect
        // after this call.
        m_LastItemSelect = null;
        m_CSIcon.sprite = Info.m_BigSprite;
        m_CSIcon.SetNativeSize();
        m_CSIcon.enabled = m_CSBg.enabled = true;
    }

    /// <summary>
    /// 关闭大图
    /// </summary>
    private void CloseBig()
    {
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        m_SelectedItem = m_LastItemSelect = null;

        m_CSIcon.sprite = null;
        m_CSIcon.enabled = m_CSBg.enabled = false;
    }

    /// <summary>
    /// 是否存在道具组合
    /// </summary>
    /// <param name="last"></param>
    /// <param name="now"></param>
    /// <returns></returns>
    private bool ContainCombiInfo(ItemInfo last, ItemInfo now)
    {
        // Order does not matter: a recipe (A, B) matches last A with now B and last B with now A.
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) &&
                m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
            {
                return true;
            }
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) &&
                m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取道具组合／拆解信息
    /// </summary>
    /// <param name="CSInfo"></param>
    /// <returns></returns>
    private bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;

        // Needs m_SelectedItem, and for Combi also m_LastItemSelect. Combi searches m_CombiInfos
        // for the pair in either order, Split searches m_SplitInfos by m_Part1Name, the first
        // match wins, and other types find nothing.
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if (m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) &&
                    m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }

                if (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) &&
                    m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }
            }
        }
        else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
        {
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    break;
                }
            }
        }

        if (CSInfo != null)
        {
            return true;
        }

        Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
        return false;
    }

    #endregion

    #region BtnClick

    /// <summary>
    /// 点击大图
    /// </summary>
    public void Btn_BigIconClick()
    {
        // Tip images are only for viewing.
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
        {
            return;
        }


        // With no pending part, the selected item stands in as both parts, so a Combi viewed alone
        // only matches a recipe that names it twice.
        if (m_LastItemSelect == null)
        {
            m_LastItemSelect = m_SelectedItem;
        }

        //触发组合或拆解
        CSInfo info;
        if (!GetCSInfo(out info))
        {
            return;
        }

        if (string.IsNullOrEmpty(info.m_Part2Name))
        {
            RemoveItem(m_SelectedItem);
        }
        else
        {
            BagItem item1;
            BagItem item2;
            // item1 is the slot carrying m_Part1Name, so the destroy flags follow the recipe, not
            // the tap order.
            if (m_SelectedItem.m_Info.m_ItemName.Equals(info.m_Part1Name))
            {
                item1 = m_SelectedItem;
                item2 = m_LastItemSelect;
            }
            else
            {
                item1 = m_LastItemSelect;
                item2 = m_SelectedItem;
            }

            if (info.m_Destroy1)
            {
                RemoveItem(item1);
            }
            if (info.m_Destroy2)
            {
                RemoveItem(item2);
            }
        }

        // Results are resolved by name. The first is animated in, recorded with SaveOperationData
        // and selected after CloseBig; the rest are only added.
        ItemInfo[] CombiInfo = new ItemInfo[info.m_CombiName.Length];
        for (int i = 0; i < CombiInfo.Length; i++)
        {
            CombiInfo[i] = GameDataManager.GetItemInfo(info.m_CombiName[i]);
        }
        Sort();
        BagItem newItem = GetItem(CombiInfo[0], true);
        GameDataManager.SaveOperationData(CombiInfo[0].m_ItemName);
        for (int i = 1; i < CombiInfo.Length; i++)
        {
            GetItem(CombiInfo[i], true);
        }
        CloseBig();
        m_LastItemSelect = null;
        m_SelectedItem = newItem;
        newItem.Select();
    }

    /// <summary>
    /// 从游戏中跳出来
    /// </summary>
    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
    }

    public void RefreshTotalGold()
    {
    }

    #endregion

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        CloseBig();
    }
}
