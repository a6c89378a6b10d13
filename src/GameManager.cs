/*
 * Boots the game and moves the player between the start screen and missions. Awake fixes the frame
 * rate and background behaviour, queues an asynchronous load of every AssetBundleNames bundle, and
 * starts a coroutine that polls once per frame until loading ends before calling Init. Init builds
 * the UI root, then initialises the window, mission, sound, language and purchase managers in that
 * order and opens the start window. StartMission, GoTo and BackToStart keep
 * GameDataManager.LastMission, the bag window and the current mission in step. Sending the app to
 * the background may show a banner ad, but not while a purchase is running or the start or store
 * window is visible.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the lazy getters of HttpRequestManager, MissionManager and SoundManager add
    /// components to this object, so they fail if used before Awake has run.
    /// </summary>
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        Application.targetFrameRate = 30;

        Application.backgroundLoadingPriority = ThreadPriority.High;

        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();

        // Loads are only started here; Init cannot run yet because the bundles finish later.
        foreach (var Name in System.Enum.GetValues(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)Name);
        }

        StartCoroutine(WaitForLoadAllAssetBundles());
    }


    public void Init()
    {
        GameDataManager.Init();
        // Mission0 is marked reached on every launch, using the same "Mission" plus index key that
        // GoTo writes.
        GameDataManager.SaveSetting("Mission0", "1");

        // UIRoot must exist before the managers below, since MissionManager.Init reads its panels
        // from UIRoot.Instance.
        GameObject UIRootTemp = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot"));
        UIRootTemp.GetComponent<UIRoot>().Init();

        WindowManager.Instance.Init();
        MissionManager.Instance.Init();
        SoundManager.Instance.Init();
        LanguageManager.Instance.Init();
        IAPManager.Instance.Init();
        ServerBackInfo();

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    public void StartMission(int MissionIndex)
    {
        Window_Bag Window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Before the bag window exists there is no bag to reset, so only the mission data is
        // loaded; re-entering the same mission keeps the bag as it was.
        if (Window == null)
        {
            GameDataManager.GetMissionDatas(MissionIndex);
            GameDataManager.LastMission = MissionIndex;
        }
        else if (MissionIndex != GameDataManager.LastMission)
        {
            GameDataManager.GetMissionDatas(MissionIndex);

            Window.Clear();
            Window.ResetBagInfo();
            GameDataManager.LastMission = MissionIndex;
        }

        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        // The index is cast straight to MissionName, so it must equal that enum member's value.
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
    }
    /// <summary>
    /// Expects the bag and start windows to exist already, since their GetWindow results are used
    /// without a null check.
    /// </summary>
    public void GoTo(int MissionIndex, bool IsSave = true)
    {
        // With IsSave false the data of another mission is loaded but LastMission keeps its old
        // value, so a later StartMission compares against that.
        if (IsSave)
        {
            GameDataManager.LastMission = MissionIndex;
        }
        GameDataManager.GetMissionDatas(MissionIndex);

        Window_Bag Window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        Window.Clear();
        Window.ResetBagInfo();

        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
        // Marks the mission as reached; index 3 writes key "Mission3".
        GameDataManager.SaveSetting("Mission" + MissionIndex, "1");

        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshMission(MissionIndex);

    }

    public void BackToStart()
    {
        SoundManager.Instance.PlayBGM(SoundName.startBgm);
        // The current mission is closed before ClearAll destroys all cached missions and popups.
        MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        MissionManager.Instance.ClearAll();
    }

    private void ServerBackInfo()
    {
        // The Unix epoch is converted to local time so that subtracting it from the local
        // DateTime.Now gives elapsed time; ticks are 100 ns, so dividing by 10,000,000 gives
        // seconds, e.g. 36,000,000,000 ticks become 3600.
        System.DateTime START_TIME = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        long Time = (System.DateTime.Now.Ticks - START_TIME.Ticks) / 10000000;

        GameDataManager.ServerBackInfo = true;
        GameDataManager.ServerTime = Time;

        // Runs only on the first launch: it stores the install time and turns sound and ads on,
        // and the SaveInstallTime flag stops it repeating.
        if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
        {
            GameDataManager.SaveSetting("InstallTime", Time.ToString());
            GameDataManager.SaveSetting("SaveInstallTime", "1");
            GameDataManager.IsOpenSound = true;
            GameDataManager.IsShowAd = true;
        }
    }

    public void GameTimeScale(float Scale)
    {
        Time.timeScale = Scale;
        // Both audio sources follow the time scale, so a scale of 0.5 plays music and effects at
        // half pitch.
        SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
    }


    private IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            yield return null;
        }
        Init();
    }

    private void OnApplicationPause(bool value)
    {
        // True means the app is going to the background.
        if (value)
        {
            if (IAPManager.Instance.m_IsPurchasing)
            {
                return;
            }

            Window_Start Window = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (Window != null && Window.gameObject.activeInHierarchy)
            {
                return;
            }
            Window_Store WindowStore = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            if (WindowStore != null && WindowStore.gameObject.activeInHierarchy)
            {
                return;
            }

            if (GameDataManager.GetQuidData("guid06"))
            {
                Ad_Manager.Instance.ShowCenterBanner();
            }
        }
    }
}
