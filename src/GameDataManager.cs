/*
 * The game's saved data: settings, guide flags, per-mission operations and bag, hint data; chat and item tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// 存档的JSON格式 (JsonUtility不支持字典)
    /// </summary>
    [Serializable]
    private class SaveInfo
    {
        /// <summary>
        /// Keys and Values are parallel lists, so index i of one pairs with index i of the other.
        /// Bag is filled only for mission files; the settings file leaves it empty.
        /// </summary>
        public List<string> Keys = new List<string>();
        public List<string> Values = new List<string>();
        public List<string> Bag = new List<string>();
    }

    /// <summary>
    /// File names go under persistentDataPath through FileManager; the two tables are TextAsset
    /// names in the gamedatas bundle.
    /// </summary>
    private const string SettingFile = "Setting";
    private const string TipFile = "TipConsume";
    private const string ItemTable = "ItemData";
    private const string TipTable = "TipData";

    /// <summary>
    /// In-memory copy of the Setting file; each SaveSetting rewrites the whole file from it.
    /// </summary>
    public static Dictionary<string, string> m_SettingDic = new Dictionary<string, string>();
    private static Dictionary<string, string> m_OperationDic = new Dictionary<string, string>();
    public static List<string> m_BagData = new List<string>();
    /// <summary>
    /// Mission whose operations and bag are held above. -1 means none was opened, and then changes
    /// stay in memory only.
    /// </summary>
    private static int m_NowMission = -1;

    public static Dictionary<string, int> m_ChatManDic = new Dictionary<string, int>();
    public static Dictionary<string, string[]> m_ChatParagraphDic = new Dictionary<string, string[]>();

    private static Dictionary<string, ItemType> m_ItemTypeDic;
    private static TipData m_TipData;
    /// <summary>
    /// True only when m_TipData came from the TipConsume save file rather than the table; tipData
    /// uses it to notice that the file was deleted.
    /// </summary>
    private static bool m_TipSaved;

    public static bool ServerBackInfo;
    public static long ServerTime;
    public static int ChapterIndex = 1;

    public static void Init()
    {
        m_SettingDic.Clear();
        SaveInfo info = ReadSave(SettingFile);
        // Stops at the shorter list, so a key or value without a partner is ignored.
        for (int i = 0; i < info.Keys.Count && i < info.Values.Count; i++)
        {
            m_SettingDic[info.Keys[i]] = info.Values[i];
        }
        m_OperationDic.Clear();
        m_BagData.Clear();
        m_NowMission = -1;
        // Setting the item table to null makes GetItemInfo read it again on its next call.
        m_ItemTypeDic = null;
        m_TipData = null;
        ServerBackInfo = false;
        ServerTime = 0;
        ChapterIndex = 1;
        // Falling back to the table needs the gamedatas bundle already loaded; without it and
        // without a save, tip data starts as an empty TipData.
        LoadTipData();
    }

    #region 文件
    private static SaveInfo ReadSave(string file)
    {
        string text = FileManager.ReadFile(file);
        // A missing or empty file yields an empty SaveInfo rather than null.
        return string.IsNullOrEmpty(text) ? new SaveInfo() : JsonUtility.FromJson<SaveInfo>(text);
    }

    private static void WriteSave(string file, Dictionary<string, string> dic, List<string> bag)
    {
        SaveInfo info = new SaveInfo();
        // The whole dictionary is written on every save, not only the changed key.
        foreach (var pair in dic)
        {
            info.Keys.Add(pair.Key);
            info.Values.Add(pair.Value);
        }
        if (bag != null)
        {
            info.Bag.AddRange(bag);
        }
        FileManager.WriteFile(file, JsonUtility.ToJson(info));
    }

    private static string MissionFile(int mission)
    {
        // Mission 3 is saved as "Mission3".
        return "Mission" + mission;
    }
    #endregion

    #region 设置
    public static void SaveSetting(string key, string value = "1")
    {
        m_SettingDic[key] = value;
        WriteSave(SettingFile, m_SettingDic, null);
    }

    public static bool GetSetttingData(string key, bool defaultValue = false)
    {
        string value;
        if (m_SettingDic.TryGetValue(key, out value))
        {
            // Only the string "1" counts as true, and "0" or any other stored text gives false.
            // The default applies only when the key is absent.
            return value == "1";
        }
        return defaultValue;
    }

    public static string GetSetttingData(string key, string defaultValue)
    {
        string value;
        if (m_SettingDic.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    private static int GetSettingInt(string key, int defaultValue)
    {
        int value;
        // The default goes through its string form, so a stored value that doesn't parse as an int
        // also yields the default: "abc" stored under Gold gives 0.
        return int.TryParse(GetSetttingData(key, defaultValue.ToString()), out value) ? value : defaultValue;
    }

    public static int Language
    {
        // -1 when no language was ever saved, as with LastMission below.
        get { return GetSettingInt("Language", -1); }
        set { SaveSetting("Language", value.ToString()); }
    }

    public static int Gold
    {
        get { return GetSettingInt("Gold", 0); }
        set { SaveSetting("Gold", value.ToString()); }
    }

    public static int LastMission
    {
        get { return GetSettingInt("LastMission", -1); }
        set { SaveSetting("LastMission", value.ToString()); }
    }

    public static bool IsOpenSound
    {
        get { return GetSetttingData("IsOpenSound"); }
        set { SaveSetting("IsOpenSound", value ? "1" : "0"); }
    }

    public static bool IsShowAd
    {
        // False until saved, which keeps the promotion banner and interstitials off on a fresh
        // save.
        get { return GetSetttingData("IsShowAd"); }
        set { SaveSetting("IsShowAd", value ? "1" : "0"); }
    }

    public static bool IsAppraise
    {
        get { return GetSetttingData("IsAppraise"); }
        set { SaveSetting("IsAppraise", value ? "1" : "0"); }
    }

    public static bool IsCompleteTwoMission
    {
        get { return GetSetttingData("IsCompleteTwoMission"); }
        set { SaveSetting("IsCompleteTwoMission", value ? "1" : "0"); }
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    public static bool GetQuidData(string key)
    {
        // Guide steps share the settings file under a "Quid_" prefix: key "bag" is stored as
        // "Quid_bag" with the value "1".
        return GetSetttingData("Quid_" + key);
    }

    public static void SaveQuidData(string key)
    {
        SaveSetting("Quid_" + key);
    }
    #endregion

    #region 关卡数据
    public static void GetMissionDatas(int mission)
    {
        // From here on every mission save writes to this mission's file, until another mission is
        // opened.
        m_NowMission = mission;
        m_OperationDic.Clear();
        m_BagData.Clear();
        SaveInfo info = ReadSave(MissionFile(mission));
        for (int i = 0; i < info.Keys.Count && i < info.Values.Count; i++)
        {
            m_OperationDic[info.Keys[i]] = info.Values[i];
        }
        m_BagData.AddRange(info.Bag);
    }

    public static void ClearMissionDatas(int mission)
    {
        FileManager.DeleteFile(MissionFile(mission));
        // Memory is cleared only for the current mission. m_NowMission stays set, so the next save
        // writes the file again.
        if (mission == m_NowMission)
        {
            m_OperationDic.Clear();
            m_BagData.Clear();
        }
    }

    private static void SaveMissionFile()
    {
        // 没有进入关卡时只存内存
        if (m_NowMission >= 0)
        {
            WriteSave(MissionFile(m_NowMission), m_OperationDic, m_BagData);
        }
    }

    public static bool GetOperationData(string key)
    {
        string value;
        if (string.IsNullOrEmpty(key) || !m_OperationDic.TryGetValue(key, out value))
        {
            return false;
        }
        // Any non-empty value other than "0" counts as true, so "2" is true here, unlike the
        // settings, where only "1" is.
        return !string.IsNullOrEmpty(value) && value != "0";
    }

    public static void SaveOperationData(string key)
    {
        SaveMissionData(key, "1");
    }

    public static int GetMissionData(string key, int defaultValue)
    {
        string value;
        int result;
        // A missing key, or a value that doesn't parse, gives defaultValue.
        if (!string.IsNullOrEmpty(key) && m_OperationDic.TryGetValue(key, out value) && int.TryParse(value, out result))
        {
            return result;
        }
        return defaultValue;
    }

    public static void SaveMissionData(string key, string value)
    {
        // A null or empty key is ignored, and nothing is written.
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        m_OperationDic[key] = value;
        SaveMissionFile();
    }

    public static void SaveGetBagData(string item)
    {
        // Duplicates are kept: getting the same item twice lists it twice.
        m_BagData.Add(item);
        SaveMissionFile();
    }

    public static void SaveUseBagData(string item)
    {
        // Removes only the first match. An absent item changes nothing, but the file is still
        // written.
        m_BagData.Remove(item);
        SaveMissionFile();
    }
    #endregion

    #region 对话
    /// <summary>
    /// 对话id为 段落_序号, 按序号排成段落
    /// </summary>
    public static void InitChatsManData(Dictionary<string, int> ChatPosDic)
    {
        // The positions table is copied whole, including ids that fail the paragraph format below.
        m_ChatManDic = new Dictionary<string, int>(ChatPosDic);
        Dictionary<string, List<KeyValuePair<int, string>>> paragraphs = new Dictionary<string, List<KeyValuePair<int, string>>>();
        foreach (var pair in ChatPosDic)
        {
            // Split at the last underscore: "intro_2" gives paragraph "intro" with n = 2, and
            // "a_b_10" gives "a_b" with 10. An id with no underscore, a leading one, or a suffix
            // that isn't a number is skipped.
            int split = pair.Key.LastIndexOf('_');
            int n;
            if (split <= 0 || !int.TryParse(pair.Key.Substring(split + 1), out n))
            {
                Debug.LogWarning("Chat id without <paragraph>_<n>: " + pair.Key);
                continue;
            }
            string paragraph = pair.Key.Substring(0, split);
            List<KeyValuePair<int, string>> list;
            if (!paragraphs.TryGetValue(paragraph, out list))
            {
                list = new List<KeyValuePair<int, string>>();
                paragraphs.Add(paragraph, list);
            }
            list.Add(new KeyValuePair<int, string>(n, pair.Key));
        }
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        foreach (var pair in paragraphs)
        {
            // Numeric sort, so "x_10" comes after "x_2", where a string sort would put it first.
            pair.Value.Sort((a, b) => a.Key.CompareTo(b.Key));
            string[] ids = new string[pair.Value.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = pair.Value[i].Value;
            }
            m_ChatParagraphDic.Add(pair.Key, ids);
        }
    }
    #endregion

    #region 道具
    public static ItemInfo GetItemInfo(string name)
    {
        // The item table is read on the first call and kept until Init. If the gamedatas bundle
        // isn't loaded then, the empty table is kept, and every item reads as Normal.
        if (m_ItemTypeDic == null)
        {
            m_ItemTypeDic = new Dictionary<string, ItemType>();
            TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, ItemTable);
            GameDatas datas = asset != null ? JsonUtility.FromJson<GameDatas>(asset.text) : null;
            if (datas != null && datas.Infos != null)
            {
                for (int i = 0; i < datas.Infos.Length; i++)
                {
                    string[] texts = datas.Infos[i].Texts;
                    ItemType type;
                    // Texts[0] is the item name and Texts[1] its type, matched ignoring case
                    // ("tip" gives Tip). A missing or unknown type gives Normal, and a later row
                    // with the same name overwrites the earlier one.
                    if (texts == null || texts.Length < 2 || !Enum.TryParse(texts[1], true, out type))
                    {
                        type = ItemType.Normal;
                    }
                    if (texts != null && texts.Length > 0)
                    {
                        m_ItemTypeDic[texts[0]] = type;
                    }
                }
            }
        }
        ItemType itemType;
        if (!m_ItemTypeDic.TryGetValue(name, out itemType))
        {
            itemType = ItemType.Normal;
        }
        // Sprites are loaded from the textures bundle on every call; they are not cached here.
        Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name);
        Sprite bigSprite = null;
        // Only Tip, Combi and Split items also get a large sprite, named with "Big" appended:
        // "Key" loads "KeyBig".
        if (itemType == ItemType.Tip || itemType == ItemType.Combi || itemType == ItemType.Split)
        {
            bigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name + "Big");
        }
        return new ItemInfo(name, sprite, itemType, bigSprite);
    }
    #endregion

    #region 提示
    public static TipData tipData
    {
        get
        {
            // 存档被删除后重新读表
            if (m_TipData == null || (m_TipSaved && !FileManager.Exists(TipFile)))
            {
                // Reloads when nothing is loaded, or when the data came from the save file and
                // that file is gone, so a deleted save falls back to the table.
                LoadTipData();
            }
            return m_TipData;
        }
    }

    private static void LoadTipData()
    {
        m_TipData = null;
        m_TipSaved = false;
        // Sources are tried in order: the save file, then the TipData table in gamedatas, then an
        // empty TipData.
        string text = FileManager.ReadFile(TipFile);
        if (!string.IsNullOrEmpty(text))
        {
            m_TipData = JsonUtility.FromJson<TipData>(text);
            m_TipSaved = true;
        }
        if (m_TipData == null)
        {
            TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, TipTable);
            if (asset != null)
            {
                m_TipData = JsonUtility.FromJson<TipData>(asset.text);
            }
        }
        if (m_TipData == null)
        {
            m_TipData = new TipData();
        }
        // tipConsume is made non-null, so callers can add to it without a check.
        if (m_TipData.tipConsume == null)
        {
            m_TipData.tipConsume = new List<TipsInfo>();
        }
    }

    public static void SaveTipData(TipData data)
    {
        // The given object itself becomes current, so later changes to it show up in tipData at
        // once but reach the file only through another SaveTipData.
        m_TipData = data;
        FileManager.WriteFile(TipFile, JsonUtility.ToJson(data));
        m_TipSaved = true;
    }
    #endregion
}
