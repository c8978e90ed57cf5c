// Stand-in for Unity's UI (UnityEngine.UI) and scene manager (UnityEngine.SceneManagement), not Unity
// itself: the members the game's scripts call. Scene files are not here: the host registers a loader
// per scene name that builds the scene's objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Button : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();
        internal static string active = "";
        internal static string pending;

        public static Scene GetActiveScene() => new Scene { name = active };
        // Loads at the end of the frame: the scene's objects go but the DontDestroyOnLoad ones.
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
