/*
 * Settings: language (1 zh .. 7 ko, as LanguageText's columns), sound on/off, and, when opened from a
 * mission, the in-mission row (m_HorizontalGo) with back to start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    public GameObject m_HorizontalGo;
    public Text m_TitleText;
    public Text m_LanguageTitle;
    public Text m_LanguageText;    //当前语言名
    public Text m_SoundTitle;
    public Text m_BackToStartText;
    public Image m_SoundImage;
    public Sprite[] m_SoundSprites; //[0] 开 [1] 关
    public Button m_BtnSound;
    public Button m_BtnLanguagePrev;
    public Button m_BtnLanguageNext;
    public Button m_BtnBackToStart;
    public Button m_BtnClose;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        if (m_BtnSound)
        {
            m_BtnSound.onClick.AddListener(Btn_Sound);
        }
        // A listener is added only for a button that is assigned. Prev and next share
        // Btn_LanguageNext, with steps -1 and +1.
        if (m_BtnLanguagePrev)
        {
            m_BtnLanguagePrev.onClick.AddListener(() => Btn_LanguageNext(-1));
        }
        if (m_BtnLanguageNext)
        {
            m_BtnLanguageNext.onClick.AddListener(() => Btn_LanguageNext(1));
        }
        if (m_BtnBackToStart)
        {
            m_BtnBackToStart.onClick.AddListener(Btn_BackToStart);
        }
        if (m_BtnClose)
        {
            m_BtnClose.onClick.AddListener(Btn_CloseWindow);
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshView();
    }

    void RefreshView()
    {
        if (m_TitleText)
        {
            m_TitleText.SetText(TextID.SettingTitle);
        }
        if (m_LanguageTitle)
        {
            m_LanguageTitle.SetText(TextID.LanguageTitle);
        }
        if (m_LanguageText)
        {
            m_LanguageText.SetText(TextID.Language);
        }
        if (m_SoundTitle)
        {
            m_SoundTitle.SetText(TextID.SoundTitle);
        }
        if (m_BackToStartText)
        {
            m_BackToStartText.SetText(TextID.BtnBackToStart);
        }
        // The sound icon is left unchanged when fewer than two sprites are assigned.
        if (m_SoundImage && m_SoundSprites.Length > 1)
            m_SoundImage.sprite = m_SoundSprites[GameDataManager.IsOpenSound ? 0 : 1];
    }

    /// <summary>
    /// 选择语言 1..7
    /// </summary>
    public void Btn_Language(int Language)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // An out-of-range value, or the language already in use, only plays the click sound.
        if (Language < 1 || Language > 7 || Language == GameDataManager.Language)
            return;
        GameDataManager.Language = Language;
        // After the texts are reloaded, each place that shows language text is refreshed: this
        // window, the start window if it exists, and the mission name in the common window while a
        // mission is running.
        LanguageManager.Instance.GetLanguageInfo();
        RefreshView();
        Window_Start Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        if (Start != null)
        {
            Start.RefreshLanguage();
        }
        MissionBase Mission = MissionManager.Instance.m_MissionNow;
        Window_Common Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (Mission != null && Common != null)
        {
            Common.RefreshName(Mission);
        }
    }

    /// <summary>
    /// 上一个/下一个语言
    /// </summary>
    public void Btn_LanguageNext(int Step)
    {
        // The step is done in 0-based form so the wrap is a plain modulo. The extra + 7 keeps the
        // result positive, since C# % can return a negative value. From 1 with step -1: 0 - 1 =
        // -1, (-1 % 7 + 7) % 7 = 6, giving 7. From 7 with step +1: 7 % 7 = 0, giving 1.
        int Language = GameDataManager.Language - 1 + Step;
        Language = (Language % 7 + 7) % 7 + 1;
        Btn_Language(Language);
    }

    public void Btn_Sound()
    {
        GameDataManager.IsOpenSound = !GameDataManager.IsOpenSound;
        // The music is resumed or paused to match the flag just flipped.
        if (GameDataManager.IsOpenSound)
            SoundManager.Instance.PlayBGM();
        else
            SoundManager.Instance.PauseBGM();
        SoundManager.Instance.PlayEffect(SoundName.button);
        RefreshView();
        Window_Start Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        // The start window's sound icon uses the same two-sprite order, and it is skipped when
        // that window has fewer than two sprites.
        if (Start != null && Start.soundSprite.Length > 1)
            Start.m_soundImage.sprite = Start.soundSprite[GameDataManager.IsOpenSound ? 0 : 1];
    }

    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The window is closed before GameManager returns to the start.
        Btn_CloseWindow();
        GameManager.Instance.BackToStart();
    }
}
