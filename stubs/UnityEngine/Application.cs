// Stand-in for Unity's UnityEngine.Application and Screen: platform (settable by the host), frame rate, URLs, screen size and safe area.
namespace UnityEngine;

public enum RuntimePlatform
{
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
    LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
}

public static class Application
{
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
    public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
    public static int targetFrameRate { get; set; } = -1;
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
}

public static class Screen
{
    public static int width { get; set; } = 1125;
    public static int height { get; set; } = 2436;
    // On IPhonePlayer a notched phone's: inset 132 pixels at the top and 102 at the bottom; elsewhere the whole screen.
    public static Rect safeArea => Application.platform == RuntimePlatform.IPhonePlayer ? new Rect(0, 102, width, height - 234) : new Rect(0, 0, width, height);
}
