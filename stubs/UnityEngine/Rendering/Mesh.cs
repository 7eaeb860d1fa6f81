// Stand-in for UnityEngine: Mesh, MeshFilter, Renderer, MeshRenderer, Material, Shader and Gizmos.
// They keep data only; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        // Arrays go in and out as copies, as the engine's do.
        static T[] CopyOf<T>(T[] a) => a == null ? null : (T[])a.Clone();
        Vector3[] v = new Vector3[0], n = new Vector3[0];
        Vector4[] t = new Vector4[0];
        Vector2[] u = new Vector2[0];
        Color[] col = new Color[0];
        int[] tri = new int[0];
        internal MeshFilter owner;  // the filter this mesh is the own copy of

        public Vector3[] vertices { get => CopyOf(v); set => v = CopyOf(value); }
        public Vector3[] normals { get => CopyOf(n); set => n = CopyOf(value); }
        public Vector4[] tangents { get => CopyOf(t); set => t = CopyOf(value); }
        public Vector2[] uv { get => CopyOf(u); set => u = CopyOf(value); }
        public Color[] colors { get => CopyOf(col); set => col = CopyOf(value); }
        public int[] triangles { get => CopyOf(tri); set => tri = CopyOf(value); }
        public Bounds bounds;

        public void Clear() { v = new Vector3[0]; n = new Vector3[0]; t = new Vector4[0]; u = new Vector2[0]; col = new Color[0]; tri = new int[0]; }
        public void Optimize() { }  // only reorders data for drawing

        public void RecalculateBounds()
        {
            if (v.Length == 0) { bounds = default; return; }
            Vector3 lo = v[0], hi = v[0];
            foreach (Vector3 p in v)
            {
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // Each vertex gets the normalized sum of its triangles' face normals.
        public void RecalculateNormals()
        {
            n = new Vector3[v.Length];
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(v[tri[i + 1]] - v[tri[i]], v[tri[i + 2]] - v[tri[i]]);
                for (int k = 0; k < 3; k++) n[tri[i + k]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
        }

        internal Mesh Copy() => new Mesh { name = name, v = v, n = n, t = t, u = u, col = col, tri = tri, bounds = bounds };
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // The first read gives this filter its own copy of a shared mesh; a mesh set here is used as it is.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) mesh = new Mesh();  // none yet: a new one, as the engine makes
                else if (sharedMesh.owner != this) { sharedMesh = sharedMesh.Copy(); sharedMesh.owner = this; }
                return sharedMesh;
            }
            set { sharedMesh = value; if (value != null) value.owner = this; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // One shader per name, so materials made from the same name share it.
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
