/*
 * A gamedatas table as JsonUtility reads it: {"Infos":[{"Texts":["id", ...]}]}.
 */
using System;

[Serializable]
public class GameDatas
{
    public GameDataInfo[] Infos;
}

[Serializable]
public class GameDataInfo
{
    public string[] Texts;
}
