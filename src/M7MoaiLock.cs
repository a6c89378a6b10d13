/*
 * Runs a cycling-symbol lock in which each trigger shows m_Sprites[m_MyKey[i]]. Clicking one
 * trigger advances every other trigger to its next sprite, wrapping at m_Sprites.Length. Opening
 * shows the solution in m_Key. CloseInit draws the player's values and snapshots them into
 * m_initKey for LockReset to restore. The bridge, tree and lake images follow whether the
 * operation "LeftMoaiPanel" is recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M7MoaiLock : LockBase
{
    public Sprite[] m_Sprites;
    public int[] m_Key;
    public int[] m_MyKey;
    private int[] m_initKey;
    public Image m_bridgeImage;
    public Image m_treeImage;
    public Image m_lakeImage;

    protected override void OpenInit()
    {
        // The loop runs over m_Triggers, so m_Key needs at least that many entries.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();
        if (GameDataManager.GetOperationData("LeftMoaiPanel"))
        {
            m_bridgeImage.Show();
            m_treeImage.raycastTarget = true;
            m_lakeImage.raycastTarget = false;
        }
    }

    protected override void CloseInit()
    {
        base.CloseInit();
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
        m_initKey = new int[m_MyKey.Length];
        m_MyKey.CopyTo(m_initKey, 0);
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // Example with 3 sprites and m_MyKey [0,2,1]: clicking trigger 0 gives [0,0,2], and the
        // clicked trigger does not change.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (i != index)
            {
                m_MyKey[i] = ++m_MyKey[i] % m_Sprites.Length;
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
        }
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }

    public override void LockReset()
    {
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            // Requires CloseInit to have run first, because m_initKey is only set there.
            m_MyKey[i] = m_initKey[i];
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
    }

    public override void LockOpen()
    {
        // Shows the bridge and floating text only if the left panel's operation is already
        // recorded.
        if (GameDataManager.GetOperationData("LeftMoaiPanel"))
        {
            m_bridgeImage.Show();
            m_treeImage.raycastTarget = true;
            m_lakeImage.raycastTarget = false;
            UIRoot.Instance.ShowTop("30706");
        }

        for (int i = 0; i < m_Key.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.LockOpen();
    }
}
