/*
 * Runs a tile-swapping puzzle on an m_row by m_list grid. One tap selects a tile, and a second tap
 * on a neighbouring tile swaps the two sprites and key entries; the lock opens when m_MyKey equals
 * m_Key. CloseInit copies the starting arrangement into m_initKey, which LockReset uses and Close
 * uses while the puzzle is unsolved. On opening, it records an operation and reveals trigger 2.
 * After half a second, it opens the base lock and points the skip and reset buttons at the linked
 * JigsawChoosePanel.
 */
using UnityEngine;
using DG.Tweening;
// 拼图关上开门
public class JigsawLock : LockBase
{
    // 材质集合
    public Sprite[] m_Sprites;
    public int[] m_Key;                 // 正确的密钥
    /// <summary>
    /// Each entry indexes m_Sprites, so every value must lie within that array.
    /// </summary>
    public int[] m_MyKey;               // 你的密钥
    private int[] m_initKey;            // 初始密钥
    public UnityEngine.UI.Image[] m_shadow;

    /// <summary>
    /// -1 means no tile is selected.
    /// </summary>
    private int chooseIndex = -1;       // 选择的索引
    public JigsawChoosePanel m_jigsawChoosePanel = null;

    public int m_row = 3;               // 行数
    public int m_list = 3;              // 列数

    protected override void OpenInit() {
		for (int i = 0; i < m_Triggers.Length; i++) {
			m_Triggers[i].sprite = m_Sprites[m_Key[i]];
		}        
		base.OpenInit();
    }
    
    protected override void CloseInit() {
        Window_Common window_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        window_Common.BtnSkiipRestActive(false);
        chooseIndex = -1;
        for (int i = 0; i < m_Triggers.Length; i++) {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
        // Copied after the sprites are drawn from m_MyKey, so the backup matches the board as
        // shown.
        m_initKey = new int[m_MyKey.Length];
        m_MyKey.CopyTo(m_initKey, 0);       // 备份原始的Key
        base.CloseInit();
    }
    /// <summary>
    /// 还原初始状态
    /// </summary>
    public override void LockReset() {
        for (int i = 0; i < m_MyKey.Length; i++) {
            m_MyKey[i] = m_initKey[i];
            m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
        }
    }


    /// <summary>
    /// 触发区域点击
    /// </summary>
    /// <param name="index">触发区域索引</param>
    public override void Btn_TriggerClick(int index) {
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // The first tap selects and shadows a tile. The second tap swaps only when IsAdjoin holds;
        // tapping the same tile or a non-neighbour just clears the selection.
        if (chooseIndex == -1) {
            chooseIndex = index;
            m_shadow[index].Shadow(0.5882353f);
        } else {
            if (IsAdjoin(chooseIndex, index)) {
                Sprite temp = m_Triggers[chooseIndex].sprite;
                m_Triggers[chooseIndex].sprite = m_Triggers[index].sprite;
                m_Triggers[index].sprite = temp;
                m_Triggers[chooseIndex].color = new Color(200, 200, 200, 255);
                int tempKey = m_MyKey[chooseIndex];
                m_MyKey[chooseIndex] = m_MyKey[index];
                m_MyKey[index] = tempKey;
            }
            m_shadow[chooseIndex].Shadow(255);
            chooseIndex = -1;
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
        GameDataManager.SaveOperationData("M5lackButton");
        for (int i = 0; i < m_Triggers.Length; i++) {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        // Index 2 is fixed here, so the trigger array needs at least three entries.
        m_Triggers[2].Show();
		Sequence mySequence = DOTween.Sequence () ;

		// base.LockOpen and the button setup wait half a second after the solved sprites appear.
		mySequence.AppendInterval(0.5f);
    	mySequence.AppendCallback (() => {
			base.LockOpen();
			UIRoot.Instance.ShowSkipBtn(6, () => {
				m_jigsawChoosePanel.LockOpen();
			});
			UIRoot.Instance.ShowResetBtn(() => {
				m_jigsawChoosePanel.LockReset();
			});
			
		});        
    }

    // 是否发生交换
    private bool IsAdjoin(int lastIndex, int currIndex) {
        // Left and right moves are refused at row edges so a swap never wraps to another row. With
        // 3 columns, 2 to 3 fails because 2 % 3 == 2, while 4 to 7 passes because row 1 is not the
        // last row.
        if ((lastIndex + 1 == currIndex) && ((lastIndex % m_list) != (m_list - 1))) {
            return true;
        }
        if ((lastIndex - 1 == currIndex) && ((lastIndex % m_list) != 0)) {
            return true;
        }
        if ((lastIndex + m_list == currIndex) && (lastIndex / m_list != m_row - 1)) {
            return true;
        }
        if ((lastIndex - m_list == currIndex) && ((lastIndex / m_list) != 0)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forces the solved sprites and runs the same opening path as solving by hand.
    /// </summary>
    public void BreakButtonTouch() {
        for (int i = 0; i < m_Triggers.Length; i++) {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        LockOpen();
    }

    public override void Close() {
        base.Close();
        // While unsolved, closing drops progress: the selection shadow is cleared, and sprites and
        // keys return to the starting arrangement.
        if (!GameDataManager.GetOperationData(m_OpreationName)) {
            if (chooseIndex != -1) {
                m_shadow[chooseIndex].Shadow(0);
            }
            chooseIndex = -1;
            for (int i = 0; i < m_Triggers.Length; i++) {
                m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
            }
            m_initKey.CopyTo(m_MyKey, 0);
        }
    }
}
