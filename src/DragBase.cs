/*
 * Lets a UI element be dragged within its parent's rect. OnBeginDrag stores the offset between the
 * element and the pointer in the parent's local space. OnDrag maps each new pointer position into
 * that space, adds the offset and clamps the result to m_Min and m_Max before moving the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拽UI
/// </summary>
[RequireComponent(typeof(Image))]
public class DragBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform m_trans { get; protected set; }
    public RectTransform m_parent { get; protected set; }
    public Vector2 m_Max = new Vector2(9999, 9999);
    public Vector2 m_Min = new Vector2(-9999, -9999);

    protected Camera m_camera;
    protected Vector2 m_NowPos;
    protected Vector2 m_Offset;
    private bool m_Init;


    private void Awake()
    {
        // Init is public and may run before Awake; the flag stops Awake from running it a second
        // time.
        if (m_Init)
        {
            return;
        }
        Init();
    }


    public virtual void Init()
    {
        m_trans = transform as RectTransform;
        m_parent = m_trans.parent.transform as RectTransform;
        m_camera = UIRoot.Instance.m_Canvas.worldCamera;
        m_Init = true;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out pos);
        // With the element at (100, 50) and the press at (90, 40), the offset is (10, 10), so the
        // element keeps its distance from the pointer instead of jumping to it.
        m_Offset = m_trans.anchoredPosition - pos;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out m_NowPos);
        m_NowPos = m_NowPos + m_Offset;
        m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
        m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);
        m_trans.anchoredPosition = m_NowPos;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
}
