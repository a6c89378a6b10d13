/*
 * Shared base for tappable operations, holding a persisted name, a needed item and a floating
 * text, with Init restoring saved state. ChapterOperationDatas groups one chapter's operations.
 */
using System;
using UnityEngine;

public abstract class OperationBase : MonoBehaviour
{
    public string m_OperationName;
    public string m_NeedItemName;

    public string m_FloatingTextId;

    public bool m_ItemDestroy;

    /// <summary>
    /// Stored under m_OperationName and defaults to 0.
    /// </summary>
    public int m_Value
    {
        get
        {
            return GameDataManager.GetMissionData(m_OperationName, 0);
        }
        set
        {
            GameDataManager.SaveMissionData(m_OperationName, value.ToString());
        }
    }

    public abstract void Init();

}
[Serializable]
public class ChapterOperationDatas
{
    public OperationBase[] m_ChapterOperationDatas;
}
