// Stand-in for Unity's UnityEngine.PlayerPrefs: values in memory, saved to (and loaded from) a text file the host names.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    static string path;

    /// <summary>The save file (one "i|s TAB key TAB value" line a key). Setting it replaces the values with the file's.</summary>
    public static string FilePath
    {
        get => path;
        set
        {
            path = value;
            values.Clear();
            if (string.IsNullOrEmpty(value) || !File.Exists(value)) return;
            foreach (var line in File.ReadAllLines(value))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                if (p[0] == "i" && int.TryParse(p[2], out var i)) values[Unescape(p[1])] = i;
                else if (p[0] == "s") values[Unescape(p[1])] = Unescape(p[2]);
            }
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value ?? "";
    public static void DeleteAll() => values.Clear();

    /// <summary>
    /// Values reach the file only here; Unity also writes PlayerPrefs to disk on quit, which this
    /// stub never does.
    /// </summary>
    public static void Save()
    {
        if (string.IsNullOrEmpty(path)) return;
        var sb = new StringBuilder();
        foreach (var kv in values)
            sb.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
        var dir = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(path, sb.ToString());
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
    static string Unescape(string s)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
