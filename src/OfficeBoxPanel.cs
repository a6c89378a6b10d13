/*
 * Runs a sliding lock that only accepts clicks while the water item is selected, with the key
 * fixed to 4,2,2,3. Solving shows the on object and places each strip at its key position.
 * openBoxLib swaps in the off object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
/// <summary>
/// 档案室地下室箱子
/// </summary>
public class OfficeBoxPanel : LockMoveBase
{
    public GameObject m_boxOnObject;//箱子on对象
    public GameObject m_boxOffObject;//箱子off对象

    /// <summary>
    ///  重写点击方法  这里是为了拿到bow（打碎箱子）
    /// </summary>
    /// <param name="index">Index.</param>
    public override void Btn_TriggerClick(int index)
    {
        Window_Bag bagwindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        if (!bagwindow.IsSelect("M3TomeOfWaterMagic"))
        {

            // Without the item selected, a click only shows this message and never reaches the
            // base lock.
            UIRoot.Instance.ShowTop("30300");
            return;
        }

        base.Btn_TriggerClick(index);
    }
    /// <summary>
    /// 重写出事化方法
    /// </summary>
    protected override void OpenInit()
    {
        // The key is set before base.OpenInit, so the base setup works with this key.
        m_Key = new int[] { 4, 2, 2, 3 };//原密码4 2 2 3
        base.OpenInit();

    }


    /// <summary>
    /// 重写开启方法
    /// </summary>
    public override void LockOpen()
    {
        base.LockOpen();
        m_boxOnObject.gameObject.SetActive(true);
        m_boxOffObject.gameObject.SetActive(false);

        m_Key = new int[] { 4, 2, 2, 3 };//原密码4 2 2 3
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Each strip's y is set to 0 and then offset by digit times m_Distance, while x is
            // kept. For example, digit 4 with an m_Distance of (0,30) ends at y 120.
            Vector2 offset = m_Key[i] * m_Distance;
            m_MoveTrans[i].anchoredPosition = new Vector2(m_MoveTrans[i].anchoredPosition.x, 0);

            m_MoveTrans[i].anchoredPosition += offset;
        }


    }
    /// <summary>
    /// 重写重置方法
    /// </summary>
    public override void LockReset()
    {
        // Reset positions come from m_RegionPos, not from the y of 0 used in LockOpen.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            m_MyKey[i] = 0;
            m_MoveTrans[i].anchoredPosition = m_RegionPos[i];
        }

    }

    public void openBoxLib()
    {

        m_boxOnObject.gameObject.SetActive(false);
        m_boxOffObject.gameObject.SetActive(true);
    }


    /// <summary>
    /// 重写打开
    /// </summary>
    public override void Btn_Open()
    {
        base.Btn_Open();

        // The saved operation flag decides which of the two box objects is visible when the panel
        // opens.
        m_boxOnObject.gameObject.SetActive(GameDataManager.GetOperationData(m_OpreationName));
        m_boxOffObject.gameObject.SetActive(!GameDataManager.GetOperationData(m_OpreationName));
    }
}
