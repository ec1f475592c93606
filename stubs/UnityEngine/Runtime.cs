// Stand-in for the Unity engine, written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        // Every frame is one fixed step.
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode
    {
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        E,
        Q,
        R
    }

    /// <summary>
    /// Set by the host. Keys and buttons pressed this frame are released at its end; held keys stay
    /// until the host lets them go.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<string> heldKeys = new HashSet<string>();
        public static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        public static readonly HashSet<int> pressedButtons = new HashSet<int>();

        public static bool GetKey(string name) { return heldKeys.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return pressedKeys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return pressedButtons.Contains(button); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // Read by the host, which then ends.
        public static bool quitCalled;

        public static void Quit() { quitCalled = true; }
    }

    /// <summary>
    /// Assets the host registered by path. They are off-scene: never updated, found or destroyed by
    /// a scene load.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject prefab)
            {
                prefab.isAsset = true;
                PlayerLoop.roots.Remove(prefab);
            }
        }

        public static Object Load(string path)
        {
            assets.TryGetValue(path, out Object asset);
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
