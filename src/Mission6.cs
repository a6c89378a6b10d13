/*
 * Scene logic for mission 6. InitOperation shows the egg when the saved flags allow and opens the
 * illustration, whose completion starts chat "7" and an interstitial ad. Item-gated actions use up
 * the selected bag item and save operation flags; without the item, they start hint chats.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission6 : MissionBase
{

	public Image m_rockImage;
	public DOTweenPath tweenPath;
	public Image m_eggImage;
	public Image m_holeButton;
	public Window_Illustration m_illustration;
	private bool isShowChat = false;
	public override void InitOperation()
	{
		base.InitOperation();

		// The egg shows only after the snake pit was displaced and before the egg was collected.
		if (GameDataManager.GetOperationData("PlayDisplacingsnakes") && !GameDataManager.GetOperationData("GetM6EggOfWonder"))
		{
			m_eggImage.gameObject.SetActive(true);
		}

		m_illustration.Open();
		m_illustration.SetCompleteAction(IllustrationComplete);
	}

	/// <summary>
	/// 移动岩石
	/// </summary>
	/// <param name="isAction">If set to <c>true</c> is action.</param>
	public void MoveRock(bool isAction = true)
	{
		// With isAction false the duration is 0, so the rock jumps straight to x 407; the sound
		// plays either way.
		m_rockImage.transform.DOLocalMoveX(407f, isAction ? 1 : 0);
		SoundManager.Instance.PlayEffect(SoundName.turn_wood);
	}

	//移动蛇坑
	public void PlayDisplacingsnakes()
	{
		if (m_Bag.IsSelect("M6Displacingsnakes"))
		{
			m_Bag.UseItem(true);
			// This saved flag is what lets InitOperation show the egg on later loads.
			GameDataManager.SaveOperationData("PlayDisplacingsnakes");
			tweenPath.DOPlay();
			m_holeButton.raycastTarget = false;
			SoundManager.Instance.PlayEffect(SoundName.cast);
		}
		else
		{
			Window_Chat.ChargeStartChat("mission6ChatSnakePit", () =>
					{

					});
		}
	}

	public void Btn_Next()
	{
		GameManager.Instance.GoTo((int)MissionName.Mission7,true);
		GameDataManager.SaveSetting("Mission6Finish","6");
	}

	public void IllustrationComplete()
	{
		Window_Chat.ChargeStartChat("7", (System.Action)null, true);
		Ad_Manager.Instance.ShowInterstitialAd();
	}

	public void ShowM6BoulderPatternPanelTip()
	{

		Window_Bag bagWindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

		// The mattock chat shows on every call; the other hint stops once either chat has finished
		// and set isShowChat.
		if (bagWindow.IsSelect("M6Mattock"))
		{
			Window_Chat.ChargeStartChat("mission6_10298", () =>
					{
						isShowChat = true;
					});
		}
		else if (!isShowChat)
		{
			Window_Chat.ChargeStartChat("mission6_10297",()=>
				{
				isShowChat = true;
			});
		}
	}

	public void SnakeMove()
	{
		SoundManager.Instance.PlayEffect(SoundName.snake);
		var sq = DOTween.Sequence();
		sq.AppendInterval(1);
		sq.AppendCallback(() =>
				{
					Window_Chat.ChargeStartChat("mission6ChatEgg", () =>
					{

					});
				});
	}

}
