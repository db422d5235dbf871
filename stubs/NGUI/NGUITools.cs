// Stand-in for NGUI's helpers NGUITools, NGUIMath and RealTime, and for its Localization (in namespace NGUI: the game aliases another Localization).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>A clone of prefab under parent (Awake sees the parent), at local position zero, no rotation, scale one, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = parent != null ? UnityEngine.Object.Instantiate(prefab, parent.transform, false) : UnityEngine.Object.Instantiate(prefab);
        if (go == null || parent == null) return go;
        var t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>Deactivates and detaches every child at once (so the next layout does not see them), then destroys them at the frame's end.</summary>
    public static void DestroyChildren(this Transform t)
    {
        if (t == null) return;
        while (t.childCount > 0)
        {
            var child = t.GetChild(0);
            child.gameObject.SetActive(false);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>Destroys obj at the frame's end; a GameObject (or Transform's object) is deactivated and detached from its parent at once.</summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        var go = obj as GameObject ?? (obj as Transform)?.gameObject;
        if (go == null) { UnityEngine.Object.Destroy(obj); return; }
        go.SetActive(false);
        go.transform.parent = null;
        UnityEngine.Object.Destroy(go);
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    /// <summary>The T on go or on the nearest object above it, active or not.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (var t = trans; t != null; t = t.parent)
        {
            var comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>Index wrapped into 0..max-1 (0 when max is below 1).</summary>
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        val %= max;
        return val < 0 ? val + max : val;
    }

    /// <summary>
    /// Lets velocity (units per second) decay for deltaTime seconds, keeping (1 - strength/1000) of
    /// it per millisecond, and returns the distance covered meanwhile.
    /// </summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        deltaTime = Mathf.Min(deltaTime, 1f);
        float keep = 1f - strength * 0.001f;
        if (keep >= 1f) return velocity * deltaTime;
        if (keep <= 0f) { velocity = Vector3.zero; return Vector3.zero; }
        float k = -Mathf.Log(keep) * 1000f;
        float left = Mathf.Exp(-k * deltaTime);
        var covered = velocity * ((1f - left) / k);
        velocity *= left;
        return covered;
    }

    /// <summary>The bounds of the active widgets at or below content, in relativeTo's space (zero-sized at content's position when there are none).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        var b = new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        foreach (var w in content.GetComponentsInChildren<UIWidget>(false))
        {
            if (!w.enabled) continue;
            var wb = w.CalculateBounds(relativeTo);
            if (!any) { b = wb; any = true; } else b.Encapsulate(wb);
        }
        return b;
    }

    /// <summary>Sorting as UIGrid/UITable number it: 1 by name, 2 by x, 3 by y from the top; else sibling order. Stable.</summary>
    internal static List<Transform> SortChildren(List<Transform> list, int sorting)
    {
        switch (sorting)
        {
            case 1: return list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
            case 2: return list.OrderBy(t => t.localPosition.x).ToList();
            case 3: return list.OrderByDescending(t => t.localPosition.y).ToList();
            default: return list;
        }
    }
}

/// <summary>Time that ignores the time scale.</summary>
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

namespace NGUI
{
    /// <summary>
    /// NGUI's Localization. Texts come in NGUI's CSV form (first line "KEY,English,Farsi,...", then
    /// "key,text,text"; quoted fields may hold commas, quotes ("") and line breaks; "\n" in a text
    /// is a line break), from LoadCSV or, on first use, from Resources/Localization. Get gives the
    /// text of the current language (the first language's when its own is empty), or the key when
    /// there is none. language is kept in PlayerPrefs "Language" (so in each data folder); it is
    /// the first known language until one is set; setting it relabels the active UILocalize.
    /// </summary>
    public static class Localization
    {
        static Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
        static string[] languages = new string[0];
        static bool loaded;

        public static string[] knownLanguages { get { EnsureLoaded(); return (string[])languages.Clone(); } }

        public static string language
        {
            get { EnsureLoaded(); return PlayerPrefs.GetString("Language", languages.Length > 0 ? languages[0] : "English"); }
            set
            {
                if (string.IsNullOrEmpty(value) || value == language) return;
                PlayerPrefs.SetString("Language", value);
                Relabel();
            }
        }

        public static bool LoadCSV(TextAsset asset) { return asset != null && LoadCSV(asset.text); }
        public static bool LoadCSV(byte[] bytes) { return bytes != null && LoadCSV(Encoding.UTF8.GetString(bytes)); }

        /// <summary>Replaces every text with those of the CSV; false when it has no header with a language.</summary>
        public static bool LoadCSV(string csv)
        {
            loaded = true;
            var rows = ReadCSV(csv ?? "");
            if (rows.Count == 0 || rows[0].Length < 2) return false;
            languages = rows[0].Skip(1).Select(l => l.Trim()).ToArray();
            texts = new Dictionary<string, string[]>();
            foreach (var row in rows.Skip(1))
            {
                if (row.Length == 0 || string.IsNullOrEmpty(row[0])) continue;
                texts[row[0].Trim()] = row.Skip(1).Select(s => s.Replace("\\n", "\n")).ToArray();
            }
            Relabel();
            return true;
        }

        public static string Get(string key)
        {
            if (key == null) return null;
            EnsureLoaded();
            if (!texts.TryGetValue(key, out var values) || values.Length == 0) return key;
            int index = Array.IndexOf(languages, language);
            string text = index >= 0 && index < values.Length ? values[index] : null;
            return string.IsNullOrEmpty(text) ? values[0] : text;
        }

        static void EnsureLoaded()
        {
            if (loaded) return;
            loaded = true;
            var asset = Resources.Load<TextAsset>("Localization");
            if (asset != null) LoadCSV(asset.text);
        }

        static void Relabel()
        {
            foreach (var localize in UnityEngine.Object.FindObjectsOfType<UILocalize>())
                if (localize.enabled) localize.OnLocalize();
        }

        static List<string[]> ReadCSV(string text)
        {
            var rows = new List<string[]>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                    continue;
                }
                if (c == '\uFEFF') continue;
                if (c == '"') { quoted = true; any = true; }
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row.ToArray()); }
                    row.Clear(); field.Clear(); any = false;
                }
                else field.Append(c);
            }
            if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row.ToArray()); }
            return rows;
        }
    }
}
