// Engine stand-in (not Unity): what the host would draw. Nothing is drawn; materials, meshes and
// texts only hold what the scripts set, so a host or a test can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool mEnabled = true;
        private Material mSharedMaterial;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set { mSharedMaterial = value; }
        }

        /// <summary>A copy made on first use, which is then this renderer's shared material too.</summary>
        public Material material
        {
            get
            {
                if ((object) mSharedMaterial == null || !ReferenceEquals(mSharedMaterial.mOwner, this))
                {
                    mSharedMaterial = (object) mSharedMaterial == null ? new Material() : new Material(mSharedMaterial);
                    mSharedMaterial.mOwner = this;
                }
                return mSharedMaterial;
            }
            set { mSharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        internal Renderer mOwner;
        private Color mColor = Color.white;
        private Vector2 mMainTextureScale = new Vector2(1, 1);

        /// <summary>Host's: a material whose shader has these float properties, each at 0.</summary>
        public Material(params string[] floatProperties)
        {
            foreach (string property in floatProperties) mFloats[property] = 0f;
        }

        public Material(Material source)
        {
            mFloats = new Dictionary<string, float>(source.mFloats);
            mColor = source.mColor;
            mMainTextureScale = source.mMainTextureScale;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            name = source.name;
        }

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Vector2 mainTextureScale
        {
            get { return mMainTextureScale; }
            set { mMainTextureScale = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return mFloats.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value)
        {
            if (mFloats.ContainsKey(propertyName)) mFloats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            mFloats.TryGetValue(propertyName, out value);
            return value;
        }
    }

    public class Texture : Object
    {
        /// <summary>Host's: a blank texture of this size.</summary>
        public Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Mesh : Object
    {
        internal Component mOwner;
        private Vector3[] mVertices = new Vector3[0];
        private Vector2[] mUV = new Vector2[0];
        private int[] mTriangles = new int[0];
        private Vector3[] mNormals = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[]) mVertices.Clone(); }
            set { mVertices = (Vector3[]) value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[]) mUV.Clone(); }
            set { mUV = (Vector2[]) value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[]) mTriangles.Clone(); }
            set { mTriangles = (int[]) value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[]) mNormals.Clone(); }
            set { mNormals = (Vector3[]) value.Clone(); }
        }

        /// <summary>Replaces this mesh with every instance that has a mesh, moved by its matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<int> triangles = new List<int>();
            foreach (CombineInstance instance in combine)
            {
                if ((object) instance.mesh == null) continue;
                // Only triangles, vertices and uv are merged. Normals keep this mesh's earlier
                // array, where Unity also combines normals.
                foreach (int index in instance.mesh.mTriangles) triangles.Add(vertices.Count + index);
                foreach (Vector3 vertex in instance.mesh.mVertices) vertices.Add(instance.transform.MultiplyPoint(vertex));
                uv.AddRange(instance.mesh.mUV);
            }
            mVertices = vertices.ToArray();
            mUV = uv.ToArray();
            mTriangles = triangles.ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>A copy made on first use, which is then this filter's shared mesh too.</summary>
        public Mesh mesh
        {
            get
            {
                if ((object) sharedMesh == null || !ReferenceEquals(sharedMesh.mOwner, this))
                {
                    Mesh copy = new Mesh();
                    if ((object) sharedMesh != null)
                    {
                        copy.name = sharedMesh.name;
                        copy.vertices = sharedMesh.vertices;
                        copy.uv = sharedMesh.uv;
                        copy.triangles = sharedMesh.triangles;
                        copy.normals = sharedMesh.normals;
                    }
                    copy.mOwner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public int fontSize { get; set; }
    }

    public class GUIText : Behaviour
    {
        private Material mMaterial = new Material();

        public string text { get; set; }

        public Material material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }
    }

    public class ParticleEmitter : Component
    {
        public void Emit()
        {
            // Only prints the name of the object it is on, where Unity's emitter spawns particles.
            Console.WriteLine("particles: " + name);
        }
    }

    public class GUIStyle
    {
    }

    public class GUILayoutOption
    {
    }

    /// <summary>Immediate-mode GUI: the stand-in never calls OnGUI, and these draw nothing.</summary>
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption();
        }
    }
}
