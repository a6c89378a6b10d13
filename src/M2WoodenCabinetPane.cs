/*
 * Cabinet lock that shows the dropper object and starts chat mission2_10296 when the stone table
 * and powder button operations are both saved. The check runs from OpenInit for an already opened
 * lock and after LockOpen, and the chat starts on each run while both flags hold.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 木柜图
/// </summary>
public class M2WoodenCabinetPane : LockSpriteBase
{
    //无敌滴管对象
    public GameObject m_invincibilityObject;

    //初始化
    protected override void OpenInit()
    {
        base.OpenInit();
        showInvincibilityObject();
    }

    //开锁
    public override void LockOpen()
    {
        base.LockOpen();
        showInvincibilityObject();
    }
    //出现无敌滴管对象
    private void showInvincibilityObject()
    {
        if (GameDataManager.GetOperationData("M2StoneTablePanel") && GameDataManager.GetOperationData("M2UserPowderButton"))
        {
            m_invincibilityObject.SetActive(true);
            //小烨：奥，<角色名字>，这个药剂不就是药剂师留给你的入门配方吗？
            Window_Chat.ChargeStartChat("mission2_10296", () =>
            {
            }, false);
        }
    }
}
