/*
 * Animates the bird seed running low and droppings appearing for an item, then defers to the base
 * item handling. Handle is the instant path: it runs the base handling and snaps the droppings
 * image to local (475, -70) with a zero-length tween. SmoothHandle reaches that same end point
 * over one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class FeedBirdGetOrSetItem : GetOrSetItem
{
    public Image m_birdseedFullImage;
    public Image m_birdseedHalfImage;
    public Image m_birdDroppingsImage;

    public override void Handle()
    {
        base.Handle();
        m_birdDroppingsImage.transform.DOLocalMove(new Vector3(475, -70, 0), 0);
    }


    public override void SmoothHandle()
    {
        Debug.Log("SmoothHandle");
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        // Full seed fades in over 1 s, then a callback starts its 1 s fade-out while the half
        // image fades in. After that the droppings fade in and slide into place, 1 s each.
        Sequence seq = DOTween.Sequence(); 
        seq.Append(m_birdseedFullImage.DOFade(1, 1));
        seq.AppendCallback(() =>
        {
            m_birdseedFullImage.DOFade(0, 1);
        });
        seq.Append(m_birdseedHalfImage.DOFade(1,1));          
        seq.Append(m_birdDroppingsImage.DOFade(1, 1));       
        seq.Append(m_birdDroppingsImage.transform.DOLocalMove(new Vector3(475, -70, 0), 1, false));

        // Base SmoothHandle waits until the droppings reach their end position.
        seq.AppendCallback(() =>
        {

            base.SmoothHandle();          

        });
    }
}
