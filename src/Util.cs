/*
 * Reads and writes text files under the project's Resources folder and reads raw bytes from
 * persistentDataPath. It also keeps strings in PlayerPrefs, using fileName as the key.
 */
using System.Text;
using System.IO;
using UnityEngine;

public static class Util
{
    public static string ReadFileFromResources(string fileName)
    {
        var textAsset = Resources.Load(fileName) as TextAsset;
        return textAsset != null ? textAsset.text : System.IO.File.ReadAllText(Application.dataPath + "/Resources/" + fileName + ".txt");
    }

    public static void WriteFileToResources(string fileName, string content)
    {
        System.IO.File.WriteAllText(Application.dataPath + "/Resources/" + fileName + ".txt", content);
    }

    public static byte[] ReadByteFromStream(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;

        return System.IO.File.ReadAllBytes(path);
    }

    public static string Get(string fileName)
    {
        // Returns an empty string when the key has never been written.
        return PlayerPrefs.GetString(fileName, string.Empty);
    }

    public static void Write(string fileName, string content)
    {
        PlayerPrefs.SetString(fileName, content);
    }
}
