/*
 * Slides a box image to local x -145 as an item action. Handle snaps it there at once after the
 * base handling. SmoothHandle turns off raycasts on the listed images, tweens the box over one
 * second and then calls the base SmoothHandle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class MoveBoxGetOrSetItem : GetOrSetItem
{
    public Image m_boxImage;

    public override void Handle()
    {
        base.Handle();
        m_boxImage.transform.DOLocalMoveX(-145, 0);
    }
     public override void SmoothHandle()
     {
         Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
         Debug.Log("SmoothHandle");
          for (int i = 0; i < m_RayCastFalseImages.Length; i++)
          {
              m_RayCastFalseImages[i].raycastTarget = false;
          }
        Sequence seq = DOTween.Sequence();
        seq.Append(m_boxImage.transform.DOLocalMoveX(-145, 1,false));
                 
        // Base handling waits until the slide finishes.
        seq.AppendCallback(() =>
        {

            base.SmoothHandle();          

        });
    }
}
