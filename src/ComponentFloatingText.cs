/*
 * On a click, shows the m_TextId hint at the top of the screen. If both item fields are set and
 * that item is selected in the bag, it starts the unsaved m_needItemChat chat instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击显示提示文字
/// </summary>
public class ComponentFloatingText : MonoBehaviour, IPointerClickHandler
{
    public string m_TextId;
    public string m_needItem;
    public string m_needItemChat;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(!string.IsNullOrEmpty(m_needItem) && !string.IsNullOrEmpty(m_needItemChat))
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            if (bag.IsSelect(m_needItem))
            {
                Window_Chat.ChargeStartChat(m_needItemChat, () =>
                {
                }, false);
                return;
            }
        }

        UIRoot.Instance.ShowTop(m_TextId);
    }
}
