// Plain stand-in for the Unity engine (not rebuilt here): shaders and materials as records of their properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> Loaded = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The same number for the same name, for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out int id))
                {
                    id = Ids.Count + 1;
                    Ids[name] = id;
                }
                return id;
            }
        }

        /// <summary>The shader of that name; any name is known here, as there is nothing to compile.</summary>
        public static Shader Find(string name)
        {
            lock (Loaded)
            {
                if (!Loaded.TryGetValue(name, out Shader shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    Loaded[name] = shader;
                }
                return shader;
            }
        }
    }

    public class Material : Object
    {
        enum Kind
        {
            Float,
            Color,
            ColorArray,
            Texture,
            TextureOffset
        }

        // One value of one kind under one property id. A list of plain values, so that a copy of the
        // material (new Material(m) or Instantiate) gets its own list.
        struct Property
        {
            public int id;
            public Kind kind;
            public float number;
            public Color color;
            public Color[] colors;
            public Texture texture;
            public Vector2 offset;
        }

        Shader m_Shader;
        List<Property> m_Properties = new List<Property>();

        // The renderer that made this material as its own copy (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            m_Properties = new List<Property>(source.m_Properties);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { return Find(Shader.PropertyToID("_MainTex"), Kind.Texture).texture; }
            set { Set(new Property { id = Shader.PropertyToID("_MainTex"), kind = Kind.Texture, texture = value }); }
        }

        /// <summary>The offset of the "_MainTex" texture.</summary>
        public Vector2 mainTextureOffset
        {
            get { return Find(Shader.PropertyToID("_MainTex"), Kind.TextureOffset).offset; }
            set { Set(new Property { id = Shader.PropertyToID("_MainTex"), kind = Kind.TextureOffset, offset = value }); }
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            Set(new Property { id = nameID, kind = Kind.Color, color = value });
        }

        /// <summary>The colour set under that property; (0, 0, 0, 0) if none was.</summary>
        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public Color GetColor(int nameID)
        {
            return Find(nameID, Kind.Color).color;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            Set(new Property { id = nameID, kind = Kind.Float, number = value });
        }

        /// <summary>The number set under that property; 0 if none was.</summary>
        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            return Find(nameID, Kind.Float).number;
        }

        public void SetColorArray(string name, Color[] values)
        {
            Set(new Property { id = Shader.PropertyToID(name), kind = Kind.ColorArray, colors = (Color[])values.Clone() });
        }

        /// <summary>A copy of the colours set under that property; null if none were.</summary>
        public Color[] GetColorArray(string name)
        {
            Color[] colors = Find(Shader.PropertyToID(name), Kind.ColorArray).colors;
            return colors == null ? null : (Color[])colors.Clone();
        }

        Property Find(int id, Kind kind)
        {
            foreach (Property p in m_Properties)
            {
                if (p.id == id && p.kind == kind)
                {
                    return p;
                }
            }
            return default(Property);
        }

        void Set(Property value)
        {
            for (int i = 0; i < m_Properties.Count; i++)
            {
                if (m_Properties[i].id == value.id && m_Properties[i].kind == value.kind)
                {
                    m_Properties[i] = value;
                    return;
                }
            }
            m_Properties.Add(value);
        }
    }
}
