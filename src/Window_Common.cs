/*
 * The in-mission bar: the mission's name (shown through Window_Bag), skip and reset buttons for locks,
 * and two hint buttons: bought hint pictures (Window_AlreadyBuyTip) and the hint list (Window_Tips).
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
    public Button m_BtnSkip;
    public Text m_SkipNumText;
    public Button m_BtnReset;
    public Button m_BtnHint;     //已购提示，新手引导指向它
    public Button m_BtnTips;     //提示列表

    private int m_SkipNum;
    private System.Action m_SkipAction;
    private System.Action m_ResetAction;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_BtnSkip.onClick.AddListener(Btn_Skip);
        m_BtnReset.onClick.AddListener(Btn_Reset);
        m_BtnHint.onClick.AddListener(Btn_Hint);
        if (m_BtnTips) m_BtnTips.onClick.AddListener(Btn_Tips);
        HideSkipBtn();
        HideReset();
    }

    public void RefreshName(MissionBase Mission)
    {
        Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (Bag != null)
        {
            Bag.RestMissionName(LanguageManager.Instance.GetText(((int)TextID.MissionName + (int)Mission.m_MissionName).ToString()));
        }
    }

    public void ShowSkipBtn(int num, System.Action CallBack)
    {
        m_SkipNum = num;
        m_SkipAction = CallBack;
        if (m_SkipNumText) m_SkipNumText.text = num.ToString();
        m_BtnSkip.gameObject.SetActive(true);
    }

    public void HideSkipBtn()
    {
        m_SkipAction = null;
        m_BtnSkip.gameObject.SetActive(false);
    }

    public void ShowResetBtn(System.Action CallBack)
    {
        m_ResetAction = CallBack;
        m_BtnReset.gameObject.SetActive(true);
    }

    public void HideReset()
    {
        m_ResetAction = null;
        m_BtnReset.gameObject.SetActive(false);
    }

    /// <summary>
    /// 跳过和重置按钮一起显示或隐藏
    /// </summary>
    public void BtnSkiipRestActive(bool IsActive)
    {
        m_BtnSkip.gameObject.SetActive(IsActive && m_SkipAction != null);
        m_BtnReset.gameObject.SetActive(IsActive && m_ResetAction != null);
    }

    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        System.Action CallBack = m_SkipAction;
        if (CallBack != null && Window_CW.PayGold(m_SkipNum))
        {
            CallBack();
        }
    }

    public void Btn_Reset()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_ResetAction != null) m_ResetAction();
    }

    public void Btn_Hint()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    public void Btn_Tips()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }
}
