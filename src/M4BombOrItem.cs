/*
 * Burns a fuse before the base item handling. Both fuse images appear, clicks are blocked, and the
 * fill drains to 0 over 3.5 s. Then a shatter sound plays and base.SmoothHandle runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 爆炸完出现物品
/// </summary>
public class M4BombOrItem : GetOrSetItem
{
    public Image m_leadImage;//引爆线
    public DOTweenAnimation m_leadFireAnimation;
    public Image m_leadFireImage;//引爆线


    public override void  SmoothHandle()
    {
        m_leadImage.Visiable();
        m_leadFireImage.Visiable();

        for (int i = 0; i < m_RayCastFalseImages.Length; i++)//所有点击都无效
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        m_leadImage.DOFillAmount(0,3.5f).OnComplete(()=>{
            SoundManager.Instance.PlayEffect(SoundName.shatter_stone);
            base.SmoothHandle();
            

        });
        // The fire animation plays alongside the fill drain, not after it.
        m_leadFireAnimation.DOPlay();
    }
    
}
