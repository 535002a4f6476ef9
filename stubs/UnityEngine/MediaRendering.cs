// Stand-in for the Unity engine, written for this project since Unity can't run here: assets (Sprite,
// Texture, Material, Shader), renderers, the camera and particles as plain data holders; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Shader shader)
        {
        }
    }

    public abstract class Renderer : Component
    {
        private Material m_Material;

        // A renderer always has a material: a blank one until one is set.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        // Growing keeps the old points and adds (0,0,0) ones.
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    // A camera looking along +z, unrotated; rendering does nothing. The screen/world conversions are the
    // orthographic ones (the game's 2D camera), whatever orthographic says.
    public class Camera : Behaviour
    {
        private static readonly List<Camera> enabledCameras = new List<Camera>();

        public bool orthographic;
        public float orthographicSize = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                enabledCameras.RemoveAll(c => c == null);
                Camera first = null;
                foreach (Camera c in enabledCameras)
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        private void OnEnable()
        {
            if (!enabledCameras.Contains(this))
            {
                enabledCameras.Add(this);
            }
        }

        private void OnDisable()
        {
            enabledCameras.Remove(this);
        }

        // Screen (0,0) is the view's bottom left, (Screen.width, Screen.height) its top right;
        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                               c.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                               c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(((position.x - c.x) / halfWidth + 1f) / 2f * Screen.width,
                               ((position.y - c.y) / halfHeight + 1f) / 2f * Screen.height,
                               position.z - c.z);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true)
        {
        }
    }
}
