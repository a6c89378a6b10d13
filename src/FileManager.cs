/*
 * Save files by name under Application.persistentDataPath (the path is built at each call).
 */
using System.IO;
using UnityEngine;

public static class FileManager
{
    private static string GetPath(string name)
    {
        // Every name is relative to persistentDataPath; a name with folders, such as "a/b", lands
        // in a subfolder.
        return Path.Combine(Application.persistentDataPath, name);
    }

    public static bool Exists(string name)
    {
        return File.Exists(GetPath(name));
    }

    /// <summary>
    /// 读文件, 没有时返回null
    /// </summary>
    public static string ReadFile(string name)
    {
        string path = GetPath(name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void WriteFile(string name, string text)
    {
        string path = GetPath(name);
        // Creates any missing folder first, so nested names can be written.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    public static void DeleteFile(string name)
    {
        string path = GetPath(name);
        // A missing file is simply skipped; nothing is thrown.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
