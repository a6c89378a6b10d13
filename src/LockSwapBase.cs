/*
 * Implements a lock solved by swapping number labels: two clicks on triggers exchange their
 * numbers. The lock opens when the resulting digit string matches any entry in m_Keys. CloseInit
 * seeds the labels as 1 to n in trigger order, and OpenInit and LockOpen hide the labels.
 * m_NowSelect holds the first pick between the two clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockSwapBase : LockBase {

    public Text[] m_Texts;
    public string[] m_Keys;
    /// <summary>
    /// Current number per trigger, indexed like m_Triggers and m_Texts; it is created in CloseInit,
    /// which must run before any click.
    /// </summary>
    int[] m_MyKey;
    /// <summary>
    /// -1 means no trigger is picked; otherwise this is the index of the first trigger of a pending
    /// swap.
    /// </summary>
    public int m_NowSelect = -1;
    protected override void CloseInit()
    {
        base.CloseInit();
        m_MyKey = new int[m_Triggers.Length];
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            // Start in order: four triggers show 1, 2, 3, 4 and read as "1234".
            m_MyKey[i] = i + 1;
            m_Texts[i].text = m_MyKey[i].ToString();
        }
    }

    protected override void OpenInit()
    {
        base.OpenInit();
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].InVisiable();
        }
    }

    public override void LockOpen()
    {
        base.LockOpen();
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].Hide();
        }
    }
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // The first click greys the trigger and waits for a second click, which performs the swap.
        if (m_NowSelect == -1)
        {
            m_NowSelect = index;
            m_Triggers[index].color = Color.grey;
        }
        else
        {
            // Clicking the same trigger twice swaps it with itself, which only clears the
            // selection.
            int k= m_MyKey[m_NowSelect];
            m_MyKey[m_NowSelect] = m_MyKey[index];
            m_MyKey[index] = k;
            m_Texts[m_NowSelect].text = m_MyKey[m_NowSelect].ToString();
            m_Texts[index].text = m_MyKey[index].ToString();
            m_Triggers[m_NowSelect].color = Color.white;
            m_NowSelect = -1;
            // Numbers are concatenated with no separator, so swapping triggers 0 and 2 of four
            // gives "3214".
            string nowKey = string.Empty;
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                nowKey += m_MyKey[i];
            }
            // Any matching entry opens the lock, so m_Keys can hold several accepted orders.
            for (int i = 0; i < m_Keys.Length; i++)
            {
                if (m_Keys[i] == nowKey)
                {
                    LockOpen();
                    return;
                }
            }
        }
    }
}
