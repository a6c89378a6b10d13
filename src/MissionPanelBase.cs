/*
 * A panel that applies the visual result of an operation. Its arrays list images, texts and
 * objects to show, hide, enable or disable clicks on, activate or deactivate, and both OpenInit
 * and SaveOperation walk all of them. Init applies the finished state through OpenInit when
 * m_OpreationName is already stored, then initializes the child operations. SaveOperation stores
 * the name and applies the same changes, optionally closing the panel. Open and Close play a
 * button sound, and Open shows a top tip when m_beginTextId is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionPanelBase : PanelBase
{
    public OperationBase[] m_Operations;

    public string m_beginTextId;
    public string m_OpreationName;
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    public Text[] m_showTexts;
    public Text[] m_hideTexts;

    public GameObject[] m_activeTrue;
    public GameObject[] m_activeFlase;

    public bool m_isClosePane;

    public override void Init()
    {
        // Restores a completed state on load, so the panel matches what was saved earlier.
        if (GameDataManager.GetOperationData(m_OpreationName))
            OpenInit();
        base.Init();
        for (int i = 0; i < m_Operations.Length; i++)
        {
            m_Operations[i].Init();
        }

      
    }
    protected virtual void OpenInit()
    {
        // OpenInit uses InVisiable and Visiable where SaveOperation uses Hide and Show for the
        // same lists. The m_VisiableImages and m_InVisiableImages lists use the same calls in both
        // methods.
        for (int i = 0; i < m_HideImages.Length; i++)
            m_HideImages[i].InVisiable();
        for (int i = 0; i < m_ShowImages.Length; i++)
            m_ShowImages[i].Visiable();
        for (int i = 0; i < m_showTexts.Length; i++)
            m_showTexts[i].Visiable();
        for (int i = 0; i < m_hideTexts.Length; i++)
            m_hideTexts[i].InVisiable();
        for (int i = 0; i < m_VisiableImages.Length; i++)
            m_VisiableImages[i].Visiable();
        for (int i = 0; i < m_InVisiableImages.Length; i++)
            m_InVisiableImages[i].InVisiable();
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            m_RayCastTrueImages[i].raycastTarget = true;
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            m_RayCastFalseImages[i].raycastTarget = false;
        for (int i = 0; i < m_activeTrue.Length; i++)
            m_activeTrue[i].gameObject.SetActive(true);
        for (int i = 0; i < m_activeFlase.Length; i++)
            m_activeFlase[i].gameObject.SetActive(false);
    }
    public virtual void SaveOperation()
    {
        // The name is saved first, so Init on a later load finds it and calls OpenInit.
        GameDataManager.SaveOperationData(m_OpreationName);
        for (int i = 0; i < m_HideImages.Length; i++)
            m_HideImages[i].Hide();
        for (int i = 0; i < m_ShowImages.Length; i++)
            m_ShowImages[i].Show();
        for (int i = 0; i < m_showTexts.Length; i++)
            m_showTexts[i].Show();
        for (int i = 0; i < m_hideTexts.Length; i++)
            m_hideTexts[i].Hide();
        for (int i = 0; i < m_VisiableImages.Length; i++)
            m_VisiableImages[i].Visiable();
        for (int i = 0; i < m_InVisiableImages.Length; i++)
            m_InVisiableImages[i].InVisiable();
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            m_RayCastTrueImages[i].raycastTarget = true;
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            m_RayCastFalseImages[i].raycastTarget = false;
        for (int i = 0; i < m_activeTrue.Length; i++)
            m_activeTrue[i].gameObject.SetActive(true);
        for (int i = 0; i < m_activeFlase.Length; i++)
            m_activeFlase[i].gameObject.SetActive(false);
        // When m_isClosePane is set, the panel closes right after the changes are applied.
        if (m_isClosePane)
            Close();
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayEffect(SoundName.button);
        // A null or empty id shows no tip.
        if (!string.IsNullOrEmpty(m_beginTextId))
            UIRoot.Instance.ShowTop(m_beginTextId);

    }
    public override void Close()
    {
        base.Close();
        SoundManager.Instance.PlayEffect(SoundName.button);
    }
}
