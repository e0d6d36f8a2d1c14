// Plain stand-in for the Unity engine (not rebuilt here): perspective cameras (projection only, no pixels).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;
        float m_FarClipPlane = 1000f;
        RenderTexture m_TargetTexture;

        /// <summary>The enabled camera of an active object tagged "MainCamera", null if there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.ActiveComponents<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>The vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        /// <summary>Where the camera renders; null for the screen.</summary>
        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        // The camera draws over the whole of its target: the texture if it has one, else the screen.
        int pixelWidth
        {
            get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
        }

        int pixelHeight
        {
            get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        float TanHalfFov
        {
            get { return (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0); }
        }

        /// <summary>The ray from the near plane through that pixel ((0, 0) is the bottom left; z is ignored).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = TanHalfFov;
            float nx = 2f * pos.x / pixelWidth - 1f;
            float ny = 2f * pos.y / pixelHeight - 1f;
            // The direction in the camera's frame that crosses the plane one unit ahead at that pixel.
            Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
            Transform t = transform;
            Quaternion rotation = t.rotation;
            return new Ray(t.position + rotation * (local * m_NearClipPlane), rotation * local);
        }

        /// <summary>The pixel where that point is seen; z is its distance ahead along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float tan = TanHalfFov;
            float nx = local.x / (local.z * tan * aspect);
            float ny = local.y / (local.z * tan);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
