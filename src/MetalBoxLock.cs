/*
 * Runs a rotating-dial lock in which each dial in m_Trans has m_MaxKey positions and each click
 * turns one dial by one step. m_isComplete records whether m_MyKey matches m_Key. A match does not
 * open the lock on its own. UserAnimalClawRes opens it only when the "M9AnimalClawRes" item is
 * selected and the dials match; otherwise it returns the dials to the m_initKey snapshot taken in
 * CloseInit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
public class MetalBoxLock : LockBase
{
    public RectTransform[] m_Trans;
    public int m_MaxKey;
    public int[] m_Key;
    public int[] m_MyKey;
    private int[] m_initKey;
    protected int m_Power;
    private bool m_isComplete;
    public Image m_animalClawResImage;
    protected override void OpenInit()
    {
        // Degrees per step, using integer division: an m_MaxKey of 8 gives -45, so key 3 sits at
        // -135 degrees.
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Trans.Length; i++)
        {
            if (i < m_Key.Length)
            {
                // Rotate adds to the current rotation instead of setting it.
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
            }
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_initKey = new int[m_MyKey.Length];
        m_MyKey.CopyTo(m_initKey, 0);
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Trans.Length; i++)
        {
            if (i < m_MyKey.Length)
            {
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_MyKey[i]));
            }
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        // LocalAxisAdd turns the dial one step relative to its current angle over 0.1 s.
        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
        Debug.Log(m_MyKey[index]);
        m_isComplete = false;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        m_isComplete = true;
    }

    public void UserAnimalClawRes()
    {
        Window_Bag l_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (l_Bag.IsSelect("M9AnimalClawRes"))
        {
            // With the dials wrong, the item is kept and the dials are reset instead.
            if (m_isComplete)
            {
                l_Bag.UseItem(true);
                Sequence seq = DOTween.Sequence();
                seq.Append(m_animalClawResImage.DOFade(1, 1));
                seq.AppendCallback(delegate ()
                {
                    LockOpen();
                });
            }
            else
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    m_MyKey[i] = m_initKey[i];
                    // Tweens to an absolute angle, so the dial lands on its snapshot position
                    // whatever angle it is at now.
                    m_Trans[i].DORotate(new Vector3(0, 0, m_Power * m_MyKey[i]), 0.1f);
                }
                UIRoot.Instance.ShowTop("30901");
            }
        }
    }
}
