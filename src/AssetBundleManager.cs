/*
 * Loads the StreamingAssets bundles (one per AssetBundleNames) and the assets in them.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleManager
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AssetBundleManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Bundles that finished loading, and requests still pending. A name sits in at most one of the
    /// two: LoadAssetBundleAsync skips names found in either, and CheckLoading removes a request
    /// before it stores the bundle.
    /// </summary>
    private Dictionary<AssetBundleNames, AssetBundle> m_BundleDic = new Dictionary<AssetBundleNames, AssetBundle>();
    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_LoadingDic = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    /// <summary>
    /// 每次启动重新加载
    /// </summary>
    public void Init()
    {
        // Forgets both records only; no bundle is unloaded here.
        m_BundleDic.Clear();
        m_LoadingDic.Clear();
    }

    public void LoadAssetBundleAsync(AssetBundleNames Name)
    {
        // A repeated request is ignored, so asking again for the same bundle costs nothing.
        if (m_BundleDic.ContainsKey(Name) || m_LoadingDic.ContainsKey(Name))
        {
            return;
        }
        // The enum value's name is the file name, so gamedatas loads the file "gamedatas" in
        // StreamingAssets.
        string path = Path.Combine(Application.streamingAssetsPath, Name.ToString());
        m_LoadingDic.Add(Name, AssetBundle.LoadFromFileAsync(path));
    }

    /// <summary>
    /// 是否还有资源包在加载
    /// </summary>
    public bool IsLoadAssetBundle
    {
        get
        {
            // Reading this property is also what moves finished requests into m_BundleDic, so
            // callers poll it until it turns false.
            CheckLoading();
            return m_LoadingDic.Count > 0;
        }
    }

    private void CheckLoading()
    {
        if (m_LoadingDic.Count == 0)
        {
            return;
        }
        // Finished names are collected first because the dictionary can't be changed while it is
        // enumerated.
        List<AssetBundleNames> done = new List<AssetBundleNames>();
        foreach (var pair in m_LoadingDic)
        {
            if (pair.Value.isDone)
            {
                done.Add(pair.Key);
            }
        }
        for (int i = 0; i < done.Count; i++)
        {
            AssetBundle bundle = m_LoadingDic[done[i]].assetBundle;
            m_LoadingDic.Remove(done[i]);
            // A failed load is dropped from both records, so a later LoadAssetBundleAsync for that
            // name starts a new attempt.
            if (bundle == null)
            {
                Debug.LogError("AssetBundle load failed: " + done[i]);
                continue;
            }
            m_BundleDic[done[i]] = bundle;
        }
    }

    private AssetBundle GetBundle(AssetBundleNames Name)
    {
        CheckLoading();
        AssetBundle bundle;
        // A bundle still loading counts as not loaded here, so the synchronous LoadAsset gets null
        // instead of waiting.
        if (!m_BundleDic.TryGetValue(Name, out bundle))
        {
            Debug.LogError("AssetBundle not loaded: " + Name);
        }
        return bundle;
    }

    public T LoadAsset<T>(AssetBundleNames BundleName, string AssetName) where T : Object
    {
        AssetBundle bundle = GetBundle(BundleName);
        if (bundle == null || string.IsNullOrEmpty(AssetName))
        {
            return null;
        }
        return bundle.LoadAsset<T>(AssetName);
    }

    /// <summary>
    /// 异步加载资源, 加载完成后回调
    /// </summary>
    public IEnumerator LoadAssetAsync<T>(AssetBundleNames BundleName, string AssetName, LoadFinishCallBack CallBack) where T : Object
    {
        // Must run as a coroutine. It waits frame by frame while this bundle's request is pending,
        // and the IsLoadAssetBundle read on each pass is what completes the request.
        while (m_LoadingDic.ContainsKey(BundleName) && IsLoadAssetBundle)
        {
            yield return null;
        }
        AssetBundle bundle = GetBundle(BundleName);
        if (bundle == null)
        {
            // On a missing bundle, as on a missing asset below, the coroutine ends without calling
            // CallBack, so callers get no sign of the failure.
            yield break;
        }
        AssetBundleRequest request = bundle.LoadAssetAsync<T>(AssetName);
        while (!request.isDone)
        {
            yield return null;
        }
        if (request.asset == null)
        {
            Debug.LogWarning(string.Format("Asset {0} not found in {1}", AssetName, BundleName));
            yield break;
        }
        if (CallBack != null)
        {
            CallBack(request.asset);
        }
    }
}
