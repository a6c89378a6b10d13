/*
 * Gold powder item that, after both its instant and smooth handling, shows the dropper object and
 * starts chat mission2_10296 once the stone table and wooden cabinet operations are saved; the
 * chat starts again on every such call while both flags hold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 金色粉末对象
/// </summary>
public class M2GoldPowder : GetOrSetItem
{
    //无敌滴管对象
    public GameObject m_invincibilityObject;

    //获得对象处理
    public override void Handle()
    {
        base.Handle();
        showInvincibilityObject();
    }

    //平滑处理
    public override void SmoothHandle()
    {
        base.SmoothHandle();
        showInvincibilityObject();
    }

    //出现无敌滴管对象
    private void showInvincibilityObject()
    {
        if (GameDataManager.GetOperationData("M2StoneTablePanel") && GameDataManager.GetOperationData("M2WoodenCabinetPane"))
        {
            m_invincibilityObject.SetActive(true);
            //小烨：奥，<角色名字>，这个药剂不就是药剂师留给你的入门配方吗？
            Window_Chat.ChargeStartChat("mission2_10296", () =>
            {
            }, false);
        }
    }
}
