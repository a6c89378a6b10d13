/*
 * Plays a staged reveal before the base item handling: the flower fades in, then the door, then
 * the grail and paper appear, and after one more second the base SmoothHandle runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UserFlowerOrItem : GetOrSetItem
{
    public Image m_flowerImage;
    public Image m_openDoorImage;
    public Image m_grailImage;
    public Image m_paperImage;
    public override void SmoothHandle()
    {
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            // Clicks on these images are turned off before the roughly three-second sequence
            // starts.
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        Sequence seq = DOTween.Sequence();
        seq.Append(m_flowerImage.DOFade(1, 1));
        seq.Append(m_openDoorImage.DOFade(1, 1));
        seq.AppendCallback(delegate ()
        {
            m_grailImage.Show();
            m_paperImage.Show();
        });
        seq.AppendInterval(1);
        seq.AppendCallback(delegate ()
        {
            base.SmoothHandle();
        });
    }
}
