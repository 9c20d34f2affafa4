// Stand-in for the Unity engine (UnityEngine): cameras, textures, materials, renderers, GL and
// Graphics. The renderer is not rebuilt: nothing is drawn, but Graphics.DrawTexture records each draw
// of the frame for the host to show. Not Unity's code; written from the calls that the game makes.
using System;
using UnityHost;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Host.FindAll<Camera>())
                    if (camera.enabled && camera.gameObject.tag == "MainCamera") return camera;
                return null;
            }
        }

        /// <summary>Draws nothing; the scripts on the camera get OnPostRender as after a render.</summary>
        public void Render()
        {
            foreach (var c in gameObject.m_components.ToArray()) c.Call("OnPostRender");
        }

        float tanHalf { get { return MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2 - 1) * tanHalf * aspect, (position.y / Screen.height * 2 - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / tanHalf / aspect + 1) / 2 * Screen.width, (local.y / local.z / tanHalf + 1) / 2 * Screen.height, local.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, where Screen.width and Screen.height
        /// give the size of the running window.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "CameraEffect" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_names, layerName);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>
        /// Copies no pixels in this stub, unlike Unity, which reads from the active render target
        /// into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        /// <summary>Nothing is held on a GPU here, so there is nothing to free.</summary>
        public void Release() { }

        /// <summary>
        /// Always a new texture here, unlike Unity, which can hand back a released temporary
        /// texture of matching size.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

        public static void ReleaseTemporary(RenderTexture temp) { temp.m_destroyed = true; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null in this stub, unlike Unity, which returns null for a shader name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public void SetColor(string propertyName, Color value)
        {
            // Only _Color is stored here; Unity keeps any named color property.
            if (propertyName == "_Color") color = value;
        }

        public bool SetPass(int pass) { return pass == 0; }
    }

    public class Renderer : Component
    {
        Material m_material;
        bool m_ownMaterial;

        /// <summary>Reading gives this renderer its own copy of its material; assigning sets it as is.</summary>
        public Material material
        {
            get
            {
                if (!m_ownMaterial && m_material != null)
                {
                    m_material = new Material(m_material);
                    m_ownMaterial = true;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_ownMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class GL
    {
        public const int QUADS = 7;

        /// <summary>
        /// Every GL call here does nothing, where Unity issues immediate-mode drawing.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void MultMatrix(Matrix4x4 m) { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { Host.m_draws.Add(texture); }
    }

    public enum EventType { repaint = 7 }

    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type;
    }
}
