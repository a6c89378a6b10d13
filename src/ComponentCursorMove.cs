/*
 * Bobs a guide arrow. Awake builds one endless yoyo tween that moves the anchored position 15
 * units toward m_Direction and back, taking 0.5 seconds each way. Enabling the object plays the
 * tween forward and disabling it pauses it.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 指引箭头
/// </summary>
public class ComponentCursorMove : MonoBehaviour
{
    public CursorDirection m_Direction;
    private RectTransform m_Trans;
    private void Awake()
    {
        m_Trans = GetComponent<RectTransform>();

        Vector2 target = m_Trans.anchoredPosition;
        switch (m_Direction)
        {
            case CursorDirection.Down:
                target.y -= 15;
                break;
            case CursorDirection.Up:
                target.y += 15;
                break;
            case CursorDirection.Left:
                target.x -= 15;
                break;
            case CursorDirection.Right:
                target.x += 15;
                break;
            default:
                break;
        }

        // Auto-kill is off so the same tween survives being paused in OnDisable and can be played
        // again in OnEnable.
        m_Trans.DOAnchorPos(target, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
    }

    private void OnEnable()
    {
        m_Trans.DOPlayForward();
    }

    private void OnDisable()
    {
        m_Trans.DOPause();
    }
}
