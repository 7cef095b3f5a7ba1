// Engine stand-in (not Unity): time, the application, saved preferences, resources, the log and
// sound. The "speaker" is standard output: each sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static float sTimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value; }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static NetworkReachability sReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isPlaying { get; internal set; }

        public static NetworkReachability internetReachability
        {
            get { return sReachability; }
            internal set { sReachability = value; }
        }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            if (CanStreamedLevelBeLoaded(name)) Engine.PendingLevel = name;
            else Debug.Log("Level '" + name + "' couldn't be loaded");
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Engine.Levels.ContainsKey(levelName);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }
    }

    /// <summary>Saved values as key=value lines in a file, read on first use.</summary>
    public static class PlayerPrefs
    {
        private const string FILE = "PlayerPrefs.txt";
        private static Dictionary<string, int> sValues;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, int>();
                    if (File.Exists(FILE))
                    {
                        foreach (string line in File.ReadAllLines(FILE))
                        {
                            int split = line.IndexOf('=');
                            if (split > 0) sValues[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                    }
                }
                return sValues;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FILE, lines.ToArray());
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Engine.Assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Host's: a clip of this name.</summary>
        public AudioClip(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Always true here, while Unity's can be false while the clip is still loading.
        /// </summary>
        public bool isReadyToPlay { get { return true; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            if ((object) clip != null) Console.WriteLine("sound: " + clip.name);
        }

        public void Stop()
        {
            if ((object) clip != null) Console.WriteLine("sound stopped: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("sound: " + oneShot.name);
        }

        public static void PlayClipAtPoint(AudioClip oneShot, Vector3 position)
        {
            Console.WriteLine("sound: " + oneShot.name);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so nothing is added. In Unity, adding the script also adds the
        /// required component.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
