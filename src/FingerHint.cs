/*
 * UIRoot's finger hint: after an idle time a finger image points at Window_Common's hint button.
 * BeginFingerTime starts (or restarts) the idle timer, stopShowFinger pauses it, setShowFinger resumes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FingerHint : MonoBehaviour
{
    public Image m_FingerImage;
    public float m_IdleTime = 30f;    //多少秒无操作后提示

    private bool m_IsBegin;           //BeginFingerTime 后才开始计时
    private bool m_IsStop;
    private float m_Timer;

    public void BeginFingerTime()
    {
        m_IsBegin = true;
        m_IsStop = false;
        m_Timer = 0;
        HideFinger();
    }

    public void stopShowFinger()
    {
        m_IsStop = true;
        HideFinger();
    }

    public void setShowFinger()
    {
        m_IsStop = false;
        m_Timer = 0;
        HideFinger();
    }

    void HideFinger()
    {
        if (m_FingerImage)
        {
            m_FingerImage.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!m_IsBegin || m_IsStop || m_FingerImage == null || m_FingerImage.gameObject.activeSelf)
            return;
        m_Timer += Time.deltaTime;
        if (m_Timer < m_IdleTime)
            return;
        Window_Common Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (Common == null || !Common.gameObject.activeInHierarchy || Common.m_BtnHint == null || !Common.m_BtnHint.gameObject.activeInHierarchy)
            return;
        m_FingerImage.transform.position = Common.m_BtnHint.transform.position;
        m_FingerImage.gameObject.SetActive(true);
        m_FingerImage.transform.SetAsLastSibling();
    }
}
