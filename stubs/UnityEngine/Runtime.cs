// Stand-in for the Unity engine: time, random numbers, the log, scenes, resources and quitting.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)Engine.GameTime;
        public static float unscaledTime => (float)Engine.UnscaledTime;
        public static float fixedDeltaTime => Engine.FixedDelta;

        /// <summary>The fixed step inside FixedUpdate, else the scaled frame time.</summary>
        public static float deltaTime => Engine.InFixedStep ? Engine.FixedDelta : (float)Engine.FrameDeltaScaled;
    }

    public static class Random
    {
        private static System.Random _random = new System.Random(0);

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message);

        public static void LogError(object message) => Engine.Log.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            var trace = exception.StackTrace?.Split('\n')[0].Trim();
            Engine.Log.WriteLine($"Exception: {exception.GetType().Name}: {exception.Message} {trace}");
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>A prefab registered by the host; for a component type, that component of the prefab's root.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!Engine.ResourceAssets.TryGetValue(path, out var asset))
            {
                return null;
            }
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the old scene's objects are destroyed, statics stay.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
