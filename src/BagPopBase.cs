/*
 * Pop opened from a bag item (MissionManager.OpenBagPop -> Init(itemName)); closing it unselects that item.
 */
using UnityEngine;

public class BagPopBase : PopBase
{
    /// <summary>
    /// 打开此pop的背包道具
    /// </summary>
    protected string m_ItemName;

    public override void Init(params string[] paramters)
    {
        base.Init(paramters);
        if (paramters != null && paramters.Length > 0)
            m_ItemName = paramters[0];
    }

    public override void Close()
    {
        base.Close();
        Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (Bag != null && !string.IsNullOrEmpty(m_ItemName))
            Bag.CloseBagPop(m_ItemName);
    }
}
