// Stand-in for the Unity engine's Time, Input, Camera, Resources, PlayerPrefs, AudioSource,
// AudioClip and BoxCollider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        // Set by the host, which stands in for the touch screen.
        public static Vector3 mousePosition { get; set; }
    }

    public class Camera : Behaviour
    {
        // Screen and world units are the same here.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Not Unity's: the host registers, under a path, a builder that makes a new, inactive copy
        /// of the prefab.
        /// </summary>
        public static void Register(string path, Func<GameObject> builder)
        {
            GameObject prefab = new GameObject(path);
            prefab.SetActive(false);
            prefab.builder = builder;
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            GameObject prefab;
            return prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }
    }

    /// <summary>
    /// Kept in a file, so settings and best scores survive a restart: the path in PLAYERPREFS_FILE,
    /// else playerprefs.txt in the working directory. One "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(FilePath).Select(line => line.Split('='))
                .ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt(string key)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            File.Delete(FilePath);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        // The speaker: prints the clip that plays.
        public void Play()
        {
            Console.WriteLine("sound {0}", clip.name);
        }

        public void Stop()
        {
        }
    }

    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
