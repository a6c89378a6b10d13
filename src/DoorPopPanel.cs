/*
 * Door panel for a three-spell drawing puzzle. DrawSpell reports each recognised shape through
 * InitSpell. InitSpell records the spell as a saved operation flag, shows its two images, and
 * saves the panel's own operation once all three spells exist. Init restores images for spells
 * drawn earlier. Open reveals the dropper object once the cabinet and powder flags are saved and
 * starts a guiding finger hint, and Skip buys completion with gold.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 门的滴管面板
/// </summary>
public class DoorPopPanel : MissionPanelBase
{
    //技能图片
    public Image[] m_SpellImages;
    //主技能书图片
    public Image[] m_MainSpellImages;
    //手指图片
    public Image m_fingerImage;
    //黑线
    public Image m_lineImage;
    //是否播放过动画
    private bool m_isFingerPlayed;
    //无敌滴管对象
    public GameObject m_invincibilityObject;
    //点击关闭滴管按钮
    public Image m_closeDoorImage;
    //跳过图片
    public Image m_skipImage;

    /// <summary>
    /// Kept so a later start can complete an earlier run and StopfingerAnimation can kill it when a
    /// drag begins.
    /// </summary>
    Sequence fingerSeq = null;

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < m_Operations.Length; i++)
        {
            m_Operations[i].Init();
        }

        // Restores spells saved in earlier sessions; the loop runs over m_SpellImages, so
        // m_MainSpellImages must be at least as long.
        for (int i = 0; i < m_SpellImages.Length; i++)
        {
            if (GameDataManager.GetOperationData("DrawSpell" + i))
            {
                m_SpellImages[i].Show();
                m_MainSpellImages[i].Show();
            }
        }

    }

    public override void Open()
    {
        base.Open();
        showInvincibilityObject();
        if (GameDataManager.GetOperationData(m_OpreationName))    //已开锁
        {
            // The skip option is hidden on every open once the operation is saved, whether that
            // came from drawing all spells or from Skip.
            m_skipImage.gameObject.SetActive(false);
        }
    }

    //出现无敌滴管对象
    private void showInvincibilityObject()
    {
        if (GameDataManager.GetOperationData("M2WoodenCabinetPane") && GameDataManager.GetOperationData("M2UserPowderButton"))
        {
            m_invincibilityObject.SetActive(true);
            //开始手指动画
            StartfingerAnimation();
            //关闭门打开滴管面板
            m_closeDoorImage.raycastTarget = false;
        }
    }

    private void StartfingerAnimation()
    {
        // m_isFingerPlayed is never cleared in this class, so the hint plays at most once per
        // panel instance even if Open runs again.
        if (!m_isFingerPlayed)
        {
            m_isFingerPlayed = true;
            if (fingerSeq != null)
            {
                fingerSeq.Complete();
            }

            // Each loop runs as follows: the line fades in over 0–1 s and the finger fades in over
            // 1–2 s. From 2–3 s the finger slides to local x 56 while the line fills (inserted at
            // 2). A 0.5 s pause ends at 3.5 s, and the callback starts 1 s fade-outs outside the
            // sequence. After another 1 s the fill resets to 0 for the next pass, so SetLoops(2)
            // gives two 4.5 s passes.
            fingerSeq = DOTween.Sequence();
            fingerSeq.Insert(0, m_lineImage.DOFade(1, 1));
            fingerSeq.Append(m_fingerImage.DOFade(1, 1));
            fingerSeq.Append(m_fingerImage.rectTransform.DOLocalMoveX(56, 1));
            fingerSeq.Insert(2, m_lineImage.DOFillAmount(1, 1));
            fingerSeq.AppendInterval(0.5f);
            fingerSeq.AppendCallback(delegate ()
            {
                m_fingerImage.DOFade(0, 1);
                m_lineImage.DOFade(0, 1);
            });
            fingerSeq.AppendInterval(1);
            fingerSeq.AppendCallback(delegate ()
            {
                m_lineImage.fillAmount = 0;
            });
            fingerSeq.SetLoops(2);
        }
    }

    //杀死动画
    public void StopfingerAnimation()
    {
        // Kill(true) completes the sequence first, so its tweens jump to their end values before
        // both images are hidden.
        fingerSeq.Kill(true);
        m_fingerImage.Hide();
        m_lineImage.Hide();
    }

    public void InitSpell(int index)
    {
        // The hint images are hidden before any check, so even a rejected or repeated drawing
        // clears them.
        m_fingerImage.gameObject.SetActive(false);
        m_lineImage.gameObject.SetActive(false);
        if (GameDataManager.GetOperationData("DrawSpell" + index))  //重复
        {
            return;
        }
        // Each spell index needs its own prerequisite operation: 0 the wooden cabinet, 1 the
        // wooden desk, 2 the stone table. A shape drawn before its prerequisite changes nothing
        // and can be drawn again later.
        if (index == 0 && !GameDataManager.GetOperationData("M2WoodenCabinetPane"))
        {
            return;
        }
        if (index == 1 && !GameDataManager.GetOperationData("M2WoodenDeskPanel"))
        {
            return;
        }
        if (index == 2 && !GameDataManager.GetOperationData("M2StoneTablePanel"))
        {
            return;
        }
        GameDataManager.SaveOperationData("DrawSpell" + index);
        m_SpellImages[index].Show();
        m_MainSpellImages[index].Show();
        // Completion reads all three saved flags rather than a counter, so spells restored from
        // earlier sessions count.
        if (GameDataManager.GetOperationData("DrawSpell0") && GameDataManager.GetOperationData("DrawSpell1") && GameDataManager.GetOperationData("DrawSpell2"))
        {
            SaveOperation();
            m_skipImage.gameObject.SetActive(false);
        }
    }

    public void Skip()
    {
        // Skipping costs 3 gold; with less, the gold-shortage window opens and nothing is saved.
        // Skip saves the operation without setting any DrawSpell flag, so the spell images stay
        // hidden.
        int neednum = 3;
        if (GameDataManager.Gold < neednum)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            return;
        }
        GameDataManager.Gold -= neednum;
        SaveOperation();
        m_skipImage.gameObject.SetActive(false);

    }


}
