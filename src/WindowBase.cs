/*
 * Base for every window: Init records its WindowName, Open activates it, brings it to the front
 * and requests the bottom banner, and Close deactivates it and hides ads. For a fixed set of
 * windows the finger hint stops on Open and resumes on button close.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;

    public WindowName m_WindowName { get; private set; }

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        // The last sibling is drawn above its siblings, so the most recently opened window is on
        // top.
        transform.SetAsLastSibling();

        Ad_Manager.Instance.ShowBottmBanner(); //横幅广告

        // Btn_CloseWindow resumes the finger hint for the same list of windows, so both lists must
        // stay identical.
        if (m_WindowName.Equals(WindowName.Window_Chat) || m_WindowName.Equals(WindowName.Window_Setting) || m_WindowName.Equals(WindowName.Window_Pause)
              || m_WindowName.Equals(WindowName.Window_AlreadyBuyTip) || m_WindowName.Equals(WindowName.Window_Store) || m_WindowName.Equals(WindowName.Window_Start))
            UIRoot.Instance.m_fingerHint.stopShowFinger();
    }

    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
            gameObject.SetActive(false);

        Ad_Manager.Instance.Hiden();//隐藏广告
    }

    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_WindowName.Equals(WindowName.Window_Chat) || m_WindowName.Equals(WindowName.Window_Setting) || m_WindowName.Equals(WindowName.Window_Pause)
             || m_WindowName.Equals(WindowName.Window_AlreadyBuyTip) || m_WindowName.Equals(WindowName.Window_Store) || m_WindowName.Equals(WindowName.Window_Start))
            UIRoot.Instance.m_fingerHint.setShowFinger();
    }
}
