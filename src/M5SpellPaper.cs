/*
 * Bag popup for a spell page: InitSpell records a drawn spell and shows its image, and Close hides
 * the drawing panel before the base close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 符文页
/// </summary>
public class M5SpellPaper : BagPopBase
{
    public string m_DrawSpellOperationName;
    /// <summary>
    /// 技能图片
    /// </summary>
    public Image[] m_SpellImages;

    /// <summary>
    /// 绘制面板
    /// </summary>
    public GameObject m_DrawPanel;

    string[] m_SpellNames = new string[] { "M5Spell1", "M5Spell2", "M5Spell3", "M5Spell4", "M5Spell5" };

    int m_nowIndex;

    public override void Init(params string[] paramter)
    {
        base.Init(paramter);
    }

    public override void Close()
    {
        m_DrawPanel.SetActive(false);
        base.Close();
    }

    /// <summary>
    /// Returns early when the DrawSpell flag for this index reads as set. Otherwise it stores "1"
    /// under that name as mission data, hides the drawing panel and shows the spell image at that
    /// index.
    /// </summary>
    public void InitSpell(int index)
    {
        if (GameDataManager.GetOperationData("DrawSpell" + index))
        {
            return;
        }
        GameDataManager.SaveMissionData("DrawSpell" + index, "1");
        m_nowIndex = index;
        m_DrawPanel.SetActive(false);
        m_SpellImages[m_nowIndex].Show();
    }

    public void Btn_GetSpell()
    {

    }
}
