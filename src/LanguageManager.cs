/*
 * Loads localised strings from two JSON tables in the gamedatas bundle, where each row holds an id
 * in column 0 and translations in later columns, and keeps the column chosen by
 * GameDataManager.Language. Init first derives that language from the system language when it is
 * -1. Chat rows also carry a number in column 8, which is parsed and passed to
 * GameDataManager.InitChatsManData. GetText then looks strings up by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
    private Dictionary<string, string> m_SpriteDic = new Dictionary<string, string>();

    public void Init()
    {
        if (GameDataManager.Language == -1)
        {
            GameDataManager.Language = GetNowLanguage();
        }
        GetLanguageInfo();
    }

    public void GetLanguageInfo()
    {
        // Clearing first lets this be run again after the language changes.
        m_SpriteDic.Clear();
        m_TextDic.Clear();
        TextAsset TAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");
        GameDatas TextInfos = JsonUtility.FromJson<GameDatas>(TAsset.text);
        for (int i = 0; i < TextInfos.Infos.Length; i++)
        {
            // Dictionary.Add throws on a duplicate id, including an id that appears in both
            // tables.
            m_TextDic.Add(TextInfos.Infos[i].Texts[0], TextInfos.Infos[i].Texts[GameDataManager.Language]);
        }

        TAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatText");
        GameDatas ChatInfos = JsonUtility.FromJson<GameDatas>(TAsset.text);
        Dictionary<string, int> ChatPosDic = new Dictionary<string, int>();
        for (int i = 0; i < ChatInfos.Infos.Length; i++)
        {
            m_TextDic.Add(ChatInfos.Infos[i].Texts[0], ChatInfos.Infos[i].Texts[GameDataManager.Language]);
            // Column 8 of every chat row must parse as an int, or int.Parse throws.
            ChatPosDic.Add(ChatInfos.Infos[i].Texts[0], int.Parse(ChatInfos.Infos[i].Texts[8]));
        }
        GameDataManager.InitChatsManData(ChatPosDic);
    }

    public string GetText(string id)
    {
        string RealText = string.Empty;
        // A missing id logs an error and yields an empty string.
        if (!m_TextDic.TryGetValue(id, out RealText))
        {
            RealText = string.Empty;
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        return RealText;
    }

    public Sprite GetSpriteText(string id)
    {
        string SpritePath;
        if (!m_SpriteDic.TryGetValue(id, out SpritePath))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        Sprite RealSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, SpritePath);
        return RealSprite;
    }

    /// <summary>
    /// The result is a column index into Texts, 1 to 7, since column 0 holds ids; e.g. Japanese
    /// gives 6, so Texts[6] is used, and unlisted languages fall back to 2 like English.
    /// </summary>
    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                {
                    return 1;
                }
            case SystemLanguage.English:
                {
                    return 2;
                }
            case SystemLanguage.German:
                {
                    return 3;
                }
            case SystemLanguage.Russian:
                {
                    return 4;
                }
            case SystemLanguage.French:
                {
                    return 5;
                }
            case SystemLanguage.Japanese:
                {
                    return 6;
                }
            case SystemLanguage.Korean:
                {
                    return 7;
                }
            default:
                {
                    return 2;
                }
        }
    }

}
