/*
 * Fills one bag item tile with a sprite, a name set from an ID and, with the Num overload, a gold
 * cost shown over a gold background. Both InitTip overloads activate the tile and keep the name ID
 * so RefershName can set the label again later. UnLockTip later hides the cost.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背包道具项
/// </summary>
public class TipItem: MonoBehaviour
{
    /// <summary>
    /// 道具图
    /// </summary>
    public Image m_Image;
    public Image m_GoldBg;
    /// <summary>
    /// 消耗值
    /// </summary>
    public Text m_ConsumeText;
    //道具名称
    public Text m_NameText;
    //改变状态按钮
    public Button m_Button;
    //语言名字
    private string m_NameID;

    public void InitTip(Sprite Sprite,string NameID)
    {
        m_NameID=NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text =string.Empty;
        m_NameText.SetText(NameID);
        m_GoldBg.enabled=m_ConsumeText.enabled=false;
        gameObject.SetActive(true);
    }

    public void InitTip(Sprite Sprite, string NameID,int Num)
    {
        m_NameID = NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text = Num.ToString();
        m_NameText.SetText(NameID);
        m_GoldBg.enabled = m_ConsumeText.enabled = true;
        gameObject.SetActive(true);
    }
    public void RefershName()
    {
        m_NameText.SetText(m_NameID);
    }

    public void UnLockTip()
    {
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
    }
}
