/*
 * The in-mission bar: the mission's name (shown through Window_Bag), skip and reset buttons for locks,
 * and two hint buttons: bought hint pictures (Window_AlreadyBuyTip) and the hint list (Window_Tips).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This bar holds the lock-facing skip and reset buttons; UIRoot keeps a separate pair for pops.
/// </summary>
public class Window_Common : WindowBase
{
    public SkipResetButtons m_SkipReset; //锁的跳过和重置按钮
    public Button m_BtnHint;     //已购提示，新手引导指向它
    public Button m_BtnTips;     //提示列表

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_BtnHint.onClick.AddListener(Btn_Hint);
        // m_BtnTips is optional, while m_BtnHint is always wired.
        if (m_BtnTips)
        {
            m_BtnTips.onClick.AddListener(Btn_Tips);
        }
    }

    public void RefreshName(MissionBase Mission)
    {
        Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (Bag != null)
        {
            // The text id is TextID.MissionName plus the mission's enum value; for example, if
            // they were 100 and 3 the id would be "103". Nothing shows if Window_Bag is not open.
            Bag.RestMissionName(LanguageManager.Instance.GetText(((int)TextID.MissionName + (int)Mission.m_MissionName).ToString()));
        }
    }

    public void ShowSkipBtn(int num, System.Action CallBack)
    {
        m_SkipReset.ShowSkipBtn(num, CallBack);
    }

    public void HideSkipBtn()
    {
        m_SkipReset.HideSkipBtn();
    }

    public void ShowResetBtn(System.Action CallBack)
    {
        m_SkipReset.ShowResetBtn(CallBack);
    }

    public void HideReset()
    {
        m_SkipReset.HideReset();
    }

    /// <summary>
    /// 跳过和重置按钮一起显示或隐藏
    /// </summary>
    public void BtnSkiipRestActive(bool IsActive)
    {
        // Only buttons that still hold a callback are shown.
        m_SkipReset.SetActive(IsActive);
    }

    public void Btn_Hint()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // OpenWindow reuses the window if it already exists.
        WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    public void Btn_Tips()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }
}
