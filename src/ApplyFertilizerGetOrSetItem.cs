/*
 * Plays a timed fade-and-move animation of a container, fertilizer and flower image, then hands
 * off to the base item handling. Clicks are passed to the base handler only after the
 * "M1FeedBirdButton" operation has been saved. SmoothHandle first turns off raycasting on the
 * listed images so clicks cannot interrupt the animation. It then builds one DOTween sequence
 * whose final callback calls the base SmoothHandle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class ApplyFertilizerGetOrSetItem : GetOrSetItem
{
    public Image m_jardiniereImage;
    public Image m_fertilizerImage;
    public Image m_flowerImage;
    public Image m_tagsImage;
    public Image m_birdDroppingsImage;
    public override void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
        // Base click handling runs only when the "M1FeedBirdButton" operation is stored, so this
        // step stays locked until that one is done.
        if (GameDataManager.GetOperationData("M1FeedBirdButton"))
            base.OnPointerClick(eventData);
    }
     public override void SmoothHandle()
     {    
          Debug.Log("SmoothHandle");
          for (int i = 0; i < m_RayCastFalseImages.Length; i++)
          {
              m_RayCastFalseImages[i].raycastTarget = false;
          }
        // Appended tweens run one after another: container fade-in 1 s, rotate to -75 degrees 0.5
        // s, fertilizer fade-in 0.5 s, drop to local y -60 0.5 s, fertilizer fade-out 1 s, flower
        // fade-in 1 s.
        Sequence seq = DOTween.Sequence(); 
        seq.Append(m_jardiniereImage.DOFade(1, 1));                     
        seq.Append(m_jardiniereImage.transform.DOLocalRotate(new Vector3(0, 0, -75), 0.5f));
        seq.Append(m_fertilizerImage.DOFade(1, 0.5f));
        seq.Append(m_fertilizerImage.transform.DOLocalMoveY(-60, 0.5f,false));
        // AppendCallback fires at this point without waiting, so the fade started here runs
        // alongside the fertilizer fade-out that follows.
        seq.AppendCallback(() =>
        {
            m_jardiniereImage.DOFade(0, 1);
            m_jardiniereImage.DOFade(0, 1);

        });
        seq.Append(m_fertilizerImage.DOFade(0, 1));
        seq.AppendCallback(() =>
        {
            seq.Append(m_tagsImage.DOFade(1, 1));          
        });
        seq.Append(m_flowerImage.DOFade(1, 1));
        // The base SmoothHandle is deferred to the end of the sequence, so it runs only after the
        // flower has fully faded in.
        seq.AppendCallback(() =>
        {

            base.SmoothHandle();

        });
    }
}
