/*
 * Popup base: the button handlers route through MissionManager to open or close the popup and
 * toggle the banner ad. Open and Close activate or deactivate the GameObject, and Open also brings
 * it to the front and requests an ad. Init accepts any number of strings and does nothing by
 * default.
 */
using UnityEngine;

public class PopBase : MonoBehaviour
{
    public bool m_ShowFg = true;

    public virtual void Init(params string[] paramters)
    {

    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
        Ad_Manager.Instance.ShowBottmBanner();

    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
        Ad_Manager.Instance.SelfBannerHiden();
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        Ad_Manager.Instance.ShowAd();

    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        Ad_Manager.Instance.SelfBannerHiden();
    }
}
