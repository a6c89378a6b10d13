/*
 * Plays a dialogue paragraph line by line. A static ChargeStartChat skips paragraphs already
 * marked watched, looks up the line ids, opens the window and starts it. Each click then finishes
 * the typing or shows the next line. Two portrait sides alternate between speakers, with the
 * current one lit and the other greyed. After the last line the window resets and closes, marks
 * the paragraph watched when saving is on, and runs the static finish callback.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Chat : WindowBase
{
    public Image m_MaskImage;
    public Image[] m_ChImages;
    public Text[] m_ChNameTexts;
    public Text m_ContentText;
    public RectTransform m_CursorTrans;
    public RectTransform[] m_ChNameBgTrans;

    private Sprite m_DefaultMaskSprite;

    private string m_ParagraphId;
    private string[] m_TextsId;
    private int m_NowIndex;
    /// <summary>
    /// True while a line is typing, so a click completes it instead of advancing.
    /// </summary>
    private bool m_IsTypeWord;
    private bool m_IsBegin;
    private bool m_IsSave;
    /// <summary>
    /// Side of the latest speaker, 0 left and 1 right; a new speaker takes the other side.
    /// </summary>
    private int m_LastSide;

    // 打完招呼后执行的方法，只对一次对话有效
    public static System.Action m_FinishedCallBack;

    /// <summary>
    /// Indexed by the speaker number from GameDataManager.m_ChatManDic; both arrays have eight
    /// entries, so one number picks a name id and the Role sprite of that number.
    /// </summary>
    private Sprite[] m_ChSprites;
    private string[] m_ChNames;
    /// <summary>
    /// Seconds per character, so a 40-character line types in 0.05 × 40 = 2 s.
    /// </summary>
    private float m_PerWordSpeed = 0.05f;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The cursor bob loops forever and is kept alive by SetAutoKill(false), then paused, so
        // DelayStart and ChatClose can play and pause it for each chat.
        m_CursorTrans.DOAnchorPosY(-50, 0.5f).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).
            Pause();
        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;

        m_ChNames = new[]
        {
            string.Empty, "10300", "10301", "10302", "10303", "10304",
            "10305", "10301"
        };
        m_ChSprites = new Sprite[8];
        for (int i = 0; i < m_ChSprites.Length; i++)
        {
            m_ChSprites[i] = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Role" + i);
        }
        // Kept so the first ChargeStartChat overload can restore the default mask after the sprite
        // overload replaced it.
        m_DefaultMaskSprite = m_MaskImage.sprite;
    }

    /// <summary>
    /// 已看过的对话不会再弹出
    /// </summary>
    public static bool ChargeStartChat(string ParagraphId, System.Action finishedCallBack = null, bool IsSave = true)
    {
        // Returns false without opening anything when the paragraph is watched or has no lines; an
        // old callback is dropped before the new one is added.
        if (GameDataManager.GetOperationData("WatchChat" + ParagraphId))
        {
            return false;
        }

        string[] ChatTextsId;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out ChatTextsId))
        {
            Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            window.m_MaskImage.sprite = window.m_DefaultMaskSprite;
            window.m_MaskImage.color = new Color(0, 0, 0, 0.4f);
            m_FinishedCallBack = null;
            SetFinishCallBack(finishedCallBack);
            window.StartChat(ParagraphId, ChatTextsId, IsSave);
            return true;
        }
        return false;

    }

    /// <summary>
    /// 打开窗口的方法
    /// </summary>
    /// <param name="ParagraphId">要显示的id</param>
    /// <param name="IsSave">是否保存本次对话</param>
    /// <param name="BgSprite">对话背景</param>
    /// <returns></returns>
    public static bool ChargeStartChat(string ParagraphId, Sprite BgSprite, bool IsSave = true)
    {
        if (GameDataManager.GetOperationData("WatchChat" + ParagraphId))
        {
            return false;
        }

        string[] ChatTextsId;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out ChatTextsId))
        {
            Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            // The given sprite is shown untinted; the callback is cleared, so only a later
            // SetFinishCallBack call sets one.
            window.m_MaskImage.sprite = BgSprite;
            window.m_MaskImage.color = Color.white;
            m_FinishedCallBack = null;
            window.StartChat(ParagraphId, ChatTextsId, IsSave);
            return true;
        }
        return false;
    }

    public static void SetFinishCallBack(System.Action FinishedCallBack)
    {
        // Adds to an existing callback, so several listeners run when the chat closes.
        if (m_FinishedCallBack == null)
        {
            m_FinishedCallBack = FinishedCallBack;
        }
        else
        {
            m_FinishedCallBack += FinishedCallBack;
        }
    }

    private void StartChat(string ParagraphId, string[] ChatTextsId, bool IsSave)
    {
        Ad_Manager.Instance.SelfBannerHiden();
        m_ParagraphId = ParagraphId;
        m_TextsId = ChatTextsId;
        m_IsSave = IsSave;
        m_NowIndex = 0;
        // Starting at 1 puts the first new speaker on side 0, since (1 + 1) % 2 = 0.
        m_LastSide = 1;
        StartCoroutine(DelayStart());
    }

    private void SetContentText()
    {
        if (m_NowIndex >= m_TextsId.Length)
        {
            return;
        }
        int index = GameDataManager.m_ChatManDic[m_TextsId[m_NowIndex]];

        string name = LanguageManager.Instance.GetText(m_ChNames[index]);
        string text = LanguageManager.Instance.GetText(m_TextsId[m_NowIndex]);
        //是上次对话的相同人
        int SharedID = -1;
        // Speakers are matched by displayed name, so one already shown keeps its side and
        // portrait; m_ChNames repeats one id at indices 1 and 7, so those share a side.
        if (m_ChNameTexts[0].text.Equals(name))
        {
            SharedID = 0;
        }
        else if (m_ChNameTexts[1].text.Equals(name))
        {
            SharedID = 1;
        }

        if (SharedID != -1)
        {
            int otherID = (SharedID + 1) % 2;
            if (!string.IsNullOrEmpty(m_ChNameTexts[otherID].text))
            {
                m_ChImages[otherID].color = Color.grey;
                m_ChNameBgTrans[otherID].GetComponent<Image>().color = Color.grey;
                m_ChNameTexts[otherID].color = Color.grey;
            }
            m_ChImages[SharedID].Show();
            m_ChImages[SharedID].color = Color.white;
            m_ChNameBgTrans[SharedID].GetComponent<Image>().color = Color.white;
            m_ChNameTexts[SharedID].color = Color.white;
            m_LastSide = SharedID;
            //调整左右边的
            m_ChImages[SharedID].transform.localScale = new Vector3(SharedID == 0 ? 1 : -1, 1, 1);
        }
        else
        {
            // A new speaker replaces the side opposite the last one and the previous speaker is
            // greyed.
            int newId = (m_LastSide + 1) % 2;
            m_ChImages[newId].sprite = m_ChSprites[index];
            m_ChImages[newId].SetNativeSize();
            m_ChImages[newId].Show();
            if (!string.IsNullOrEmpty(m_ChNameTexts[m_LastSide].text))
            {
                m_ChImages[m_LastSide].color = Color.grey;
                m_ChNameBgTrans[m_LastSide].GetComponent<Image>().color = Color.grey;
                m_ChNameTexts[m_LastSide].color = Color.grey;
            }

            m_ChImages[newId].color = Color.white;
            m_ChNameBgTrans[newId].GetComponent<Image>().color = Color.white;
            m_ChNameTexts[newId].color = Color.white;
            m_ChNameTexts[newId].text = LanguageManager.Instance.GetText(m_ChNames[index]);
            m_ChNameBgTrans[newId].DOSizeDelta(new Vector2(m_ChNameTexts[newId].preferredWidth + 60,
                m_ChNameBgTrans[newId].sizeDelta.y),
                0.25f);
            m_LastSide = newId;

            //调整左右边的
            m_ChImages[newId].transform.localScale = new Vector3(newId == 0 ? 1 : -1, 1, 1);
            // Side 0 puts the portrait's left edge on the screen's left edge and side 1 mirrors
            // it: screen 1920 and image 600 give x = 300 − 960 = −660.
            if (newId == 0)
            {
                m_ChImages[newId].rectTransform.anchoredPosition = new Vector3(
                    (m_ChImages[newId].rectTransform.sizeDelta.x / 2) - (UIRoot.Instance.m_FullScreenSize.x / 2), 0, 0);
            }
            else
            {
                m_ChImages[newId].rectTransform.anchoredPosition = new Vector3((UIRoot.Instance.m_FullScreenSize.x / 2)
                                                        - (m_ChImages[newId].rectTransform.sizeDelta.x / 2), 0, 0);
            }

        }
        m_ContentText.text = string.Empty;
        // OnComplete clears m_IsTypeWord, including when DOComplete skips ahead.
        m_ContentText.DOText(text, m_PerWordSpeed*text.Length, true).OnComplete(() => { m_IsTypeWord = false; });
        m_IsTypeWord = true;
        m_NowIndex++;
    }

    public override void Close()
    {
        base.Close();
        UIRoot.Instance.m_fingerHint.setShowFinger();
    }

    private void ChatClose()
    {
        if (m_IsSave)
        {
            GameDataManager.SaveOperationData("WatchChat" + m_ParagraphId);
        }

        m_IsBegin = false;
        m_CursorTrans.DOPause();
        //清空对话形象、名字、文本
        m_ChImages[1].color = Color.clear;
        // Names and plate widths are cleared because SetContentText matches speakers against the
        // name texts and grows plates from their current width.
        m_ChImages[0].Hide();
        m_ChImages[1].Hide();
        m_ContentText.text = m_ChNameTexts[1].text = m_ChNameTexts[0].text = string.Empty;
        m_ChNameBgTrans[1].sizeDelta = m_ChNameBgTrans[0].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);

        for (int i = 0; i < m_ChNameBgTrans.Length; i++)
        {
            m_ChNameBgTrans[i].DOKill(false);
        }
        // The window closes before the callback runs; the callback is not cleared here, only by
        // the next ChargeStartChat.
        Close();
        // 回调
        if (m_FinishedCallBack != null)
        {
            m_FinishedCallBack();
        }
    }

    public void Btn_ContentClick()
    {
        if (!m_IsBegin)
        {
            return;
        }

        if (m_IsTypeWord)
        {
            m_ContentText.DOComplete();
        }
        else
        {
            if (m_NowIndex >= m_TextsId.Length)
            {
                ChatClose();
            }
            else
            {
                SetContentText();
            }
        }
    }

    private IEnumerator DelayStart()
    {
        m_CursorTrans.DOPlayForward();
        // Waits one frame before the first line; m_IsBegin is set afterwards, so earlier clicks
        // are ignored.
        yield return 1;
        SetContentText();
        m_IsBegin = true;
    }
}
