/*
 * Stand-in for the Unity engine, not Unity's own code: scene loading, assets, game time, logging,
 * keys, and PlayerPrefs kept in a file (Host.playerPrefsPath) so that settings last to the next
 * start.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.nextScene = name;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            Host.assets.TryGetValue(path, out asset);
            return asset;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub always returns one frame's share of a second at Host.framesPerSecond. Unity
        /// reports the measured length of the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return 1 / Host.framesPerSecond; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Host.time; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// Only the single key held in Host.key counts as pressed in this stub. Unity reports every
        /// key pressed in the frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.key == key;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(Host.playerPrefsPath))
                {
                    foreach (string line in File.ReadAllLines(Host.playerPrefsPath))
                    {
                        string[] pair = line.Split('=');
                        values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.playerPrefsPath)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values())
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(Host.playerPrefsPath, lines);
        }
    }
}
