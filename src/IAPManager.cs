/*
 * Wraps Unity IAP for consumable products. Init registers every ProductName name as a consumable
 * and starts Unity Purchasing, which answers through the IStoreListener methods below. A purchase
 * or restore shows a loading overlay, sets m_IsPurchasing and starts a 30-second PurchaseFailed
 * timer; ProcessPurchase, OnPurchaseFailed and the timer each close the overlay and schedule
 * DelayShowPause, which clears the flag three seconds later. A purchase started with a callback
 * lets the callback deliver the product; otherwise ProcessPurchase grants gold equal to the
 * ProductName value.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    // Unity IAP 对象
    private bool m_Inited;
    /// <summary>
    /// Filled only in OnInitialized.
    /// </summary>
    private IStoreController m_controller;
    private IExtensionProvider m_extensions;

    /// <summary>
    /// Read by GameManager.OnApplicationPause to skip the pause ad; stays true until three seconds
    /// after a result.
    /// </summary>
    internal bool m_IsPurchasing;

    public Common.IAPConfig IAP_Config = new Common.IAPConfig();
    /// <summary>
    /// Paired with m_BuyProductId; BuyResult fires it only for the matching product and clears it
    /// first, so it runs at most once.
    /// </summary>
    private System.Action<bool, string> m_BuyCallBack; //购买结果回调 (它发放产品)
    private string m_BuyProductId;

    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // 在此处添加产品。
        Debug.Log("Adding products");
        string[] ProductNames = Enum.GetNames(typeof(ProductName));
        foreach (string name in ProductNames)
        {
            builder.AddProduct(name, ProductType.Consumable);
        }

        Debug.Log("Calling Unity Purchasing Initialize");
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 购买产品
    /// </summary>
    public void BuyProduct(string ProductId)
    {
        // Before initialisation this only starts Init; the purchase is dropped and the caller must
        // try again.
        if (!m_Inited)
        {
            Init();
            return;
        }

        UIRoot.Instance.ShowTransLoading();
        // Cancels a pending flag reset from an earlier purchase so m_IsPurchasing does not drop
        // during this one.
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));

        m_controller.InitiatePurchase(ProductId);
    }

    /// <summary>
    /// 购买产品, 结果交给回调: true 由回调发放产品
    /// </summary>
    public void BuyProduct(string ProductId, System.Action<bool, string> callBack)
    {
        m_BuyCallBack = callBack;
        m_BuyProductId = ProductId;
        if (!m_Inited)
        {
            Init();
            // The callback hears about the failure at once rather than after initialisation.
            BuyResult(false, ProductId);
            return;
        }
        BuyProduct(ProductId);
    }

    /// <summary>
    /// Returns true only when a pending callback for this product was run.
    /// </summary>
    private bool BuyResult(bool isSuss, string ProductId)
    {
        System.Action<bool, string> CallBack = m_BuyCallBack;
        if (CallBack == null || ProductId != m_BuyProductId)
        {
            return false;
        }
        m_BuyCallBack = null;
        CallBack(isSuss, ProductId);
        return true;
    }

    public string GetProdectPrice(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return string.Empty;
        }

        // Linear search; an unknown id returns an empty string.
        Product[] AllProduct = m_controller.products.all;
        for (int i = 0; i < AllProduct.Length; i++)
        {
            if (AllProduct[i].definition.id.Equals(ProductId))
            {
                return AllProduct[i].metadata.localizedPriceString;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 恢复交易
    /// </summary>
    public void RestoreTransaction()
    {
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            if (result)
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreSuccess);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreFailed);
            }
            CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
            UIRoot.Instance.CloseLoading(false);
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }

    // --- IStoreListener

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // 购买初始化完成
        m_controller = controller;
        m_extensions = extensions;
        // Once ready, an already open store window refreshes its prices.
        m_Inited = true;
        if (WindowManager.Instance != null)
        {
            Window_Store temp = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            if (temp != null)
            {
                temp.RefreshPrice();
            }
        }
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        //购买初始化失败
        m_Inited = false;
    }

    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        // A matching callback has delivered the product, so the gold reward below is skipped.
        if (BuyResult(true, e.purchasedProduct.definition.id))
        {//回调已发放
            UIRoot.Instance.CloseLoading(false);
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
            return PurchaseProcessingResult.Complete;
        }
        // The id must be a ProductName name or Enum.Parse throws; the member's numeric value is
        // the gold granted.
        ProductName Name = (ProductName)Enum.Parse(typeof(ProductName), e.purchasedProduct.definition.id);
        int GiveGoldValue = (int)Name;
        //购买成功
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(GiveGoldValue);
        // The promotion pack is bought once: a saved flag records it and the store hides its
        // button, which expects the store window to exist.
        if (e.purchasedProduct.definition.id.Equals(ProductName.planc_giftcoin.ToString()))
        {
            GameDataManager.SaveSetting("BuyPromotion", "1");
            WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_ProductPromotion.SetActive(false);
        }
        UIRoot.Instance.CloseLoading(false);
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        return PurchaseProcessingResult.Complete;
    }

    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        //购买失败
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        UIRoot.Instance.CloseLoading(false);
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        // Uses the stored id, so a callback runs only if a callback purchase is still pending.
        BuyResult(false, m_BuyProductId);
    }

    /// <summary>
    /// Fires after the given seconds unless a result handler removed it by its "PurchaseFailed"
    /// key.
    /// </summary>
    private IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        UIRoot.Instance.CloseLoading(false);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        BuyResult(false, m_BuyProductId);

    }

    private IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3);
        m_IsPurchasing = false;
    }
}
