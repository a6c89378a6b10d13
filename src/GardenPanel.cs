/*
 * Runs a flower toggle puzzle in which each trigger image is either a flower (state 0) or a bloom
 * (state 1), and a click flips a fixed group of triggers named in rotateList. The player's state
 * lives in m_MyKey and the solution in m_Key. m_initKey is a snapshot of m_MyKey taken in
 * CloseInit, and LockReset copies it back. Triggers listed in distinctionIndex use element 1 of
 * each sprite array instead of element 0. The lock opens once every entry of m_MyKey equals m_Key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GardenPanel : LockBase
{
    public Sprite[] m_flowerSprites;
    public Sprite[] m_bloomSprites;
    public int[] m_Key;
    public int[] m_MyKey;
    public int[] m_initKey;

    public string[] rotateList;

    /// <summary>
    /// Trigger indices that draw the alternate sprite, element 1 of both m_flowerSprites and
    /// m_bloomSprites.
    /// </summary>
    public int[] distinctionIndex;

    protected override void OpenInit()
    {
        // On open, draws the solution in m_Key rather than the player's current state.
        for (int i = 0; i < m_Key.Length; i++)
        {
            bool isDistinct = isDistinctionIndex(i);
            if (m_Key[i] == 0)
            {
                m_Triggers[i].sprite = m_flowerSprites[isDistinct?1:0];
            }
            else
            {
                m_Triggers[i].sprite = m_bloomSprites[isDistinct ? 1 : 0];
            }
        }
        base.OpenInit();
    }

    /// <summary>
    /// Linear scan; an empty array means every trigger uses sprite 0.
    /// </summary>
    private bool isDistinctionIndex(int index)
    {
        for (int i = 0; i < distinctionIndex.Length; i++)
        {
            if(distinctionIndex[i] == index)
            {
                return true;
            }
        }
        return false;
    }

    protected override void CloseInit()
    {
        base.CloseInit();
        // The snapshot has to be taken before LockReset, because LockReset reads m_initKey.
        m_initKey = new int[m_MyKey.Length];
        m_MyKey.CopyTo(m_initKey, 0);
        LockReset();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // Each character of rotateList[index] is one trigger index, so only indices 0 to 9 can be
        // named; for example, "013" flips triggers 0, 1 and 3.
        char[] rotateDigits = rotateList[index].ToCharArray();
        for (int i = 0; i < rotateDigits.Length; i++)
        {
            int rotateIndex = int.Parse(rotateDigits[i].ToString());
            // Incrementing and then taking modulo 2 flips 0 to 1 and 1 to 0.
            m_MyKey[rotateIndex] = ++m_MyKey[rotateIndex] % 2;
            bool isDistinct = isDistinctionIndex(rotateIndex);
            if (m_MyKey[rotateIndex] == 0)
            {
                m_Triggers[rotateIndex].sprite = m_flowerSprites[isDistinct ? 1 : 0];
            }
            else
            {
                m_Triggers[rotateIndex].sprite = m_bloomSprites[isDistinct ? 1 : 0];
            }
        }

        // The win check runs only after all flips are done; any mismatch leaves the lock closed.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }
    public override void LockOpen()
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            bool isDistinct = isDistinctionIndex(i);
            if (m_Key[i] == 0)
            {
                m_Triggers[i].sprite = m_flowerSprites[isDistinct ? 1 : 0];
            }
            else
            {
                m_Triggers[i].sprite = m_bloomSprites[isDistinct ? 1 : 0];
            }
        }
        base.LockOpen();
    }

    public override void LockReset()
    {
        for (int i = 0; i < m_initKey.Length; i++)
        {
            m_MyKey[i] = m_initKey[i];
            bool isDistinct = isDistinctionIndex(i);
            if (m_initKey[i] == 0)
            {
                m_Triggers[i].sprite = m_flowerSprites[isDistinct ? 1 : 0];
            }
            else
            {
                m_Triggers[i].sprite = m_bloomSprites[isDistinct ? 1 : 0];
            }
        }
    }
}
