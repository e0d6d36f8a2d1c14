// Plain stand-in for the Unity engine (not rebuilt here): textures as data (a size, no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        int m_Width;
        int m_Height;

        protected Texture()
        {
        }

        internal Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }
}
