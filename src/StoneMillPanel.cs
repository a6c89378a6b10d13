/*
 * A mill panel that grinds when the roller item is selected. The roller is used up and the mill
 * animates while the compound replaces the two ingredient images. A saved flag lets Init restore
 * the ground state later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StoneMillPanel : BagPopBase
{

	public Image m_compoundImage;
	public Image m_garlicImage;
	public Image m_cosanImage;

	public GameObject m_millObject;
	public Image m_milButton;

	//初始化
	public override void Init(params string[] paramter)
	{
		base.Init(paramter);
		// Ground but compound not yet placed: hide the mill and show a clickable compound instead
		// of the ingredients.
		if (GameDataManager.GetOperationData("StoneMillPanel") && !GameDataManager.GetOperationData("SetCompoundImage"))
		{
			m_millObject.SetActive(false);
			m_compoundImage.raycastTarget = true;
			m_compoundImage.Visiable();
			m_garlicImage.InVisiable();
			m_cosanImage.InVisiable();
		}
	}

	public override void Btn_Open()
	{
		base.Btn_Open();
	}

	public void MillAction()
	{
		Window_Bag bagWindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

		//如果使用了滚轮,则进行动画效果（石磨的动画，化合物显示）
		//没有生成化合物的情况下，无需进行其他操作
		if (bagWindow.IsSelect("M6Roller"))
		{
			m_milButton.raycastTarget= false;
			bagWindow.UseItem(true);
			m_millObject.SetActive(true);
			SoundManager.Instance.PlayEffect(SoundName.grind);
			// Callbacks don't wait for the tweens they start, so the first move and the image swap
			// both happen at time 0. Each pass lasts 3 s, and SetLoops(2) runs it twice, about 6 s
			// in all.
			var sq = DOTween.Sequence();
			sq.AppendCallback(() =>
					{
						m_millObject.transform.DOLocalMove(new Vector3(17f, 114f, 0f), 1.5f);
						m_millObject.transform.DOScale(new Vector3(0.85f, 0.85f, 0), 1.5f);
					});

			sq.AppendCallback(() =>
					{
						m_compoundImage.Show();
						m_garlicImage.Hide();
						m_cosanImage.Hide();
					});
			sq.AppendInterval(1.5f);
			sq.AppendCallback(() =>
					{
						m_millObject.transform.DOLocalMove(new Vector3(30, -6, 0), 1.5f);
						m_millObject.transform.DOScale(new Vector3(1f, 1f, 0), 1.5f);
					});
			sq.AppendInterval(1.5f);
			sq.SetLoops(2);
			sq.OnComplete(() =>
					{
						Debug.Log("OnComplete");
						m_millObject.SetActive(false);
						// The compound becomes clickable, and the flag is saved, only after both
						// passes finish.
						m_compoundImage.raycastTarget = true;
						GameDataManager.SaveOperationData("StoneMillPanel");
					});
		}
		else
		{
			Window_Chat.ChargeStartChat("mission5_10289", () => { }, false);
		}

	}
}
