/*
 * Plays a timed reveal of four circle groups on this panel and, at the same moment, the main
 * scene's version through Mission5.StartMainAction. It runs only after m_isShowCircle has been
 * set, and m_isOneCount blocks a restart until the sequence finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MirrorFacePanel : BagPopBase {
    public Image[] m_circleImage1;                        // 1号圆圈图片
    public Image[] m_circleImage2;                        // 2号圆圈图片
    public Image[] m_circleImage3;                        // 3号圆圈图片
    public Image[] m_circleImage4;                           // 4号圆圈图片

    public Image m_clewImage;

    public bool m_isShowCircle = false;
    private bool m_isOneCount = false;                      // 只能显示一次

    public Mission5 m_mission;

    public void StartAction() {
        if (m_isShowCircle && !m_isOneCount) {
            m_isOneCount = true;
            m_mission.StartMainAction();
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(m_clewImage.DOFade(0, 1f));
            // Each pass declares its own circleImages, so each callback shows or hides only its
            // group. Per group the sequence is: show, wait 2 s, hide, wait 2 s.
            for (int x = 0; x < 4; x++) {
                Image[] circleImages = m_circleImage1;
                if (x==1) {
                    circleImages = m_circleImage2;
                } else if (x==2) {
                    circleImages = m_circleImage3;
                } else if (x==3) {
                    circleImages = m_circleImage4;
                }
                mySequence.AppendCallback(() => {
                    for (int i = 0; i < circleImages.Length; i++) {
                        circleImages[i].Show();
                    }
                });
                mySequence.AppendInterval(2);
                mySequence.AppendCallback(() => {
                    for (int i = 0; i < circleImages.Length; i++) {
                        circleImages[i].Hide();
                    }
                });
                mySequence.AppendInterval(2);
            }
            // The whole run lasts 1 + 4 × 4 + 1 = 18 seconds before the flag clears.
            mySequence.Append(m_clewImage.DOFade(1, 1f));

            mySequence.AppendCallback(()=> {
                m_isOneCount = false;
            });
        }
    }
}
