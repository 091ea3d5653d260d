// A plain stand-in for the Unity engine: values, the camera, 2D physics, sprites and the components
// that keep what the scripts set; nothing is drawn or played.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);

        public static float Floor(float f) => MathF.Floor(f);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Sin(float f) => MathF.Sin(f);

        public static float Cos(float f) => MathF.Cos(f);
    }

    /// <summary>
    /// Orthographic only.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize;

        /// <summary>
        /// This stub takes the first enabled camera on an active object; Unity's Camera.main
        /// returns the first enabled camera tagged MainCamera, so the tag is ignored here.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            return transform.position + new Vector3((2 * position.x / Screen.width - 1) * orthographicSize * aspect,
                (2 * position.y / Screen.height - 1) * orthographicSize, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), direction = new Vector3(0, 0, 1) };

        public override string ToString() => "Camera size " + orthographicSize;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public bool mute;

        public void Play() => playing = true;

        public override string ToString() => "AudioSource " + (playing ? "playing" : "stopped") + (mute ? ", muted" : "");
    }

    public class Animation : Behaviour
    {
        string clip;

        public void Play() => clip = "default";

        public void Play(string animation) => clip = animation;

        public override string ToString() => "Animation " + (clip == null ? "not played" : "played " + clip);
    }

    public class Animator : Behaviour
    {
        public override string ToString() => "Animator " + (enabled ? "on" : "off");
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public override string ToString() => "SpriteRenderer " + sprite?.name;
    }

    public class BoxCollider2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// For a ray along z: the first active box, sized from its sprite and scale, that holds the
        /// origin's x and y.
        /// </summary>
        public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            // This stub ignores the direction and the distance and takes the box size from the
            // sprite; Unity's Physics2D.Raycast casts along the direction up to the distance,
            // against the collider's own shape.
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(box =>
                {
                    Vector3 size = box.GetComponent<SpriteRenderer>().sprite.bounds.size;
                    Vector3 centre = box.transform.position, scale = box.transform.localScale;
                    return Math.Abs(origin.x - centre.x) * 2 <= size.x * scale.x && Math.Abs(origin.y - centre.y) * 2 <= size.y * scale.y;
                })
            };
        }
    }

    /// <summary>
    /// A PNG file's name and size; 100 pixels to a unit.
    /// </summary>
    public class Sprite : Object
    {
        public Bounds bounds;

        internal static Sprite Read(string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadExactly(header);
            }
            Vector3 size = new Vector3(BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)) / 100f, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)) / 100f, 0);
            return new Sprite { name = Path.GetFileNameWithoutExtension(file), bounds = new Bounds { size = size } };
        }
    }

    /// <summary>
    /// Reads the Resources folder beside the program.
    /// </summary>
    public static class Resources
    {
        static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        public static T Load<T>(string path) where T : Object
        {
            string file = Folder(path) + ".png";
            // Only PNG files read as sprites are loaded here, so any other T gives null; Unity's
            // Resources.Load loads assets of any type.
            return File.Exists(file) ? Sprite.Read(file) as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Folder(path);
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder, "*.png")
                .OrderBy(Path.GetFileNameWithoutExtension, StringComparer.Ordinal).Select(Sprite.Read).OfType<T>().ToArray();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public override string ToString() => "Image " + (enabled ? "shown" : "hidden") + ", sprite " + (sprite?.name ?? "none") + $", fill {fillAmount:0.00}";
    }

    public class Text : Behaviour
    {
        public string text;

        public override string ToString() => $"Text \"{text}\"";
    }
}
