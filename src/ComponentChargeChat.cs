/*
 * On a pointer click, starts the chat paragraph named by m_ParagraphId with an empty callback,
 * passing m_IsSave through to Window_Chat.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 触发跳转
/// 对话ID不对 会影响触发对话
/// </summary>
public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler
{
    public string m_ParagraphId;
    public bool m_IsSave = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Chat.ChargeStartChat(m_ParagraphId, () =>
        {
        }, m_IsSave);
    }
}
