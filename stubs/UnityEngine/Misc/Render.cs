// Plain stand-in for the Unity engine: rendering placeholders that keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Each call makes a new texture, and ReleaseTemporary does nothing, whereas Unity hands
        /// out and takes back textures from a shared pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static void ReleaseTemporary(RenderTexture rt) { }
    }

    public class Sprite : Object { }

    /// <summary>Global shader values are kept.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// This stub always returns true; Unity returns false when the pass cannot be set up, and
        /// nothing should then be drawn.
        /// </summary>
        public bool SetPass(int pass) => true;
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>Vertex data; the getters give copies, as Unity's do.</summary>
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public Color[] colors { get => (Color[])cols.Clone(); set => cols = (Color[])value.Clone(); }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public void MarkDynamic() { }
        public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tris = new int[0]; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public Color startColor { get => ps.startColor; set => ps.startColor = value; }
        }
        public Color startColor = Color.white;
        public MainModule main => new MainModule(this);
        public void Play() { }
        public void Stop() { }
    }

    public static class GL
    {
        public const int TRIANGLES = 4;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void TexCoord(Vector3 v) { }
        public static void Vertex(Vector3 v) { }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Immediate-mode GUI: nothing is shown and no button is ever pressed.</summary>
    public static class GUI
    {
        public static Color color = UnityEngine.Color.white;
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>A font with no glyph data: no character is found.</summary>
    public class Font : Object
    {
        public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = default; return false; }
    }
}
