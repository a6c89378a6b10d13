/*
 * UIRoot's guide: InitClick highlights a circle at a position (canvas space, from the centre); its click
 * saves the guide key, hides the guide, passes the click on to the button under the circle and calls back.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideClick : MonoBehaviour
{
    public RectTransform m_Circle;    //高亮的圆
    public Button m_BtnCircle;

    private string m_Key;
    private System.Action m_Done;

    void Awake()
    {
        m_BtnCircle.onClick.AddListener(Btn_Click);
    }

    public void InitClick(Vector2 pos, int radius, string key, System.Action done)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        m_Circle.anchoredPosition = pos;
        m_Circle.sizeDelta = new Vector2(radius * 2, radius * 2);
        m_Key = key;
        m_Done = done;
    }

    public void Btn_Click()
    {
        if (!gameObject.activeInHierarchy || m_Key == null)
            return;
        string Key = m_Key;
        System.Action Done = m_Done;
        m_Key = null;
        m_Done = null;
        GameDataManager.SaveQuidData(Key);
        gameObject.SetActive(false);
        // 穿透：点击圆下面的按钮
        Button Under = FindButtonAt(m_Circle.anchoredPosition);
        if (Under != null)
        {
            Under.onClick.Invoke();
        }
        if (Done != null)
        {
            Done();
        }
    }

    /// <summary>
    /// The last-drawn active, interactable button under pos that a click could hit (its graphic enabled, a raycast target); positions add up anchoredPosition from UIRoot down.
    /// </summary>
    Button FindButtonAt(Vector2 pos)
    {
        Button Found = null;
        Transform Root = UIRoot.Instance.transform;
        for (int i = 0; i < Root.childCount; i++)
        {
            Search(Root.GetChild(i), Vector2.zero, pos, ref Found);
        }
        return Found;
    }

    void Search(Transform t, Vector2 parentPos, Vector2 pos, ref Button Found)
    {
        if (!t.gameObject.activeInHierarchy || t == transform)
            return;
        RectTransform rt = t as RectTransform;
        Vector2 center = parentPos + (rt != null ? rt.anchoredPosition : Vector2.zero);
        Button b = t.GetComponent<Button>();
        Graphic g = t.GetComponent<Graphic>();
        if (b != null && b.enabled && b.interactable && g != null && g.enabled && g.raycastTarget && rt != null
            && Mathf.Abs(pos.x - center.x) <= rt.sizeDelta.x / 2 && Mathf.Abs(pos.y - center.y) <= rt.sizeDelta.y / 2)
        {
            Found = b;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Search(t.GetChild(i), center, pos, ref Found);
        }
    }
}
