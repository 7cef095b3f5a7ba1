// Engine stand-in (not Unity): touches that the host queues, the camera and the raycast. A screen
// point is the world point of the same x and y; a ray runs along +z.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        private readonly TouchPhase mPhase;
        private readonly Vector2 mPosition;

        internal Touch(TouchPhase phase, Vector2 position)
        {
            mPhase = phase;
            mPosition = position;
        }

        public TouchPhase phase { get { return mPhase; } }
        public Vector2 position { get { return mPosition; } }
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return Engine.Touches[index];
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of the scene's active objects.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if ((object) camera != null && camera.enabled && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        private Collider mCollider;

        public Collider collider
        {
            get { return mCollider; }
            internal set { mCollider = value; }
        }

        public Transform transform { get { return (object) mCollider == null ? null : mCollider.transform; } }
    }

    public class Collider : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 mSize = new Vector3(1, 1, 1);

        public Vector3 size
        {
            get { return mSize; }
            set { mSize = value; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Of the enabled box colliders of active objects whose box (position plus or minus half of
        /// size times localScale, in x and y) holds the point, the one of least z.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if ((object) box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 centre = go.transform.position;
                Vector3 scale = go.transform.localScale;
                bool holds = Math.Abs(ray.origin.x - centre.x) <= Math.Abs(box.size.x * scale.x) / 2f
                          && Math.Abs(ray.origin.y - centre.y) <= Math.Abs(box.size.y * scale.y) / 2f;
                if (holds && ((object) hitInfo.collider == null || centre.z < hitInfo.transform.position.z))
                {
                    hitInfo.collider = box;
                }
            }
            return (object) hitInfo.collider != null;
        }
    }
}
