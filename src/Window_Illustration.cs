/*
 * A picture story bound on a mission: its frames (m_IllustrationImage) show in turn while their
 * subtitles type out; a tap finishes the typing or goes on; past the last frame it closes and calls
 * the complete action.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress is kept in two counters: m_NowIndex is the frame on screen and m_NowWordIndex is the
/// place, in that frame's m_subtitleId array, of the next subtitle to type. m_IsTypeWord and
/// m_isChatOver tell a tap whether to finish the typing or move on. Both are false from Open until
/// the first typing starts.
/// </summary>
public class Window_Illustration : MonoBehaviour
{
    public string m_beginTextId;
    public Image[] m_topImage;          //显示在画面之上
    public SoundName m_soundName;
    public Text m_subtitleText;
    public IllustrationImage[] m_IllustrationImage;
    public Image m_moveImage;           //点击继续的提示
    /// <summary>
    /// Seconds per character, so a 20-character subtitle at 0.05 takes 1 second to type.
    /// </summary>
    public float m_PerWordSpeed = 0.05f;

    [HideInInspector]
    public int m_NowIndex;
    [HideInInspector]
    public int m_NowWordIndex;
    [HideInInspector]
    public bool m_isChatOver;
    [HideInInspector]
    public bool m_IsTypeWord;

    protected System.Action m_CompleteAction;
    private bool m_StartPending;

    public void SetCompleteAction(System.Action Action)
    {
        m_CompleteAction = Action;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        if (!string.IsNullOrEmpty(m_beginTextId))
        {
            UIRoot.Instance.ShowTop(m_beginTextId);
        }
        UIRoot.Instance.ShowHideBagForCommon(false);
        m_NowIndex = 0;
        m_NowWordIndex = 0;
        m_isChatOver = false;
        m_IsTypeWord = false;
        m_subtitleText.text = string.Empty;
        m_subtitleText.Show();
        // Every frame starts hidden. SetContentText only ever shows frames, so each frame stays
        // visible after later ones appear, until the window closes.
        for (int i = 0; i < m_IllustrationImage.Length; i++)
        {
            m_IllustrationImage[i].m_image.InVisiable();
        }
        if (m_moveImage)
        {
            m_moveImage.InVisiable();
        }
        for (int i = 0; i < m_topImage.Length; i++)
        {
            // Moving each top image to the end of its parent's children makes uGUI draw it over
            // its earlier siblings.
            m_topImage[i].transform.SetAsLastSibling();
        }
        // A value of 0 or below starts no music and keeps whatever is already playing.
        if ((int)m_soundName > 0)
        {
            SoundManager.Instance.PlayBGM(m_soundName);
        }
        UIRoot.Instance.m_fingerHint.stopShowFinger();
        Ad_Manager.Instance.HidenBottomBanner();
        // 下一帧开始，调用者可在 Open 之后再设置完成回调
        m_StartPending = true;
    }

    void Update()
    {
        if (m_StartPending)
        {
            m_StartPending = false;
            SetContentText();
        }
    }

    /// <summary>
    /// 当前画面的下一句字幕 id，没有了返回 null
    /// </summary>
    public string getSubtitleText()
    {
        // Null means the current frame has nothing more to type: the index is past the frames, the
        // frame has no id array, or every id has been used.
        if (m_NowIndex < 0 || m_NowIndex >= m_IllustrationImage.Length)
            return null;
        string[] Ids = m_IllustrationImage[m_NowIndex].m_subtitleId;
        if (Ids == null || m_NowWordIndex >= Ids.Length)
            return null;
        return Ids[m_NowWordIndex];
    }

    /// <summary>
    /// 显示当前画面并打出下一句字幕；画面的字幕完了进入下一画面，最后一个画面之后结束
    /// </summary>
    public virtual void SetContentText()
    {
        // Frames with no subtitle left are passed over within the same call. If frame 0 holds two
        // ids, calls one and two type them; call three moves to frame 1, shows it and types its
        // first id. A frame with no ids is shown and passed at once. An empty id ends its frame
        // even if ids follow it.
        while (m_NowIndex < m_IllustrationImage.Length)
        {
            m_IllustrationImage[m_NowIndex].m_image.Show();
            string SubtitleId = getSubtitleText();
            if (!string.IsNullOrEmpty(SubtitleId))
            {
                string Subtitle = LanguageManager.Instance.GetText(SubtitleId);
                if (m_moveImage)
                {
                    m_moveImage.Show();
                }
                m_subtitleText.text = string.Empty;
                m_isChatOver = false;
                m_IsTypeWord = true;
                // Advanced before typing so that the next call reads the following id.
                m_NowWordIndex++;
                // The text is typed from empty. OnComplete runs both at the natural end and when
                // Btn_ContentClick calls DOComplete, and it sets the flags so the next tap moves
                // on.
                m_subtitleText.DOText(Subtitle, m_PerWordSpeed * Subtitle.Length).SetEase(Ease.Linear).OnComplete(() =>
                {
                    m_isChatOver = true;
                    m_IsTypeWord = false;
                });
                return;
            }
            m_NowIndex++;
            m_NowWordIndex = 0;
            m_subtitleText.text = string.Empty;
        }
        // Reached once m_NowIndex passes the last frame.
        CloseIllustration();
    }

    public virtual void Btn_ContentClick()
    {
        // A tap while typing only completes the text. A tap before the first subtitle starts, or
        // after the story has closed, finds both flags false and does nothing.
        if (m_IsTypeWord)
        {
            m_subtitleText.DOComplete();
        }
        else if (m_isChatOver)
        {
            m_isChatOver = false;
            SetContentText();
        }
    }

    public virtual void SkipWindows()
    {
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipIllustration(delegate ()
        {
            // Killing without completing skips the typing OnComplete, so m_IsTypeWord is cleared
            // by hand before closing.
            m_subtitleText.DOKill(false);
            m_IsTypeWord = false;
            CloseIllustration();
        });
    }

    /// <summary>
    /// 结束：关闭，回调
    /// </summary>
    protected void CloseIllustration()
    {
        // Makes closing happen once: a skip confirmed after the story already ended, or any second
        // call, neither hides the window again nor repeats the complete action.
        if (!gameObject.activeSelf)
            return;
        gameObject.SetActive(false);
        UIRoot.Instance.ShowHideBagForCommon(true);
        UIRoot.Instance.m_fingerHint.setShowFinger();
        System.Action Action = m_CompleteAction;
        if (Action != null)
        {
            Action();
        }
    }
}
