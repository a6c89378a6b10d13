/*
 * Puts each moving part at its start position plus m_Distance times its key digit: zero on reset,
 * and m_Key on open, which also stops the triggers taking raycasts.
 */
using UnityEngine;

public class M6OrganCylinder : LockMoveBase
{
	public override void LockReset()
	{
		for (int i = 0; i < m_MyKey.Length; i++)
		{
			m_MyKey[i] = 0;
			Vector2 offset = (m_Distance * m_MyKey[i]);
			m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + offset;
		}
	}

	public override void LockOpen()
	{
		for (int i = 0; i < m_Triggers.Length; i++)
		{
			//关闭拖拽
			m_Triggers[i].raycastTarget = false;
			Vector2 offset = (m_Distance * m_Key[i]);
			m_MoveTrans[i].anchoredPosition = m_RegionPos[i] + offset;

		}
		base.LockOpen();
	}
}
