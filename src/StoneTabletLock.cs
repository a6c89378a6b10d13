/*
 * Opens a door once every trigger has received its matching bag item. A click checks whether the
 * bag's selected item is the one needed for that trigger, and if so shows its pattern and records
 * it. When every entry is recorded, all the needed items are removed from the bag and the door
 * slides before LockOpen runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class StoneTabletLock : LockBase
{
    public Image[] m_patternImage;

    public string[] m_needItemName;

    public Image m_doorImage;

    private bool[] m_isComplete;

    protected override void OpenInit()
    {
        // A zero duration places the door at local y 75 instantly.
        m_doorImage.transform.DOLocalMoveY(75, 0f);
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_isComplete = new bool[m_needItemName.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        bool isIn = bag.IsSelect(m_needItemName[index]);
        if (isIn)
        {
            m_patternImage[index].Show();
            m_isComplete[index] = true;
        }
        else if (bag.IsSelectItem())
        {
            UIRoot.Instance.ShowTop("30903");
            return;
        }

        // Only the click that records the last entry opens the door, once.
        if (!isIn)
        {
            return;
        }
        for (int i = 0; i < m_isComplete.Length; i++)
        {
            if (!m_isComplete[i])
            {
                return;
            }
        }

        for (int i = 0; i < m_needItemName.Length; i++)
        {
            bag.DeleteItem(m_needItemName[i]);
        }

        // LockOpen runs only after the one-second door tween finishes.
        m_doorImage.transform.DOLocalMoveY(75f, 1f).OnComplete(() => {
            LockOpen();
        });
    }
}
