// Stand-in for Unity (UnityEngine.UI): UIVertex, VertexHelper (a real list of vertices and triangle
// indices) and BaseMeshEffect, for mesh effects such as TextSpacing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;

        public static UIVertex simpleVert = new UIVertex { position = Vector3.zero };
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> verts = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void AddVert(UIVertex v)
        {
            verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        // Four corners make two triangles: (0, 1, 2) and (2, 3, 0), as Unity's text quads.
        public void AddUIVertexQuad(UIVertex[] quad)
        {
            int start = verts.Count;
            for (int i = 0; i < 4; i++)
            {
                AddVert(quad[i]);
            }
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        // One vertex per index: 6 per quad.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
            {
                stream.Add(verts[i]);
            }
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            verts[i] = vertex;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
