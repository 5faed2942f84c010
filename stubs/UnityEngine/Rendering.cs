// Stand-in for the Unity engine (UnityEngine): rendering records, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool instanced;
        public Material sharedMaterial { set { m_Material = value; instanced = false; } }
        // Like Unity, the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced) m_Material = m_Material == null ? new Material() : new Material(m_Material) { name = m_Material.name + " (Instance)" };
                instanced = true;
                return m_Material;
            }
        }
        public Bounds bounds
        {
            get
            {
                // Bounds ignore rotation and what is drawn. A SpriteRenderer uses its size field
                // and any other renderer a unit cube, unlike Unity, which measures the rendered
                // mesh or sprite.
                Vector3 s = Vector3.Scale(this is SpriteRenderer r ? (Vector3)r.size : Vector3.one, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }
}
