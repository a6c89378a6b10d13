/*
 * Drives one bag slot. Init binds the slot to its Window_Bag and caches the icon's transform and
 * outline. Refresh and Clear fill or empty the slot from an ItemInfo, and Select and UnSelect swap
 * its highlight. Clicks on a filled slot are passed to the bag's SelectItem.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背包格子
/// </summary>
public class BagItem : MonoBehaviour
{
    public Image m_Trigger;
    public Image m_Icon;
    private Outline m_OutLine;
    public RectTransform m_IconTrans { get; private set; }
    public ItemInfo m_Info { get; private set; }
    public Window_Bag m_Bag { get; private set; }

    public Sprite[] m_bgSprite;

    /// <summary>
    /// Must run before Select or UnSelect, which use the cached outline and icon transform.
    /// </summary>
    public void Init(Window_Bag bag)
    {
        m_Bag = bag;
        m_IconTrans = m_Icon.rectTransform;
        m_OutLine = m_Icon.GetComponent<Outline>();
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        m_Trigger.raycastTarget = true;
        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }

    public void Clear()
    {
        m_Info = null;
        m_Icon.enabled = false;
        m_Trigger.raycastTarget = false;
    }

    public void UnSelect()
    {
        // UnSelect uses m_bgSprite[0] and Select uses m_bgSprite[1], so the array needs at least
        // two entries.
        m_Trigger.sprite = m_bgSprite[0];
        m_OutLine.enabled = false;
        m_IconTrans.localScale = new Vector3(1, 1, 1);
    }

    public void Select()
    {
        m_Trigger.sprite = m_bgSprite[1];
        m_OutLine.enabled = true;
        m_IconTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);

        UIRoot.Instance.ShowTop(m_Info.m_ItemName);
    }

    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if(m_Info == null)
        {
            return;
        }
        m_Bag.SelectItem(this);
    }
}
