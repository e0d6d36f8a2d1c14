// Plain stand-in for the Unity engine (not rebuilt here): meshes as data (vertices and triangles).
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        /// <summary>A copy, as in Unity: changing the returned array does not change the mesh.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        /// <summary>The local box around the vertices (empty at the origin without vertices).</summary>
        public Bounds bounds
        {
            get
            {
                if (m_Vertices.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector3 lo = m_Vertices[0];
                Vector3 hi = m_Vertices[0];
                foreach (Vector3 v in m_Vertices)
                {
                    lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                    hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
        }

        // Nothing is uploaded here: the data stays readable whatever the argument.
        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        public void MarkDynamic()
        {
        }
    }
}
