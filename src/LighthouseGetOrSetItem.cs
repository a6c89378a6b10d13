/*
 * Handles a tap on a lighthouse item in stages. Every listed operation must already be recorded,
 * and the needed item must be selected in the bag; only then are the configured items given and
 * this operation saved. Failing a stage shows a message and stops. After success, handling runs at
 * once or after m_DelayStart, and both Handle paths also reveal the door and make its button
 * clickable once m_needCompleteName is recorded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Reflection;

// 灯塔里面得到物品
public class LighthouseGetOrSetItem : GetOrSetItem {

    public Image m_doorImage;           // 门现在的素材
    public Image m_doorButton;          // 门的按钮
    public string m_needCompleteName;   // 完整名字

    public override void OnPointerClick(PointerEventData eventData) {
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // 判定操作数据
        for (int i = 0; i < m_NeedOperationName.Length; i++) {
            // Empty names are skipped. The first unrecorded operation shows its text, if that
            // index has one, and ends the click.
            if (!string.IsNullOrEmpty(m_NeedOperationName[i])) {
                //  判定操作完成
                if (!GameDataManager.GetOperationData(m_NeedOperationName[i])) {
                    if (i < m_NeedOperatioTextId.Length && !string.IsNullOrEmpty(m_NeedOperatioTextId[i])) {
                        UIRoot.Instance.ShowTop(m_NeedOperatioTextId[i]);
                    }
                    return;
                }
            }
        }
        //判断是否需要某样物品,得到该物品
        if (!string.IsNullOrEmpty(m_NeedItemName)) { // 判定需要物品
            // When the item is selected, it is consumed only if m_ItemDestroy is set; otherwise it
            // stays in the bag and the click carries on.
            if (window_Bag.IsSelect(m_NeedItemName)) { 
                if (m_ItemDestroy) {  // 判定是否消耗物品
                    window_Bag.UseItem(m_ItemDestroy);     // 销毁物品
                } 
            } else {
                if (!string.IsNullOrEmpty(m_FloatingTextId)) {
                    UIRoot.Instance.ShowTop(m_FloatingTextId);
                }
                #region 添加判断如果是两个宝石判断是否给出提示
                // Besides the usual message, selecting the other round stone instead of the needed
                // one also starts the error chat when m_errorChatId is set.
                if ((m_NeedItemName.Equals("M5BlueRoundMagicStone") && window_Bag.IsSelect("M5RedRoundMagicStone")) ||
                        (m_NeedItemName.Equals("M5RedRoundMagicStone") && window_Bag.IsSelect("M5BlueRoundMagicStone"))) {
                    if (!string.IsNullOrEmpty(m_errorChatId)) {
                        Window_Chat.ChargeStartChat(m_errorChatId, () => { }, false);
                    }
                }
                #endregion
                return;
            }
        } 
        // A sound id of 0 or less plays nothing.
        if (m_soundName > 0) {
            SoundManager.Instance.PlayEffect(m_soundName);
        }

        for (int i = 0; i < m_GetItemName.Length; i++) {
            window_Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
        }
        // Items are added and the operation saved before any handling, delayed or not.
        GameDataManager.SaveOperationData(m_OperationName);

        # region 播放动画和聊天
        if (m_DelayStart > 0) {
            CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);

			// On the delayed path only, looks up a public method named "Pre" plus the operation
			// name on the current mission and calls it with no arguments if it exists.
			MethodInfo methodInfo = MissionManager.Instance.m_MissionNow.GetType().GetMethod("Pre" + m_OperationName);
			if (methodInfo != null) {
				methodInfo.Invoke (MissionManager.Instance.m_MissionNow, null);
			}
        } else {
            SmoothHandle();
        }
        #endregion

    }

	public override void Handle() {
		base.Handle ();
        // Handle and SmoothHandle differ only in calling Visiable or Show on the door image; both
        // enable the button's raycasts.
        if (!string.IsNullOrEmpty(m_needCompleteName)) {
            if (GameDataManager.GetOperationData(m_needCompleteName)) {
                m_doorImage.Visiable();
                m_doorButton.raycastTarget = true;
            }
        }
    }

	public override void SmoothHandle() {
		base.SmoothHandle ();
        if (!string.IsNullOrEmpty(m_needCompleteName)) {
            if (GameDataManager.GetOperationData(m_needCompleteName)) {
                m_doorImage.Show();
                m_doorButton.raycastTarget = true;
            }
        }
    }


}
