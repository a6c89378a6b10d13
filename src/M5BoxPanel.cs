/*
 * Runs a panel of light toggles: each click flips one light, and the lock opens when the lit
 * pattern equals m_Key. OpenInit shows the key's pattern instead of the player's.
 */
using UnityEngine;
using UnityEngine.UI;

// 第五关赶海人的盒子键盘
public class M5BoxPanel : LockBase {
    public GameObject m_CloseObject;            // 关闭箱子状态的物体
    public GameObject m_OpenObject;             // 打开箱子状态的物体

    public Image[] m_lightImages;               // 小键盘背景图片集合
    public int[] m_Key;                         // 正确数组
    protected int[] m_MyKey;                    // 玩家数组

    protected override void OpenInit() {
        for (int i = 0; i < m_Key.Length; i++) {
            if (m_Key[i] == 0) {
                m_lightImages[i].InVisiable();
            } else {
                m_lightImages[i].Visiable();
            }
        }
        base.OpenInit();
    }

    protected override void CloseInit() {
        // Starts every light at 0; the images themselves are hidden only by initLight or by
        // clicks.
        m_MyKey = new int[m_Key.Length];            // 开关数组，
        base.CloseInit();
    }

    // 得到灯的长度
    private int getLightLength() {
        int count = 0;
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != 0) {
                count++;
            }
        }
        return count;
    }

    // 初始化灯
    private void initLight() {
        for (int i = 0; i < m_MyKey.Length; i++) {
            m_MyKey[i] = 0;
            m_lightImages[i].Hide();
        }
    }

    /// <summary>
    /// 还原初始状态
    /// </summary>
    public override void LockReset() {
        initLight();
    }


    /// <summary>
    /// 触发区域点击
    /// </summary>
    /// <param name="index">触发区域索引</param>
    public override void Btn_TriggerClick(int index) {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // Flips between 0 and 1, so m_Key entries other than 0 and 1 can never match.
        m_MyKey[index] = m_MyKey[index] == 0 ? 1 : 0;
        if (m_MyKey[index] == 0) {
            m_lightImages[index].Hide();
        } else {
            m_lightImages[index].Show();
        }
        // 检测结果是否正确
        for (int i = 0; i < m_MyKey.Length; i++) {
            if (m_MyKey[i] != m_Key[i]) {
                if (getLightLength() == 4) {
                    initLight();
                }
                return;
            }
        }
        LockOpen();
    }
}
