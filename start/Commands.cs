// The start's typed commands: what the user does, one line at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// `&lt;object path&gt; &lt;Method&gt; [argument]` sends a message to every component of an active object
/// that has the method (a button press wired to it); `type &lt;path&gt; &lt;text&gt;` sets the input there; `wait &lt;seconds&gt;` runs game
/// time; `load &lt;scene&gt;` loads a scene of the start; `key &lt;KeyCode&gt;` presses a key for a frame (Escape: the phone's back key); `screen [path]`
/// prints the active objects and each widget's text, sprite or value (a partly filled image's fill); `quit` stops.
/// </summary>
public static class Commands
{
    static readonly string[] shownMembers = { "text", "spriteName", "sprite", "value", "isOn", "fillAmount" };

    /// <summary>Runs one line; returns false when the program should stop.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        var word = line.Split(' ')[0];
        var rest = line.Substring(word.Length).Trim();
        switch (word)
        {
            case "quit":
                return false;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) output.WriteLine("wait needs a number of seconds");
                else PlayerLoop.RunSeconds(seconds);
                return !PlayerLoop.QuitRequested;
            case "screen":
                Screen(rest, output);
                return true;
            case "type":
                Type(rest, output);
                break;
            case "load":
                UnityEngine.SceneManagement.SceneManager.LoadScene(rest);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            default:
                Send(line, output);
                break;
        }
        PlayerLoop.RunFrames(1);
        return !PlayerLoop.QuitRequested;
    }

    /// <summary>Splits "path with spaces Method argument": the path is the longest prefix that names an active object.</summary>
    static GameObject FindTarget(string[] words, out int used)
    {
        for (used = words.Length; used > 0; used--)
        {
            var found = Find(string.Join(" ", words.Take(used)));
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// GameObject.Find, where a segment "name#n" names the n-th (from 1) of the active siblings
    /// that share that name, as rows a grid clones do.
    /// </summary>
    static GameObject Find(string path)
    {
        var parts = path.Split('/');
        int numbered = Array.FindIndex(parts, part => part.LastIndexOf('#') > 0);
        if (numbered < 0) return GameObject.Find(path);
        var parent = numbered == 0 ? null : Find(string.Join("/", parts.Take(numbered)));
        if (numbered > 0 && parent == null) return null;
        var level = parent == null ? PlayerLoop.Roots.Select(root => root.transform) : parent.transform.Cast<Transform>();
        Transform found = null;
        foreach (var part in parts.Skip(numbered))
        {
            int hash = part.LastIndexOf('#'), n = 1;
            var name = hash > 0 && int.TryParse(part.Substring(hash + 1), out n) ? part.Substring(0, hash) : part;
            found = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
            if (found == null) return null;
            level = found.Cast<Transform>();
        }
        return found.gameObject;
    }

    static void Send(string line, TextWriter output)
    {
        var words = line.Split(' ');
        var target = FindTarget(words.Take(words.Length - 1).ToArray(), out int used);
        if (target == null)
        {
            output.WriteLine("no active object at " + string.Join(" ", words.Take(words.Length - 1)));
            return;
        }
        var collider = target.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            output.WriteLine(target.name + " is disabled: its collider is off, so the press does nothing");
            return;
        }
        var method = words[used];
        var argument = used + 1 < words.Length ? string.Join(" ", words.Skip(used + 1)) : null;
        bool received = false;
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            var candidate = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (candidate == null) continue;
            received = true;
            try
            {
                var arguments = argument == null ? null : new[] { Convert(argument, candidate.GetParameters()[0].ParameterType) };
                var result = candidate.Invoke(component, arguments);
                if (result is System.Collections.IEnumerator routine) component.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException) { output.WriteLine("cannot read '" + argument + "' as " + candidate.GetParameters()[0].ParameterType.Name); }
        }
        if (!received) output.WriteLine(target.name + " has no method " + method + (argument == null ? "()" : "(argument)"));
    }

    /// <summary>
    /// A typed argument as the method's parameter; a touch (Gesture) is "x,y" or "x,y,dx,dy" in
    /// screen pixels, with one finger on the screen, or "x,y,dx,dy,n" with n fingers on it; an
    /// event's data (a drop) is the path of the object selected, the one dropped.
    /// </summary>
    static object Convert(string text, System.Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(HedgehogTeam.EasyTouch.Gesture))
        {
            var n = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            HedgehogTeam.EasyTouch.EasyTouch.SetTouchCount(n.Length > 4 ? (int)n[4] : 1);
            var position = new Vector2(n[0], n[1]);
            var delta = n.Length > 3 ? new Vector2(n[2], n[3]) : Vector2.zero;
            return new HedgehogTeam.EasyTouch.Gesture { position = position, startPosition = position - delta, deltaPosition = delta };
        }
        if (typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(type))
        {
            var data = (UnityEngine.EventSystems.BaseEventData)Activator.CreateInstance(type);
            data.selectedObject = Find(text) ?? throw new ArgumentException(text);
            return data;
        }
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Type(string rest, TextWriter output)
    {
        var words = rest.Split(' ');
        var target = FindTarget(words.Take(words.Length - 1).ToArray(), out int used);
        var input = target == null ? null : new[] { "value", "text" }
            .SelectMany(name => target.GetComponents<MonoBehaviour>().Select(c => new { c, p = c.GetType().GetProperty(name) }))
            .FirstOrDefault(x => x.p != null && x.p.PropertyType == typeof(string) && x.p.CanWrite);
        if (input == null)
        {
            output.WriteLine("no input at " + string.Join(" ", words.Take(Math.Max(used, 1))));
            return;
        }
        input.p.SetValue(input.c, string.Join(" ", words.Skip(used)));
    }

    static void Screen(string path, TextWriter output)
    {
        IEnumerable<GameObject> tops = PlayerLoop.Roots;
        if (path.Length > 0)
        {
            var top = Find(path);
            if (top == null) { output.WriteLine("no active object at " + path); return; }
            tops = new[] { top };
        }
        foreach (var top in tops) Print(top.transform, 0, output);
    }

    static void Print(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var shown = new List<string>();
        foreach (var component in t.gameObject.GetComponents<Component>())
        {
            if (component.GetType().Assembly != typeof(UnityEngine.Object).Assembly) continue;
            foreach (var member in shownMembers)
            {
                var property = component.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
                if (property == null || property.GetIndexParameters().Length > 0) continue;
                var value = property.GetValue(component);
                if (member == "fillAmount" && (float)value == 1f) continue;
                if (value is Sprite sprite) value = sprite.name.Length > 0 ? sprite.name : sprite.texture.width + "x" + sprite.texture.height;
                if (value != null && !(value is UnityEngine.Object)) shown.Add(member + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
        output.WriteLine(new string(' ', depth * 2) + t.name + (shown.Count > 0 ? "  [" + string.Join(", ", shown) + "]" : ""));
        foreach (Transform child in t) Print(child, depth + 1, output);
    }
}
