/*
 * Draggable piece that forwards begin, move and end drag events to the PeristeleLock passed to
 * Init. Until Init is called, every drag is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class PeristeleItemLock : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Vector2 m_TargetPos;
    public Vector2 m_MaxPos = new Vector2(310, 95);
    public Vector2 m_MinPos = new Vector2(-330, -225);
    private PeristeleLock m_Lock;
    public Vector2 m_initPos;
    public bool isComplete;
    public int m_key;
    public void setInitPos(Vector2 pos)
    {
        m_initPos = pos;
    }

    public void Init(PeristeleLock Lock)
    {
        m_Lock = Lock;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Unity's object check is false while no lock is set, and also once it is destroyed.
        if (m_Lock)
        {
            m_Lock.DragBegin(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_Lock)
        {
            // Passes the pointer's movement since the last drag event, in screen pixels.
            m_Lock.DragMove(this, eventData.delta);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_Lock)
        {
            m_Lock.DragEnd(this);
        }
    }
}
