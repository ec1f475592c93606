// Stand-in for the Unity engine, written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The host registers how to build each scene; a load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        internal static string pending;

        public static void register(string sceneName, System.Action build)
        {
            builders[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void loadPending()
        {
            System.Action build = builders[pending];
            pending = null;
            build();
        }
    }
}
