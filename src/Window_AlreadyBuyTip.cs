/*
 * Shows the hint pictures bought for the current mission and sells the next one for gold. A tip in
 * GameDataManager.tipData belongs to the mission when its ID minus (mission value + 1) * 1000
 * falls in 0 to 999, so mission value 2 owns IDs 3000 to 3999. Open calls ShowType, which picks
 * the first-buy panel when no such tip is unlocked yet and the tips panel otherwise. On the tips
 * panel, imageStrList holds unlocked IDs as strings and nowIndex is the one shown. The previous
 * and next buttons move through that list, and pressing next past its end buys the tip CheckBuy
 * offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_AlreadyBuyTip : WindowBase
{
    public Image m_TipImage;
    public RectTransform m_TipImageConent;
    public Image m_BtnPreImage;
    public Image m_BtnNextImage;
    public Text m_PicName;


    public Image m_MaskImage;

    public GameObject m_NextBuyImage;
    public Text m_NextTipGold;
    public Text m_TotalGoldText;

    private GameObject tipPanel;
    public GameObject noHintPanel;
    public Text m_noHintTitle;
    public Text m_useGold;

    private GameObject firstBuyPanel;
    public Text firstCcontentText;
    public Text m_firstBuyBtnText;

    private AspectRatioFitter m_AspectRatioFitter;
    private TipData info;
    private int nowIndex;
    private List<string> imageStrList = new List<string>();
    private List<TipsInfo> nowTipsInfo;
    private int infoCount;

    private Vector2 initPos;
	private void Awake()
    {
        RectTransform rect = (RectTransform)this.transform;
         initPos = rect.anchoredPosition;
        initPos.y += 50f;

        // Transform.Find returns null when no child has that name, so both child objects must
        // exist or Awake throws.
        tipPanel = this.transform.Find("TipsPanel").gameObject;
        firstBuyPanel = this.transform.Find("FirstBuyPanel").gameObject;

        tipPanel.SetActive(false);
        firstBuyPanel.SetActive(false);
        noHintPanel.SetActive(false);
        m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
        m_useGold.text = GameDataManager.Gold.ToString();
    }


	public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Init and EnterTip both take the shared tipData, which SaveTipData later stores.
        info = GameDataManager.tipData;
    }



	public override void Close()
    {
        base.Close();
        // Clearing state on Close lets the next Open rebuild everything from tipData.
        nowIndex = 0;
        infoCount = 0;
        nowTipsInfo = null;
        imageStrList.Clear();
        info = null;
        Ad_Manager.Instance.HidenBottomBanner();
	}
	private void ShowType()
    {
        // The mission enum value plus one, times 1000, is the first tip ID of this mission.
        int firstTipID = (int)MissionManager.Instance.m_MissionNow.m_MissionName+1;
        firstTipID *= 1000;
        bool hasData = false;
        var tips = GameDataManager.tipData.tipConsume;
        for (int i = 0; i <tips.Count; i++){
                float indexID = tips[i].ID - firstTipID;
                // Any unlocked tip of this mission sends the player to the tips panel.
                if (indexID>=0 && indexID< 1000 && tips[i].unlock==true){
                    hasData = true;
                    break;
                }
            }
        if (hasData)
        {
            tipPanel.SetActive(true);
            firstBuyPanel.SetActive(false);
            EnterTip();
        }
        else
        {
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(true);
			EnterFirstTip();
        }
    }
    private void EnterTip()
    {
        m_NextBuyImage.SetActive(false);
       info = GameDataManager.tipData;
		infoCount = 0;
        imageStrList.Clear();
        // Keeps the unlocked tips of this mission in list order, while infoCount counts all of
        // this mission's tips, locked or not.
        List<TipsInfo> nowTips = info.tipConsume;
        nowTipsInfo = nowTips;
        int firstTipID = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        firstTipID *= 1000;
        if (nowTips != null)
        {
            for (int i = 0; i < nowTips.Count; i++)
            {
                float indexID = nowTips[i].ID - firstTipID;

                if (nowTips[i].unlock == true && indexID >= 0 && indexID < 1000)
                {
                    imageStrList.Add(nowTips[i].ID.ToString());
                }
                if (indexID >=0 && indexID < 1000)
                {
                    infoCount++;
                }
            }
        }
        if (imageStrList.Count > 0)
        {
                // With one unlocked tip, it is shown with the mask alpha set and the next button
                // stays visible; a price appears only if CheckBuy finds a tip to sell.
                if (imageStrList.Count == 1)
                {
						m_BtnPreImage.gameObject.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(true);
                        ShowLastImage();
                        TipsInfo nextBuyInfo = CheckBuy();
                        

                        if (nextBuyInfo != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text =nextBuyInfo.useGold.ToString();
                        }
				}
                else
                {
						m_BtnPreImage.gameObject.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(false);
						int unLockIndex = -1;
					// Looks for the first unlocked tip whose conditions are not all met and shows
					// it; each condition is a comma-separated key checked with
					// GameDataManager.GetOperationData, and one false key counts as unmet.
					for (int i =0;i< imageStrList.Count;i++){
						int ID = -1;
							int.TryParse(imageStrList[i], out ID);
							TipsInfo inf = info.GetTipInfoByID(ID);
							string conditionString = inf.condition;
							string[] conditionStrs = conditionString.Split(',');
							bool haveData = true;
							for (int k = 0; k < conditionStrs.Length; k++)
							{
								if (GameDataManager.GetOperationData(conditionStrs[k]) == false)
								{
									haveData = false;
								}
							}
							if (haveData == false && ID > 0)
							{
                                ShowImageById(ID);
                            unLockIndex = i;
							break;
							}
						}
						if (unLockIndex > -1)
						{
							// When that tip is the last in the list, the previous button shows,
							// since the list has more than one entry here, and the next button
							// appears only with a tip to sell.
							if (unLockIndex + 1== imageStrList.Count)
							{
								m_NextBuyImage.SetActive(false);
								m_BtnNextImage.gameObject.SetActive(false);
								TipsInfo nextBuyInfo = CheckBuy();
								if (nextBuyInfo != null)
								{
									m_NextBuyImage.SetActive(true);
                                    m_NextTipGold.text =nextBuyInfo.useGold.ToString();
                                    m_BtnNextImage.gameObject.SetActive(true);
								}
								if (imageStrList.Count == 1)
								{
									m_BtnPreImage.gameObject.SetActive(false);
								
								}
								else
								{
									m_BtnPreImage.gameObject.SetActive(true);
								}
								ShowLastImage();
								
							}
							else
							{
								// At index 0 the previous button stays hidden and elsewhere it
								// shows; the next button always shows, since later entries exist.
								if (unLockIndex == 0)
								{
									m_BtnPreImage.gameObject.SetActive(false);
									if (unLockIndex + 1== imageStrList.Count)
									{
										TipsInfo nextBuyInfo = CheckBuy();
										if (nextBuyInfo != null)
										{
											m_NextBuyImage.SetActive(true);
                                            m_NextTipGold.text = nextBuyInfo.useGold.ToString();
                                            m_BtnNextImage.gameObject.SetActive(true);
                                        }
									}
								}
								else
								{
									m_BtnPreImage.gameObject.SetActive(true);
								}
								m_BtnNextImage.gameObject.SetActive(true);
							}
						}
						else
						{
							// When every unlocked tip has all its conditions met, the last one is
							// shown and the previous button is available.
							ShowLastImage();
							m_BtnPreImage.gameObject.SetActive(true);
							TipsInfo nextBuyInfo = CheckBuy();
							if (nextBuyInfo != null)
							{
								m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = nextBuyInfo.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
								}
						}
                    
                }
            RefreshToalGold();
        }
        else
        {
            // An empty list leaves nothing to show, so the window closes.
            Close();
        }

    }

    private bool isShowLast(int index)
    {
        if (index + 1 == imageStrList.Count)
        {

            return true;
        }
        return false;
    }

    public override void Open()
    {
        base.Open();
        ShowType();
        // The bottom banner shows only when GetQuidData returns true for this key.
        if (GameDataManager.GetQuidData("guid3")==true){
            Ad_Manager.Instance.ShowBottmBanner();
        }
    }

    public void ShowLastImage()
    {
         nowIndex = imageStrList.Count - 1;
        ShowImage(nowIndex);
        Color color = m_MaskImage.color;
        // The mask is set to 100/255, about 39 percent opacity.
        color.a = 100.0f/ 255f;
        m_MaskImage.color = color;
    }
    public void NowUnlockImage(int ID)
    {
        // Callers move nowIndex one past the last entry first, so the insert appends: with three
        // tips and nowIndex 3, the new ID becomes entry 3 and is shown.
        imageStrList.Insert(nowIndex, ID.ToString());
        ShowImage(nowIndex);


        if (imageStrList.Count > 0)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }
    }
    private void ShowImage(int index)
    {
        // Out-of-range indexes change nothing.
        if (imageStrList.Count > 0 && index>-1 && index< imageStrList.Count)
        {
            string indexStr = imageStrList[index];
            TipsInfo inf = info.GetTipInfoByID(int.Parse(indexStr));
            m_TipImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, inf.picName);
            // The fitter keeps the picture's shape (an 800 by 600 sprite gives 1.333), and the
            // content's anchored position returns to zero for each new picture.
            m_AspectRatioFitter.aspectRatio = m_TipImage.sprite.textureRect.width/ m_TipImage.sprite.textureRect.height;
            m_TipImageConent.anchoredPosition = Vector2.zero;
            m_PicName.text = indexStr;
        }
        else
        {
        }
    }
    private void ShowImageById(int id)
    {
        for(int i = 0; i < imageStrList.Count; i++)
        {
            if (imageStrList[i].Equals(id.ToString()))
            {
                ShowImage(i);
                nowIndex = i;
                break;
            }
        }
    }

    public void OnBtnPreTouch()
    {
        // The previous button hides at index 0, so this steps back from 1 or more; it also hides
        // the price, since only the end of the list offers a purchase.
        nowIndex--;
        if (nowIndex >=0)
        {
            m_BtnNextImage.gameObject.SetActive(true);
            ShowImage(nowIndex);

            if (nowIndex == 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
            }
            m_NextBuyImage.SetActive(false);
        }
    }

    public void OnBtnNextTouch()
    {
        // Inside the list this shows the next picture; at the last picture it offers the next
        // purchase or hides the next button; one step past the end it tries to buy.
        nowIndex++;
        if (imageStrList.Count > 1)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }

        bool showImage = false;
        if (nowIndex < imageStrList.Count)
        {

            ShowImage(nowIndex);
            showImage = true;
        }
        if (showImage)
        {
            if (nowIndex+1 >= imageStrList.Count)
            {
                TipsInfo nextBuyInfo = CheckBuy();
                if (nextBuyInfo != null)
                {

                    m_NextBuyImage.SetActive(true);
                    m_NextTipGold.text = nextBuyInfo.useGold.ToString();
                    m_BtnNextImage.gameObject.SetActive(true);
                }
                else
                {
                    m_NextBuyImage.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(false);
                }
            }
			else
                {
                        Debug.Log("===========OnBtnNextTouch===========1");
                }
        }
        else
        {
            TipsInfo nextBuyInfo =CheckBuy();
            if (nextBuyInfo != null)
            {
                // Without enough gold, Window_CW reports it and this window closes. Otherwise gold
                // drops by the price (50 minus 20 leaves 30), the tip is marked unlocked, saved
                // and shown, and the bag window's total is refreshed if that window is open.
                if (GameDataManager.Gold < nextBuyInfo.useGold)
                {
                    Window_CW window_cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                    window_cw.ShowGoldNotEnough();
                    Close();
                }
                else
                {
                    int consume = nextBuyInfo.useGold;
                    int tolatGold = GameDataManager.Gold - consume;
                    GameDataManager.Gold = tolatGold;
                    nextBuyInfo.unlock = true;
                    SaveTipData();
                    NowUnlockImage(nextBuyInfo.ID);

                    RefreshToalGold();
                    Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                    if (windowBag != null)
                    {
                        windowBag.RefreshTotalGold();
                    }
                    // Checks again so the next button and price reflect the following tip, if any.
                    TipsInfo nextBuyInfo2 = CheckBuy();
                    if (nextBuyInfo2 != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = nextBuyInfo2.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(false);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns the first tip in list order that is locked, belongs to this mission and has at least
    /// one unmet condition; tips of other missions never match, because conditionMeet stays true
    /// for them. Returns null when none qualify.
    /// </summary>
    private TipsInfo CheckBuy()
    {
        TipsInfo nextTipsInfo = null;

        int firstTipID = (int)MissionManager.Instance.m_MissionNow.m_MissionName+1 ;
        firstTipID *= 1000;
        List<TipsInfo> nowTips = GameDataManager.tipData.tipConsume;
        if (nowTips != null)
        {
            for (int i = 0; i < nowTips.Count; i++)
            {
                bool conditionMeet = true;
                float indexID = nowTips[i].ID-firstTipID;
                if (indexID >= 0 && indexID < 1000)
                {
                    TipsInfo inf = info.GetTipInfoByID(nowTips[i].ID);
                    string conditionString = inf.condition;
                    string[] conditionStrs = conditionString.Split(',');
                    bool haveData = true;
                    for (int k = 0; k < conditionStrs.Length; k++)
                    {
                        if (GameDataManager.GetOperationData(conditionStrs[k]) == false)
                        {
                            haveData = false;
                        }
                    }
                    if (haveData == false)
                    {
                        conditionMeet = false;
                    }
                }
                if (nowTips[i].unlock == false && conditionMeet == false)
                {
                    nextTipsInfo = nowTips[i];
                    break;
                }
            }
        }

        if (nextTipsInfo != null)
        {
            return nextTipsInfo;
        }
        return null;
    }

    private void SaveTipData()
    {
        // Saves only while info is set; Close clears it.
        if (info != null)
        {
            GameDataManager.SaveTipData(info);
        }
    }

    public void RefreshToalGold()
    {

        // Both gold labels show the same GameDataManager.Gold value.
        m_TotalGoldText.text = GameDataManager.Gold.ToString();
        m_useGold.text = GameDataManager.Gold.ToString();
    }

    public void Btn_GoStore()
    {
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        Close();
    }

    public void Btn_FirstPanelClose()
    {
        Close();
    }

    public void Btn_FirstPanelBuyTip()
    {
        // Any balance of at least 1 goes on to OnBtnBuyPuzzles, which compares it against the real
        // price.
        if (GameDataManager.Gold < 1)
        {
            Window_CW window_cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window_cw.ShowGoldNotEnough();
            Close();
        }
        else
        {
			OnBtnBuyPuzzles();
        }
    }

    /// <summary>
    /// Finds the first-buy candidate with the same rules as CheckBuy and fills the first-buy panel:
    /// the localized text gets the price in place of [consume], and the button shows the price.
    /// With no candidate, the no-hint panel opens instead. The total gold label is updated either
    /// way, and the candidate, or null, is returned.
    /// </summary>
    private TipsInfo EnterFirstTip()
    {
        TipsInfo nextTipsInfo = null;

        int firstTipID = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        firstTipID *= 1000;
        info = GameDataManager.tipData;
        if (info != null)
        {
            List<TipsInfo> nowTips = info.tipConsume;
            for (int i = 0; i < nowTips.Count; i++)
            {
                bool conditionMeet = true;
                float indexID = nowTips[i].ID - firstTipID;
                if (indexID >=0 && indexID < 1000)
                {
                    TipsInfo inf = info.GetTipInfoByID(nowTips[i].ID);
                    string conditionString = inf.condition;
                    string[] conditionStrs = conditionString.Split(',');
                    bool haveData = true;
                    for (int k = 0; k < conditionStrs.Length; k++)
                    {
                        if (GameDataManager.GetOperationData(conditionStrs[k]) == false)
                        {
                            haveData = false;
                        }
                    }
                    if (haveData == false)
                    {
                        conditionMeet = false;
                    }
                    if (nowTips[i].unlock == false && conditionMeet == false)
                    {
                        nextTipsInfo = nowTips[i];
                        break;
                    }
                }
            }
        }

        if (nextTipsInfo != null)
        {
            noHintPanel.SetActive(false);
            string message = LanguageManager.Instance.GetText(((int)TextID.UseGoldContent).ToString());
			string tipStr = message.Replace("[consume]", nextTipsInfo.useGold.ToString());
			firstCcontentText.text = tipStr;
            m_firstBuyBtnText.text = nextTipsInfo.useGold.ToString();
        }
        else
        {
            noHintPanel.SetActive(true);
            m_noHintTitle.SetText(TextID.BtnNoHintTitle);
        }
        m_TotalGoldText.text = GameDataManager.Gold.ToString();
        return nextTipsInfo;
    }
    public void OnBtnBuyPuzzles()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Calling EnterFirstTip again gets the tip to buy and refreshes the panel text with its
        // price.
        TipsInfo nextTipsInfo = EnterFirstTip();
        if (nextTipsInfo == null)
        {
            return;
        }
        int consume = nextTipsInfo.useGold;
        if (GameDataManager.Gold >= consume)
        {
            int tolatGold = GameDataManager.Gold - consume;
            GameDataManager.Gold = tolatGold;
            RefreshToalGold();
            nextTipsInfo.unlock = true;
            SaveTipData();
            // With the tip now unlocked, ShowType switches to the tips panel and shows it.
            ShowType();
            Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (windowBag != null)
            {
                windowBag.RefreshTotalGold();
            }
        }
        else
        {
            Window_CW window_cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window_cw.ShowGoldNotEnough();
            // Too little gold shows Window_CW's gold-not-enough message and closes this window.
            Close();
        }
    }

}
