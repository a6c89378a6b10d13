/*
 * Extension methods of the scripts: alpha fades and settings of Images and Texts, language texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
    /// <summary>
    /// 默认渐变时间
    /// </summary>
    public const float FadeTime = 0.5f;

    //每个Graphic当前的渐变序号, 新的渐变或直接设置会让旧的停下
    private static Dictionary<Graphic, int> m_FadeIds = new Dictionary<Graphic, int>();
    /// <summary>
    /// Counter shared by all graphics; each fade takes the next value, so ids never repeat within a
    /// run.
    /// </summary>
    private static int m_FadeId;

    public static void Show(this Graphic graphic)
    {
        Fade(graphic, 1, FadeTime);
    }

    public static void Show(this Graphic graphic, float seconds)
    {
        Fade(graphic, 1, seconds);
    }

    public static void Hide(this Graphic graphic)
    {
        Fade(graphic, 0, FadeTime);
    }

    public static void ShowTranslucent(this Graphic graphic, float alpha)
    {
        Fade(graphic, alpha, FadeTime);
    }

    public static void Visiable(this Graphic graphic)
    {
        SetAlpha(graphic, 1);
    }

    public static void InVisiable(this Graphic graphic)
    {
        SetAlpha(graphic, 0);
    }

    public static void Shadow(this Graphic graphic, float alpha)
    {
        SetAlpha(graphic, alpha);
    }

    public static void SetText(this Text text, TextID id)
    {
        // The enum's number is the key: a TextID of value 5 looks up "5".
        text.text = LanguageManager.Instance.GetText(((int)id).ToString());
    }

    public static void SetText(this Text text, string id)
    {
        text.text = LanguageManager.Instance.GetText(id);
    }

    /// <summary>
    /// 立即设置透明度（停掉正在进行的渐变）
    /// </summary>
    private static void SetAlpha(Graphic graphic, float alpha)
    {
        // Dropping the entry makes any running Fading for this graphic stop at its next frame
        // check.
        m_FadeIds.Remove(graphic);
        Color c = graphic.color;
        c.a = alpha;
        graphic.color = c;
    }

    private static void Fade(Graphic graphic, float alpha, float seconds)
    {
        // A zero or negative duration sets the alpha at once, so Fading never divides by it.
        if (seconds <= 0)
        {
            SetAlpha(graphic, alpha);
            return;
        }
        int id = ++m_FadeId;
        // Overwriting the entry retires any older fade that is still running on the same graphic.
        m_FadeIds[graphic] = id;
        CoroutineManager.Instance.StartCoroutine(Fading(graphic, alpha, seconds, id));
    }

    private static IEnumerator Fading(Graphic graphic, float alpha, float seconds, int id)
    {
        float from = graphic.color.a;
        float time = 0;
        int now;
        while (time < seconds)
        {
            yield return null;
            // Stops when the graphic was destroyed, or when a newer Fade or a SetAlpha replaced or
            // removed its id.
            if (graphic == null || !m_FadeIds.TryGetValue(graphic, out now) || now != id)
                yield break;
            time += Time.deltaTime;
            Color c = graphic.color;
            // Lerp clamps its fraction, so a last frame past seconds lands exactly on alpha.
            // Fading from 0 to 1 over 0.5 s gives an alpha of 0.4 after 0.2 s.
            c.a = Mathf.Lerp(from, alpha, time / seconds);
            graphic.color = c;
        }
        // Only this fade's own entry can be here, as no frame passed since the check.
        m_FadeIds.Remove(graphic);
    }
}
