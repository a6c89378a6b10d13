/*
 * Shows a full-screen prompt with rate and cancel labels. Close also closes the chat window and
 * sends the game back to its start, and Btn_Aprise opens AppConst.LikeUrl before running that same
 * Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Aprise : WindowBase
{
    public Text m_ContentText;
    public Text m_ApriseText;
    public Text m_CancelText;
    public RectTransform m_MaskTrans;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_ApriseText.SetText(TextID.BtnAppraise);
        m_CancelText.SetText(TextID.BtnCancel);
        m_ContentText.text = LanguageManager.Instance.GetText("2049");

        UIRoot.Instance.HideBlack(true, null);
    }

    public override void Close()
    {
        base.Close();

        WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
        GameManager.Instance.BackToStart();
    }

    //好评
    public void Btn_Aprise()
    {
        Application.OpenURL(AppConst.LikeUrl);
        Close();
    }
}
