/*
 * Tile-swapping lock over a grid of four columns and four rows of trigger images. The player
 * clicks one tile to select it and a neighbour to swap their sprites, and the lock opens once
 * m_MyKey equals m_Key. CloseInit shows the starting order and keeps a copy in m_initKey for
 * LockReset and Close to restore from. OpenInit shows the solved order with the door already
 * raised, while LockOpen raises it over one second before handing over to the base class.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2炼制药剂
/// </summary>
public class DrawingLock : LockBase
{
    //纸条数组
    public Sprite[] m_Sprites;
    //正确配方
    public int[] m_Key;
    //书上原本的内容
    public int[] m_MyKey;
    //书边框
    public Image[] m_shadow;
    //无敌滴管对象
    public GameObject m_invincibilityObject;


    /// <summary>
    /// Copy of the starting order made in CloseInit; LockReset reads it, and Close reads it while
    /// the operation is unsaved, so both depend on CloseInit having run.
    /// </summary>
    private int[] m_initKey;
    //选择书的index
    private int chooseIndex = -1;
    //门
    public Image m_doorImage;

    protected override void OpenInit()
    {
        //设置初始显示状态
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Key values index m_Sprites, so every value in m_Key and m_MyKey must be below
            // m_Sprites.Length.
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();
        // A duration of 0 places the door at once at the raised position that LockOpen animates
        // to.
        m_doorImage.transform.DOLocalMoveY(129, 0);
        showInvincibilityObject();
    }

    protected override void CloseInit()
    {
        chooseIndex = -1;
        //设置初始显示状态
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
        //拷贝配方
        m_initKey = new int[m_MyKey.Length];
        // m_MyKey is swapped in place during play, so this copy is what later resets go back to.
        m_MyKey.CopyTo(m_initKey, 0);
        base.CloseInit();
    }

    //触发交换提示书的顺序
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // The first click selects. The second click either swaps with an adjacent tile or, when
        // not adjacent (the same tile included), only clears the selection.
        if (chooseIndex == -1)
        {
            //记录点击的图的index
            chooseIndex = index;
            m_shadow[index].Shadow(0.5882353f);
        }
        else
        {
            //是相邻位置
            if (IsAdjoin(chooseIndex, index))
            {
                //记录图片
                Sprite sprite = m_Triggers[chooseIndex].sprite;
                //交换图片
                m_Triggers[chooseIndex].sprite = m_Triggers[index].sprite;
                m_Triggers[index].sprite = sprite;
                //亮度回归
                m_Triggers[chooseIndex].color = new Color(200, 200, 200, 255);
                //修改数组值
                int temp = m_MyKey[chooseIndex];
                m_MyKey[chooseIndex] = m_MyKey[index];
                m_MyKey[index] = temp;
            }

            m_shadow[chooseIndex].Shadow(0);
            chooseIndex = -1;
        }

        //检查是否正确
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        //开锁
        LockOpen();
    }

    //是否是相邻两个位置
    private bool IsAdjoin(int lastIndex, int chooseIndex)
    {
        //向右
        if ((lastIndex + 1 == chooseIndex) && (lastIndex % 4 != 3))
        {
            return true;
        }
        //向左
        if ((lastIndex - 1 == chooseIndex) && (lastIndex % 4 != 0))
        {
            return true;
        }

        //向下
        if ((lastIndex + 4 == chooseIndex) && (lastIndex / 4 != 3))
        {
            return true;
        }

        //向上
        if ((lastIndex - 4 == chooseIndex) && (lastIndex / 4 != 0))
        {
            return true;
        }

        // Indices run row by row over four columns. The % 4 tests stop wrapping between rows (3
        // and 4 are not adjacent, since 3 % 4 is 3), and the / 4 tests keep moves within rows 0–3,
        // so 5 and 9 are adjacent.
        return false;
    }

    public override void LockReset()
    {
        if (chooseIndex != -1)
        {
            m_shadow[chooseIndex].Shadow(0);
        }
        chooseIndex = -1;
        //设置配方
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
        }
        // The stored order is copied back into the existing m_MyKey array, so later swaps keep
        // working on the same array.
        m_initKey.CopyTo(m_MyKey, 0);
    }

    public override void LockOpen()
    {
        if (chooseIndex != -1)
        {
            m_shadow[chooseIndex].Shadow(0);
        }
        // The listed images stop taking clicks before the door animation starts.
        foreach (var image in m_RayCastFalseImages)
        {
            image.raycastTarget = false;
        }
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        // base.LockOpen runs only after the 0.3 s pause and the 1 s door rise, about 1.3 s after
        // the solving click.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.3f);
        seq.Append(m_doorImage.transform.DOLocalMoveY(129, 1));
        seq.AppendCallback(delegate ()
        {
            base.LockOpen();
            showInvincibilityObject();
        });
    }

    public override void Close()
    {
        base.Close();
        if (!GameDataManager.GetOperationData(m_OpreationName))   //未开锁
        {
            if (chooseIndex != -1)
            {
                m_shadow[chooseIndex].Shadow(0);
            }
            // An unsolved puzzle is returned to its starting order on close, so partial swaps are
            // not kept between openings.
            chooseIndex = -1;
            //设置初始显示状态
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
            }
            m_initKey.CopyTo(m_MyKey, 0);
        }
    }

    //出现无敌滴管对象
    private void showInvincibilityObject()
    {

    }
}
