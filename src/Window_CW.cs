/*
 * Confirm/message window: a title, a content text, yes/no buttons for confirms and one ok button for
 * messages. Each Show* fills the texts from TextID and keeps the action that yes (or ok) runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance is reused for every message, so each Show* replaces the previous texts and yes
/// action.
/// </summary>
public class Window_CW : WindowBase
{
    public Text m_TitleText;
    public Text m_ContentText;
    public Button m_BtnYes;
    public Button m_BtnNo;
    public Button m_BtnOk;
    public Text m_YesText;
    public Text m_NoText;
    public Text m_OkText;

    /// <summary>
    /// It is held until Yes, Ok or No clears it.
    /// </summary>
    private System.Action m_YesAction;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // WindowManager calls Init once per instance, so each listener is added once.
        m_BtnYes.onClick.AddListener(Btn_Yes);
        m_BtnNo.onClick.AddListener(Btn_No);
        m_BtnOk.onClick.AddListener(Btn_Ok);
    }

    static string GetText(TextID id)
    {
        // The text id is the enum's numeric value as a string.
        return LanguageManager.Instance.GetText(((int)id).ToString());
    }

    /// <summary>
    /// 填充窗口：IsConfirm 时显示是/否，否则只显示确定
    /// </summary>
    void Show(TextID Title, string Content, bool IsConfirm, System.Action YesAction, TextID YesText = TextID.BtnYes)
    {
        m_TitleText.text = GetText(Title);
        m_ContentText.text = Content;
        m_YesAction = YesAction;
        // A confirm shows yes and no, while a message shows only ok.
        m_BtnYes.gameObject.SetActive(IsConfirm);
        m_BtnNo.gameObject.SetActive(IsConfirm);
        m_BtnOk.gameObject.SetActive(!IsConfirm);
        // The button labels are optional.
        if (m_YesText)
        {
            m_YesText.text = GetText(YesText);
        }
        if (m_NoText)
        {
            m_NoText.text = GetText(TextID.BtnCancel);
        }
        if (m_OkText)
        {
            m_OkText.text = GetText(TextID.BtnYes);
        }
    }

    /// <summary>
    /// 花费金币：不够时提示金币不足
    /// </summary>
    public static bool PayGold(int Cost)
    {
        // Equal gold passes; for example, Gold 50 and Cost 50 leaves 0, while Gold 40 opens the
        // gold-not-enough prompt and returns false.
        if (GameDataManager.Gold < Cost)
        {
            // The prompt reuses this same Window_CW instance and replaces whatever it showed.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            return false;
        }
        GameDataManager.Gold -= Cost;
        // Only windows already opened are updated.
        RefreshGold();
        return true;
    }

    /// <summary>
    /// 刷新打开着的窗口上的金币
    /// </summary>
    public static void RefreshGold()
    {
        Window_Store Store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        if (Store != null && Store.m_GoldCount != null)
        {
            Store.m_GoldCount.text = GameDataManager.Gold.ToString();
        }
        Window_AlreadyBuyTip BuyTip = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        if (BuyTip != null)
        {
            BuyTip.RefreshToalGold();
        }
        Window_Tips Tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
        if (Tips != null && Tips.m_GoldCountText != null)
        {
            Tips.m_GoldCountText.text = GameDataManager.Gold.ToString();
        }
        Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (Bag != null)
        {
            Bag.RefreshTotalGold();
        }
    }

    public void ShowDeleteSave(Window_Start Window)
    {
        // The lambda keeps Window and calls DeleteSave on it when yes is pressed.
        Show(TextID.TipTitle, GetText(TextID.DeleteSaveContent), true, () => Window.DeleteSave());
    }

    public void ShowUseGoldConfirm(int Cost, System.Action CallBack)
    {
        // The "[consume]" placeholder is replaced by the cost.
        string Content = GetText(TextID.UseGoldContent).Replace("[consume]", Cost.ToString());
        Show(TextID.TipTitle, Content, true, () =>
        {
            // Gold is taken only on yes, and the callback runs only if payment succeeded.
            if (PayGold(Cost) && CallBack != null)
            {
                CallBack();
            }
        });
    }

    public void ShowGoldNotEnough()
    {
        Show(TextID.TipTitle, GetText(TextID.GoldNotEnough), true, () =>
        {
            // The yes button, labelled BtnGetGold, opens the store.
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }, TextID.BtnGetGold);
    }

    public void ShowRewardGold(int Num)
    {
        // Gold is granted as soon as this is shown, not when ok is pressed.
        GameDataManager.Gold += Num;
        RefreshGold();
        Show(TextID.CongratulationTitle, GetText(TextID.RewardGold).Replace("[num]", Num.ToString()), false, null);
    }

    public void ShowConnectionFailed()
    {
        Show(TextID.ConnectionFailedTitle, GetText(TextID.ConnectionFailedContent), false, null);
    }

    public void ShowADConfirm(int Num)
    {
        Show(TextID.TipTitle, GetText(TextID.AdRewardGold).Replace("[num]", Num.ToString()), true, () =>
        {
            // The reward is shown only from the video callback.
            Ad_Manager.Instance.ShowRewardVideo(() =>
            {
                // Btn_Yes has already closed this window, so OpenWindow reopens the same instance
                // with the reward.
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(Num);
            });
        }, TextID.BtnWatchAd);
    }

    public void ShowAppraiseConfirm(int Num)
    {
        Show(TextID.TipTitle, GetText(TextID.ApriseContent).Replace("[num]", Num.ToString()), true, () =>
        {
            Application.OpenURL(AppConst.LikeUrl);
            // The flag is set and the reward given right after the URL is opened.
            GameDataManager.IsAppraise = true;
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(Num);
        }, TextID.BtnAppraise);
    }

    public void ShowSkipIllustration(System.Action CallBack)
    {
        Show(TextID.TipTitle, GetText(TextID.SkipContent), true, CallBack, TextID.BtnSkip);
    }

    public void ConfirmChooseBird(System.Action CallBack)
    {
        Show(TextID.TipTitle, GetText(TextID.BtnConfirmBird), true, CallBack);
    }

    public void Btn_Yes()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The action is taken and cleared before Close. An action that reopens this window with a
        // new yes action keeps that new action, which clearing afterwards would wipe.
        System.Action Action = m_YesAction;
        m_YesAction = null;
        Close();
        if (Action != null)
        {
            Action();
        }
    }

    public void Btn_No()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // No drops the action, so it never runs.
        m_YesAction = null;
        Close();
    }

    public void Btn_Ok()
    {
        // Ok behaves exactly like yes.
        Btn_Yes();
    }
}
