/*
 * A five-snake code lock: each tap appends the tapped index to m_MyKey and checks it against
 * m_Key. A match opens the lock and slides the rock in m_mission. A wrong entry at length 5 bobs
 * every snake and clears the entry; a shorter wrong entry bobs only the tapped snake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FiveHeadSnakeLock : LockBase
{

	public string m_Key;

	//记录的秘钥长度,必须与秘钥长度一致
	private string m_MyKey;

	public int[] m_snakePoint;
	const int m_movePointY = 10;

	public Mission6 m_mission;

	public Image m_dotImage;

	int m_touchCount = 5;

	public override void Open()
	{
		m_MyKey = string.Empty;
		base.Open();
	}

	protected override void OpenInit()
	{
		base.OpenInit();
		// m_Triggers and m_snakePoint need at least m_Key.Length entries. Each snake sinks 10
		// units below its rest height, and the rock moves with zero duration.
		for (int i = 0; i < m_Key.Length; i++)
		{
			m_Triggers[i].transform.DOLocalMoveY(m_snakePoint[i] - m_movePointY, 0.5f);
		}
		m_mission.MoveRock(false);
	}

	public override void Btn_TriggerClick(int index)
	{
		SoundManager.Instance.PlayEffect(m_touchSoundName);
		//记录
		m_MyKey += index;
		//每次点击图标生成的动画
		Btn_StartClick(index);
	}

	public override void LockOpen()
	{
		var sq = DOTween.Sequence();

		sq.Append(m_dotImage.DOFade(1, 1f));
		for (int i = 0; i < m_Key.Length; i++)
		{
			m_Triggers[i].transform.DOLocalMoveY(m_snakePoint[i] - m_movePointY, 0.5f);
		}
		base.LockOpen();
		m_mission.MoveRock(true);
	}

	public void Btn_StartClick(int index)
	{
		SoundManager.Instance.PlayEffect(SoundName.button);
		// Example: with m_Key "21043", taps 2,1,0,4,3 open the lock, while taps 0,0,0,0,0 reach
		// length 5 unmatched and reset everything.
		if (m_Key.Equals(m_MyKey))
		{
			LockOpen();
		}
		else
		{
			if (m_MyKey.Length == 5)
			{
				for (int i = 0; i < m_Key.Length; i++)
				{
					//恢复状态
					SnakeMove(i);
				}
				m_MyKey = string.Empty;
			}
			else
			{
				SnakeMove(index);
			}
		}
	}

	public override void LockReset()
	{
		m_MyKey = string.Empty;
		for (int i = 0; i < m_Key.Length; i++)
		{
			SnakeMove(i);
		}
	}

	private void SnakeMove(int index)
	{
		Sequence sq = DOTween.Sequence();

		sq.Append(m_Triggers[index].transform.DOLocalMoveY(m_snakePoint[index] - m_movePointY, 0.5f));
		sq.Append(m_Triggers[index].transform.DOLocalMoveY(m_snakePoint[index], 0.5f));
	}
}
