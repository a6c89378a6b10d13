/*
 * Item slot that plays a spoon animation before running its base smooth handling; Init replays
 * Handle only when m_Value is 1 and otherwise does nothing, skipping base Init.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpoonAnimationGetOrSetItem : GetOrSetItem
{
    //石磨图
    public Image m_spoonImage;
    //运动的石磨
    public Image m_runSpoonImage;

    public override void Init()
    {
        if (m_Value == 1)
        {
            Handle();
        }
    }

    //平稳开始
    public override void SmoothHandle()
    {
        Debug.Log("SpoonAnimationGetOrSetItem");
        // The loading background takes raycasts for the whole animation, blocking input until the
        // final callback clears it; the listed images stay non-raycast afterwards.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        foreach (var image in m_RayCastFalseImages)
        {
            image.raycastTarget = false;
        }
        // About 4 s in total: 1 s fade-out of the still spoon, 1 s fade-in of the moving one, two
        // 0.5 s moves, a 1 s fade-out, then base.SmoothHandle.
        Sequence seq = DOTween.Sequence();
        seq.Append(m_spoonImage.DOFade(0,1));
        seq.AppendCallback(delegate() {
            m_spoonImage.gameObject.SetActive(false);
        });
        seq.Append(m_runSpoonImage.DOFade(1, 1));
        seq.Append(m_runSpoonImage.transform.DOLocalMove(new Vector3(-55, -27, 0), 0.5f));
        seq.Append(m_runSpoonImage.transform.DOLocalMove(new Vector3(-15, -43, 0), 0.5f));
        seq.Append(m_runSpoonImage.DOFade(0, 1));
        seq.AppendCallback(delegate 
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            base.SmoothHandle();
        });
    }
}
