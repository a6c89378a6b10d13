/*
 * A skip and a reset button (UIRoot's for pops, Window_Common's for panels): a skip press costs its
 * gold (gold not enough when short) and then calls back; a reset press calls back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stored callbacks decide what works: each Show* stores one, each Hide* clears it, and
/// SetActive only shows a button that has one.
/// </summary>
public class SkipResetButtons : MonoBehaviour
{
    public Button m_BtnSkip;
    public Text m_SkipNumText;
    public Button m_BtnReset;

    private int m_SkipNum;
    private System.Action m_SkipAction;
    private System.Action m_ResetAction;

    void Awake()
    {
        m_BtnSkip.onClick.AddListener(Btn_Skip);
        m_BtnReset.onClick.AddListener(Btn_Reset);
        // Both buttons start hidden until a Show* call gives them a callback.
        HideSkipBtn();
        HideReset();
    }

    public void ShowSkipBtn(int num, System.Action CallBack)
    {
        m_SkipNum = num;
        m_SkipAction = CallBack;
        // The count label is optional.
        if (m_SkipNumText)
        {
            m_SkipNumText.text = num.ToString();
        }
        m_BtnSkip.gameObject.SetActive(true);
    }

    public void HideSkipBtn()
    {
        // Clearing the action keeps a later SetActive(true) from showing this button again.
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
    /// 显示或隐藏两个按钮（只显示有回调的）
    /// </summary>
    public void SetActive(bool IsActive)
    {
        // Example: after ShowResetBtn alone, SetActive(true) shows only reset.
        m_BtnSkip.gameObject.SetActive(IsActive && m_SkipAction != null);
        m_BtnReset.gameObject.SetActive(IsActive && m_ResetAction != null);
    }

    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Gold is charged only when a callback exists. When short, PayGold opens the
        // gold-not-enough window and the callback does not run.
        System.Action CallBack = m_SkipAction;
        if (CallBack != null && Window_CW.PayGold(m_SkipNum))
        {
            CallBack();
        }
    }

    public void Btn_Reset()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // A reset press costs nothing.
        if (m_ResetAction != null)
        {
            m_ResetAction();
        }
    }
}
