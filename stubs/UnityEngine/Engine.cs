// Engine stand-in (not Unity): the frame loop, Destroy, Instantiate, level loading, and the host's
// part (EngineHost), which has no twin in Unity: what the program that runs these scripts does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: what the program that loads the game does, with no twin in Unity.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Host's: the builder that makes a level when Application.LoadLevel asks for it.</summary>
        public static void AddLevel(string name, Action builder)
        {
            Engine.Levels[name] = builder;
        }

        /// <summary>Host's: an asset for Resources.Load; it leaves the scene, since an asset never runs.</summary>
        public static void AddAsset(string name, Object asset)
        {
            Engine.Assets[name] = asset;
            GameObject go = asset as GameObject;
            if ((object) go != null) Engine.TakeOutOfScene(go);
        }

        /// <summary>Host's: a touch that the next frame reports.</summary>
        public static void QueueTouch(TouchPhase phase, Vector2 position)
        {
            Engine.Touches.Add(new Touch(phase, position));
        }

        /// <summary>Host's: one frame of the running game, of the given length.</summary>
        public static void RunFrame(float seconds)
        {
            Engine.RunFrame(seconds, true);
        }

        /// <summary>Host's: one editor frame (Application.isPlaying false).</summary>
        public static void RunEditorFrame()
        {
            Engine.RunFrame(0f, false);
        }

        public static void SetInternetReachability(NetworkReachability reachability)
        {
            Application.internetReachability = reachability;
        }

        /// <summary>Host's: an achievement that Game Center knows.</summary>
        public static void AddAchievement(string id, string title)
        {
            Social.Achievements.RemoveAll(a => a.id == id);
            Social.Achievements.Add(new Social.Achievement(id, title));
        }

        /// <summary>Host's: the objects of the scene, in the order they were made.</summary>
        public static GameObject[] SceneObjects()
        {
            return Engine.Objects.FindAll(go => go.mInScene).ToArray();
        }
    }

    internal static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour Owner;
            internal IEnumerator Steps;
            internal string Method;
            internal float Rate;
            internal float DueTime;
            internal int DueFrame;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly List<Touch> Touches = new List<Touch>();
        internal static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static string PendingLevel;
        internal static int FrameCount;

        internal static void RunFrame(float seconds, bool playing)
        {
            Application.isPlaying = playing;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            FrameCount++;

            MonoBehaviour[] behaviours = Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours) Wake(b);
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mAwoken && !b.mStarted && b.enabled && Runs(b))
                {
                    b.mStarted = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mStarted && b.enabled && Runs(b)) Call(b, "Update");
            }

            foreach (Routine r in Routines.ToArray())
            {
                if (!Routines.Contains(r) || FrameCount < r.DueFrame || Time.time < r.DueTime) continue;
                if (r.Owner.mDestroyed)
                {
                    Routines.Remove(r);
                }
                else if (r.Steps != null)
                {
                    Step(r);
                }
                else
                {
                    r.DueTime += r.Rate;
                    r.DueFrame = FrameCount + 1;
                    Call(r.Owner, r.Method);
                }
            }

            while (DestroyQueue.Count > 0)
            {
                Object dead = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                DestroyNow(dead);
            }
            if (PendingLevel != null) LoadPendingLevel();
            Touches.Clear();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.mDestroyed && b.gameObject.mInScene && b.gameObject.activeInHierarchy
                && (Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), false));
        }

        /// <summary>Calls Awake at once on the scripts that an activation lets run for the first time, as Unity does.</summary>
        internal static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.mAwoken && Runs(b))
            {
                b.mAwoken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>Runs a coroutine to its next yield and sets when it resumes.</summary>
        internal static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.Steps.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
                more = false;
            }
            if (!more)
            {
                Routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.Steps.Current as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine in this stub; any other yielded value,
            // including a Coroutine from a nested StartCoroutine, resumes it on the next frame.
            // Unity instead waits for a yielded coroutine to finish.
            r.DueTime = Time.time + (wait != null ? wait.mSeconds : 0f);
            r.DueFrame = FrameCount + 1;
        }

        /// <summary>Calls a method by name at any access level, and logs what it throws, as Unity does.</summary>
        internal static void Call(object target, string method)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found == null) continue;
                try
                {
                    found.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("Exception: " + e.InnerException);
                }
                return;
            }
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type)) return type;
                }
            }
            return null;
        }

        internal static void TakeOutOfScene(GameObject go)
        {
            go.mInScene = false;
            foreach (Transform child in go.transform) TakeOutOfScene(child.gameObject);
        }

        private static void DestroyNow(Object dead)
        {
            if (dead.mDestroyed) return;
            GameObject go = dead as GameObject;
            Component component = dead as Component;
            if ((object) go != null)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component part in go.mComponents.ToArray()) DestroyNow(part);
                go.transform.parent = null;
                Objects.Remove(go);
            }
            else if ((object) component != null)
            {
                if (component is MonoBehaviour)
                {
                    // This stub calls OnDestroy on every destroyed MonoBehaviour, even one that
                    // never woke. Unity calls it only on objects that were once active.
                    Call(component, "OnDestroy");
                    Behaviours.Remove((MonoBehaviour) component);
                }
                component.mGameObject.mComponents.Remove(component);
            }
            dead.mDestroyed = true;
        }

        private static void LoadPendingLevel()
        {
            string level = PendingLevel;
            PendingLevel = null;
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.mInScene && !go.mKept && (object) go.transform.parent == null) DestroyNow(go);
            }
            Levels[level]();
        }

        /// <summary>
        /// Instantiate: copies the game object with its children and components, every field
        /// copied, and references to objects inside the original pointed at their clones.
        /// </summary>
        internal static Object Clone(Object original)
        {
            Component as_component = original as Component;
            GameObject root = (object) as_component != null ? as_component.gameObject : (GameObject) original;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(root, null, clones);
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, clones);
            }
            copy.name = root.name + "(Clone)";
            return (object) as_component != null ? clones[as_component] : copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActive = source.mActive;
            copy.transform.parent = parent;
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (Component component in source.mComponents)
            {
                if (!(component is Transform)) clones[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, clones);
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> clones)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private ones too.
                    // Unity's Instantiate copies only the fields it serializes, public or marked
                    // SerializeField, and leaves the others as the new component's constructor set
                    // them.
                    if (!field.IsNotSerialized) field.SetValue(to, CopyValue(field.GetValue(from), clones));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> clones)
        {
            Object obj = value as Object;
            if ((object) obj != null && clones.ContainsKey(obj)) return clones[obj];
            Array array = value as Array;
            // Only one-dimensional arrays are copied. A List or any other reference that is not a
            // cloned Object is shared with the original, whereas Unity gives the clone its own
            // copy of a serialized List.
            if (array == null || array.Rank != 1) return value;
            Array copy = (Array) array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), clones), i);
            return copy;
        }
    }
}
