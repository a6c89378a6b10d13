/*
 * Light-pattern lock: once both rock buttons are saved, each click lights one slot, and at the
 * third distinct light m_MyKey is compared with m_Key. A mismatch turns every light off and
 * restarts the count, while a match opens the lock. m_MyKey is allocated in CloseInit, so clicks
 * depend on it having run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 木质桌面
/// </summary>
public class WoodenDeskPanel : LockBase
{
    //正确配方
    public int[] m_Key;
    //玩家配方
    protected int[] m_MyKey;
    //亮的灯光
    public Image[] m_lightImage;
    //主界面亮的灯光
    public Image[] m_mainLightImage;

    //计数当前点击的个数
    private int keyCount = 0;

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }

    //触发交换提示书的顺序
    public override void Btn_TriggerClick(int index)
    {
        if (!GameDataManager.GetOperationData("M2RockLeftButton") || !GameDataManager.GetOperationData("M2RockRightButton"))
        {
            return;
        }
        SoundManager.Instance.PlayEffect(m_touchSoundName);
        // A slot that is already lit ignores further clicks, so keyCount counts distinct slots.
        if (m_MyKey[index] == 0)
        {
            m_MyKey[index] = 1;
            m_lightImage[index].Show();
            m_mainLightImage[index].Show();
            keyCount++;
            //可以判断了
            if (keyCount > 2)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != m_Key[i])
                    {
                        initLight();
                        return;
                    }
                }
                //开锁
                LockOpen();
            }
        }
    }

    //初始化灯光
    private void initLight()
    {
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            m_MyKey[i] = 0;
            m_lightImage[i].Hide();
            m_mainLightImage[i].Hide();
        }
        keyCount = 0;
    }
}
