// Plain stand-in for the Unity engine (not rebuilt here): layers, box colliders and the physics queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The engine's built-in layers and the project's own ones.
        static readonly string[] Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "T_Ground", "T_Buildings", "T_ZeroLevelOcean", "T_Icon"
        };

        /// <summary>The layer index of that name, -1 if there is no such layer.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Names.Length; i++)
            {
                if (Names[i] != null && Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The mask with the bit of every named layer set; unknown names are skipped.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public struct RaycastHit
    {
        Vector3 m_Point;
        Vector3 m_Normal;
        float m_Distance;
        Collider m_Collider;

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public Vector3 normal
        {
            get { return m_Normal; }
            set { m_Normal = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public Collider collider
        {
            get { return m_Collider; }
            internal set { m_Collider = value; }
        }

        public Transform transform
        {
            get { return m_Collider == null ? null : m_Collider.transform; }
        }
    }

    public class Collider : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>The first contact of a sphere of that radius (0 for a ray) moving from origin along
        /// the unit direction, within maxDistance; a cast starting inside the collider does not hit it.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            return false;
        }

        internal virtual bool OverlapsSphere(Vector3 position, float radius)
        {
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        /// <summary>The box centre in the transform's local space.</summary>
        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>The box size in the transform's local space.</summary>
        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        // The box in the world: its centre, its orientation and its half extents along its own axes.
        void WorldBox(out Vector3 worldCenter, out Quaternion rotation, out Vector3 half)
        {
            Transform t = transform;
            worldCenter = t.TransformPoint(m_Center);
            rotation = t.rotation;
            Vector3 s = t.lossyScale;
            half = new Vector3(Math.Abs(m_Size.x * s.x) * 0.5f, Math.Abs(m_Size.y * s.y) * 0.5f, Math.Abs(m_Size.z * s.z) * 0.5f);
        }

        // Slab test in the box's own frame, against the box grown by the radius on every side.
        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            WorldBox(out Vector3 c, out Quaternion rotation, out Vector3 half);
            Quaternion inverse = Quaternion.Inverse(rotation);
            Vector3 lo = inverse * (origin - c);
            Vector3 ld = inverse * direction;
            double[] o = { lo.x, lo.y, lo.z };
            double[] d = { ld.x, ld.y, ld.z };
            double[] h = { half.x, half.y, half.z };
            double enter = double.NegativeInfinity;
            double exit = double.PositiveInfinity;
            int axis = -1;
            double side = 0.0;
            for (int i = 0; i < 3; i++)
            {
                double grown = h[i] + radius;
                if (Math.Abs(d[i]) < 1e-12)
                {
                    if (Math.Abs(o[i]) > grown)
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (-grown - o[i]) / d[i];
                double t2 = (grown - o[i]) / d[i];
                double near = Math.Min(t1, t2);
                double far = Math.Max(t1, t2);
                if (near > enter)
                {
                    enter = near;
                    axis = i;
                    side = d[i] > 0.0 ? -1.0 : 1.0;
                }
                if (far < exit)
                {
                    exit = far;
                }
            }
            if (axis < 0 || enter > exit || enter < 0.0 || enter > maxDistance)
            {
                return false;
            }
            // The contact is the point of the real box nearest to the ray (or sphere centre) there,
            // lying on the face that was entered.
            double[] p = new double[3];
            for (int i = 0; i < 3; i++)
            {
                p[i] = Math.Max(-h[i], Math.Min(h[i], o[i] + d[i] * enter));
            }
            p[axis] = side * h[axis];
            double[] n = new double[3];
            n[axis] = side;
            hit.point = c + rotation * new Vector3((float)p[0], (float)p[1], (float)p[2]);
            hit.normal = rotation * new Vector3((float)n[0], (float)n[1], (float)n[2]);
            hit.distance = (float)enter;
            hit.collider = this;
            return true;
        }

        internal override bool OverlapsSphere(Vector3 position, float radius)
        {
            WorldBox(out Vector3 c, out Quaternion rotation, out Vector3 half);
            Vector3 p = Quaternion.Inverse(rotation) * (position - c);
            double dx = p.x - Math.Max(-half.x, Math.Min(half.x, p.x));
            double dy = p.y - Math.Max(-half.y, Math.Min(half.y, p.y));
            double dz = p.z - Math.Max(-half.z, Math.Min(half.z, p.z));
            return dx * dx + dy * dy + dz * dz <= (double)radius * radius;
        }
    }

    public static class Physics
    {
        // Every layer but "Ignore Raycast", as in Unity.
        const int DefaultRaycastLayers = ~(1 << 2);
        const int AllLayers = ~0;

        /// <summary>The nearest hit of the ray within maxDistance among the active, enabled colliders on
        /// the layers of the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>The nearest collider touched by a sphere of that radius swept along the ray.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>The active, enabled colliders on the layers of the mask that touch or lie inside the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Host.ActiveComponents<Collider>())
            {
                if (Selected(c, layerMask) && c.OverlapsSphere(position, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        static bool Selected(Collider c, int layerMask)
        {
            return c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            Vector3 unit = direction.normalized;
            bool found = false;
            foreach (Collider c in Host.ActiveComponents<Collider>())
            {
                if (Selected(c, layerMask) && c.Cast(origin, unit, radius, maxDistance, out RaycastHit hit)
                    && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }
}
