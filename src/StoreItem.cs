/*
 * Drives one shop button for productId. Start finds its texts, wires the click to BuyProduct and
 * fills in the title and price. With a TimeText child, the item becomes a timed offer that hides
 * once 14400 seconds have passed since the stored install time, or once the promotion has been
 * bought. BuyProduct hands the purchase to IAPManager; on success, a configured number of 0 is
 * treated as ad removal and a positive number as coins to grant.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Common;

public class StoreItem : MonoBehaviour
{
    public string productId;
    private Text mTitle;
    private Text mPrice;
    private Text mTimeText;
    private float m_TimeLeft;

    private void Start()
    {
        mTitle = transform.Find("bgImage/TitleText").gameObject.GetComponent<Text>();
        mPrice = transform.Find("bgImage/MoneyText").gameObject.GetComponent<Text>();

        Transform mTimeTrans = transform.Find("bgImage/TimeText");
        if (mTimeTrans != null)
        {
            mTimeText = mTimeTrans.gameObject.GetComponent<Text>();

            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds since
            // the local-time epoch.
            long unix = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            string sttime = GameDataManager.GetSetttingData("InstallTime", unix.ToString());
            long sttickts = long.Parse(sttime);

            // m_TimeLeft is a deadline on the realtimeSinceStartup clock. For example, an install
            // 3600 s ago read 100 s after startup gives 14400 - 3600 + 100 = 10900, so 10800 s
            // remain.
            m_TimeLeft = 14400 - (unix - sttickts) + Time.realtimeSinceStartup;
            if (m_TimeLeft < Time.realtimeSinceStartup || GameDataManager.GetSetttingData("BuyPromotion", false))
            {
                gameObject.SetActive(false);
            }
        }
        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
        LanguageTitle();
        RefreshPrice();
    }

    private void LanguageTitle()
    {
        string strTitle = LanguageManager.Instance.GetText(((int)TextID.BtnBuyGold).ToString());
        int goldnum = IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID(productId);
        // Replaces the [num] placeholder in the localized title with the product's configured
        // number.
        mTitle.text = strTitle.Replace("[num]", goldnum.ToString());
    }

    public void RefreshPrice()
    {
        mPrice.text = IAPManager.Instance.GetProdectPrice(productId);
    }

    void Update()
    {
        if(mTimeText!= null && gameObject.activeInHierarchy)
        {
            // Whole seconds left until the deadline; at zero or below, the item hides itself.
            int leftTimd = (int)(m_TimeLeft - Time.realtimeSinceStartup);
            if(m_TimeLeft<0 || leftTimd <= 0)
            {
                gameObject.SetActive(false);
            }else
            {
                TimeSpan span = new TimeSpan(0, 0, 0, leftTimd);
                mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", span);
            }
        }
    }
    
    private void BuyProduct()
    {

        IAPManager.Instance.BuyProduct(productId, (isSuss, pid) =>
        {
            var pro = pid;
            if (isSuss)
            {
                IAPConfig config = IAPManager.Instance.IAP_Config;
                int buynum = config.GetBuyNumByProduct_ID(pid);
                if (buynum < 0)
                {
                    Debug.LogError("------内购错误-------");
                    return;
                }

                if (buynum == 0)
                {
                    AdUtil.IsBuyAd = true;
                    UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);
                }
                else if (buynum > 0)
                {
                    // Product ids containing giftcoin save the BuyPromotion flag, which Start
                    // checks to keep the item hidden on later runs.
                    if(pro.Contains("giftcoin"))
                    {
                        GameDataManager.SaveSetting("BuyPromotion", "1");
                        gameObject.SetActive(false);
                    }

                    int coinnum = IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID(pid);
                    Debug.LogError("------购买成功-------"+ coinnum);
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(coinnum);
                }
            }
            else
            {
                Debug.LogError("购买失败!");
            }
        });        
    }
}
