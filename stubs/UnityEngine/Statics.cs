// Stand-in for Unity's static services: Debug, Application, Screen, Input, Random, PlayerPrefs (in memory), Resources (host-registered assets).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        // Stand-in only: every URL passed to OpenURL, in order.
        public static readonly List<string> openedURLs = new List<string>();
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here; in Unity they are the current window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        // Headless: there is no keyboard, so no key ever goes down.
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so each run repeats its numbers until InitState; Unity seeds from an
        /// arbitrary value.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Writes nothing to disk, unlike Unity, so values last only for the process.
        /// </summary>
        public static void Save() { }
    }

    // Holds what the host registered with Add. A GameObject registered here is an asset (a prefab): it never becomes
    // active itself and survives scene loads; Instantiate makes live copies of it.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Stand-in only.
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go && !go.isAsset)
            {
                bool was = go.activeInHierarchy;
                go.transform.SetParent(null);
                go.isAsset = true;
                go.HierarchyActiveChanged(was);
            }
            assets[path] = asset;
        }

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => (T)Pick(Load(path), typeof(T));

        static Object Pick(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type) => Object.all.FindAll(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
        /// <summary>
        /// Unloads nothing here.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
