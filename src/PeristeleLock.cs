/*
 * Runs a sliding-tile lock with slots 0 to 21, laid out as four groups over two rows: 0–4 and 5–10
 * on top, 11–16 and 17–21 below. m_mykey holds the current key in each slot and m_key holds the
 * target. Each tile reports drag begin, move and end here. On drop, the tile's key moves into the
 * slot under the pointer, either by a swap within a group or by shifting keys into another group's
 * gap, and then initPoint redraws every slot from m_mykey. A group whose range matches the target
 * is locked and its colour bars shown, and a full match opens the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PeristeleLock : LockBase
{
    public float m_Tolerance;

    private RectTransform m_DragItemTrans;
    /// <summary>
    /// Target key per slot. A negative value means the slot should stay empty, and other values
    /// index m_imageSprite and m_colourBarSprite.
    /// </summary>
    public int[] m_key;
    /// <summary>
    /// Copy of the starting arrangement, created in CloseInit so that LockReset can restore it.
    /// </summary>
    private int[] m_initKey;
    /// <summary>
    /// Current key per slot, changed by drops, with -1 marking an empty slot; it must be as long as
    /// m_Triggers.
    /// </summary>
    public int[] m_mykey;
    public Sprite[] m_imageSprite;
    public Sprite[] m_colourBarSprite;
    /// <summary>
    /// x is the start x of groups One and Three, and y the start x of group Two; group Four starts
    /// 40 further right, and each slot advances 40 units.
    /// </summary>
    public Vector2 m_RowPosX;
    /// <summary>
    /// x is the top row's y position and y is the bottom row's.
    /// </summary>
    public Vector2 m_RowPosY;

    private int m_nullKeyIndex;

    /// <summary>
    /// Each of these four holds a half-open [start, end) slot range read by isCompletePartKey, so
    /// {0, 5} covers slots 0 to 4.
    /// </summary>
    public int[] left1Key;
    public int[] left2Key;
    public int[] right1Key;
    public int[] right2Key;

    /// <summary>
    /// Each flag is set the first time its group matches, so that group is locked and its bars are
    /// shown only once.
    /// </summary>
    private bool isLeft1Show;
    private bool isLeft2Show;
    private bool isRight1Show;
    private bool isRight2Show;

    /// <summary>
    /// Indexed by PeristeleLocation value (0–3), each entry gives the slot in that group which
    /// holds -1 while the group has a gap. The shifts in setMovePoint assume this is the group's
    /// first slot for One and Three and its last slot for Two and Four.
    /// </summary>
    public int[] m_nullKey;

    protected override void CloseInit()
    {
        // Snapshot the starting arrangement before laying the tiles out.
        m_initKey = new int[m_mykey.Length];
        m_mykey.CopyTo(m_initKey,0);
        initPoint();
        base.CloseInit();
    }

    protected override void OpenInit()
    {
        // Shows the solved picture straight from m_key, colour bars included, without touching
        // m_mykey.
        for (int i = 0; i < m_key.Length; i++)
        {
            if(m_key[i]>= 0)
            {
                m_Triggers[i].sprite = m_imageSprite[ m_key[i] ];
                Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                colourImage.sprite = m_colourBarSprite[m_key[i]];
                colourImage.SetNativeSize();
                colourImage.Visiable();

                m_Triggers[i].SetNativeSize();
                m_Triggers[i].Visiable();            
            }
            else
            {
                m_Triggers[i].InVisiable();
            }
        }
        base.OpenInit();
    }

    public void DragBegin(PeristeleItemLock Item)
    {
        m_DragItemTrans = Item.GetComponent<RectTransform>(); //可拖动的RectTransform，即鼠标拿着移动的那个。
        m_DragItemTrans.SetAsLastSibling(); //放在最外层（即遮挡最前），不至于影响其他UI

    }
    public void DragMove(PeristeleItemLock Item,Vector2 Delta)
    {
        // Only half the pointer delta is applied, so the tile trails the pointer. It is then
        // clamped to the item's own m_MinPos..m_MaxPos box.
        m_DragItemTrans.anchoredPosition += Delta/2;
        Vector2 pos = m_DragItemTrans.anchoredPosition;
        pos.x = Mathf.Clamp(pos.x, Item.m_MinPos.x, Item.m_MaxPos.x);
        pos.y = Mathf.Clamp(pos.y, Item.m_MinPos.y, Item.m_MaxPos.y);//钳位在两个数之间
        m_DragItemTrans.anchoredPosition = pos;

    }

    /// <summary>
    /// Returns false at the first slot in the group's range whose current key differs from the
    /// target (0 left1, 1 right1, 2 left2, 3 right2). Any other direction, or an empty range, gives
    /// true.
    /// </summary>
    private bool isCompletePartKey(int direction)
    {
        if(direction == 0)//left1
        {
            for (int i = left1Key[0]; i < left1Key[1]; i++)
            {
                if (m_mykey[i] != m_key[i] )
                {
                    return false;
                }
            }
        }
        else if (direction == 1)//right1
        {
            for (int i = right1Key[0]; i < right1Key[1]; i++)
            {
                if (m_mykey[i] != m_key[i])
                {
                    return false;
                }
            }
        }
        else if (direction == 2)//left2
        {
            for (int i = left2Key[0]; i < left2Key[1]; i++)
            {
                if (m_mykey[i] != m_key[i])
                {
                    return false;
                }
            }
        }
        else if (direction == 3)//right2
        {
            for (int i = right2Key[0]; i < right2Key[1]; i++)
            {
                if (m_mykey[i] != m_key[i])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Locks a matched group: each slot in its range with a non-negative target has its drag script
    /// disabled and is flagged isComplete, so setMovePoint refuses drops there, and its colour bar
    /// is shown.
    /// </summary>
    private void setColourImageShow(int direction)
    {
        if (direction == 0)//left1
        {
            for (int i = left1Key[0]; i < left1Key[1]; i++)
            {
                if (m_key[i] >= 0)
                {
                    m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = false;
                    m_Triggers[i].GetComponent<PeristeleItemLock>().isComplete = true;
                    Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                    colourImage.sprite = m_colourBarSprite[m_key[i]];
                    colourImage.SetNativeSize();
                    colourImage.Visiable();
                }
            }
        }
        else if (direction == 1)//right1
        {
            for (int i = right1Key[0]; i < right1Key[1]; i++)
            {
                if (m_key[i] >= 0)
                {
                    m_Triggers[i].GetComponent<PeristeleItemLock>().isComplete = true;
                    m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = false;
                    Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                    colourImage.sprite = m_colourBarSprite[m_key[i]];
                    colourImage.SetNativeSize();
                    colourImage.Visiable();
                }
            }
        }
        else if (direction == 2)//left2
        {
            for (int i = left2Key[0]; i < left2Key[1]; i++)
            {
                if (m_key[i] >= 0)
                {
                    m_Triggers[i].GetComponent<PeristeleItemLock>().isComplete = true;
                    m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = false;
                    Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                    colourImage.sprite = m_colourBarSprite[m_key[i]];
                    colourImage.SetNativeSize();
                    colourImage.Visiable();
                }
            }
        }
        else if (direction == 3)//right2
        {
            for (int i = right2Key[0]; i < right2Key[1]; i++)
            {
                if (m_key[i] >= 0)
                {
                    m_Triggers[i].GetComponent<PeristeleItemLock>().isComplete = true;
                    m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = false;
                    Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                    colourImage.sprite = m_colourBarSprite[m_key[i]];
                    colourImage.SetNativeSize();
                    colourImage.Visiable();
                }
            }
        }
    }
    public void DragEnd( PeristeleItemLock Item)
    {
        // The drop point is matched against slot positions using the dragged tile's key, so the
        // tile's own slot is skipped.
        int index = getMoveIndex(m_DragItemTrans.anchoredPosition,Item.m_key);
        Debug.Log("DragEndindex "+index);
        // setMovePoint always snaps the dragged tile back and, on a valid move, rewrites m_mykey
        // before the group checks below read it.
        setMovePoint(index, Item);
        // A group is tested only until its flag is set.
        if (isLeft1Show == false && isCompletePartKey(0))
        {
            isLeft1Show = true;
            setColourImageShow(0);
        }
        if (isRight1Show == false && isCompletePartKey(1))
        {
            isRight1Show = true;
            setColourImageShow(1);
        }
        if (isLeft2Show == false && isCompletePartKey(2))
        {
            isLeft2Show = true;
            setColourImageShow(2);
        }
        if (isRight2Show == false && isCompletePartKey(3))
        {
            isRight2Show = true;
            setColourImageShow(3);
        }

        // Only exact equality counts, so an empty slot matches only a target of exactly -1.
        for (int i = 0; i < m_mykey.Length; i++)
        {
            if (m_mykey[i] != m_key[i])
            {
                return;
            }
        }
        LockOpen();
    }

    public override void LockOpen()
    {
        // Forces the solved arrangement so the board shows complete however it was reached.
        m_key.CopyTo(m_mykey,0);
        initPoint();
        for (int i = 0; i < m_key.Length; i++)
        {
            if (m_key[i] >= 0)
            {
                Image colourImage = m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>();
                colourImage.sprite = m_colourBarSprite[m_key[i]];
                colourImage.SetNativeSize();
                colourImage.Visiable();
            }
        }

        // Disables every tile's drag script so nothing can be moved after opening.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = false;
        }

        base.LockOpen();
    }

    /// <summary>
    /// Scans slots in order and returns the first one whose key differs from selfKey and whose x
    /// range [x - w/2, x + w/2) holds the drop x; a slot at x 100 with width 40 accepts 80 to just
    /// under 120. Slots 0–10 need y ≥ 0 and slots 11 and up need y &lt; -50, so a y between -50 and
    /// 0, or no hit, gives -1.
    /// </summary>
    private int getMoveIndex(Vector2 point, int selfKey)
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            if (m_mykey[i] != selfKey)
            {
                RectTransform triggerTrans = m_Triggers[i].GetComponent<RectTransform>();
                if (point.x >= triggerTrans.anchoredPosition.x && point.x < triggerTrans.anchoredPosition.x + triggerTrans.sizeDelta.x / 2)
                {
                    if (point.y >= 0)
                    {
                        if (i <= 10)
                        {
                            return i;
                        }
                    } else if (point.y < -50)
                    {
                        if (i > 10)
                        {
                            return i;
                        }
                    }

                } else if (point.x <= triggerTrans.anchoredPosition.x && point.x >= triggerTrans.anchoredPosition.x - triggerTrans.sizeDelta.x / 2)
                {
                    if (point.y >= 0)
                    {
                        if (i <= 10)
                        {
                            return i;
                        }
                    } else if (point.y < -50)
                    {
                        if (i > 10)
                        {
                            return i;
                        }
                    }
                }

            }
        }
        return -1;
    }
    private void setMovePoint(int index, PeristeleItemLock item)
    {
        // An empty tile (key -1) or a tile in a locked group cannot move and just returns to its
        // slot.
        if (item.m_key == -1 || item.isComplete)
        {
            item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
            return;
        }
        if (index ==  -1)
        {
            item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
            return;
        }

        // Slots in a locked group reject drops.
        if (m_Triggers[index].GetComponent<PeristeleItemLock>().isComplete)
        {
            item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
            return;
        }

        //index 更换的位置    item.m_key 移动key

        PeristeleLocation indexPeristeleType = getPeristeleLocation(index);
        int indexLocationMinIndex = getLocationMinIndex(indexPeristeleType);
        int indexLocationMaxIndex = getLocationMaxIndex(indexPeristeleType);

        int itemKeyIndex = getKeyIndex(item.m_key);
        PeristeleLocation itemPeristeleType = getPeristeleLocation(itemKeyIndex);
        int itemLocationMinIndex = getLocationMinIndex(itemPeristeleType);
        int itemLocationMaxIndex = getLocationMaxIndex(itemPeristeleType);

        // Within one group the two keys are swapped; a drop onto the group's empty slot is refused
        // instead.
        if (indexPeristeleType == itemPeristeleType)
        {
            if (m_mykey[index] != -1)
            {
                int tmpKey = m_mykey[index];
                m_mykey[index] = m_mykey[itemKeyIndex];
                m_mykey[itemKeyIndex] = tmpKey;
            }
            else
            {
                item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
                return;
            }
        }
        else
        {
            // A move between groups needs the target group's gap slot to be empty, otherwise the
            // tile returns.
            if (m_mykey[m_nullKey[(int)indexPeristeleType]] != -1)
            {
                item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
                return;
            }

            // Groups One and Three shift the keys before the drop slot one step toward the group
            // start, filling the gap there. For example, [-1,3,5,7,9] with a drop on slot 2
            // becomes [3,5,5,7,9], and then slot 2 takes the item key.
            if (indexPeristeleType == PeristeleLocation.PeristeleLocationOne
                || indexPeristeleType == PeristeleLocation.PeristeleLocationThree)
            {
                for (int i = indexLocationMinIndex; i < index; i++)
                {
                    m_mykey[i] = m_mykey[i + 1];
                }
            }
            else 
            {
                // Groups Two and Four shift the keys from the drop slot one step toward the group
                // end, filling the gap there; the drop slot itself is left for the new key.
                for (int i = indexLocationMaxIndex; i >= index; i--)
                {
                    if (i - 1 < index)
                    {

                    }
                    else
                    {
                        m_mykey[i] = m_mykey[i - 1];
                    }
                }
            }
            // The source group closes the hole left by the moved key by sliding keys toward it
            // from the gap end, and the gap slot is then set to -1.
            if (itemPeristeleType == PeristeleLocation.PeristeleLocationOne
                || itemPeristeleType == PeristeleLocation.PeristeleLocationThree)
            {
                for (int i = itemKeyIndex; i >= itemLocationMinIndex; i--)
                {
                    if (i -1 < itemLocationMinIndex)
                    {

                    }
                    else
                    {
                        m_mykey[i] = m_mykey[i - 1];
                    }
                }
            }
            else
            {
                for (int i = itemKeyIndex; i < itemLocationMaxIndex; i++)
                {
                    m_mykey[i] = m_mykey[i + 1];
                }
            }

            m_mykey[index] = item.m_key;
            m_mykey[m_nullKey[(int)itemPeristeleType]] = -1;
        }
        // The tiles themselves never change slots: the dragged one goes home and initPoint
        // repaints sprites from m_mykey, so a move shows up as sprites changing.
        item.GetComponent<RectTransform>().anchoredPosition = item.m_initPos;
        initPoint();
    }

    /// <summary>
    /// Rebuilds every tile from m_mykey: its sprite, its visibility, the key its drag script
    /// carries and its slot position. The position is tweened over one second, while the snap-back
    /// position is stored at once. Slots sit 40 apart, with jumps at slots 5, 11 and 17 to the next
    /// group start.
    /// </summary>
    private void initPoint()
    {
        float x = m_RowPosX.x;
        float y = m_RowPosY.x;
        for (int i = 0; i < m_mykey.Length; i++)
        {
            if (m_mykey[i] >= 0)
            {
                m_Triggers[i].sprite = m_imageSprite[m_mykey[i]];
                m_Triggers[i].SetNativeSize();
                m_Triggers[i].Visiable();
            }
            else
            {
                m_Triggers[i].InVisiable();
                m_nullKeyIndex = i;
            }
            Vector2 pos = new Vector2(x, y);
            m_Triggers[i].GetComponent<PeristeleItemLock>().Init(this);
            m_Triggers[i].GetComponent<PeristeleItemLock>().m_key = m_mykey[i];
            m_Triggers[i].GetComponent<RectTransform>().DOAnchorPos(pos, 1.0f);
            m_Triggers[i].GetComponent<PeristeleItemLock>().setInitPos(pos);
            x += 40;
            if(i == 4)
            {
                x = m_RowPosX.y;
            } else if(i == 10)
            {
                x = m_RowPosX.x;
                y = m_RowPosY.y;
            } else if (i == 16)
            {
                x = m_RowPosX.y + 40;
            }
        }
    }

    /// <summary>
    /// Maps a slot to its group: 0–4 One, 5–10 Two, 11–16 Three, and 17 up to m_Triggers.Length
    /// Four. Anything else, such as -1 from getKeyIndex, gives Null.
    /// </summary>
    private PeristeleLocation getPeristeleLocation(int index)
    {
        PeristeleLocation type = PeristeleLocation.PeristeleLocationNull;
        if (index >= 0 && index < 5)
        {
            type = PeristeleLocation.PeristeleLocationOne;
        }
        else if (index >= 5 && index < 11)
        {
            type = PeristeleLocation.PeristeleLocationTwo;
        }
        else if (index >= 11 && index < 17)
        {
            type = PeristeleLocation.PeristeleLocationThree;
        }
        else if (index >= 17 && index <= m_Triggers.Length)
        {
            type = PeristeleLocation.PeristeleLocationFour;
        }
        return type;
    }

    /// <summary>
    /// First slot of each group, or -1 for Null; these bounds must agree with getPeristeleLocation
    /// and with the jumps in initPoint.
    /// </summary>
    private int getLocationMinIndex(PeristeleLocation location)
    {
        int index = -1;
        if(location == PeristeleLocation.PeristeleLocationOne)
        {
            index = 0;
        } else if (location == PeristeleLocation.PeristeleLocationTwo)
        {
            index = 5;
        }
        else if (location == PeristeleLocation.PeristeleLocationThree)
        {
            index = 11;
        }
        else if (location == PeristeleLocation.PeristeleLocationFour)
        {
            index = 17;
        }
        return index;
    }

    /// <summary>
    /// Last slot of each group, inclusive; group Four ending at 21 means the board needs 22 slots.
    /// </summary>
    private int getLocationMaxIndex(PeristeleLocation location)
    {
        int index = -1;
        if (location == PeristeleLocation.PeristeleLocationOne)
        {
            index = 4;
        }
        else if (location == PeristeleLocation.PeristeleLocationTwo)
        {
            index = 10;
        }
        else if (location == PeristeleLocation.PeristeleLocationThree)
        {
            index = 16;
        }
        else if (location == PeristeleLocation.PeristeleLocationFour)
        {
            index = 21;
        }
        return index;
    }

    /// <summary>
    /// Finds the slot currently holding a key; the first match wins, and the result is -1 when the
    /// key is absent.
    /// </summary>
    private int getKeyIndex(int key)
    {
        for (int i = 0; i < m_mykey.Length; i++)
        {
            if (m_mykey[i] == key)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Needs CloseInit to have run first, because m_initKey is created there.
    /// </summary>
    public override void LockReset()
    {
        m_initKey.CopyTo(m_mykey, 0);
        isLeft1Show = isLeft2Show = isRight1Show = isRight2Show = false;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].GetComponent<PeristeleItemLock>().isComplete = false;
            m_Triggers[i].GetComponent<PeristeleItemLock>().enabled = true;
            m_Triggers[i].transform.Find("colourBarImage").GetComponent<Image>().InVisiable();
        }
        initPoint();
    }

    /// <summary>
    /// The values 0–3 index m_nullKey, so their order must match that array.
    /// </summary>
    private enum PeristeleLocation
    {
        PeristeleLocationNull = -1,
        PeristeleLocationOne = 0,
        PeristeleLocationTwo = 1,
        PeristeleLocationThree = 2,
        PeristeleLocationFour = 3
    }
}
