/*
 * After the base item handling, on either path, it sets m_isShowCircle on both the mission and the
 * mirror panel, which lets MirrorFacePanel.StartAction play.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M5RhombMagicStoneGetOrItem : GetOrSetItem {

    public Mission5 m_mission;
    public MirrorFacePanel m_panel;

    public override void Handle() {
        base.Handle();
        m_mission.m_isShowCircle = true;
        m_panel.m_isShowCircle = true;
    }


    public override void SmoothHandle() {
        base.SmoothHandle();
        m_mission.m_isShowCircle = true;
        m_panel.m_isShowCircle = true;
    }       
}
