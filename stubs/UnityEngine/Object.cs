// Engine stand-in (not Unity): the object model that the game's scripts run on. Objects, game
// objects, components and behaviours live as Unity's do; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        // Unity's null: a destroyed object compares equal to null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object) a == null || a.mDestroyed;
            bool b_null = (object) b == null || b.mDestroyed;
            return (a_null || b_null) ? a_null && b_null : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            if ((object) obj != null) Engine.DestroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component) target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.mKept = true;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Clone(original);
            Transform root = copy is GameObject ? ((GameObject) copy).transform : ((Component) copy).transform;
            root.position = position;
            root.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mInScene = true;
        internal bool mKept;
        private readonly Transform mTransform;

        public GameObject(string name)
        {
            this.name = name;
            mTransform = (Transform) AddComponent(typeof(Transform));
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return mTransform; } }

        public bool active
        {
            get { return mActive; }
            set { mActive = value; Engine.Awaken(this); }
        }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActiveRecursively(bool state)
        {
            mActive = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            return AddComponent(Engine.FindType(className));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component) Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour) Engine.Behaviours.Add((MonoBehaviour) component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T) GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in mComponents)
            {
                if (type != null && type.IsInstanceOfType(component)) return component;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            return GetComponent(Engine.FindType(type));
        }

        /// <summary>
        /// Lists matching components on this object, then each child's in turn, whether or not the
        /// objects are active. Unity's parameterless call leaves out components on inactive
        /// objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in mComponents)
            {
                if (component is T) found.Add((T) component);
            }
            foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in mComponents.ToArray())
            {
                if (component is MonoBehaviour) Engine.Call(component, methodName);
            }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public Renderer renderer { get { return mGameObject.renderer; } }
        public Collider collider { get { return mGameObject.collider; } }
        public AudioSource audio { get { return mGameObject.audio; } }
        public GUIText guiText { get { return mGameObject.guiText; } }
        public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }

        public T GetComponent<T>() where T : Component
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mStarted;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine started = new Engine.Routine();
            started.Owner = this;
            started.Steps = routine;
            Engine.Routines.Add(started);
            Engine.Step(started);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Routine invoke = new Engine.Routine();
            invoke.Owner = this;
            invoke.Method = methodName;
            invoke.Rate = repeatRate;
            invoke.DueTime = Time.time + time;
            invoke.DueFrame = Engine.FrameCount;
            Engine.Routines.Add(invoke);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Routines.RemoveAll(r => ReferenceEquals(r.Owner, this) && r.Method == methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform mParent;
        [NonSerialized] private List<Transform> mChildren = new List<Transform>();
        private Vector3 mLocalPosition;
        private Vector3 mLocalScale = new Vector3(1, 1, 1);
        private Quaternion mRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            // Reparenting keeps the local position, so the world position becomes the new parent's
            // position plus the old local offset. Unity's parent setter keeps the world position
            // and recomputes the local one.
            set
            {
                if ((object) mParent != null) mParent.mChildren.Remove(this);
                mParent = value;
                if ((object) value != null) value.mChildren.Add(this);
            }
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 position
        {
            // The world position only adds the parents' positions. Parent rotation and scale are
            // ignored, and rotation never moves a child. Unity applies the parent's full rotation
            // and scale.
            get { return (object) mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = (object) mParent == null ? value : value - mParent.position; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Quaternion rotation
        {
            get { return mRotation; }
            set { mRotation = value; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            // Holds this transform's world position and its own localScale only. Rotation and
            // parent scale are left out, unlike Unity's full hierarchy matrix.
            get { return new Matrix4x4(position, mLocalScale); }
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }
    }
}
