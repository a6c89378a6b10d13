/*
 * Wraps a sliding-piece board lock in which m_Checkerboard marks occupied cells on a 4 by 5 grid
 * and the pieces come from m_HeroImages. The lock opens when m_CaoCaoHero reaches cell (0, 3).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M7BoxLock : LockBase
{
    private bool[] m_CutString = new bool[5];
    public Image[] m_HeroImages;
    public HeroChess m_CaoCaoHero;
    internal bool[,] m_Checkerboard = new bool[4, 5]
        {
            { false, false, false, false, false },
            { false, false, false, true, false },
            { false, false, false, false, false },
            { true, false ,false,  false,  false }
        };

    public override void Close()
    {
        m_IsDelete = true;
        for (int i = 0; i < m_Operations.Length; i++)
        {
            // Stays true only if every operation has m_Value equal to 1.
            m_IsDelete &= m_Operations[i].m_Value == 1;
        }
        base.Close();
    }

    public override void LockReset()
    {
        for (int i = 0; i < m_HeroImages.Length; i++)
        {
            m_HeroImages[i].GetComponent<HeroChess>().ResetInfo();
        }

        // Rebuilt with the same layout as the field initializer, so cells [1,3] and [3,0] start
        // occupied again after each piece is reset.
        m_Checkerboard = new bool[4, 5]
        {
            { false, false, false, false, false },
            { false, false, false, true, false },
            { false, false, false, false, false },
            { true, false ,false,  false,  false }
        };
    }

    public void ChargeCaoCaoEscape()
    {
        if(m_CaoCaoHero.m_NowPosX == 0 && m_CaoCaoHero.m_NowPosY == 3)
        {
            LockOpen();
        }
    }
}
