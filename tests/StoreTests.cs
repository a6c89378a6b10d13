/*
 * Store window, buying, restore, free gold and rating, ads, HttpRequestManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Common;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Records every Unity log message while alive. OnLine reacts to a line as it is logged, and
    /// Dispose unsubscribes, so each use sits in a using block.
    /// </summary>
    sealed class Logs : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public Action<string> OnLine;
        readonly Application.LogCallback m_Callback;
        public Logs()
        {
            m_Callback = (m, s, t) => { Lines.Add(m); if (OnLine != null) OnLine(m); };
            Application.logMessageReceived += m_Callback;
        }
        public int Count(string Line) { return Lines.Count(l => l == Line); }
        public void Dispose() { Application.logMessageReceived -= m_Callback; }
    }

    /// <summary>
    /// Opens the store from the start window and waits once so it is built before it is returned.
    /// </summary>
    static Window_Store OpenStore()
    {
        Game.Window<Window_Start>(WindowName.Window_Start).Btn_Store();
        Game.Wait();
        return Game.Window<Window_Store>(WindowName.Window_Store);
    }

    /// <summary>
    /// Seconds since 1970-01-01 in local time: ticks elapsed since the local epoch divided by
    /// 10,000,000 ticks per second. This is the form the InstallTime setting is saved in.
    /// </summary>
    static long Now()
    {
        DateTime Origin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (DateTime.Now.Ticks - Origin.Ticks) / 10000000;
    }

    /// <summary>
    /// Delivers a consumable purchase with the given id straight to the IAP manager's purchase
    /// handler, as if the store had answered.
    /// </summary>
    static void Buy(ProductName Id)
    {
        ((IStoreListener)IAPManager.Instance).ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(Id.ToString(), ProductType.Consumable), null)));
    }

    [Fact]
    public void StoreShowsGoldTitlesPricesCountdownAndFreeGold()
    {
        Game.Boot();
        GameDataManager.Gold = 7;
        // the countdown runs from the install time, not from the game's start
        Game.Wait(30);
        Window_Store Store = OpenStore();

        Assert.Equal("7", Store.m_GoldCount.text);
        // Prices come through empty, and the four product titles are fixed.
        Assert.Equal(new[] { "12 gold", "22 gold", "26 gold", "60 gold" }, Store.m_ProductTitleText.Select(t => t.text));
        Assert.All(Store.m_ProductPriceText, t => Assert.Equal("", t.text));
        Assert.True(Store.m_ProductPromotion.activeInHierarchy);
        Assert.StartsWith("03:59:5", Store.m_TimeText.text);
        Assert.True(Store.m_BtnFreeGold.gameObject.activeInHierarchy);
        Assert.False(Store.m_BtnAprise.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PromotionEndsWithItsTimeOrOnceBoughtAndRatingFollowsMissionTwo()
    {
        Game.Boot();
        // An install time 14390 s ago leaves the promotion showing, and 10 s more is expected to
        // end it.
        GameDataManager.SaveSetting("InstallTime", (Now() - 14390).ToString());
        Window_Store Store = OpenStore();
        Assert.True(Store.m_ProductPromotion.activeInHierarchy);
        Game.Wait(10);
        Assert.False(Store.m_ProductPromotion.activeInHierarchy);

        // With a fresh install time but the promotion already bought, it stays hidden. Completing
        // mission two swaps free gold for the rating button.
        GameDataManager.SaveSetting("InstallTime", Now().ToString());
        GameDataManager.SaveSetting("BuyPromotion");
        GameDataManager.IsCompleteTwoMission = true;
        Store.Btn_CloseWindow();
        Store = OpenStore();
        Assert.False(Store.m_ProductPromotion.activeInHierarchy);
        Assert.False(Store.m_BtnFreeGold.gameObject.activeInHierarchy);
        Assert.True(Store.m_BtnAprise.gameObject.activeInHierarchy);

        // Once the game has been rated, neither button shows.
        GameDataManager.IsAppraise = true;
        Store.Btn_CloseWindow();
        Store = OpenStore();
        Assert.False(Store.m_BtnAprise.gameObject.activeInHierarchy);
        Assert.False(Store.m_BtnFreeGold.gameObject.activeInHierarchy);
    }

    [Fact]
    public void BuyingAProductFailsUnpaidAndGrantsItsGoldOnceWhenPaid()
    {
        Game.Boot();
        Window_Store Store = OpenStore();
        GameObject Gift = Store.m_ProductPromotion;
        // Clicking a product whose purchase is not paid leaves gold at 0.
        Game.Click(Game.Find("planc_coin_1"));
        Assert.Equal(0, GameDataManager.Gold);

        using (Logs Log = new Logs())
        {
            // The store stand-in answers while the purchase waits: the payment arrives first.
            Log.OnLine = l => { if (l == "Purchasing: planc_giftcoin not paid") Buy(ProductName.planc_giftcoin); };
            Game.Click(Gift);
        }
        Game.Wait(31);
        Assert.Equal(22, GameDataManager.Gold);
        Assert.True(GameDataManager.GetSetttingData("BuyPromotion"));
        Assert.False(Gift.activeSelf);
        Assert.Equal("You got 22 gold!", Game.Window<Window_CW>(WindowName.Window_CW).m_ContentText.text);
    }

    [Fact]
    public void APaymentWithNoPurchaseWaitingIsGrantedByTheStore()
    {
        Game.Boot();
        Window_Store Store = OpenStore();
        // Two payments arrive with no purchase waiting. The gift gives 22 as the test above shows,
        // so 82 leaves 60 for planc_coin3.
        Buy(ProductName.planc_coin3);
        Buy(ProductName.planc_giftcoin);
        Game.Wait(4);
        Assert.Equal(82, GameDataManager.Gold);
        Assert.Equal("82", Store.m_GoldCount.text);
        Assert.False(Store.m_ProductPromotion.activeSelf);
        Assert.True(GameDataManager.GetSetttingData("BuyPromotion"));
        // An id the config does not know gives -1.
        Assert.Equal(-1, IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID("planc_unknown"));
    }

    [Fact]
    public void RestoreReportsTheStoresFailureAndEndsTheWait()
    {
        Game.Boot();
        Game.Window<Window_Start>(WindowName.Window_Start).Btn_Restore();
        // Restore fails at once with a floating text and frees input; no result window appears
        // even after the wait.
        Assert.Equal("Restore failed.", UIRoot.Instance.m_FloatingText.text);
        Assert.True(UIRoot.Instance.m_FloatingText.gameObject.activeInHierarchy);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Game.Wait(31);
        Assert.Null(Game.Window<Window_CW>(WindowName.Window_CW));
    }

    [Fact]
    public void FreeGoldForAVideoAndGoldForRating()
    {
        Game.Boot();
        Window_Store Store = OpenStore();
        using (Logs Log = new Logs())
        {
            // Watching the video logs one rewarded video and gives 1 gold. Rating, offered after
            // mission two, opens the like link once and adds 2 more, for 3 in all.
            Game.Click(Store.m_BtnFreeGold.gameObject);
            Game.Click(Game.Window<Window_CW>(WindowName.Window_CW).m_BtnYes.gameObject);
            Assert.Equal(1, Log.Count("Ad: video rewardedVideo shown"));
            Assert.Equal(1, GameDataManager.Gold);
            Game.Click(Game.Window<Window_CW>(WindowName.Window_CW).m_BtnOk.gameObject);

            GameDataManager.IsCompleteTwoMission = true;
            Store.Btn_CloseWindow();
            Store = OpenStore();
            Game.Click(Store.m_BtnAprise.gameObject);
            Game.Click(Game.Window<Window_CW>(WindowName.Window_CW).m_BtnYes.gameObject);
            Assert.Equal(1, Log.Count("OpenURL " + AppConst.LikeUrl));
            Assert.Equal(3, GameDataManager.Gold);
            Assert.True(GameDataManager.IsAppraise);
        }
    }

    [Fact]
    public void AdsShowWithWindowsPopsMissionStartAndPauseUntilRemoved()
    {
        using (Logs Log = new Logs())
        {
            Game.Boot();
            // Saving guid06 shows the bottom banner. Opening the store hides it, and closing shows
            // it again.
            GameDataManager.SaveQuidData("guid06");
            Assert.Equal(1, Log.Count("Ad: bottom banner shown"));
            OpenStore().Btn_CloseWindow();
            Assert.Equal(1, Log.Count("Ad: bottom banner hidden"));
            OpenStore().Btn_CloseWindow();
            Assert.Equal(2, Log.Count("Ad: bottom banner shown"));

            GameManager.Instance.StartMission(1);
            Game.Wait(2);
            // Starting a mission shows an interstitial, and a pop shows the promotion banner.
            // Pausing the app shows the center banner.
            Assert.Equal(1, Log.Count("Ad: interstitial shown"));
            GameObject Pop = UnityEngine.Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "StorePop"), MissionManager.Instance.m_MissionPanel);
            Pop.GetComponent<PopBase>().Btn_Open();
            Assert.Equal(1, Log.Count("Ad: promotion banner shown"));
            EngineLoop.ApplicationPause(true);
            Assert.Equal(1, Log.Count("Ad: center banner shown"));

            // A mission started within the cooldown shows no new interstitial; after NormalAdCd
            // has passed, the next mission start shows one.
            GameManager.Instance.StartMission(3);
            Game.Wait(2);
            Assert.Equal(1, Log.Count("Ad: interstitial shown"));
            Game.Wait(AppConst.NormalAdCd);
            GameManager.Instance.StartMission(4);
            Game.Wait(2);
            Assert.Equal(2, Log.Count("Ad: interstitial shown"));

            Assert.Equal(1, Log.Count("Ad: center banner hidden"));
            // Once ads are bought, no start, pop or pause may log any shown ad.
            AdUtil.IsBuyAd = true;
            Log.Lines.Clear();
            Game.Wait(AppConst.NormalAdCd);
            GameManager.Instance.StartMission(6);
            Game.Wait(2);
            Pop.GetComponent<PopBase>().Btn_Close();
            Pop.GetComponent<PopBase>().Btn_Open();
            EngineLoop.ApplicationPause(true);
            Assert.DoesNotContain(Log.Lines, l => l.EndsWith(" shown"));
        }
    }

    /// <summary>
    /// Runs engine frames, sleeping 5 ms between them, until Done holds or 5 s of real time pass.
    /// It returns quietly on timeout, so the caller's asserts report the failure.
    /// </summary>
    static void RunUntil(Func<bool> Done)
    {
        DateTime End = DateTime.Now.AddSeconds(5);
        while (!Done() && DateTime.Now < End)
        {
            EngineLoop.Frame();
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Binding port 0 lets the system pick a free port, which is freed again, so nothing listens
    /// there until the server below starts.
    /// </summary>
    static int FreePort()
    {
        TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
        Probe.Start();
        int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
        Probe.Stop();
        return Port;
    }

    [Fact]
    public void HttpRequestFallsBackToADefaultOnceThenRetriesAndReadsBase64Json()
    {
        Game.Boot();
        string Url = "http://127.0.0.1:" + FreePort() + "/";
        List<AdInfo> Got = new List<AdInfo>();
        // With nothing listening, the first answer is the default: showInters true and time 0.
        HttpRequestManager.Instance.Request<AdInfo>(Url, i => Got.Add(i));
        RunUntil(() => Got.Count >= 1);
        Assert.True(Got[0].showInters && Got[0].time == 0);

        // The request retries, and the server's reply is JSON encoded as Base64, which must come
        // back as the second answer with its three fields.
        using (HttpListener Server = new HttpListener())
        {
            Server.Prefixes.Add(Url);
            Server.Start();
            Server.BeginGetContext(r =>
            {
                HttpListenerContext Ctx = Server.EndGetContext(r);
                byte[] Body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"time\":5,\"showInters\":false,\"moregame\":\"m\"}")));
                Ctx.Response.OutputStream.Write(Body, 0, Body.Length);
                Ctx.Response.Close();
            }, null);
            RunUntil(() => Got.Count >= 2);
        }
        Assert.Equal(2, Got.Count);
        Assert.Equal(5, Got[1].time);
        Assert.False(Got[1].showInters);
        Assert.Equal("m", Got[1].moregame);
    }
}
