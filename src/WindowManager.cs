/*
 * Opens, finds and closes the UI windows (prefab "<WindowName>" under UIRoot's layer for its Depth).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain class, not a MonoBehaviour. It is created on first use of Instance and keeps at most one
/// window per WindowName.
/// </summary>
public class WindowManager
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new WindowManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Entries can hold windows that Unity has destroyed; GetWindow treats them as missing.
    /// </summary>
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();

    public void Init()
    {
        // Only the references are forgotten here; windows already created are not destroyed.
        m_WindowDic.Clear();
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        // An existing window is reused, and a destroyed one counts as null, so its prefab is
        // instantiated again.
        WindowBase window = GetWindow<WindowBase>(Name);
        if (window == null)
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
            if (prefab == null)
            {
                Debug.LogError("Window prefab not found: " + Name);
                return null;
            }
            WindowBase template = prefab.GetComponent<WindowBase>();
            // The prefab's own m_Depth picks the parent layer, indexed by (int)depth; a prefab
            // without WindowBase goes to Mid.
            Depth depth = template != null ? template.m_Depth : Depth.Mid;
            GameObject go = Object.Instantiate(prefab, UIRoot.Instance.m_Layers[(int)depth]);
            // Renaming removes Unity's "(Clone)" suffix so the object is named after its
            // WindowName.
            go.name = Name.ToString();
            window = go.GetComponent<WindowBase>();
            // Init runs once per instance, and Open runs on every OpenWindow call.
            window.Init(Name);
            m_WindowDic[Name] = window;
        }
        window.Open();
        // If the window is not a T, the cast returns null even though the window was opened.
        return window as T;
    }

    /// <summary>
    /// 没打开过返回null
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        // Unity's overloaded != makes a destroyed window fail this test.
        if (m_WindowDic.TryGetValue(Name, out window) && window != null)
        {
            return window as T;
        }
        return null;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase window = GetWindow<WindowBase>(Name);
        if (window != null)
        {
            window.Close();
        }
    }
}
