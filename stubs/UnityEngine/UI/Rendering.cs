// Stand-in for Unity (UnityEngine): plain rendering types. They keep what they are given (materials,
// textures, meshes, line points, flags); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];

        // Arrays are copied in, as Unity does, so the caller may reuse its own.
        public Vector3[] vertices { get { return _vertices; } set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public int[] triangles { get { return _triangles; } set { _triangles = value == null ? new int[0] : (int[])value.Clone(); } }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _triangles = new int[0];
        }

        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // Made on first use when none is set.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        public bool enabled = true;

        // The renderer keeps the materials it is given (no scene shares one, so none is copied).
        public Material[] materials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); }
        }

        // A renderer with none gets one plain new material on first access.
        public Material material
        {
            get
            {
                if (_materials.Length == 0)
                {
                    _materials = new Material[] { new Material((Shader)null) };
                }
                return _materials[0];
            }
            set { materials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[2];
        public float startWidth = 1;
        public float endWidth = 1;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        public int numPositions
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, Mathf.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        // The enabled Camera on an active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Plain: no projection, the point itself.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }
}
