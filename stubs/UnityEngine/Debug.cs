// Stand-in for Unity's UnityEngine.Debug (console output plus the host's Logged event) and Gizmos (no-ops).
using System;

namespace UnityEngine;

public enum LogType { Error, Assert, Warning, Log, Exception }

public static class Debug
{
    public static event Action<LogType, string> Logged;

    static void Write(LogType type, object message)
    {
        string s = message?.ToString() ?? "Null";
        Console.WriteLine(type == LogType.Log ? s : type + ": " + s);
        Logged?.Invoke(type, s);
    }
    public static void Log(object message) => Write(LogType.Log, message);
    public static void LogWarning(object message) => Write(LogType.Warning, message);
    public static void LogError(object message) => Write(LogType.Error, message);
    // The exception with its stack, cut where the engine's reflection call begins.
    public static void LogException(Exception exception)
    {
        var s = exception.ToString();
        int i = s.IndexOf("\n   at InvokeStub_", StringComparison.Ordinal), j = s.IndexOf("\n   at System.Reflection.", StringComparison.Ordinal);
        if (i < 0 || j >= 0 && j < i) i = j;
        Write(LogType.Exception, i > 0 ? s.Substring(0, i) : s);
    }
}

public static class Gizmos
{
    public static Color color { get; set; }
    public static void DrawLine(Vector3 from, Vector3 to) { }
    public static void DrawWireSphere(Vector3 center, float radius) { }
}
