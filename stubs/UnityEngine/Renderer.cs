// Plain stand-in for the Unity engine (not rebuilt here): renderers and mesh filters as records (no pixels).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material m_SharedMaterial;
        // The copy that the material getter made for this renderer, if any.
        Material m_OwnMaterial;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; }
        }

        /// <summary>This renderer's own material: on first access (or after another material was
        /// assigned) a copy of the shared one is made and used from then on, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (m_SharedMaterial == null)
                {
                    return null;
                }
                if (m_OwnMaterial == null || m_SharedMaterial != m_OwnMaterial || !ReferenceEquals(m_OwnMaterial.owner, this))
                {
                    Material copy = new Material(m_SharedMaterial);
                    copy.name = m_SharedMaterial.name + " (Instance)";
                    copy.owner = this;
                    m_OwnMaterial = copy;
                    m_SharedMaterial = copy;
                }
                return m_OwnMaterial;
            }
            set { m_SharedMaterial = value; }
        }

        /// <summary>The world box around what is drawn: the mesh of the MeshFilter on the same object,
        /// else the box of its BoxCollider, else a unit cube, carried by the transform.</summary>
        public virtual Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null && filter.sharedMesh != null)
                {
                    return WorldBounds(filter.sharedMesh.bounds);
                }
                BoxCollider box = GetComponent<BoxCollider>();
                if (box != null)
                {
                    return WorldBounds(new Bounds(box.center, box.size));
                }
                return WorldBounds(new Bounds(Vector3.zero, Vector3.one));
            }
        }

        // The axis-aligned world box around the eight corners of a local box.
        Bounds WorldBounds(Bounds local)
        {
            Transform t = transform;
            Vector3 c = local.center;
            Vector3 e = local.extents;
            Vector3 lo = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 hi = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    c.x + ((i & 1) == 0 ? -e.x : e.x),
                    c.y + ((i & 2) == 0 ? -e.y : e.y),
                    c.z + ((i & 4) == 0 ? -e.z : e.z));
                Vector3 w = t.TransformPoint(corner);
                lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
                hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        // Unity's new line: two points, one unit along z, width 1.
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };
        AnimationCurve m_WidthCurve = new AnimationCurve(new Keyframe(0f, 1f));

        /// <summary>Growing keeps the points there are and adds points at the origin.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        /// <summary>Sets the first positionCount points (fewer if the array is shorter).</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        /// <summary>A copy both ways, as in Unity: change the curve, then assign it again.</summary>
        public AnimationCurve widthCurve
        {
            get { return new AnimationCurve(m_WidthCurve.keys); }
            set { m_WidthCurve = new AnimationCurve(value.keys); }
        }

        /// <summary>The world box around the points (the points are in world space).</summary>
        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 lo = m_Positions[0];
                Vector3 hi = m_Positions[0];
                foreach (Vector3 p in m_Positions)
                {
                    lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                    hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Gizmos are drawn in the editor only: nothing to do here.
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
