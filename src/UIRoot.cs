/*
 * The UI root (prefab "UIRoot"): the canvas, the mission and pop panels, a layer per window Depth,
 * and the shared overlays: top message bar, floating text, loading cover, black fade, pop backdrop,
 * skip and reset buttons, the finger hint and the guide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Instance is assigned in Init, not Awake, so Instance is null until Init runs.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public Canvas m_Canvas;
    public Vector2 m_FullScreenSize;
    public RectTransform m_MissionPanel;
    public RectTransform m_PopPanel;
    /// <summary>
    /// Parents of the windows, indexed by (int)Depth: Down, Mid, Top.
    /// </summary>
    public RectTransform[] m_Layers;

    /// <summary>
    /// The loading cover stays active throughout, and only its raycastTarget and tint change.
    /// </summary>
    public Image m_LoadingBg;           //加载遮罩，raycastTarget 时挡住输入
    public GameObject m_LoadingIcon;
    public Image m_BlackImage;          //黑幕
    public Image m_PopsBg;              //弹框背景
    public RectTransform m_PopsFg;      //弹框边框
    public GameObject m_TopBar;
    public Text m_TopText;
    public Text m_FloatingText;
    public SkipResetButtons m_SkipReset; //弹框的跳过和重置按钮

    public FingerHint m_fingerHint;
    public GuideClick m_Guide;

    /// <summary>
    /// The time in seconds that ShowTop keeps the bar visible.
    /// </summary>
    public float m_TopShowTime = 2f;

    /// <summary>
    /// Countdowns in seconds; a value above 0 means the overlay is shown and Update will hide it.
    /// </summary>
    private float m_TopTime;
    private float m_FloatingTime;

    public void Init()
    {
        Instance = this;
        RectTransform CanvasTrans = m_Canvas != null ? m_Canvas.GetComponent<RectTransform>() : (RectTransform)transform;
        m_FullScreenSize = CanvasTrans.sizeDelta;
        // The canvas size can read as zero, and then 1136x640 is used instead.
        if (m_FullScreenSize.x <= 0 || m_FullScreenSize.y <= 0)
        {
            m_FullScreenSize = new Vector2(1136, 640);
        }

        // The cover starts active but not blocking input, in the same state CloseLoading leaves
        // it.
        m_LoadingBg.gameObject.SetActive(true);
        m_LoadingBg.raycastTarget = false;
        m_LoadingBg.Shadow(0);
        if (m_LoadingIcon)
        {
            m_LoadingIcon.SetActive(false);
        }
        m_BlackImage.gameObject.SetActive(false);
        HidePops();
        m_TopBar.SetActive(false);
        m_FloatingText.gameObject.SetActive(false);
        // The guide stays hidden until GuideClick.InitClick shows it.
        m_Guide.gameObject.SetActive(false);
    }

    void Update()
    {
        // Each overlay is hidden once, at the frame its countdown crosses zero, and then stays
        // idle until it is shown again.
        if (m_TopTime > 0)
        {
            m_TopTime -= Time.deltaTime;
            if (m_TopTime <= 0)
            {
                m_TopBar.SetActive(false);
            }
        }
        if (m_FloatingTime > 0)
        {
            m_FloatingTime -= Time.deltaTime;
            if (m_FloatingTime <= 0)
            {
                m_FloatingText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 顶部提示：文本 id 的文字显示一会儿
    /// </summary>
    public void ShowTop(string id)
    {
        m_TopText.text = LanguageManager.Instance.GetText(id);
        m_TopBar.SetActive(true);
        // Moving it to the last sibling draws it above the other children of its parent.
        m_TopBar.transform.SetAsLastSibling();
        // A new message restarts the full time, even if the bar was already showing.
        m_TopTime = m_TopShowTime;
    }

    public void ShowFloatingText(TextID id, bool isLong = false)
    {
        m_FloatingText.text = LanguageManager.Instance.GetText(((int)id).ToString());
        m_FloatingText.gameObject.SetActive(true);
        m_FloatingText.transform.SetAsLastSibling();
        // The text is shown for 3 seconds when long, otherwise 1.5; a new call replaces the text
        // and restarts the time.
        m_FloatingTime = isLong ? 3f : 1.5f;
    }

    /// <summary>
    /// 加载界面：IsOpaque 为不透明，否则透明；显示期间挡住输入
    /// </summary>
    public void ShowLoading(bool IsOpaque)
    {
        // Killing a fade that CloseLoading started keeps it from fading the cover out again after
        // loading is shown.
        m_LoadingBg.DOKill(false);
        m_LoadingBg.transform.SetAsLastSibling();
        // While it is a raycast target, the cover takes all clicks under it.
        m_LoadingBg.raycastTarget = true;
        m_LoadingBg.Shadow(IsOpaque ? 1 : 0);
        if (m_LoadingIcon)
        {
            m_LoadingIcon.SetActive(true);
        }
    }

    public void ShowTransLoading()
    {
        ShowLoading(false);
    }

    /// <summary>
    /// 关闭加载：IsFade 时渐隐
    /// </summary>
    public void CloseLoading(bool IsFade)
    {
        m_LoadingBg.DOKill(false);
        // Input is let through at once, even while the fade below is still running.
        m_LoadingBg.raycastTarget = false;
        if (m_LoadingIcon)
        {
            m_LoadingIcon.SetActive(false);
        }
        // A fade runs only when there is visible alpha; otherwise the cover is set directly.
        if (IsFade && m_LoadingBg.color.a > 0)
            m_LoadingBg.DOFade(0, 0.3f);
        else
            m_LoadingBg.Shadow(0);
    }

    /// <summary>
    /// 黑幕渐显，完成后回调；IsNow 时立即
    /// </summary>
    public void ShowBlack(bool IsNow, System.Action CallBack)
    {
        // Killing any running HideBlack fade stops its completion from deactivating the image
        // after this show.
        m_BlackImage.DOKill(false);
        m_BlackImage.gameObject.SetActive(true);
        m_BlackImage.raycastTarget = true;
        if (IsNow)
        {
            // With IsNow, the callback runs synchronously before ShowBlack returns.
            m_BlackImage.Shadow(1);
            if (CallBack != null)
            {
                CallBack();
            }
            return;
        }
        // Otherwise the callback runs when the 0.3s fade completes.
        m_BlackImage.DOFade(1, 0.3f).OnComplete(() =>
        {
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    public void HideBlack(bool IsNow, System.Action CallBack = null)
    {
        m_BlackImage.DOKill(false);
        // An image that is already hidden needs no fade, so the callback runs at once.
        if (IsNow || !m_BlackImage.gameObject.activeSelf)
        {
            m_BlackImage.Shadow(0);
            m_BlackImage.gameObject.SetActive(false);
            if (CallBack != null)
            {
                CallBack();
            }
            return;
        }
        // The image is deactivated only when the fade ends, and the callback runs after that.
        m_BlackImage.DOFade(0, 0.3f).OnComplete(() =>
        {
            m_BlackImage.gameObject.SetActive(false);
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    /// <summary>
    /// 弹框背景，ShowFg 时显示与弹框同大的边框
    /// </summary>
    public void ShowPops(bool ShowFg, Vector2 Size)
    {
        m_PopsBg.gameObject.SetActive(true);
        m_PopsFg.gameObject.SetActive(ShowFg);
        if (ShowFg)
        {
            // The frame is 20 units larger on each side; for example, a size of 600x400 gives
            // 640x440.
            m_PopsFg.sizeDelta = Size + new Vector2(40, 40);
        }
    }

    public void HidePops()
    {
        m_PopsBg.gameObject.SetActive(false);
        m_PopsFg.gameObject.SetActive(false);
    }

    /// <summary>
    /// 跳过按钮：花费 num 金币后回调
    /// </summary>
    public void ShowSkipBtn(int num, System.Action CallBack)
    {
        // These four methods pass through to the pop panel's buttons; Window_Common has its own
        // pair for locks.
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
    /// 显示或隐藏背包和关卡栏
    /// </summary>
    public void ShowHideBagForCommon(bool IsShow)
    {
        // Windows never opened are skipped, and this method never opens them.
        WindowBase Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (Bag != null)
        {
            Bag.gameObject.SetActive(IsShow);
        }
        WindowBase Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (Common != null)
        {
            Common.gameObject.SetActive(IsShow);
        }
    }
}
