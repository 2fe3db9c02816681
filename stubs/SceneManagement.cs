// Stand-in for Unity's scene manager, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    internal static readonly List<GameObject> objects = new();
    static Scene active;
    public static Action sceneBuilder;

    public static Scene GetActiveScene() => active;

    /// <summary>
    /// Rebuilds at once; Unity finishes loading next frame.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        active.name = sceneName;
        objects.Clear();
        sceneBuilder();
    }
}
