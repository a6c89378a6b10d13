/*
 * Holds level five's main scene. It starts chat "6" when operations initialise, moves to Mission6
 * and saves the "Mission5Finish" setting on Next, and plays the main-screen circle sequence when
 * MirrorFacePanel asks for it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission5 : MissionBase {
    public Image[] m_main_circleImage1;                    // 1号圆圈图片
    public Image[] m_main_circleImage2;                    // 2号圆图片
    public Image[] m_main_circleImage3;                    // 3号圆
    public Image[] m_main_circleImage4;                    // 4号圆

    public Image m_main_clewImage;                    // 提示

    public bool m_isShowCircle = false;                     // 是否显示主界面圆圈

    public override void InitOperation() {
        base.InitOperation();
        Window_Chat.ChargeStartChat("6", (System.Action)null, true);
    }

    public void Btn_Next() {
        GameManager.Instance.GoTo((int)MissionName.Mission6, true);
        GameDataManager.SaveSetting("Mission5Finish", "5");
    }

    public void StartMainAction() {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(m_main_clewImage.DOFade(0, 1f));
        // Same shape as the mirror panel's sequence, but each group stays 4 seconds before a
        // 2-second gap, so it lasts 1 + 4 × 6 + 1 = 26 seconds. Repeat calls are limited only by
        // the caller's m_isOneCount flag.
        for (int x = 0; x < 4; x++) {
            Image[] circleImages = m_main_circleImage1;
            if (x ==1) {
                circleImages = m_main_circleImage2;
            } else if (x==2) {
                circleImages = m_main_circleImage3;
            } else if (x==3) {
                circleImages = m_main_circleImage4;
            }
            mySequence.AppendCallback(() => {
                for (int i = 0; i < circleImages.Length; i++) {
                    circleImages[i].Show();
                }
            });
            mySequence.AppendInterval(4);
            mySequence.AppendCallback(() => {
                for (int i = 0; i < circleImages.Length; i++) {
                    circleImages[i].Hide();
                }
            });
            mySequence.AppendInterval(2);
        }
        mySequence.Append(m_main_clewImage.DOFade(1, 1f));
    }
}
