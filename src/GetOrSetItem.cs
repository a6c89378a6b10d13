/*
 * Handles a scene object that, when tapped, checks earlier operations and the selected bag item.
 * If the checks pass, it gives and removes items, records completion and applies a configured set
 * of image, raycast and GameObject changes. OnPointerClick does the checks and inventory work,
 * then calls SmoothHandle either at once or after m_DelayStart seconds. SmoothHandle applies the
 * visual changes and then fires the current mission's matching method, texts, dialogue and pop
 * closing. Init calls Handle when m_Value is 1; Handle reapplies the same image and object lists
 * without sounds, items, mission calls or dialogue.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetOrSetItem : OperationBase, IPointerClickHandler
{
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_ShowImagesTime;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    public Image[] m_TranslucentImages;
    public string[] m_GetItemName;
    public string[] m_removeItemName;
    public float m_DelayStart;
    public string m_finishTextId;
    public string m_DramaTextId;
    public System.Action m_DramaFinishedCallBack;
    public SoundName m_soundName;
    public GameObject[] m_hideObject;
    public GameObject[] m_showObject;

    /// <summary>
    /// Operation names that must already be saved as done. Entries match by index with
    /// m_NeedOperatioTextId and m_NeedOperatioChatId, and those two arrays may be shorter.
    /// </summary>
    public string[] m_NeedOperationName;

    public string[] m_NeedOperatioTextId;

    public string[] m_NeedOperatioChatId;

    public string m_errorChatId;

    public PopBase m_closePop;

    /// <summary>
    /// When a prerequisite or the needed item is missing but this item is selected,
    /// m_formulateChatId is started as an extra dialogue.
    /// </summary>
    public string m_formulateNeedItemName;
    public string m_formulateChatId;

    public override void Init()
    {
        if (m_Value == 1)
        {
            Handle();
        }
    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The first unmet prerequisite shows its own text and dialogue and ends the tap. Empty
        // names are skipped, so an empty array means there are no prerequisites.
        for (int i = 0; i < m_NeedOperationName.Length; i++)
        {
            if (!string.IsNullOrEmpty(m_NeedOperationName[i]))
            {
                if (GameDataManager.GetOperationData(m_NeedOperationName[i]) == false)
                {
                    if (i < m_NeedOperatioTextId.Length && !string.IsNullOrEmpty(m_NeedOperatioTextId[i]))
                    {
                        UIRoot.Instance.ShowTop(m_NeedOperatioTextId[i]);
                    }
                    if (i < m_NeedOperatioChatId.Length && !string.IsNullOrEmpty(m_NeedOperatioChatId[i]))
                    {
                        Window_Chat.ChargeStartChat(m_NeedOperatioChatId[i], () => { }, false);
                    }
                    if(!string.IsNullOrEmpty(m_formulateNeedItemName)&&bag.IsSelect(m_formulateNeedItemName))
                    {
                        if (!string.IsNullOrEmpty(m_formulateChatId))
                        {
                            Window_Chat.ChargeStartChat(m_formulateChatId, () => { }, false);

                        }
                    }
                    return;
                }

            }
        }
        // The needed item only has to be selected. It is consumed only when m_ItemDestroy is set,
        // because otherwise UseItem is never called.
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            if (bag.IsSelect(m_NeedItemName))
            {
                if (m_ItemDestroy)
                {
                    bag.UseItem(m_ItemDestroy);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_FloatingTextId))
                {
                    UIRoot.Instance.ShowTop(m_FloatingTextId);
                }
                if (!string.IsNullOrEmpty(m_errorChatId))
                {
                    Window_Chat.ChargeStartChat(m_errorChatId, () => { }, false);
                }

                if (!string.IsNullOrEmpty(m_formulateNeedItemName) && bag.IsSelect(m_formulateNeedItemName))
                {
                    if (!string.IsNullOrEmpty(m_formulateChatId))
                    {
                        Window_Chat.ChargeStartChat(m_formulateChatId, () => { }, false);

                    }
                }
                return;
            }
        }
        // SoundName values of zero or below play nothing.
        if (m_soundName > 0)
        {
            SoundManager.Instance.PlayEffect(m_soundName);
        }
        for (int i = 0; i < m_GetItemName.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
        }
        for (int i = 0; i < m_removeItemName.Length; i++)
        {
            bag.RemoveItemForName(m_removeItemName[i]);
        }
        // Completion is saved before the visual changes run, so during a delay this operation
        // already counts as done for other objects' prerequisite checks.
        GameDataManager.SaveOperationData(m_OperationName);
        // With a delay, the mission's Pre-prefixed method runs at once and the plain-named one
        // runs later from SmoothHandle. For an operation named Door, PreDoor is invoked now and
        // Door after m_DelayStart seconds.
        if (m_DelayStart > 0)
        {
            CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);
            // GetMethod by name finds only public methods, and Invoke passes no arguments, so the
            // mission method must be public and parameterless.
            MethodInfo method = MissionManager.Instance.m_MissionNow.GetType().GetMethod("Pre" + m_OperationName);
            if (method != null)
            {
                method.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }
        else
        {
            SmoothHandle();
        }
    }
    /// <summary>
    /// Virtual so subclasses can add steps after the base changes. The lists are processed in this
    /// order, so an image placed in several lists ends up with the last change applied to it.
    /// </summary>
    public virtual void SmoothHandle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_ShowImagesTime.Length; i++)
        {
            // Each image gets a growing argument: 1 for the first, 2 for the second, and so on.
            m_ShowImagesTime[i].Show(1 + i);
        }
        for (int i = 0; i < m_TranslucentImages.Length; i++)
        {
            m_TranslucentImages[i].ShowTranslucent(0.5f);
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_hideObject.Length; i++)
        {
            m_hideObject[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_showObject.Length; i++)
        {
            m_showObject[i].gameObject.SetActive(true);
        }
        // Looked up by the exact operation name; if the mission has no such method, this step is
        // silently skipped.
        MethodInfo methodSuccess = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);
        if (methodSuccess != null)
        {
            methodSuccess.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
        if (!string.IsNullOrEmpty(m_finishTextId))
        {
            UIRoot.Instance.ShowTop(m_finishTextId);
        }
        // The finish callback is registered after the chat starts. m_DramaFinishedCallBack is a
        // delegate, which Unity does not serialize, so it has to be set from code.
        if (!string.IsNullOrEmpty(m_DramaTextId))
        {
            Window_Chat.ChargeStartChat(m_DramaTextId, (System.Action)null, true);
            Window_Chat.SetFinishCallBack(m_DramaFinishedCallBack);
        }
        if (m_closePop)
        {
            m_closePop.Btn_Close();
        }
        // Restarts the finger hint timer last, after every other effect of the tap.
        UIRoot.Instance.m_fingerHint.BeginFingerTime();
    }
    /// <summary>
    /// Reapplies the finished layout on load. HideImages and ShowImages go straight to InVisiable
    /// and Visiable instead of Hide and Show, and TranslucentImages use Shadow. Raycast and
    /// GameObject settings are the same as in SmoothHandle.
    /// </summary>
    public virtual void Handle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Visiable();
        }
        for (int i = 0; i < m_ShowImagesTime.Length; i++)
        {
            m_ShowImagesTime[i].Visiable();
        }
        for (int i = 0; i < m_TranslucentImages.Length; i++)
        {
            m_TranslucentImages[i].Shadow(0.5f);
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_hideObject.Length; i++)
        {
            m_hideObject[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_showObject.Length; i++)
        {
            m_showObject[i].gameObject.SetActive(true);
        }
    }
}
