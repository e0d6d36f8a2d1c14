using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain serializable forms of the engine types, so save data written with BinaryFormatter holds
/// no UnityEngine types.
/// </summary>
public static class GlobalSerialization
{
    /// <summary>
    /// A list of points kept as an array of V3, in the same order.
    /// </summary>
    [Serializable]
    public class LineArrayInstance
    {
        public V3[] Points;

        public LineArrayInstance(List<Vector3> line)
        {
            Points = new V3[line.Count];
            for (int i = 0; i < line.Count; i++)
            {
                Points[i] = new V3(line[i]);
            }
        }

        /// <summary>
        /// Returns a new list each call, so the caller may change it freely.
        /// </summary>
        public List<Vector3> UnLoadData()
        {
            List<Vector3> result = new List<Vector3>(Points.Length);
            for (int i = 0; i < Points.Length; i++)
            {
                result.Add((Vector3)Points[i]);
            }
            return result;
        }
    }

    [Serializable]
    public struct V3
    {
        public float x;
        public float y;
        public float z;

        public V3(Vector3 vector)
        {
            x = vector.x;
            y = vector.y;
            z = vector.z;
        }

        public static explicit operator Vector3(V3 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }
    }

    /// <summary>
    /// A saved int. The conversions go both ways, so arithmetic, ++, += and comparisons work
    /// through int.
    /// </summary>
    [Serializable]
    public struct ІNΤ
    {
        public int value;

        public static implicit operator ІNΤ(int v)
        {
            ІNΤ result;
            result.value = v;
            return result;
        }

        public static implicit operator int(ІNΤ v)
        {
            return v.value;
        }
    }
}
