/*
 * Runs the coin store: on each Open it reloads the gold count, product titles and store prices,
 * decides whether to show a time-limited promotion, and picks between a free-coins button and a
 * rating button. The promotion is offered for 14400 seconds after the stored install time and
 * stays hidden once "BuyPromotion" is set, while Update counts it down and hides it when time runs
 * out. Both the free-coins and rating buttons hand off to Window_CW confirms.
 */
using DG.Tweening;
using GoogleMobileAds.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_TitleText;
    public Text m_TimeText;
    public Text m_GoldCount;
    public Text m_BtnAppraiseText;
    public Text m_BtnFreeGoldText;
    public Text[] m_ProductTitleText;
    public Text[] m_ProductPriceText;

    public RectTransform m_MaskTrans;

    public GameObject m_ProductPromotion; //打折降价
    public GameObject m_AppraiseGo; //评价 

    private int m_NowLanguage;
    private string[] m_ProductIDs;
    /// <summary>
    /// The Time.realtimeSinceStartup at which the offer ends, which Update compares against; Open
    /// sets it to now plus the seconds left of the 14400-second offer.
    /// </summary>
    private float m_TimeLeft;

    public Button m_BtnFreeGold; //免费金币
    public Button m_BtnAprise; //评价 

    private void Update()
    {
        if (m_ProductPromotion.activeInHierarchy)
        {
            // Truncation to int drops fractions; at zero or below the promotion hides itself, and
            // since the check sits behind activeInHierarchy nothing runs once it is hidden.
            int num = (int)(m_TimeLeft - Time.realtimeSinceStartup);
            if (num > 0)
            {
                TimeSpan span = new TimeSpan(0, 0, 0, num);
                // The escaped colons give hh:mm:ss, so 3725 seconds show as 01:02:05; hh wraps at
                // 24 hours, which the 14400 limit never reaches.
                m_TimeText.text = string.Format("{0:hh\\:mm\\:ss}", span);
            }
            else
            {
                m_ProductPromotion.SetActive(false);
            }
        }
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The mask is stretched to UIRoot's full-screen size once, at Init.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    public override void Open()
    {
        base.Open();
        m_ProductIDs = Enum.GetNames(typeof(ProductName));
        m_GoldCount.text = GameDataManager.Gold.ToString();
        RefreshLanguage();
        RefreshPrice();

        if (GameDataManager.ServerBackInfo)
        {
            m_AppraiseGo.SetActive(true);
            // Seconds are counted from the 1970 epoch converted to local time; ticks are 100 ns,
            // so dividing by 10,000,000 gives seconds.
            DateTime origin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long nowTime = (DateTime.Now.Ticks - origin.Ticks) / 10000000; //当前时间戳，以秒为单位

            // With no stored install time the current time is the fallback, so elapsed time is
            // zero and the full 14400 seconds remain.
            string strTime = GameDataManager.GetSetttingData("InstallTime", nowTime.ToString());
            long time = long.Parse(strTime);

            // For example, an install time 3600 seconds ago leaves 14400 - 3600 = 10800 seconds,
            // shown as 03:00:00.
            m_TimeLeft = (14400 - (nowTime - time)) + Time.realtimeSinceStartup;
            if (!GameDataManager.GetSetttingData("BuyPromotion") && m_TimeLeft > Time.realtimeSinceStartup)
            {
                m_ProductPromotion.SetActive(true);
            }
            else
            {
                m_ProductPromotion.SetActive(false);
            }
        }
        else
        {
            // Without server info neither the rating area nor the promotion is shown.
            m_AppraiseGo.SetActive(false);
            m_ProductPromotion.SetActive(false);
        }

        //如果第二关没有通关，就显示免费金币
        if (!GameDataManager.IsCompleteTwoMission)
        {
            // Until IsCompleteTwoMission is true only the free-gold button shows; afterwards the
            // rating button shows instead, unless IsAppraise is already set.
            m_BtnFreeGold.gameObject.SetActive(true); //免费金币
            m_BtnAprise.gameObject.SetActive(false);//评价
        }
        else
        {
            m_BtnFreeGold.gameObject.SetActive(false);//免费金币
            if (GameDataManager.IsAppraise) //是否评价过
            {
                m_BtnAprise.gameObject.SetActive(false);
            }
            else
            {
                m_BtnAprise.gameObject.SetActive(true);
            }

            m_BtnFreeGold.gameObject.SetActive(false);//免费金币
        }
    }

    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
            return;

        int[] Products = (int[])Enum.GetValues(typeof(ProductName));
        string Title = LanguageManager.Instance.GetText(((int)TextID.BtnBuyGold).ToString());
        for (int i = 0; i < m_ProductTitleText.Length; i++)
        {
            string num = Products[i].ToString();
            // The [num] placeholder becomes the product's integer enum value, so planc_coin_1
            // gives "12"; Products[i] requires m_ProductTitleText to be no longer than
            // ProductName.
            m_ProductTitleText[i].text = Title.Replace("[num]", num); //将[num]换成对应的数值
        }

        Extension.SetText(m_TitleText, TextID.StoreTitle);
        Extension.SetText(m_BtnFreeGoldText, TextID.BtnFreeGold);
        Extension.SetText(m_BtnAppraiseText, TextID.BtnAppraise);

        m_NowLanguage = GameDataManager.Language;
    }

    public void RefreshPrice()
    {
        string[] Products = Enum.GetNames(typeof(ProductName));
        for (int i = 0; i < m_ProductTitleText.Length; i++)
        {
            // Enum names serve as store product ids, in the same order as the titles; the loop is
            // bounded by the title array, so the price array must be at least as long.
            m_ProductPriceText[i].text = IAPManager.Instance.GetProdectPrice(Products[i]);
        }
    }

    public void Btn_FreeGold()
    {
        // Unlike the other store buttons, this one plays no button sound itself.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
    }

    public void Btn_Appraise()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(2);
    }
}
