/*
 * Hint pictures bought with gold (gamedatas "TipData", saved as file "TipConsume") and one hint's record.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TipData
{
    public List<TipsInfo> tipConsume = new List<TipsInfo>();

    public TipsInfo GetTipInfoByID(int id)
    {
        for (int i = 0; i < tipConsume.Count; i++)
        {
            if (tipConsume[i].ID == id)
            {
                return tipConsume[i];
            }
        }
        return null;
    }
}

[Serializable]
public class TipsInfo
{
    public int ID;
    public bool unlock;
    public int useGold;
    public string condition;
    public string picName;
}
