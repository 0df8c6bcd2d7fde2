// Stand-in for the Unity engine (UnityEngine), not Unity itself: cameras, sprites, textures and the
// plain holders for physics, particles, animation, sound and web forms. Nothing is rendered, simulated
// or played; written from what the game's scripts call.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking down the z axis, over its rect of the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in Engine.Objects)
                {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / (rect.height * Screen.height); }
        }

        private Vector2 ScreenCenter
        {
            get { return new Vector2((rect.x + rect.width / 2f) * Screen.width, (rect.y + rect.height / 2f) * Screen.height); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(ScreenCenter.x + offset.x / UnitsPerPixel, ScreenCenter.y + offset.y / UnitsPerPixel, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x - ScreenCenter.x) * UnitsPerPixel, eye.y + (position.y - ScreenCenter.y) * UnitsPerPixel, eye.z + position.z);
        }
    }

    /// <summary>
    /// A texture with real pixels, row 0 at the bottom.
    /// </summary>
    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public Color GetPixel(int x, int y)
        {
            return pixels[(int)Mathf.Clamp(y, 0, height - 1) * width + (int)Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel = 0)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int i = 0; i < block.Length; i++)
            {
                block[i] = GetPixel(x + i % blockWidth, y + i / blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                SetPixel(x + i % blockWidth, y + i / blockWidth, colors[i]);
            }
        }

        public void Apply()
        {
        }

        /// <summary>
        /// There is no screen to read: the pixels stay blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public byte[] EncodeToPNG()
        {
            var bytes = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                var color = pixels[(height - 1 - i / width) * width + i % width];
                bytes[i * 4] = (byte)(Mathf.Clamp01(color.r) * 255);
                bytes[i * 4 + 1] = (byte)(Mathf.Clamp01(color.g) * 255);
                bytes[i * 4 + 2] = (byte)(Mathf.Clamp01(color.b) * 255);
                bytes[i * 4 + 3] = (byte)(Mathf.Clamp01(color.a) * 255);
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(bytes, width, height, ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// A picture cut from a texture; its bounds are the texture's size over the pixels per unit.
    /// </summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            return new Sprite { texture = texture, bounds = new Bounds(Vector3.zero, size) };
        }
    }

    /// <summary>
    /// Shows a sprite; its bounds are the sprite's scaled by the transform and its parents.
    /// </summary>
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get
            {
                var scale = transform.localScale;
                for (var parent = transform.parent; parent != null; parent = parent.parent)
                {
                    scale = Vector3.Scale(scale, parent.localScale);
                }
                return new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, scale));
            }
        }
    }

    /// <summary>
    /// A holder for a body's physics values; nothing moves it here.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float gravityScale = 1f;
        public float mass = 1f;

        /// <summary>
        /// The force acts for one physics step of 0.02 s.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * 0.02f;
        }
    }

    /// <summary>
    /// A holder for a 2D collider; the host sends the collision and trigger messages.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    /// <summary>
    /// What a collision message carries: the other collider.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }
    }

    /// <summary>
    /// A holder for a particle system's emission switch.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    /// <summary>
    /// Keeps the name of the state it was last told to play.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Host: the state last played.
        /// </summary>
        public string StateName { get; private set; }

        public void Play(string stateName)
        {
            StateName = stateName;
        }
    }

    /// <summary>
    /// A sound's settings, whether it plays and how far; there is no sound device, so a playing
    /// source's time moves on by each frame's real seconds, and playing it again starts it over.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (isPlaying)
            {
                time = 0f;
            }
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }
    }

    /// <summary>
    /// Fields and files of a web form.
    /// </summary>
    public class WWWForm
    {
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value)
        {
            Fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            Files[fieldName] = contents;
        }
    }
}
