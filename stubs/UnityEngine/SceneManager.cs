// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders the host registers by name (the build's scene list).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    internal string n;
    public string name => n;
    // The loaded scene's root objects (active or not; not DontDestroyOnLoad ones), in creation order.
    public GameObject[] GetRootGameObjects()
    {
        var l = new List<GameObject>();
        if (n == SceneManager.active)
            foreach (var g in Engine.objects) if (!g.destroyed && g.tr.parentT is null && !g.ddol) l.Add(g);
        return l.ToArray();
    }
}

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    internal static string active = "";

    /// <summary>Adds a scene to the build's list: its builder creates the scene's objects, which wake after it returns.</summary>
    public static void Register(string name, Action build) => builders[name] = build;
    /// <summary>Loads at the end of the current frame: everything not DontDestroyOnLoad is destroyed, then the builder runs.</summary>
    public static void LoadScene(string sceneName)
    {
        if (sceneName != null && builders.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
        else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
    }
    public static Scene GetActiveScene() => new Scene { n = active };
}
