/*
 * After the base handling, a chat-finish callback loads Mission7 and saves the Mission6Finish
 * setting.
 */
using UnityEngine;

public class M6EggOrItem : GetOrSetItem
{
	public override void SmoothHandle()
	{
		base.SmoothHandle();
		Window_Chat.SetFinishCallBack(() =>
				{
					GameManager.Instance.GoTo((int)MissionName.Mission7,true);
					GameDataManager.SaveSetting("Mission6Finish","6");
				});

	}

}
