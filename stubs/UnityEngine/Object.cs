// Plain stand-in for the Unity engine (not rebuilt here): the base object, its null semantics,
// Instantiate (cloning a whole hierarchy) and Destroy (at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o == null);
        }

        public override bool Equals(object other)
        {
            return other == null ? this == null : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Gives the runtime's identity hash of this object, which two live objects may share.
        /// Unity instead gives every loaded object its own engine-assigned id.
        /// </summary>
        public int GetInstanceID()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            Host.QueueDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Host.DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                Host.DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub. Unity logs an error and leaves an asset
        /// alone unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the target's root game object and
        /// its children alive when another scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in FindObjectsOfType<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                List<T> list = new List<T>();
                foreach (Component c in Host.ActiveComponents<Component>())
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
                return list.ToArray();
            }
            // Any type not derived from Component gives an empty array here, GameObject included.
            // Unity also finds game objects, materials and other loaded objects of that type.
            return new T[0];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, position, rotation);
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component comp)
            {
                source = comp.gameObject;
            }
            if (source == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                Cloner.AfterMemberwiseClone(copy);
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Host.DeferMessages())
            {
                clone = Cloner.CreateHierarchy(source, map);
                Cloner.CopyFields(map);
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                Transform st = source.transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                    t.localScale = st.localScale;
                }
                else if (parent != null && worldSpace)
                {
                    t.localPosition = st.position;
                    t.localRotation = st.rotation;
                    t.localScale = st.lossyScale;
                    t.SetParent(parent, true);
                }
                else
                {
                    t.localPosition = parent == null ? st.position : st.localPosition;
                    t.localRotation = parent == null ? st.rotation : st.localRotation;
                    t.localScale = st.localScale;
                    t.SetParent(parent, false);
                }
            }
            return (Object)map[original];
        }
    }

    /// <summary>
    /// Copies what Unity would serialize: for the game's own types the public and [SerializeField]
    /// fields of serializable types, for the stand-in's own component types every field but the
    /// bookkeeping ones. References to objects inside the copied hierarchy point at the copies.
    /// </summary>
    static class Cloner
    {
        static readonly Assembly StandIn = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject CreateHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.SetActiveRaw(source.activeSelf);
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.AttachRaw(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CreateHierarchy(child.gameObject, map);
                childClone.transform.SetParentRaw(clone.transform);
            }
            return clone;
        }

        internal static void CopyFields(Dictionary<object, object> map)
        {
            List<KeyValuePair<object, object>> pairs = new List<KeyValuePair<object, object>>(map);
            foreach (KeyValuePair<object, object> pair in pairs)
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyObject(src, pair.Value, map);
                }
                else if (pair.Key is Transform st)
                {
                    Transform dt = (Transform)pair.Value;
                    dt.CopyLocalFrom(st);
                    CopyObject(st, dt, map);
                }
            }
        }

        internal static void AfterMemberwiseClone(Object copy)
        {
            foreach (FieldInfo f in Fields(copy.GetType()))
            {
                object value = f.GetValue(copy);
                if (value is IList || IsSerializableClass(f.FieldType))
                {
                    f.SetValue(copy, Copy(value, f.FieldType, null));
                }
            }
        }

        /// <summary>Unity's serializer never leaves a serialized field of a [Serializable] class,
        /// an array, a list or a string null: it fills them with empty values.</summary>
        internal static void FillNulls(object target, int depth)
        {
            if (depth > 7 || target.GetType().Assembly == StandIn)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, string.Empty);
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (IsSerializableClass(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                    FillNulls(value, depth + 1);
                }
            }
        }

        static void CopyObject(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map));
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (FieldCache)
            {
                if (FieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                        {
                            continue;
                        }
                        bool own = t.Assembly == StandIn;
                        if (own || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)))
                        {
                            list.Add(f);
                        }
                    }
                }
                cached = list.ToArray();
                FieldCache[type] = cached;
                return cached;
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
                && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // A jagged array passes here when its inner array type does, and a list of lists
                // passes the same way at the List check below. Unity's serializer skips such
                // nested containers.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) || t.Assembly == StandIn;
        }

        static object Copy(object value, Type declared, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object o)
            {
                return map != null && map.TryGetValue(o, out object mapped) ? mapped : value;
            }
            if (value is Delegate d)
            {
                return map != null && d.Target != null && map.TryGetValue(d.Target, out object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), type.GetElementType(), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Copy(item, type.GetGenericArguments()[0], map));
                }
                return list;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[Copy(entry.Key, typeof(object), map)] = Copy(entry.Value, typeof(object), map);
                }
                return copy;
            }
            if (type.IsValueType || IsSerializableClass(type) || type.Assembly == StandIn)
            {
                if (type.IsValueType && type.Assembly == StandIn)
                {
                    return value;
                }
                object copy = type.IsValueType ? value
                    : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in Fields(type))
                {
                    f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map));
                }
                return copy;
            }
            return value;
        }
    }
}
