/*
 * Base of every lock panel: triggers, shut/open state kept by the panel's operation, unlocking,
 * reset, and removal for good once its work is done (m_IsDelete).
 */
using UnityEngine;
using UnityEngine.UI;

public class LockBase : MissionPanelBase
{
    public Image[] m_Triggers;
    public SoundName m_touchSoundName;
    [HideInInspector]
    public bool m_LockOpend;
    /// <summary>
    /// 关闭时删除（锁的事已做完）
    /// </summary>
    protected bool m_IsDelete;

    public override void Init()
    {
        //未开启时的状态, 已开启的由 MissionPanelBase 调 OpenInit
        if (!GameDataManager.GetOperationData(m_OpreationName))
            CloseInit();
        base.Init();
    }

    /// <summary>
    /// 锁关着时的状态
    /// </summary>
    protected virtual void CloseInit()
    {
        m_LockOpend = false;
    }

    protected override void OpenInit()
    {
        m_LockOpend = true;
        base.OpenInit();
    }

    public virtual void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
    }

    /// <summary>
    /// 钥匙都对上时开锁
    /// </summary>
    protected void OpenOnKey(int[] MyKey, int[] Key)
    {
        for (int i = 0; i < MyKey.Length; i++)
        {
            if (MyKey[i] != Key[i])
                return;
        }
        LockOpen();
    }

    /// <summary>
    /// 开锁
    /// </summary>
    public virtual void LockOpen()
    {
        m_LockOpend = true;
        //跳过和重置按钮不再需要
        UIRoot.Instance.HideSkipBtn();
        UIRoot.Instance.HideReset();
        Window_Common Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (Common != null)
        {
            Common.HideSkipBtn();
            Common.HideReset();
        }
        SaveOperation();
        SoundManager.Instance.PlayEffect(SoundName.unlocking);
    }

    /// <summary>
    /// 重置锁
    /// </summary>
    public virtual void LockReset()
    {
    }

    public override void Close()
    {
        if (this == null)
            return;
        base.Close();
        if (m_IsDelete)
            Destroy(gameObject);
    }
}
