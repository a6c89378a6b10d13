/*
 * Runs a selection grid of triggers in groups of four, where each group allows at most one marked
 * trigger. The lock opens when the marks match m_Key exactly. OpenInit shows the solved pattern,
 * while CloseInit and LockReset clear every mark.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拼图选择键盘
/// </summary>
public class JigsawChoosePanel : LockBase {
    /// <summary>
    /// Entries are compared with the 0 or 1 that clicks store, so only those values can ever match.
    /// </summary>
    public int[] m_Key;                 // 正确数组
    private int[] m_MyKey;              // 玩家数组
    private int groupCount = 4;         // 4个一组

    protected override void OpenInit() {
        for (int i = 0; i < m_Triggers.Length; i++) {
            // Shows the solved pattern: only the triggers whose key is non-zero.
            if (m_Key[i] != 0) {
                m_Triggers[i].Show();
            }
        }
        base.OpenInit();
    }

    protected override void CloseInit() {
        m_MyKey = new int[m_Key.Length];       // 开关数组，
        for (int i = 0; i < m_Key.Length; i++) {
            m_MyKey[i] = 0;
        }
        for(int i = 0; i< m_Triggers.Length; i++) {
            m_Triggers[i].Hide();
        }
        base.CloseInit();
    }

    /// <summary>
    /// 还原初始状态
    /// </summary>
    public override void LockReset() {
        for (int i = 0; i < m_MyKey.Length; i++) {
            m_MyKey[i] = 0;
            m_Triggers[i].Hide();
        }
    }

    /// <summary>
    /// 触发区域点击
    /// </summary>
    /// <param name="index">触发区域索引</param>
    public override void Btn_TriggerClick(int index) {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // Marking a trigger first clears any other mark in the same group; clicking a marked
        // trigger clears it.
        if (m_MyKey[index] == 0) {
            // 先判断,当前组里面有没有勾
            int lastIndex = getLastIndex(index);
            if (lastIndex != -1) {
                // 关闭上次打开
                m_MyKey[lastIndex] = 0;
                m_Triggers[lastIndex].Hide();
            }
            m_MyKey[index] = 1;
            m_Triggers[index].Show();
        } else {
            m_MyKey[index] = 0;
            m_Triggers[index].Hide();
        }
        // 检测结果是否正确
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != m_Key[i]) {
                return;
            }
        }
        LockOpen();
    }

    /// <summary>
    /// 锁打开
    /// </summary>
    public override void LockOpen() {
        // Displays exactly the triggers set in m_Key and hides the others.
        for (int i = 0; i < m_Triggers.Length; i++) {
            if (m_Key[i] != 0) {
                m_Triggers[i].Show();
            } else {
                m_Triggers[i].Hide();
            }
        }

        base.LockOpen();       
    }

    // 得到当前组中有的索引值
    private int getLastIndex(int index) {
        int lastIndex = -1;
        // Group bounds come from integer division: index 6 gives group 1, so indices 4 to 7 are
        // scanned and the first marked one, or -1, is returned.
        int groupIndex = index / groupCount;                                   // 表示第几组了
        int groupStart = groupIndex * groupCount;
        for (int i = groupStart; i < groupStart + groupCount; i++) {
            if (m_MyKey[i] != 0) {
                lastIndex = i;
                break;
            }
        }
        return lastIndex;
    }

    public override void Close() {
        base.Close();
    }
}
