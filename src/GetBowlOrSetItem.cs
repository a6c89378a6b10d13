/*
 * Item slot that needs several bag items, one per entry of m_saveOperationName, before it
 * completes. A click uses the selected item if it matches a slot's m_withNeedItemName entry, then
 * saves that slot's flag and shows its image. Once every slot flag is saved, the m_GetItemName
 * items are given and m_OperationName is saved. Init either runs Handle when m_Value is 1 or
 * restores the slot images from their flags.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetBowlOrSetItem : GetOrSetItem
{
    /// <summary>
    /// These are parallel arrays indexed by slot: m_withNeedItemName and m_showSeqImage must be at
    /// least as long as m_saveOperationName, and an empty item name makes that slot unfillable by
    /// click.
    /// </summary>
    public string[] m_withNeedItemName;
    public string[] m_saveOperationName;
    public Image[] m_showSeqImage;
    private int recordIndex = -1;

    public override void Init()
    {
        if (m_Value == 1)
        {
            Handle();
        }
        else
        {
            for (int i = 0; i < m_saveOperationName.Length; i++)
            {
                if (GameDataManager.GetOperationData(m_saveOperationName[i]))
                {
                    m_showSeqImage[i].Visiable();
                }
                else
                {
                    m_showSeqImage[i].InVisiable();
                }
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        for (int i = 0; i < m_saveOperationName.Length; i++)
        {
            // The first slot whose item is selected wins, so one click fills at most one slot.
            if (!string.IsNullOrEmpty(m_withNeedItemName[i]) && bag.IsSelect(m_withNeedItemName[i]))
            {
                bag.UseItem(true);
                recordIndex = i;
                SmoothHandle(i);
                return;
            }
        }

        // Selecting M6Roller here only starts a chat and changes no state.
        if (bag.IsSelect("M6Roller"))
        {
            Window_Chat.ChargeStartChat("mission6_10320", () =>
            {
            }, false);
        }


    }

    private void SmoothHandle(int index)
    {
        if (m_soundName > 0)
        {
            SoundManager.Instance.PlayEffect(m_soundName);
        }
        GameDataManager.SaveOperationData(m_saveOperationName[index]);
        m_showSeqImage[index].Show();
        // Returns until every slot flag is saved, so the reward step below runs on the click that
        // fills the last slot.
        for (int i = 0; i < m_saveOperationName.Length; i++)
        {
            if (!GameDataManager.GetOperationData(m_saveOperationName[i]))
            {
                return;
            }
        }
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_GetItemName.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
        }
        GameDataManager.SaveOperationData(m_OperationName);
        if (m_DelayStart > 0)
        {
            CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);
            // Uses reflection to find a public method named Pre plus m_OperationName on the
            // current mission (operation X calls PreX) and invokes it with no arguments if it
            // exists, while SmoothHandle waits for the delay.
            var method = MissionManager.Instance.m_MissionNow.GetType().GetMethod("Pre" + m_OperationName);
            if (method != null)
            {
                method.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }
        else
        {
            SmoothHandle();
        }
    }
}
