// Stand-in for Unity's rendering parts: renderers, materials, textures, sprites, camera, lights, Screen, QualitySettings, GL and Gizmos (plain state, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Unity sets this only while some camera renders the object; here it is just enabled and
        /// active in the hierarchy.
        /// </summary>
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// This is a zero-size box at the transform's position; Unity's bounds enclose the rendered
        /// geometry in world space.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Material material
        {
            get { return materials.Length > 0 ? sharedMaterials[0] : null; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    if (sharedMaterials[i] != null && sharedMaterials[i].owner != this)
                    {
                        sharedMaterials[i] = new Material(sharedMaterials[i]) { owner = this };
                    }
                }
                return sharedMaterials;
            }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
        }

        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public sealed class ParticleRenderer : Renderer
    {
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
    }

    public sealed class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Shader m_Shader;
        internal Renderer owner;

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            CopyPropertiesFromMaterial(source);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Shader shader
        {
            get { return m_Shader ?? (m_Shader = new Shader { name = "Standard" }); }
        }

        /// <summary>
        /// The value set is dropped and can't be read back; Unity keeps the queue on the material.
        /// </summary>
        public int renderQueue
        {
            set { }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            colors = new Dictionary<string, Color>(mat.colors);
            textures = new Dictionary<string, Texture>(mat.textures);
        }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        /// <summary>
        /// Both arguments are ignored; Unity stores the offset on the material.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value)
        {
        }
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored and only the texture's name is kept; Unity builds the
            // sprite from that area and pivot.
            return new Sprite { name = texture.name };
        }
    }

    public sealed class Camera : Behaviour
    {
        const float FieldOfView = 60f, Near = 0.3f, Far = 1000f;

        public float[] layerCullDistances { get; set; } = new float[32];
        public Matrix4x4 projectionMatrix { get; set; } = Perspective();

        public void ResetProjectionMatrix()
        {
            projectionMatrix = Perspective();
        }

        public void ResetWorldToCameraMatrix()
        {
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = Screen.height / 2f / (float)Math.Tan(FieldOfView * Mathf.Deg2Rad / 2f) / (Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z);
            return new Vector3(Screen.width / 2f + p.x * scale, Screen.height / 2f + p.y * scale, p.z);
        }

        static Matrix4x4 Perspective()
        {
            float f = 1f / (float)Math.Tan(FieldOfView * Mathf.Deg2Rad / 2f);
            return new Matrix4x4
            {
                m00 = f * Screen.height / Screen.width, m11 = f, m22 = -(Far + Near) / (Far - Near),
                m23 = -2f * Far * Near / (Far - Near), m32 = -1f
            };
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }

    public sealed class Flare : Object
    {
    }

    public sealed class Projector : Behaviour
    {
        public int ignoreLayers { get; set; }

        public Material material { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720; Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static float lodBias
        {
            get { return 1f; }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
