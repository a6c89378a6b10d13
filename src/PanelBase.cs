/*
 * Minimal panel shown and hidden by activating its GameObject. Btn_Open goes through
 * MissionManager.OpenPanel rather than calling Open directly, and Init is an empty hook for
 * subclasses.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour {
    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);
    }
    public bool[] m_IsDrakOpenClose = new bool[2];
    public virtual void Init()
    {

    }

    public virtual void Open()
    {
        this.gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        this.gameObject.SetActive(false);
    }
}
