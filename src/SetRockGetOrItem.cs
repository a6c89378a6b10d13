/*
 * Item slot that reveals its word and light images after the base handling once
 * m_FinishOperationName is saved. Handle sets them with Visiable while SmoothHandle uses Show, and
 * both read the flag after the base call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRockGetOrItem : GetOrSetItem
{
    public Image[] m_wordImage;
    public Image[] m_lieghtImage;
    public string m_FinishOperationName;

    public override void Handle()
    {
        base.Handle();
        if (GameDataManager.GetOperationData(m_FinishOperationName))
        {
            for (int i = 0; i < m_wordImage.Length; i++)
            {
                m_wordImage[i].Visiable();
            }
            for (int i = 0; i < m_lieghtImage.Length; i++)
            {
                m_lieghtImage[i].Visiable();
            }
        }
    }

    public override void SmoothHandle()
    {
        base.SmoothHandle();
        showImage();
    }

    private void showImage()
    {
        if (GameDataManager.GetOperationData(m_FinishOperationName))
        {
            for (int i = 0; i < m_wordImage.Length; i++)
            {
                m_wordImage[i].Show();
            }
            for (int i = 0; i < m_lieghtImage.Length; i++)
            {
                m_lieghtImage[i].Show();
            }
        }
    }
}
