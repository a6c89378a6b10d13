/*
 * Extends GetOrSetItem with a second set of image and raycast changes. These apply only once every
 * operation in m_needCompleteName has been saved as done, both on tap through SmoothHandle and on
 * load through Handle.
 */
using UnityEngine.UI;

public class MoreGetOrSetItem : GetOrSetItem
{
    public string[] m_needCompleteName;
    public Image[] m_needHideImages;
    public Image[] m_needRayCastFalseImages;
    public Image[] m_needShowImages;
    public Image[] m_needRayCastTrueImages;
    public override void Handle()
    {
        base.Handle();
        // Empty names are skipped, so an empty or blank list always applies the extra changes; the
        // first unfinished operation returns without them.
        for (int i = 0; i < m_needCompleteName.Length; i++)
        {
            if (!string.IsNullOrEmpty(m_needCompleteName[i]))
            {
                if (GameDataManager.GetOperationData(m_needCompleteName[i]) == false)
                {
                    return;
                }
            }
        }
        NeedHandle();
    }

    public override void SmoothHandle()
    {
        // The base runs first, so the extra changes come after the mission method and dialogue.
        // Because OnPointerClick saves this operation before SmoothHandle, listing its own name
        // here is already satisfied.
        base.SmoothHandle();
        for (int i = 0; i < m_needCompleteName.Length; i++)
        {
            if (!string.IsNullOrEmpty(m_needCompleteName[i]))
            {
                if (GameDataManager.GetOperationData(m_needCompleteName[i]) == false)
                {
                    return;
                }
            }
        }
        NeedSmoothHandle();
    }

    public virtual void NeedSmoothHandle()
    {
        for (int i = 0; i < m_needHideImages.Length; i++)
        {
            m_needHideImages[i].Hide();
        }
        for (int i = 0; i < m_needShowImages.Length; i++)
        {
            m_needShowImages[i].Show();
        }
        for (int i = 0; i < m_needRayCastFalseImages.Length; i++)
        {
            m_needRayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_needRayCastTrueImages.Length; i++)
        {
            m_needRayCastTrueImages[i].raycastTarget = true;
        }
    }
    /// <summary>
    /// Load-time counterpart of NeedSmoothHandle, using InVisiable and Visiable.
    /// </summary>
    public virtual void NeedHandle()
    {
        for (int i = 0; i < m_needHideImages.Length; i++)
        {
            m_needHideImages[i].InVisiable();
        }
        for (int i = 0; i < m_needShowImages.Length; i++)
        {
            m_needShowImages[i].Visiable();
        }
        for (int i = 0; i < m_needRayCastFalseImages.Length; i++)
        {
            m_needRayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_needRayCastTrueImages.Length; i++)
        {
            m_needRayCastTrueImages[i].raycastTarget = true;
        }
    }
}
