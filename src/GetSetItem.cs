/*
 * Toggles an object between two states: taking an item out of it and putting the needed item back
 * in, with m_Value persisting the current state. SmoothHandle moves to the value-1 layout, and
 * SmoothFlip reverses every list back. Each of them calls a mission method named after the
 * operation plus the new value. Init restores the value-1 layout on load, and each tap checks or
 * hands out items before switching layouts.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetSetItem : OperationBase, IPointerClickHandler
{
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    public string m_ItemName;
    public bool m_FirsetGet;

    /// <summary>
    /// Cached by Init, which must run before the first tap.
    /// </summary>
    private Window_Bag m_Bag;

    public override void Init()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Handle always restores the value-1 layout, whichever way m_FirsetGet is set; a value of
        // 0 leaves the scene as authored.
        if (m_Value == 1)
        {
            Handle();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With m_FirsetGet set, taking the item moves to value 1 and returning it moves to value
        // 0. Without it the roles swap, so returning the needed item moves to value 1 and taking
        // m_ItemName moves to value 0.
        if (m_FirsetGet)
        {
            if (m_Value == 1)
            {
                // The needed item is always consumed here through UseItem(true), whatever
                // m_ItemDestroy holds. If it is not selected, only the floating text shows and the
                // state stays.
                if (m_Bag.IsSelect(m_NeedItemName))
                {
                    m_Bag.UseItem(true);
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_FloatingTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FloatingTextId);
                    }
                    return;
                }
                // m_Value is written before the layout call, so the saved state already matches
                // when the mission method runs.
                m_Value = 0;
                SmoothFlip();
                return;
            }
            else
            {
                m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName), true, true);
                m_Value = 1;
                SmoothHandle();
                return;
            }

        }
        else
        {
            if (m_Value == 1)
            {
                m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName), true, true);
                m_Value = 0;
                SmoothFlip();
                return;
            }
            else
            {
                if (m_Bag.IsSelect(m_NeedItemName))
                {
                    m_Bag.UseItem(true);
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_FloatingTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FloatingTextId);
                    }
                    return;
                }

                m_Value = 1;
                SmoothHandle();
                return;
            }
        }
    }

    public void SmoothHandle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        // This is string-plus-int concatenation, so an operation named Lid calls Lid1 here and
        // Lid0 from SmoothFlip. Only public parameterless methods of the current mission are
        // found.
        MethodInfo method = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName + 1);
        if (method != null)
        {
            method.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
    }

    /// <summary>
    /// Mirror of SmoothHandle: each list gets the opposite call, and both raycast flags are
    /// inverted.
    /// </summary>
    public void SmoothFlip()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Show();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Hide();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = true;
        }
        MethodInfo method = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName + 0);
        if (method != null)
        {
            method.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
    }

    /// <summary>
    /// Reapplies the value-1 layout on load, using Visiable and InVisiable in place of Show and
    /// Hide, and calls no mission method.
    /// </summary>
    public void Handle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Visiable();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
    }
}
