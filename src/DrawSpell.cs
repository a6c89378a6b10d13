/*
 * Turns a drag across a 3×3 grid of hotspots into a set of segment letters and matches it against
 * three spell shapes. GetPos snaps a screen point to a cell with x and y in -1..1. Each cell gets
 * a number 1–9, and the product of two neighbouring cell numbers picks a letter from m_Values.
 * OnBeginDrag anchors the LineRenderer at the first cell and OnDrag appends a point per new
 * segment. OnEndDrag compares the letters with m_Key, passes a matching index to
 * DoorPopPanel.InitSpell, then resets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 技能绘制
/// </summary>
public class DrawSpell : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public DoorPopPanel m_BagPop;
    public LineRenderer m_Line;
    public Vector2[] m_PointPos;
    public RectTransform m_LineTrans;
    public RectTransform m_Trans;
    private int m_preX;
    private int m_preY;
    /// <summary>
    /// Number of the last accepted cell, counted row by row from the top-left as x + 2 + (1 - y) *
    /// 3, so (-1, 1) is 1, (0, 0) is 5 and (1, -1) is 9.
    /// </summary>
    private int m_prePos;

    /// <summary>
    /// Letters of the segments drawn so far; its length is also the index of the line's last point.
    /// </summary>
    private string m_myKey = string.Empty;

    /// <summary>
    /// Each entry is a letter set; OnEndDrag matches on length and membership, so the order in
    /// which segments are drawn does not matter.
    /// </summary>
    private string[] m_Key = new string[] { "blprtnea", "tsjbaghm", "aghmstoc" };

    /// <summary>
    /// Keys are products of two neighbouring cell numbers; all 20 neighbouring pairs give distinct
    /// products. For example, cells 1 and 2 give 2 → a, and the diagonal 1 and 5 gives 5 → c.
    /// </summary>
    private Dictionary<int, string> m_Values = new Dictionary<int, string>()
    {
        {2,"a" },
        {4,"b" },
        {5,"c" },
        {8,"d" },
        {10,"e" },
        {12,"f" },
        {6,"g" },
        {15,"h" },
        {18,"i" },
        {28,"j" },
        {32,"k" },
        {20,"l" },
        {35,"m" },
        {40,"n" },
        {45,"o" },
        {30,"p" },
        {48,"q" },
        {54,"r" },
        {56,"s" },
        {72,"t" },
    };

    private bool m_StartDraw;

    public void OnBeginDrag(PointerEventData eventData)
    {
        int x, y;
        if (GetPos(eventData.position, out x, out y))
        {
            m_preX = x;
            m_preY = y;
            // Grid spacing is 150 units across and 100 up, matching the hotspot centres in GetPos.
            m_LineTrans.anchoredPosition = new Vector2(x * 150, y * 100);
            m_prePos = m_preX + 2 + ((-m_preY) + 1) * 3;
            m_StartDraw = true;
            m_BagPop.StopfingerAnimation();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_StartDraw)
        {
            return;
        }
        int x, y;
        if (GetPos(Input.mousePosition, out x, out y))
        {
            int offsetX = x - m_preX;
            int offsetY = y - m_preY;
            // Together with the next check, this accepts only the eight neighbours: at least one
            // axis must move by exactly 1 and neither by more. The same cell and two-cell jumps
            // are ignored.
            if (Mathf.Abs(offsetX) != 1 && Mathf.Abs(offsetY) != 1) return;
            if (Mathf.Abs(offsetX) > 1 || Mathf.Abs(offsetY) > 1)
            {
                return;
            }
            int pos = x + 2 + ((-y) + 1) * 3;
            int key = pos * m_prePos;
            Debug.Log("key =" + key + "m_prePos =" + m_prePos);
            if (!m_Values.ContainsKey(key))
            {
                return;
            }
            string value = m_Values[key];
            // A segment counts once; retracing it in either direction gives the same product and
            // letter, so nothing is added.
            if (m_myKey.Contains(value))
            {
                return;
            }
            // The new point is the current last point, at index m_myKey.Length before the append,
            // shifted by one cell step.
            Vector3 targetPos = m_Line.GetPosition(m_myKey.Length) + new Vector3(offsetX * 150, offsetY * 100, 0); ;
            m_preX = x;
            m_preY = y;
            m_prePos = pos;
            m_myKey += value;
            Debug.Log("OnDrag =" + value + " m_myKey=" + m_myKey + "x =" + x + "y=" + y + "pos" + pos+ "offsetX =" + offsetX + "offsetY =" + offsetY);
            // The point count is one more than the letter count because point 0 is the start cell.
            m_Line.positionCount = m_myKey.Length+1;
            m_Line.SetPosition(m_myKey.Length, targetPos);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_StartDraw)
        {
            return;
        }
        int result = 0;
        bool isSame = false;
        // result ends at the first key of equal length that contains every drawn letter; since
        // drawn letters never repeat, that means the same set.
        for (; result < m_Key.Length; result++)
        {
            if (m_myKey.Length == m_Key[result].Length)
            {
                for (int j = 0; j < m_myKey.Length; j++)
                {
                    if (m_Key[result].Contains(m_myKey[j].ToString()))
                    {
                        isSame = true;
                    }
                    else
                    {
                        isSame = false;
                        break;
                    }
                }
                if (isSame)
                {
                    break;
                }
            }
        }
        if (isSame)
        {
            // result here is 0, 1 or 2, the spell index DoorPopPanel.InitSpell checks
            // prerequisites for.
            m_BagPop.InitSpell(result);
        }

        // The reset runs whether or not a spell matched, so every drag starts with an empty key
        // and a one-point line.
        m_myKey = string.Empty;
        m_StartDraw = false;
        m_Line.positionCount = 1;
        m_Line.SetPositions(new Vector3[2]);
    }

    public bool GetPos(Vector2 screenPos, out int x, out int y)
    {
        // Each hotspot is 50 units wide, centred on -150, 0 or 150 in x and 100, 0 or -100 in y in
        // m_Trans local space. A point between hotspots returns false, which OnBeginDrag and
        // OnDrag ignore.
        x = y = 0;
        Vector2 rectpos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans,
            screenPos, Camera.main, out rectpos))
        {
            if (rectpos.x > -175f && rectpos.x < -125f)
            {
                x = -1;
            }
            else if (rectpos.x > -25f && rectpos.x < 25)
            {
                x = 0;
            }
            else if (rectpos.x > 125f && rectpos.x < 175f)
            {
                x = 1;
            }
            else
            {
                return false;
            }

            if (rectpos.y < 125f && rectpos.y > 75f)
            {
                y = 1;
            }
            else if (rectpos.y < 25f && rectpos.y > -25f)
            {
                y = 0;
            }
            else if (rectpos.y < -75f && rectpos.y > -125f)
            {
                y = -1;
            }
            else
            {
                return false;
            }

            return true;
        }
        return false;
    }
}
